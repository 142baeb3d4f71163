/*
 * Shows the mine factory panel and, while it updates, refreshes the gold and enzyme labels from
 * save data and steps the child UIMineGoldCell about once per second. Its layer callback tells
 * UIMineFactoryManager whether the panel is open and hides the object once the layer reports
 * Closed. The refresh timer is reset on disable, so the next open refreshes straight away.
 */
using UnityEngine;
using VelmeTo;
using UnityEngine.UI;

public class UIMineFactoryLayer : UILayer 
{
	#region private member variable
	
	private UIMineGoldCell	m_mineCell;

	/// <summary>
	/// Starts equal to the latency so the first OnUpdate refreshes at once.
	/// </summary>
	private float m_updateTimer = 1.0f;
	private float m_updateLatency = 1.0f;
	#endregion
	
	#region public member variable

	public Text m_enzymeText;
	public Text m_goldText;
	#endregion

	#region public member function

	public override UILayerController.GNBLayer GNBType() 
	{
		return UILayerController.GNBLayer.MineFactory;
	}
	
	protected override UILayer.SceneAnimation OpenAnimation ()
	{
		return UILayer.SceneAnimation.ScaleUp;
	}
	
	protected override UILayer.SceneAnimation CloseAnimation ()
	{
		return UILayer.SceneAnimation.ScaleDown;
	}
	
	public override void OnLevelEnter( BlMemoryStream memoryStream )
	{

	}
	
	public override void OnLevelExit ( BlMemoryStream memoryStream )
	{
	}

	#endregion

	#region protected member function

	protected override void OnAwake ()
	{
		// OnUpdate needs a UIMineGoldCell among the children; it is looked up once here.
		m_mineCell = GetComponentInChildren<UIMineGoldCell>();
		m_callBack += MineFactoryCallBack;
	}
	
	protected override void OnUpdate ()
	{
		m_updateTimer += Time.deltaTime;

		if ( m_updateTimer >= m_updateLatency )
		{
			RefreshCurrency ();
			m_mineCell.UpdateSequencial();
			// Subtracting keeps the leftover time, but a long frame still gives only one refresh
			// in that frame.
			m_updateTimer -= m_updateLatency;
		}
	}

	public void RefreshCurrency()
	{
		RefreshCurrentGoldText ( false );
		RefreshCurrentEnzymeText ( false );
	}
	
	protected override void Disable ()
	{
		m_updateTimer = m_updateLatency;
	}

	public void RefreshCurrentGoldText( bool bAnimation )
	{
		if ( m_goldText != null )
		{
			m_goldText.text = LanguageFontSizeDataTable.SetFontSize_Bold ( FontSizeType.Mid_B , CurrencyToString( BlSingleton<GameSaveDataManager>.Instance.resource.gold ) );
		}
	}
	
	public void RefreshCurrentEnzymeText( bool bAnimation )
	{	
		if ( m_enzymeText != null )
		{
			m_enzymeText.text = LanguageFontSizeDataTable.SetFontSize_Bold ( FontSizeType.Mid_B , CurrencyToString( BlSingleton<GameSaveDataManager>.Instance.resource.enzyme ) );
		}
	}

	protected void MineFactoryCallBack( UILayer layer , EventLayer eventLayer )
	{
		switch ( eventLayer )
		{
		case EventLayer.WillBeOpen:
			{
				BlSingleton<UIMineFactoryManager>.Instance.IsLayerOpened = true;
			}break;
		case EventLayer.WillBeClose:
			{
				BlSingleton<UIMineFactoryManager>.Instance.IsLayerOpened = false;
			}break;
		case EventLayer.Closed:
			{
				// Hides the panel only once the layer reports Closed.
				m_rectTransform.gameObject.SetActive ( false );
			}break;
		}
	}

	#endregion
}
