/*
 * Wraps the Facebook Unity SDK for the game: initialization and app activation, read and publish
 * logins, Graph API queries for friends, pictures, names, likes and app requests, screenshot
 * sharing, and a large set of analytics events. Most methods pass straight to FB with a
 * caller-supplied callback. Screenshot sharing instead runs as a chain: SharedPicture, then a
 * publish login if needed, then a coroutine that grabs the screen at end of frame, then an upload
 * to me/photos, then a success or failure popup that hides the loading indicator. The analytics
 * methods share one dictionary, which each clears and refills before logging, so one event's
 * fields never carry into the next. TZFacebookProfile and its PictureInfo turn Graph result
 * dictionaries into plain structs, filling defaults where keys are missing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Facebook;
using Facebook.Unity;

public class TZFacebookManager : BlSingleton<TZFacebookManager>
{
	/// <summary>
	/// Permissions requested by the read login; set once in the constructor and passed unchanged to
	/// every read login call.
	/// </summary>
	private IEnumerable<string> m_readPermission;
	/// <summary>
	/// Permission requested by the publish login; PublishPermissionCheck looks for this same
	/// "publish_actions" entry in the current token.
	/// </summary>
	private IEnumerable<string> m_publishPermission;

	/// <summary>
	/// Message and clip rectangle of a share that is waiting on a login; the publish login callback
	/// reads them back to start the upload.
	/// </summary>
	private string				m_userMessage;
	private Rect				m_imageRect;

	/// <summary>
	/// Reused by every analytics method: each one clears it, adds its own keys, then logs it, so
	/// the contents only describe the most recent event.
	/// </summary>
	private Dictionary<string, object>	parameter = new Dictionary<string, object>();

	public TZFacebookManager()
	{
		m_readPermission = new string[] { "public_profile", "email", "user_friends" };
		m_publishPermission = new string[] { "publish_actions" };
	}

	/// <summary>
	/// Safe to call more than once: the first call starts SDK setup and defers activation to
	/// OnInitCallback, while later calls only report an app activation.
	/// </summary>
	public void Initialize()
	{
		if (!FB.IsInitialized)
			FB.Init( "YOUR_FACEBOOK_APP_ID", true, true, true, false, true, null, null, OnInitCallback );
		else
			FB.ActivateApp();
	}

	/// <summary>
	/// Unity pause message; when the app resumes (pauseStatus false) it reports an activation
	/// again, but only once the SDK has finished initializing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
			if (FB.IsInitialized)
				FB.ActivateApp();
	}

	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}

	public void LogOut()
	{
		FB.LogOut();
	}

	public void LogInWithReadPermission()
	{
		FB.LogInWithReadPermissions( m_readPermission, OnLogInWithReadPermissionCallback );
	}

	/// <summary>
	/// Overload for callers that need their own handling of the login result instead of the default
	/// chaining into a publish login.
	/// </summary>
	public void LogInWithReadPermission(FacebookDelegate<ILoginResult> onCallback)
	{
		FB.LogInWithReadPermissions( m_readPermission, onCallback );
	}

	public void LogInWithPublishPermission()
	{
		FB.LogInWithPublishPermissions( m_publishPermission, OnLogInWithPublishPermissionCallback );
	}

	public void LogInWithPublishPermission(FacebookDelegate<ILoginResult> onCallback)
	{
		FB.LogInWithPublishPermissions( m_publishPermission, onCallback );
	}

	/// <summary>
	/// Thin pass-through to FB.LogAppEvent; valueToSum may be null, and so may parameter for events
	/// that carry no fields.
	/// </summary>
	public void LogEvent(string eventName, float? valueToSum, Dictionary<string, object> parameter = null)
	{
		FB.LogAppEvent( eventName, valueToSum, parameter );
	}

	/// <summary>
	/// Shows the loading indicator at once. With publish permission and a login already present it
	/// shares directly; otherwise it stores the message and rectangle in the fields and asks for a
	/// publish login, whose callback resumes the share.
	/// </summary>
	public void SharedPicture(string userMessage, Rect imageRect)
	{
		UIInGameLoadingController.Show();

		if (PublishPermissionCheck() && IsLoggedIn())
		{
			StartCoroutine(SharePictureCoroutine(userMessage, imageRect));
		}
		else
		{
			m_userMessage = userMessage;
			m_imageRect   = imageRect;

			if (!PublishPermissionCheck() || !IsLoggedIn())
				LogInWithPublishPermission(OnLogInWithPublishPermissionSharedPicture);
		}
	}

	/// <summary>
	/// Hides the loading indicator before waiting for the end of the frame, so the indicator is not
	/// part of the captured pixels; it is shown again once the upload request is sent, and the
	/// upload callback's popup hides it.
	/// </summary>
	private IEnumerator SharePictureCoroutine(string userMessage, Rect clipRect)
	{
		UIInGameLoadingController.Hide();
		// ReadPixels copies from the frame being rendered, so the capture must wait until
		// rendering for this frame is complete.
		yield return new WaitForEndOfFrame();

		// The texture is encoded to PNG bytes, which become the image field of the upload form.
		byte[] screenshot = TakeScreenshot(clipRect).EncodeToPNG();
		FBUploadPicture(screenshot, userMessage);

		yield return null;

		UIInGameLoadingController.Show();
	}

	/// <summary>
	/// Width and height are truncated to int, so a rectangle of 100.7 by 50.2 gives a 100 by 50 RGB
	/// texture without mipmaps; the pixels are read from clipRect into the texture's bottom-left
	/// corner.
	/// </summary>
	private Texture2D TakeScreenshot(Rect clipRect)
	{
		Texture2D tex = new Texture2D((int)clipRect.width, (int)clipRect.height, TextureFormat.RGB24, false);
		tex.ReadPixels(clipRect, 0, 0);
		// Apply pushes the read pixels into the texture before it is encoded.
		tex.Apply();

		return tex;
	}

	/// <summary>
	/// Builds a multipart form with the PNG under "image" and the caption under "message", then
	/// posts it to the current user's photos; OnSharePictureCallback reports the outcome.
	/// </summary>
	private void FBUploadPicture(byte[] picture, string message)
	{
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", picture, "binaree.png");
		wwwForm.AddField("message", message);

		FB.API( "me/photos", HttpMethod.POST, OnSharePictureCallback, wwwForm );
	}

	/// <summary>
	/// Returns false when there is no access token, that is before any login; otherwise it checks
	/// the granted permissions of the current token.
	/// </summary>
	private bool PublishPermissionCheck()
	{
		if (AccessToken.CurrentAccessToken == null)
			return false;

		return AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
	}

	/// <summary>
	/// Returns null rather than throwing when nobody is logged in.
	/// </summary>
	public string GetUserId()
	{
		if (AccessToken.CurrentAccessToken == null)
			return null;

		return AccessToken.CurrentAccessToken.UserId;
	}

	/// <summary>
	/// Both popups hide the loading indicator first, which ends the loading state started by
	/// SharedPicture; they differ only in the body text key.
	/// </summary>
	private void CreateSucceededPopup()
	{
		UIInGameLoadingController.Hide();
		UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("stt045"), BlSingleton<StringDataTable>.Instance.Get("stt046"), BlSingleton<StringDataTable>.Instance.Get("stt048"), null);
	}

	private void CreateFailedPopup()
	{
		UIInGameLoadingController.Hide();
		UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("stt045"), BlSingleton<StringDataTable>.Instance.Get("stt047"), BlSingleton<StringDataTable>.Instance.Get("stt048"), null);
	}

	/// <summary>
	/// Issues a GET with whatever query string the caller passes, using the same callback type as
	/// the friend queries.
	/// </summary>
	public void GetNextPageData(string apiQuery, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(apiQuery, HttpMethod.GET, callback);
	}

	/// <summary>
	/// Both friend queries ask for ids, names and a 64 by 64 picture, the fields that
	/// TZFacebookProfile reads back.
	/// </summary>
	public void GetPlayingFriend(FacebookDelegate<IGraphResult> callback)
	{
		FB.API("me/friends?fields=id,first_name,last_name,picture.width(64).height(64)", HttpMethod.GET, callback);
	}

	public void GetInvitableFriend(FacebookDelegate<IGraphResult> callback)
	{
		FB.API("me/invitable_friends?fields=id,first_name,last_name,picture.width(64).height(64)", HttpMethod.GET, callback);
	}

	public void GetUserProfilePicture(string userId, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(userId + "/picture?width=64&height=64", HttpMethod.GET, callback);
	}

	// Gift(App Request)
	// https://developers.facebook.com/docs/gaming/samples/requests-api
	public void SendGift(string message, string data, IEnumerable<string> to, FacebookDelegate<IAppRequestResult> callback)
	{
		// Sends an app request to the given recipients with an empty title; data travels with the
		// request and can be read back by the recipient.
		FB.AppRequest(
				message:      message
			,	to:           to
			,	filters:      null
			,	excludeIds:   null
			,	maxRecipients: null
			,	data:         data
			,	title:        string.Empty
			,	callback:     callback
			);
	}

	public void GetGift(FacebookDelegate<IGraphResult> callback)
	{
		FB.API("me/apprequests?fields=from,id,created_time,to", HttpMethod.GET, callback);
	}

	/// <summary>
	/// The request id is combined with the current token string in the query, so this needs a
	/// logged-in user; without a token CurrentAccessToken is null and the call throws.
	/// </summary>
	public void DeleteGift(string requestId, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(requestId + "?access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.DELETE, callback);
	}

	public void GetLikes(FacebookDelegate<IGraphResult> callback)
	{
		FB.API("me/likes?fields=app_id", HttpMethod.GET, callback);
	}

	public void GetUserName(string userId, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(userId + "?fields=id,first_name,last_name", HttpMethod.GET, callback);
	}

	/// <summary>
	/// Invites use the same app request path as gifts, with no difference in arguments.
	/// </summary>
	public void SendInvite(string message, string data, IEnumerable<string> to, FacebookDelegate<IAppRequestResult> callback)
	{
		SendGift(message, data, to, callback);
	}

	/// <summary>
	/// Runs once SDK setup ends; only on success does it report the activation and fetch deferred
	/// app link data, handing it to the analytics singleton's deep link handler.
	/// </summary>
	private void OnInitCallback()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			FB.Mobile.FetchDeferredAppLinkData(BlSingleton<TZAnalyticsMAT>.Instance.OnFacebookDeepLinkCallback);
		}
	}

	/// <summary>
	/// Default read login callback: after a successful login it requests publish permission as a
	/// second step if the token does not yet have it.
	/// </summary>
	private void OnLogInWithReadPermissionCallback(ILoginResult result)
	{
		if (IsLoggedIn())
		{
			if (!PublishPermissionCheck())
				LogInWithPublishPermission();
		}
	}

	private void OnLogInWithPublishPermissionCallback(ILoginResult result)
	{
	}

	/// <summary>
	/// A cancelled or failed upload shows the failure popup, and anything else shows the success
	/// popup.
	/// </summary>
	private void OnSharePictureCallback(IGraphResult result)
	{
		if (result.Cancelled || result.Error != null)
		{
			CreateFailedPopup();
		}
		else
		{
			CreateSucceededPopup();
		}
	}

	/// <summary>
	/// Used only after a read login during a share: a failed or cancelled login shows the failure
	/// popup, a login without publish permission asks for it with the default callback, and
	/// otherwise the stored share is uploaded.
	/// </summary>
	private void OnLogInWithReadPermissionSharedPicture(ILoginResult result)
	{
		if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
		{
			if (!PublishPermissionCheck())
				LogInWithPublishPermission();
			else
				StartCoroutine(SharePictureCoroutine(m_userMessage, m_imageRect));
		}
		else
		{
			CreateFailedPopup();
		}
	}

	/// <summary>
	/// Resumes the share stored by SharedPicture once the publish login succeeds; cancellation or
	/// an error ends the flow with the failure popup.
	/// </summary>
	private void OnLogInWithPublishPermissionSharedPicture(ILoginResult result)
	{
		if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
			StartCoroutine(SharePictureCoroutine(m_userMessage, m_imageRect));
		else
			CreateFailedPopup();
	}

	/// <summary>
	/// The count goes into the "numToSum" field, while valueToSum itself is left null.
	/// </summary>
	public void LogAbuseEvent(int abuseCount)
	{
        parameter.Clear();

		parameter.Add("numToSum", abuseCount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent( "Abusing", null, parameter );
	}

	/// <summary>
	/// Maps the reward type to one of four event families; the six utility rewards all log as the
	/// ticket event, and any value not listed logs nothing.
	/// </summary>
	public void LogAdPerformanceEvent(DroneAdRewardType rewardType, double amount)
	{
		switch(rewardType)
		{
			case DroneAdRewardType.Enzyme:		LogEnzymeAdEvent(amount);		break;
			case DroneAdRewardType.Gold:		LogGoldAdEvent(amount);			break;
			case DroneAdRewardType.Crystal:		LogCrystalAdEvent(amount);			break;

			case DroneAdRewardType.AutoTap:
			case DroneAdRewardType.Reload:
			case DroneAdRewardType.Eraser:
			case DroneAdRewardType.CooldownReset:
			case DroneAdRewardType.OfflineEnzyme:
			case DroneAdRewardType.GoldProduct:				LogTicketAdEvent(amount);		break;
		}
	}

	/// <summary>
	/// Same mapping as LogAdPerformanceEvent, but into the "Accept" variants of the events.
	/// </summary>
	public void LogAdPerformanceAcceptEvent(DroneAdRewardType rewardType, double amount)
	{
		switch(rewardType)
		{
			case DroneAdRewardType.Enzyme:		LogEnzymeAdAcceptEvent(amount);		break;
			case DroneAdRewardType.Gold:		LogGoldAdAcceptEvent(amount);			break;
			case DroneAdRewardType.Crystal:		LogCrystalAdAcceptEvent(amount);		break;

			case DroneAdRewardType.AutoTap:
			case DroneAdRewardType.Reload:
			case DroneAdRewardType.Eraser:
			case DroneAdRewardType.CooldownReset:
			case DroneAdRewardType.OfflineEnzyme:
			case DroneAdRewardType.GoldProduct:				LogTicketAdAcceptEvent(amount);		break;
		}
	}

	public void LogEnzymeAdEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceEnzyme", null, parameter);
	}

	public void LogEnzymeAdAcceptEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceEnzymeAccept", null, parameter);
	}

	public void LogGoldAdEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceGold", null, parameter);
	}

	public void LogGoldAdAcceptEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceGoldAccept", null, parameter);
	}

	public void LogCrystalAdEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceCrystal", null, parameter);
	}

	public void LogCrystalAdAcceptEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceCrystalAccept", null, parameter);
	}

	public void LogTicketAdEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceTicket", null, parameter);
	}

	public void LogTicketAdAcceptEvent(double amount)
	{
		SetAdPerformanceEventParameter(amount);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("AdPerformanceTicketAccept", null, parameter);
	}

	/// <summary>
	/// Fills the shared dictionary with the current tier, total awaken count and the reward amount;
	/// every ad performance event uses exactly these three fields.
	/// </summary>
	private void SetAdPerformanceEventParameter(double amount)
	{
        parameter.Clear();

		parameter.Add("numStage"		, BlSingleton<GameSaveDataManager>.Instance.stage.currentTier			);
		parameter.Add("numAwaken"		, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount		);

		parameter.Add("numAmount"		, amount															);
	}

	/// <summary>
	/// Fires only before the first awakening, on wave 10 of the tier just below the one that opens
	/// awakening; for example, if that minimum tier is 5 the event fires at tier 4, wave 10.
	/// </summary>
	public void LogFirstAwakenAvailable()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

		int minAvailableAwakenForFirstTimeTier = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen();

		if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == minAvailableAwakenForFirstTimeTier - 1 && (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave == 10)
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwakenReady", null, null);
	}

	public void LogAwakenCountEvent()
	{
		// Counts the awakening now happening, so a stored total of 9 gives 10 and logs
		// FunnelAwaken10.
		int awakenCount = (int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount + 1;

        parameter.Clear();

		parameter.Add("numStage", BlSingleton<GameSaveDataManager>.Instance.stage.currentTier		);
		parameter.Add("numAwaken", awakenCount);

		// Counts above 100 log nothing, though the dictionary has already been refilled.
		if (awakenCount > 100)
			return;

		if (awakenCount == 1)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken1", null, parameter);
		}
		else if (awakenCount == 2)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken2", null, parameter);
		}
		else if (awakenCount == 3)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken3", null, parameter);
		}
		else if (awakenCount == 4)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken4", null, parameter);
		}
		else if (awakenCount == 5)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken5", null, parameter);
		}
		// A separate chain from the one above, so counts 1 to 5 and counts 10, 20 and 100 are
		// checked independently; a count such as 7 logs nothing.
		if (awakenCount == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken10", null, parameter);
		}
		else if (awakenCount == 20)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken20", null, parameter);
		}
		else if (awakenCount == 100)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelAwaken100", null, parameter);
		}
	}


	/// <summary>
	/// Logged only before the first awakening, so the numAwaken field is always 0 when it is sent.
	/// </summary>
	public void LogBossTrialEvent(int stage, int tryingCount)
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

        parameter.Clear();

		parameter.Add("numStage", stage												);
		parameter.Add("numAwaken", BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount			);
		parameter.Add("numTrial", tryingCount										);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("StageTrialCount", null, parameter);
	}

	/// <summary>
	/// Current resource balances at stage clear, logged only before the first awakening.
	/// </summary>
	public void LogCurrentResourceInfoEventWhenStageClear()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

        parameter.Clear();

		parameter.Add("numStage", BlSingleton<GameSaveDataManager>.Instance.stage.currentTier			);
		parameter.Add("numAwaken", BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount	);
		parameter.Add("numEnzyme", BlSingleton<GameSaveDataManager>.Instance.resource.enzyme				);
		parameter.Add("numGold", BlSingleton<GameSaveDataManager>.Instance.resource.gold				);
		parameter.Add("numCrystal", BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get()		);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("EconomyCurrentResource", null, parameter);
	}

	/// <summary>
	/// Like the current-resource event but with lifetime totals from the statistics manager rather
	/// than balances from the save data.
	/// </summary>
	public void LogTotalResourceInfoEventWhenStageClear()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

        parameter.Clear();

		parameter.Add("numStage"			, BlSingleton<GameSaveDataManager>.Instance.stage.currentTier					);
		parameter.Add("numAwaken"			, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount		);
		parameter.Add("numEnzyme"			, BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.totalAcquiredEnzyme		);
		parameter.Add("numGold"				, BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.totalGainedGold		);
		parameter.Add("numCrystal"			, BlSingleton<StatisticsDataManager>.Instance.itemStatistics.totalAcquiredCrystal		);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("EconomyResourceProduced", null, parameter);
	}

	/// <summary>
	/// Splits the enzyme spent on survivors, the lab and the mine, again only before the first
	/// awakening.
	/// </summary>
	public void LogUsedResourceInfoEventWhenStageClear()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

        parameter.Clear();

		parameter.Add("numStage"					, BlSingleton<GameSaveDataManager>.Instance.stage.currentTier					);
		parameter.Add("numAwaken"					, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount	);
		parameter.Add("numEnzymeToSurvivor"			, BlSingleton<StatisticsDataManager>.Instance.analyticsData.totalUsedEnzymeHero		);
		parameter.Add("numEnzymeToLab"				, BlSingleton<StatisticsDataManager>.Instance.analyticsData.totalUsedEnzymeLab			);
		parameter.Add("numEnzymeToMine"				, BlSingleton<StatisticsDataManager>.Instance.analyticsData.totalUsedMineLevelupCurrency);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("EconomyEnzymeSpentSplit", null, parameter);
	}

	/// <summary>
	/// Unlike the resource events, this one and the lab event are logged whatever the awaken count.
	/// </summary>
	public void LogHeroInfoEventWhenStageClear()
	{
        parameter.Clear();

		// Index 0 is left at 0 and never sent; slots 1 to 5 map to the five named hero fields, and
		// a hero that is not opened reports level 0.
		int[]	nHeroLevel = new int[ 6 ];
		for (int i = 1; i < nHeroLevel.Length; ++i)
		{
			if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i] == false)
				nHeroLevel[i] = 0;
			else
				nHeroLevel[i] = (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i];
		}

		parameter.Add("numStage"			, BlSingleton<GameSaveDataManager>.Instance.stage.currentTier				);
		parameter.Add("numAwaken"			, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount	);
		parameter.Add("numLevelJason"		, nHeroLevel[1]);
		parameter.Add("numLevelAmy"			, nHeroLevel[2]);
		parameter.Add("numLevelKurt"		, nHeroLevel[3]);
		parameter.Add("numLevelEd"			, nHeroLevel[4]);
		parameter.Add("numLevelLarry"		, nHeroLevel[5]);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("LevelSurvivor", null, parameter);
	}

	public void LogLabInfoEventWhenStageClear()
	{
        parameter.Clear();

		parameter.Add("numStage"			, BlSingleton<GameSaveDataManager>.Instance.stage.currentTier				);
		parameter.Add("numAwaken"			, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount	);
		// Lab upgrade levels 0 to 3 are sent under four fixed field names, so the order of these
		// indexes decides which field gets which level.
		parameter.Add("numLevelZombology"	, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[0]		);
		parameter.Add("numLevelMarkmanship"	, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[1]	);
		parameter.Add("numLevelWeapons"		, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[2]		);
		parameter.Add("numLevelEnzyme"		, BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[3]		);

		BlSingleton<TZFacebookManager>.Instance.LogEvent("LevelLab", null, parameter);
	}

	// Facebook Analytics predefined Application Lifecycle Events
	// Ref. https://developers.facebook.com/docs/ios/app-events#lifecycle

	public void LogAppActivated()
	{
		LogEvent("fb_mobile_activate_app", null, null);
	}

	public void LogCompletedRegistration()
	{
		LogEvent("fb_mobile_complete_registration", null, null);
	}

	/// <summary>
	/// The awaken count is reported through the predefined level-achieved event.
	/// </summary>
	public void LogAwaken(int awakenCount)
	{
        parameter.Clear();

		parameter.Add("numAwaken", awakenCount);
		LogEvent("fb_mobile_level_achieved", null, parameter);
	}

	public void LogTrophyAchievement(int achievementId, int achievementGrade)
	{
        parameter.Clear();

		parameter.Add("numAchievementID", achievementId);
		parameter.Add("numStarGrade", achievementGrade);
		LogEvent("fb_mobile_achievement_unlocked", null, parameter);
	}

	public void LogCompletedTutorial()
	{
		LogEvent("fb_mobile_tutorial_completion", null, null);
	}

	/// <summary>
	/// Each purchase and spending event clears the shared dictionary before adding its own fields.
	/// </summary>
	public void LogSpendCrystal(int crystalAmount, int productID)
	{
        parameter.Clear();

		parameter.Add("numCrystal", (int)crystalAmount		);
		parameter.Add("numProductID", (int)productID		);

		LogEvent("SpentCredits", null, parameter);
	}

	public void LogTryPurchase(string moneyCode, float price, int crystalAmount)
	{
        parameter.Clear();

		parameter.Add("strCurrency", moneyCode);
		parameter.Add("numValue", price);
		parameter.Add("numCrystal", (int)crystalAmount);
		LogEvent("TryToPurchase", null, parameter);
	}

	public void LogCompletedPurchase(string moneyCode, float price, int crystalAmount)
	{
        parameter.Clear();

		parameter.Add("strCurrency", moneyCode);
		parameter.Add("numValue", price);
		parameter.Add("numCrystal", (int)crystalAmount);
		LogEvent("SucceedPurchase", null, parameter);
	}

	/// <summary>
	/// Fires every stage-clear event in a fixed order; each callee clears the shared dictionary
	/// before using it, and several of them log nothing once an awakening has happened.
	/// </summary>
	public void LogStageClearIntegratedEvent()
	{
		LogStageClearEvent();
		LogFirstAwakenAvailable();
		LogHeroInfoEventWhenStageClear();
		LogLabInfoEventWhenStageClear();
		LogCurrentResourceInfoEventWhenStageClear();
		LogTotalResourceInfoEventWhenStageClear();
		LogUsedResourceInfoEventWhenStageClear();
	}

	public void LogStageReady()
	{
		BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStageReady", null, null);
	}

	/// <summary>
	/// Logged only while no awakening has happened yet.
	/// </summary>
	public void LogFirstAwaken()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

		BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStageAwaken", null, null);
	}

	/// <summary>
	/// Logs a funnel milestone only on wave 10 of the listed tiers (1, 2, 4, 6, 10, 15, 20, then
	/// every 10 up to 80), and only before the first awakening; tier 3, wave 10 logs nothing.
	/// </summary>
	public void LogStageClearEvent()
	{
		if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0)
			return;

		int currentStageStep	= (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier;
		int currentWave			= (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave;

		if (currentStageStep == 1 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage01", null, null);
		}
		else if (currentStageStep == 2 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage02", null, null);
		}
		else if (currentStageStep == 4 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage04", null, null);
		}
		else if (currentStageStep == 6 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage06", null, null);
		}
		else if (currentStageStep == 10 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage10", null, null);
		}
		else if (currentStageStep == 15 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage15", null, null);
		}
		else if (currentStageStep == 20 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage20", null, null);
		}
		else if (currentStageStep == 30 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage30", null, null);
		}
		else if (currentStageStep == 40 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage40", null, null);
		}
		else if (currentStageStep == 50 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage50", null, null);
		}
		else if (currentStageStep == 60 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage60", null, null);
		}
		else if (currentStageStep == 70 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage70", null, null);
		}
		else if (currentStageStep == 80 && currentWave == 10)
		{
			BlSingleton<TZFacebookManager>.Instance.LogEvent("FunnelStage80", null, null);
		}
	}

	/// <summary>
	/// The ticket kind is sent as a plain int under "numKind" for both the acquire and the use
	/// event.
	/// </summary>
	public void LogAcquiredTicketEvent(int ticketType)
	{
        parameter.Clear();

		parameter.Add("numKind", ticketType);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("EconomyTicketAcquired", null, parameter);
	}

	public void LogUsedTicketEvent(int ticketType)
	{
        parameter.Clear();

		parameter.Add("numKind", ticketType);
		BlSingleton<TZFacebookManager>.Instance.LogEvent("EconomyTicketUsed", null, parameter);
	}
}















/// <summary>
/// Plain copy of one Graph profile: id, names, picture and a selection flag that starts false in
/// both constructors.
/// </summary>
public struct TZFacebookProfile
{
    public string Id;
    public string FirstName;
    public string LastName;
	public bool Selected;
    public PictureInfo Picture;

	public TZFacebookProfile(string id, string firstName, string lastName, PictureInfo picture)
	{
		Id        = id;
		FirstName = firstName;
		LastName  = lastName;
		Picture   = picture;
		Selected  = false;
	}

    /// <summary>
    /// Fields missing from the dictionary become empty strings. A missing picture or picture data
    /// falls back to a 64 by 64 silhouette with no URL. If "picture" or "data" holds something
    /// other than a dictionary, the cast throws InvalidCastException.
    /// </summary>
    public TZFacebookProfile(Dictionary<string, object> profile)
    {
        if (!Utilities.TryGetValue(profile, "id", out Id))
            Id = string.Empty;

        if (!Utilities.TryGetValue(profile, "first_name", out FirstName))
            FirstName = string.Empty;

        if (!Utilities.TryGetValue(profile, "last_name", out LastName))
            LastName = string.Empty;

		if (profile.ContainsKey("picture"))
		{
			var pictureResults = (Dictionary<string, object>)profile["picture"];
			if (pictureResults.ContainsKey("data"))
				Picture = new PictureInfo((Dictionary<string, object>)pictureResults["data"]);
			else
				Picture = new PictureInfo( 64, 64, true, string.Empty );
		}
		else
			Picture = new PictureInfo( 64, 64, true, string.Empty );

		Selected = false;
    }

    /// <summary>
    /// Picture data as returned by the Graph API. The sprite is not part of that data and starts
    /// null in both constructors.
    /// </summary>
    public struct PictureInfo
    {
        public int Height;
        public int Width;
        public bool IsSilhouette;
        public string Url;
		public Sprite sprite;

		/// <summary>
		/// Parameter order is height then width, which matches the 64, 64 fallback used by the
		/// profile constructor.
		/// </summary>
		public PictureInfo(int height, int width, bool isSilhouette, string url)
		{
			Height       = height;
			Width        = width;
			IsSilhouette = isSilhouette;
			Url          = url;
			sprite       = null;
		}

        /// <summary>
        /// Any missing key gets the same defaults as the profile fallback: 64 high, 64 wide,
        /// silhouette true and an empty URL.
        /// </summary>
        public PictureInfo(Dictionary<string, object> pictureInfo)
        {
            if (!Utilities.TryGetValue(pictureInfo, "height", out Height))
                Height = 64;

            if (!Utilities.TryGetValue(pictureInfo, "width", out Width))
                Width = 64;

            if (!Utilities.TryGetValue(pictureInfo, "is_silhouette", out IsSilhouette))
                IsSilhouette = true;

            if (!Utilities.TryGetValue(pictureInfo, "url", out Url))
                Url = string.Empty;

			sprite = null;
        }
    }
}
