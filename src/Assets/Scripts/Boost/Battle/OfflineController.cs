/*
 * Rewards the player with enzyme for time spent away from the game. On pause or quit, the current
 * play time is stored in the save data and saved with FileSave. On resume, or on the first
 * ScenePlay load, SetOfflineTime syncs the time from the cloud, measures the gap since that stored
 * time, turns it into capped minutes in m_offlineTime and shows the reward panel. Initialize must
 * run before these checks so the minimum and maximum minute limits are loaded; until then both
 * stay zero. m_offlineTime stays set until RemoveUIOfflineEnzyme zeroes it, so each ScenePlay load
 * before that shows the panel again.
 */
using UnityEngine;
using System.Collections;

public class OfflineController : MonoBehaviour
{
	/// <summary>
	/// Reward panel instance. It is created from the UIOfflineEnzyme prefab the first time it is
	/// needed and reused afterwards.
	/// </summary>
	[SerializeField]
	private GameObject m_UIEnzyme;

	/// <summary>
	/// Offline time in minutes, already clamped to the maximum. A value greater than 1 means a
	/// reward is still waiting to be shown.
	/// </summary>
	private double m_offlineTime;
	private int minOfflineGetTime;
	private int maxOfflineGetTime;
	/// <summary>
	/// Lets the ScenePlay load path start the offline check only once for the lifetime of this
	/// component.
	/// </summary>
	private bool firstCheckOfflineEnzyme;

	public bool isInitialize;

	public void Initialize()
	{
		// Both table values are truncated to whole minutes by the int cast.
		minOfflineGetTime = (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.OffLineEnzymeMinimumRequiredTimeMinutes ).value;
		maxOfflineGetTime = (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.OffLineEnzymeMaxValidTimeMinutes ).value;
		isInitialize = true;
	}

	public void CheckOfflineEnzyme()
	{
		// The offline reward is only checked in ScenePlay, and only after the battle guide
		// tutorial is finished.
		if( Application.loadedLevelName == "ScenePlay" &&
		    BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle ) )
		{
			// offline check!
			StartCoroutine( SetOfflineTime() );
		}
	}

	void OnApplicationPause( bool pauseState )
    {
		// 일시중지된다면.
		if( pauseState )
        {
			if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle ) )
			{
				BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
			}

			// 현재 시간 저장.
			SaveCurrentTime();
		}

		if( pauseState == false )
		{
			// online 보상 check!
			CheckOfflineEnzyme();
		}
	}

	// APP 종료 시.
	void OnApplicationQuit( )
	{
		// 현재 시간 저장.
		SaveCurrentTime( );
	}

	void OnLevelWasLoaded( int level )
	{
		if( Application.loadedLevelName == "ScenePlay" )
		{
			// A pending reward from an earlier check is shown again without a new time sync.
			// Otherwise the first ScenePlay load starts the check.
			if( m_offlineTime > 1.0f )
			{
				StartCoroutine( CreateUIOfflineEnzyme( m_offlineTime ) );
			}
			else if( firstCheckOfflineEnzyme == false )
			{
				// first!
				firstCheckOfflineEnzyme = true;
				CheckOfflineEnzyme();
			}
		}
	}

	// 현재 시간 저장.
	void SaveCurrentTime( )
	{
		// Online, the stored time is the server start time plus the seconds played this session,
		// keeping it on the server clock that SetOfflineTime compares against. For example, a
		// start of 12:00:00 plus 900 seconds gives 12:15:00. Offline, it falls back to device UTC.
		if(	BlSingleton<GameSaveDataManager>.Instance.systemInfo.isRunOnline == true )
		{
			// user code side 에서 알고있는 서버 시간으로 구함.
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.onlineRunTime;
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime = BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime.AddSeconds( 
				BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalOnlinePlayThisTime );
		}
		else
		{
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime = System.DateTime.UtcNow;
		}
		BlSingleton<GameSaveDataManager>.Instance.FileSave( );
		BlSingleton<StatisticsDataManager>.Instance.FileSave();
	}

	private IEnumerator SetOfflineTime()
	{
		if( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle ) == false )
			yield break;
		
		// cloud 동기화
		yield return StartCoroutine( TZNetworkTime.GetTimeFromCloudCode_Coroutine() ); // 동기화 완료.

		// 서버와 마지막 플레이 시간과의 TimeSpan 구함.
		double deltaTime = (TZNetworkTime.currentTime - BlSingleton<GameSaveDataManager>.Instance.systemInfo.lastPlayTime).TotalSeconds;
		// The abuse check runs after the time sync and before the under-one-second exit, so it
		// happens on every check that gets this far.
		BlSingleton<GameSaveDataManager>.Instance.CheckAbuse();

		// Gaps under one second give no reward and leave m_offlineTime unchanged.
		if (deltaTime < 1.0f)
			yield break;

		BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.SetOfflineTime( deltaTime );
		
		// 누적된 시간 계산.
		CaculateOfflineTime( deltaTime );

		// 누적된 에니지 생성. 
		StartCoroutine( CreateUIOfflineEnzyme( m_offlineTime ) );
	}
	
	/// <summary>
	/// Converts seconds to minutes, then clamps to the maximum when the value reaches both limits.
	/// For example, 7200 seconds gives 120 minutes, which becomes 60 if the maximum is 60.
	/// </summary>
	private void CaculateOfflineTime( double deltaTime )
	{
		// 분 단위로 변경.
		m_offlineTime = deltaTime / 60.0f;
		
		//최소 시간 보다 크고, 최고시간 보다 같거나 큰경우
		if( m_offlineTime >= minOfflineGetTime && m_offlineTime >= maxOfflineGetTime )
		{
			m_offlineTime = maxOfflineGetTime;
		}
	}

	// 에니지 생성.
	private IEnumerator CreateUIOfflineEnzyme( double offlineMinute )
	{
		yield return null;

		// Only minutes strictly above the minimum pay out; at or below it, no panel is made.
		if ( offlineMinute > minOfflineGetTime )
		{
			if( m_UIEnzyme == null )
			{
				GameObject uiGettingEnzymePrefab = 
					 BlResourcesLoader.Instance.Load( "UIOfflineEnzyme.prefab" ) as GameObject;
				
				m_UIEnzyme = Instantiate( uiGettingEnzymePrefab ) as GameObject;
			}

			if ( offlineMinute >= maxOfflineGetTime )
			{
				offlineMinute = maxOfflineGetTime;
			}

			m_UIEnzyme.GetComponent<UIOfflineEnzyme>().Enzyme = GetOfflineEznyme( offlineMinute );
		}
	}
	
	public void RemoveUIOfflineEnzyme()
	{
		if( m_UIEnzyme != null )
		{
			BlSingleton<InfoSideController>.Instance.Remove( m_UIEnzyme );
			
			// Clearing the minutes stops OnLevelWasLoaded from showing the panel again. Nothing is
			// cleared when no panel exists.
			m_offlineTime = 0;
		}
	}

	public static double GetOfflineEznyme( double offlineMinute )
	{
		ZombieWaveManagerController waveManagerController = TZSceneHelper.Scene().ZombieManager_Get().waveManager;
		double offlineEznyme = CurrencyHelper.GetExponentialCurrencyToTotal( waveManagerController.minimumRewardEnzymeValue, waveManagerController.minimumRewardExponent );
		// Minutes are truncated before multiplying, so 90.7 minutes counts as 90. For example, a
		// base of 10, an implant bonus of 0.5, a table variable of 2 and no hero skill give 10 x
		// 90 x 1.5 x 2 = 2700.
		offlineEznyme *= (int)offlineMinute;
		offlineEznyme *= ( 1.0d + BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.EnzymeAcquireAmount_OffLine) );
		offlineEznyme *= (int)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.OffLineEnzymeAddVariable ).value;
		offlineEznyme *= ( 1d + BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue( HeroSkill.Type.Item_IncreaseOfflineEnzyme ) );
		return offlineEznyme;
	}
}
