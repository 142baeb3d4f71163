/*
 * Reports game activity to the MAT tracking SDK. Awake sets up the SDK, marks returning users from
 * save data and measures a session, and each resume measures another. Deep-link URLs are cut down
 * to the part between the game's scheme and "?mat_click_id", then queued in the save data's event
 * rewards. The Log methods each send one named MATEvent, with numbers turned into string
 * attributes, and some first attach the cloud and Facebook user IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using MATSDK;

////////////////////////////////////////////////////////////////////////////
// Class : TZAnalyticsMAT
public class TZAnalyticsMAT : BlSingleton<TZAnalyticsMAT>
{
	// Private
	bool m_bInitialize	= false;

	// Function

	void Awake()
	{
		// Setup runs in this order so the delegate and existing-user flag are in place before the
		// first session is measured.
		MATBinding.Init( "YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY" );
		MATBinding.SetDelegate(true); // Set this to true and MAT Unity interface will send callback to GameObject named "MobileAppTracker".
		// The existing-user flag is set only when save data marks bOldVersion; otherwise the SDK
		// default stays.
		if( BlSingleton<GameSaveDataManager>.Instance.systemInfo.bOldVersion == true )
		{
			MATBinding.SetExistingUser( true );
		}
		MATBinding.MeasureSession();
	}

	////////////////////////////////////////////////////////////////////
	// Initialize
	public void Initialize( )
	{
		if( m_bInitialize == true )
		{
			return;
		}

		m_bInitialize = true;
	}

	////////////////////////////////////////////////////////////////////
	// On application pause/resume
	void OnApplicationPause( bool pauseStatus )
	{
		// Only resuming (pauseStatus false) measures a session; pausing records nothing.
		if( false == pauseStatus ) 
		{
			MATBinding.MeasureSession();
		}
	}

	public void OnDeepLinkCallback( string url )
	{
		if( string.IsNullOrEmpty( url ) == true )
		{
			return;
		}

		string tKeyword = "zapzombies://";

		int tSchemeIdx			= url.LastIndexOf( tKeyword );
		int tChangedStartIdx	= tSchemeIdx + tKeyword.Length;

		// Returns when nothing follows the scheme.
		if( url.Length <= tChangedStartIdx )
		{
			return;
		}
		if( url.Length <= tKeyword.Length ) 
		{
			return;
		}

		// Remove unused prefix
		url = url.Remove( 0, tChangedStartIdx );

		// Remove unused postfix
		tSchemeIdx = url.LastIndexOf("?mat_click_id");		// Find mat_click_id
		// A link without "?mat_click_id" is dropped: nothing is logged or queued.
		if( tSchemeIdx < 0 || url.Length <= tSchemeIdx )
		{
			return;
		}

		url = url.Remove( tSchemeIdx );

		// The launch is logged only after the link has been fully parsed.
		TZAnalyticsManager.LogDeeplinkLaunchGame( );

		//////////////////////////////
		// Save deep link
		BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Enqueue( url );
	}

	public void OnFacebookDeepLinkCallback( Facebook.Unity.IAppLinkResult result )
	{
		if( string.IsNullOrEmpty( result.Url ) == false )
		{
			// The Facebook app-link URL goes to MAT only when it is non-empty.
			MATBinding.SetDeepLink( result.Url );
			TZAnalyticsManager.LogFacebookInviateInstall( ); 
		}
	}

	public void LogCompletedRegistration( )
	{
		// The IDs are set before the event is measured so it carries them; the Facebook ID is
		// added only while logged in.
		MATBinding.SetUserId(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
		if( BlSingleton<TZFacebookManager>.Instance.IsLoggedIn( ) == true )
		{
			MATBinding.SetFacebookUserId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
		}
		MATBinding.MeasureEvent( "Registration" );
	}

	public void LogCompletedLogin( )
	{
		MATBinding.SetUserId(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
		if( BlSingleton<TZFacebookManager>.Instance.IsLoggedIn( ) == true )
		{
			MATBinding.SetFacebookUserId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
		}
		MATBinding.MeasureEvent( "Login" );
	}

	public void LogCompletedTutorial( )
	{
		MATBinding.MeasureEvent( "Tutorial Complete" );
	}

	public void LogSpendCrystal( int crystalAmount, int productID )
	{
		// attribute1 holds the product ID and attribute2 the crystal amount, both as strings.
		MATEvent myEvent = new MATEvent( "Spent Credits" );
		myEvent.attribute1 = productID.ToString( );
		myEvent.attribute2 = crystalAmount.ToString( );

		MATBinding.MeasureEvent( myEvent );
	}

	public void LogTryPurchase( string moneyCode, float price, int crystalAmount )
	{
		MATEvent myEvent = new MATEvent( "Checkout Initiated" );
		myEvent.currencyCode = moneyCode;
		myEvent.revenue = price;
		myEvent.attribute1 = crystalAmount.ToString( );

		MATBinding.MeasureEvent( myEvent ); 
	}

	public void LogCompletedPurchase( string recieptId, string moneyCode, float price, int crystalAmount )
	{
		MATEvent myEvent = new MATEvent( "Purchase" );
		// The receipt ID is sent as advertiserRefId; checkout events carry none.
		myEvent.advertiserRefId = recieptId;
		myEvent.currencyCode = moneyCode;
		myEvent.revenue = price;
		myEvent.attribute1 = crystalAmount.ToString( );

		MATBinding.MeasureEvent( myEvent );
	}

	public void LogAwaken( int awakenCount )
	{
		MATEvent myEvent = new MATEvent( "Level Achieved" );
		myEvent.attribute1 = awakenCount.ToString( );

		MATBinding.MeasureEvent( myEvent );
	}

	public void LogTrophyAchievement( int achievementId, int achievementGrade )
	{
		MATEvent myEvent = new MATEvent( "Achievement Unlocked" );
		myEvent.attribute1 = achievementId.ToString( );
		myEvent.attribute2 = achievementGrade.ToString( );

		MATBinding.MeasureEvent( myEvent );
	}

	public void LogSharePicture( string shareType )
	{
		MATEvent myEvent = new MATEvent( "Share" );
		myEvent.attribute1 = shareType;

		MATBinding.SetUserId(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
		if( BlSingleton<TZFacebookManager>.Instance.IsLoggedIn( ) == true )
		{
			MATBinding.SetFacebookUserId(BlSingleton<TZFacebookManager>.Instance.GetUserId());
		}

		MATBinding.MeasureEvent( myEvent );
	}

	////////////////////////////////////////////////////////////////////
	// Set facebook user id
	public void SetFacebookId( string id )
	{
		// The given ID is forwarded only while Facebook is logged in; otherwise it is ignored.
		if( BlSingleton<TZFacebookManager>.Instance.IsLoggedIn( ) == true )
		{
			MATBinding.SetFacebookUserId( id );
		}
	}
}
