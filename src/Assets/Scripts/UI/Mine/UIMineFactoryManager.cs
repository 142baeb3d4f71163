/*
 * Runs the mine's gold production through UIMineManager each frame, but only while the factory is
 * open in save data and the loaded scene is ScenePlay. It also forwards initialization and offline
 * time to UIMineManager.
 */
using UnityEngine;
using VelmeTo;

public class UIMineFactoryManager : BlSingleton<UIMineFactoryManager>
{
	#region private member variable

	/// <summary>
	/// Set by the factory layer's callback on open and close.
	/// </summary>
	private bool m_bLayerOpened = false;

	private bool m_bEnable = true;



	#endregion

	#region public member variable

	public bool IsLayerOpened
	{
		get
		{
			return m_bLayerOpened;
		}
		set
		{
			m_bLayerOpened = value;
		}
	}

	#endregion
	
	#region private member function
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false || m_bEnable == false )
			return;

		BlSingletonNoneObject<UIMineManager>.Instance.OnUpdate ();
	}

	void OnLevelWasLoaded ( int level )
	{
		// Any other scene disables Update until ScenePlay loads again.
		if ( Application.loadedLevelName.CompareTo( "ScenePlay" ) == 0 )
		{
			m_bEnable = true;
		}
		else
		{
			m_bEnable = false;
		}
	}

	public void OfflineTimeTerm ( double deltaTime )
	{
		// Offline time is ignored while the factory is closed.
		if ( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open )
		{
			// caculate for offline
			
			{
				BlSingletonNoneObject<UIMineManager>.Instance.CaculateGenerateGoldAboutOfflineTime ( deltaTime );
			}
			
		}
	}

	public void Initialize()
	{
		BlSingletonNoneObject<UIMineManager>.Instance.Initialize ();
	}

	#endregion
}
