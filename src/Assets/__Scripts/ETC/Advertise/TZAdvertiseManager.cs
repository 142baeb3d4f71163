/*
 * Wraps a shared BlAdvertiseManager singleton to pick, request and show rewarded videos from three
 * networks and interstitial ads from a fourth. Initialize subscribes the state callback and hands
 * the IDs to the networks. InitializeVideoPriority must run before ShowVideo, which walks
 * priorities from the ad data table and shows a random ready module. Interstitials pass through
 * ShowScreenViewWithGNBCondition, whose thresholds come from the system data table on first use
 * and whose interval timer Update advances every frame.
 */
using System.Collections.Generic;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////
// Class : TZAdvertiseManager
public class TZAdvertiseManager : BlSingleton<TZAdvertiseManager>
{	
	// Private
	bool	m_bInitialize	= false;
	/// <summary>
	/// Priority per module index, read from the advertisement table; null until
	/// InitializeVideoPriority runs, and that null is what keeps a second call from reloading it.
	/// </summary>
	int[]	m_videoPriority;
	/// <summary>
	/// Largest priority seen, starting at 0, so ShowVideo searches nothing if every priority is
	/// zero or below.
	/// </summary>
	int 	m_maxVideoPriority;

	// Private(For Admob InterstitialAd)
	private float	m_minimumPlayTime		= -1000000;
	/// <summary>
	/// These three thresholds hold their field values only until IntializeInterstitialAd replaces
	/// them with table values before the first check.
	/// </summary>
	private float	m_minimumGNBOpenedTime	= -100000;
	private float	m_minimumInterstitialAdTime	= -10000000;
	private	bool	m_bIntializedInterstitialAd = false;
	private	float	m_interstitialIntervalTime	= 0.0f;

	// Function
	void Update( )
	{
		// Scaled seconds since the last interstitial; ShowScreenViewWithGNBCondition resets it to
		// zero after showing.
		m_interstitialIntervalTime += Time.deltaTime;
	}

	void OnApplicationPause( bool pauseState )
	{
		// On resume, reconnects any of the three video networks that dropped while the app was
		// paused.
		if( pauseState == false )
		{
			Connect( );
		}
	}

	////////////////////////////////////////////////////////////////////
	// Initialize Ads manager
	public void Initialize( )
	{
		// Guards against a second subscription, which would make AdvertiseStateCallback run twice
		// per event.
		if( m_bInitialize == true )
		{
			return;
		}

		// Subscribed before the networks are initialized, so state events from initialization
		// onward reach AdvertiseStateCallback.
		BlSingleton<BlAdvertiseManager>.Instance.advertiseStateCallback += AdvertiseStateCallback;

		BlSingleton<BlAdvertiseManager>.Instance.Initialize( "YOUR_TAPJOY_SDK_KEY", "YOUR_UNITY_ADS_GAME_ID", "YOUR_AD_NETWORK_APP_ID", "YOUR_ADCOLONY_APP_ID", CreateAdColonyPlacementStringArray( ), CreateAdmobInterstitialAdStringArray( ));

		m_bInitialize = true;
	}

	////////////////////////////////////////////////////////////////////
	// Initialize video priority
	public void InitializeVideoPriority( )
	{
		if( m_videoPriority != null )
		{
			return;
		}

		int totalCount = 4;

		int[] list = new int[totalCount];

		int index;

		for( index = 0; index < totalCount; index++ )
		{
			// Table record type and AdsType share an index here, so record i configures module i.
			AdvertisementDataTableRecord adData = BlSingleton<AdvertisementDataTable>.Instance.Get( ( AdvertisementDataTableRecord.Type )index );
			list[index] = adData.priority;

			// A priority of zero or below disables that module and takes it out of ShowVideo's
			// selection.
			if( adData.priority <= 0 )
			{
				BlSingleton<BlAdvertiseManager>.Instance.InitializeDisableAds( (BlAdvertiseManager.AdsType)index );
			}

			if( m_maxVideoPriority < adData.priority )
			{
				m_maxVideoPriority = adData.priority;
			}
		}

		m_videoPriority = list;
	}

	////////////////////////////////////////////////////////////////////
	// Advertise
	public void ShowVideo( )
	{
		List<int> readyList = new List<int>( );

		int itemCount = m_videoPriority.Length;

		int maxPriority = m_maxVideoPriority;

		// For example, priorities [2,1,1,0]: pass 1 collects indices 1 and 2 if ready and picks
		// one at random; only if neither is ready does pass 2 try index 0, and index 3 is never
		// chosen.
		for( int priority = 1; priority<=maxPriority; priority++ )
		{
			for( int index = 0; index<itemCount; index++ )
			{
				// Throws if InitializeVideoPriority has not run, since m_videoPriority is then
				// null.
				if( m_videoPriority[index] == priority && true == IsVideoContentReady( ( BlAdvertiseManager.AdsType )index ) )
				{
					readyList.Add( index );
				}
				else if( false == IsVideoContentReady( ( BlAdvertiseManager.AdsType )index ) )
				{
					// Modules that are not ready get a new request on every pass, whatever their
					// priority.
					RequestContent( ( BlAdvertiseManager.AdsType )index );
				}
			}

			if( 0 < readyList.Count )
			{
				int rand = Random.Range( 0, readyList.Count );
				
				ShowVideoByModule( (BlAdvertiseManager.AdsType)readyList[rand] );

				break;
			}

			// Cleared only when this priority had no ready module; otherwise the break above has
			// already left the loop.
			readyList.Clear( );	
		}
	}

	public void ShowVideo( BlAdvertiseManager.AdsType moduleIndex )
	{
		ShowVideoByModule( moduleIndex );
	}

	void ShowVideoByModule( BlAdvertiseManager.AdsType moduleIndex )
	{
		switch( moduleIndex )
		{
		case BlAdvertiseManager.AdsType.TapjoyAds:
			BlSingleton<BlAdvertiseManager>.Instance.ShowContent( BlAdvertiseManager.AdsType.TapjoyAds, "Ads_Video" );
			break;

		case BlAdvertiseManager.AdsType.UnityAds:
			BlSingleton<BlAdvertiseManager>.Instance.ShowContent( BlAdvertiseManager.AdsType.UnityAds, "defaultZone" );
			break;

		case BlAdvertiseManager.AdsType.AdColony:
			BlSingleton<BlAdvertiseManager>.Instance.ShowContent( BlAdvertiseManager.AdsType.AdColony, "YOUR_ADCOLONY_ZONE_ID" );
			break;

		// Unknown modules, including Admob_InterstitialAd, fall back to Unity Ads.
		default:	// just in case
			BlSingleton<BlAdvertiseManager>.Instance.ShowContent( BlAdvertiseManager.AdsType.UnityAds, "defaultZone" );
			break;
		}
	}

	public void ShowScreenView( )
	{
		// Shows nothing if no interstitial is loaded; the next one is requested from
		// AdvertiseStateCallback after the current one finishes.
		if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.Admob_InterstitialAd, "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" ) == true )
		{
			BlSingleton<BlAdvertiseManager>.Instance.ShowContent( BlAdvertiseManager.AdsType.Admob_InterstitialAd, "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" );
		}
	}

	////////////////////////////////////////////////////////////////////
	// Register ads state callback
	public void RegisterAdsStateCallback( BlAdvertiseManager.AdvertiseStateCallback callback )
	{
		BlSingleton<BlAdvertiseManager>.Instance.advertiseStateCallback += callback;
	}

	////////////////////////////////////////////////////////////////////
	// Unregister ads state callback
	public void UnregisterAdsStateCallback( BlAdvertiseManager.AdvertiseStateCallback callback )
	{
		// Removing a delegate that is not subscribed leaves the invocation list unchanged.
		BlSingleton<BlAdvertiseManager>.Instance.advertiseStateCallback -= callback;
	}

	////////////////////////////////////////////////////////////////////
	// AdvertisementForDroneReward
	public bool AdvertisementForDroneRewardIsReady( )
	{
		return IsVideoContentReady( );
	}

	////////////////////////////////////////////////////////////////////
	// Ads content ready
	public bool IsVideoContentReady( )
	{		
		// All three networks are queried without stopping early; the result is true if any one is
		// ready.
		bool bContentReady	= false;
		
		if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.AdColony, "YOUR_ADCOLONY_ZONE_ID" ) == true )
		{
			bContentReady = true;
		}

		if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.TapjoyAds, "Ads_Video" ) == true )
		{
			bContentReady = true;
		}

		if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.UnityAds, "defaultZone" ) == true )
		{
			bContentReady = true;
		}

		return bContentReady;
	}

	public bool IsVideoContentReady( BlAdvertiseManager.AdsType moduleIndex )
	{
		bool bContentReady	= false;
		
		switch( moduleIndex )
		{
		case BlAdvertiseManager.AdsType.TapjoyAds:
			if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.TapjoyAds, "Ads_Video" ) == true )
			{
				bContentReady = true;
			}
			break;
		
		case BlAdvertiseManager.AdsType.UnityAds:
			if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.UnityAds, "defaultZone" ) == true )
			{
				bContentReady = true;
			}
			break;
		
		case BlAdvertiseManager.AdsType.AdColony:
			if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.AdColony, "YOUR_ADCOLONY_ZONE_ID" ) == true )
			{
				bContentReady = true;
			}
			break;
		
		// Modules without a video placement, such as Admob_InterstitialAd, always report not
		// ready.
		default:	// just in case
			bContentReady = false;
			break;
		}

		return bContentReady;
	}

	public bool IsScreenViewContentReady( )
	{		
		bool bContentReady	= false;
		
		if( BlSingleton<BlAdvertiseManager>.Instance.IsContentsReady( BlAdvertiseManager.AdsType.Admob_InterstitialAd, "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" ) == true )
		{
			bContentReady = true;
		}

		return bContentReady;
	}

	////////////////////////////////////////////////////////////////////
	// Basic connect
	public void Connect( )
	{
		if( false == BlSingleton<BlAdvertiseManager>.Instance.IsConnected( BlAdvertiseManager.AdsType.TapjoyAds ) )
		{
			BlSingleton<BlAdvertiseManager>.Instance.Connect( BlAdvertiseManager.AdsType.TapjoyAds );
		}

		if( false == BlSingleton<BlAdvertiseManager>.Instance.IsConnected( BlAdvertiseManager.AdsType.UnityAds ) )
		{
			BlSingleton<BlAdvertiseManager>.Instance.Connect( BlAdvertiseManager.AdsType.UnityAds );
		}

		if( false == BlSingleton<BlAdvertiseManager>.Instance.IsConnected( BlAdvertiseManager.AdsType.AdColony ) )
		{
			BlSingleton<BlAdvertiseManager>.Instance.Connect( BlAdvertiseManager.AdsType.AdColony );
		}
	}

	////////////////////////////////////////////////////////////////////
	// Request content by given module index 
	void RequestContent( BlAdvertiseManager.AdsType moduleIndex )
	{
		
		// Types other than the three video networks are ignored.
		switch( moduleIndex )
		{
		case BlAdvertiseManager.AdsType.TapjoyAds:
			BlSingleton<BlAdvertiseManager>.Instance.RequestPlacement( BlAdvertiseManager.AdsType.TapjoyAds, "Ads_Video" );
			break;
		
		case BlAdvertiseManager.AdsType.UnityAds:
			BlSingleton<BlAdvertiseManager>.Instance.RequestPlacement( BlAdvertiseManager.AdsType.UnityAds, "defaultZone" );
			break;
		
		case BlAdvertiseManager.AdsType.AdColony:
			BlSingleton<BlAdvertiseManager>.Instance.RequestPlacement( BlAdvertiseManager.AdsType.AdColony, "YOUR_ADCOLONY_ZONE_ID" );
			break;
		}
	}

	////////////////////////////////////////////////////////////////////
	// Callbacks
	void AdvertiseStateCallback( BlAdvertiseCallbackInfo callbackInfo )
	{
		switch( callbackInfo.message )
		{
			case BlAdvertiseCallbackInfo.AdsMessage.ReadyToCreateContent:

				// Tapjoy needs its placement created once the SDK reports it can create content;
				// the other networks are not handled here.
				if( BlSingleton<BlAdvertiseManager>.Instance.GetAdvertiseModuleType( callbackInfo.sender ) == BlAdvertiseManager.AdsType.TapjoyAds )
				{
					BlSingleton<BlAdvertiseManager>.Instance.CreatePlacement( BlAdvertiseManager.AdsType.TapjoyAds, "Ads_Video" );
				}
				break;

			case BlAdvertiseCallbackInfo.AdsMessage.FinishAds:
				// Preloads the next interstitial as soon as one finishes, so ShowScreenView can
				// find one ready.
				if( BlSingleton<BlAdvertiseManager>.Instance.GetAdvertiseModuleType( callbackInfo.sender ) == BlAdvertiseManager.AdsType.Admob_InterstitialAd )
				{
					BlSingleton<BlAdvertiseManager>.Instance.RequestPlacement( BlAdvertiseManager.AdsType.Admob_InterstitialAd, "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" );
				}
				break;
		}
	}

	private void IntializeInterstitialAd( )
	{
		m_minimumPlayTime			= (float)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.InterstitialAdsPlayTimeCondition ).value;
		m_minimumGNBOpenedTime		= (float)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.InterstitialAdsGNBOpenTimeCondition ).value;
		m_minimumInterstitialAdTime = (float)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.InterstitialAdsMinimumInterval ).value;

		// Adding the minimum interval lets the first interstitial show at once: any time already
		// elapsed plus the interval exceeds the interval.
		m_interstitialIntervalTime += (float)BlSingleton<SystemDataTable>.Instance.Get( SystemDataTableRecord.Type.InterstitialAdsMinimumInterval ).value;
		
		m_bIntializedInterstitialAd	= true;
	}

	public void ShowScreenViewWithGNBCondition( float openedTime )
	{
		// A saved shop flag suppresses interstitials entirely; the thresholds are not even loaded.
		if( BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.adBannerBlocked == true )
		{
			return;
		}

		if( m_bIntializedInterstitialAd == false )
		{
			IntializeInterstitialAd( );
		}

		// All three tests are strict. With thresholds 300, 5 and 180, a session must exceed 300
		// play seconds, the menu must be open over 5 seconds, and, after a show, another 180
		// seconds must pass.
		if( BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.totalPlayThisTime > m_minimumPlayTime &&
			openedTime	> m_minimumGNBOpenedTime &&
			m_interstitialIntervalTime	> m_minimumInterstitialAdTime )
		{
			ShowScreenView( );
			// Reset even when ShowScreenView found no ad loaded, so a missed chance still waits a
			// full interval.
			m_interstitialIntervalTime = 0.0f;
		}
	}

	public bool IsShowing = false;

	void ScreenAdvertiseResultStateCallback( BlAdvertiseCallbackInfo callbackInfo )
	{
		switch(callbackInfo.message)
		{
			case BlAdvertiseCallbackInfo.AdsMessage.FinishAds :
			{

				// A new delegate instance still removes the subscribed one, because delegate
				// equality compares target and method.
				UnregisterAdsStateCallback(new BlAdvertiseManager.AdvertiseStateCallback( ScreenAdvertiseResultStateCallback ) );
				IsShowing = false;
			} break;

			case BlAdvertiseCallbackInfo.AdsMessage.SkippedAds :
			{
				UnregisterAdsStateCallback(new BlAdvertiseManager.AdvertiseStateCallback( ScreenAdvertiseResultStateCallback ) );
				IsShowing = false;
			} break;

			case BlAdvertiseCallbackInfo.AdsMessage.ErrorAdsWithString:
			{
				UnregisterAdsStateCallback(new BlAdvertiseManager.AdvertiseStateCallback( ScreenAdvertiseResultStateCallback ) );
				IsShowing = false;
			} break;
		}	
	}

	string[] CreateAdColonyPlacementStringArray( )
	{
		List<string> placementList	= new List<string>( );
		
		// The single AdColony zone used by every AdColony call in this class.
		placementList.Add( "YOUR_ADCOLONY_ZONE_ID" );
		
		return placementList.ToArray( );
	}

	string[] CreateAdmobInterstitialAdStringArray( )
	{
		List<string> placementList	= new List<string>( );
		
		// The single AdMob interstitial unit, matching the ID passed to ShowContent and
		// RequestPlacement.
		placementList.Add( "YOUR_ADMOB_INTERSTITIAL_UNIT_ID" );
		
		return placementList.ToArray( );
	}
}
