/*
 * Runs the whole game through scripted button presses and waits, then checks what each outside
 * service received or what the screen printed. Most tests start with Game.Play, send command
 * strings through Game.Run and read the printed screen from Program.Show. Some tests keep the data
 * folder returned by Play and restart from it, to check what was saved. Helpers read a user's app
 * requests from the Facebook store, build an encoded coupon link, find an item shop cell, and tap
 * a drone until a counter grows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Language reload, Facebook, deep links, ads, analytics, achievements, resources, sound.
public class ServicesJobTests
{
	[Fact]
	public void ChangingTheLanguageReloadsTheTablesInThatLanguageThenReturnsToBattleAndARestartKeepsIt()
	{
		// Play returns the data folder; Restart later starts a new session from it, so the
		// Japanese choice made before "quit" is checked in that new session.
		string data = Game.Play();
		// After German is chosen, "wait 4" gives the reload time to finish; the checks below
		// expect the battle scene to be loaded again, with zombies.
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnLangaugeClicked", "wait 1", "press UILanguageContext.OnGermanButtonClicked", "wait 4");
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
		// The battle's HUD is the reloaded scene's only: the old scene's Canvas is not kept (InfoSideController is its child).
		string shown = Program.Show();
		// Assert.Single with a predicate fails if two coin amount lines are printed, which is how
		// a second copy of the HUD would show up.
		Assert.Single(shown.Split('\n'), l => l.StartsWith("  text Canvas/UI_Coin/Amount:"));
		Assert.Contains("text Canvas/ZombieWaveInfo/textStageInfo: 1", shown);
		Game.Run("press GMBController.OnSettingClicked", "wait 1");
		// The settings button now shows the German label, so the string tables themselves were
		// reloaded, not just the saved setting.
		Assert.Contains("Setting/Button4: Sprache", Program.Show());
		Game.Run("press UISettingLayer.OnLangaugeClicked", "wait 1", "press UILanguageContext.OnJapaneseButtonClicked", "wait 4", "quit");
		Game.Restart(data);
		Game.Run("wait 4");
		// After the restart, the save holds Japanese, and both the string table and the guide
		// table return Japanese text for their keys.
		Assert.Equal("Japanese", BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language);
		Assert.Equal("言語", BlSingleton<StringDataTable>.Instance.Get("set008"));
		Assert.Equal("画面をタップしてゾンビを撃とう。", BlSingleton<GuideDataTable>.Instance.Get("hlp001"));
	}

	// The app requests in the Facebook stand-in's store sent to a user (answered on the next frame).
	static List<Dictionary<string, object>> Requests(string user)
	{
		// found stays null until the callback runs, so returning before EngineHost.Frame would
		// give null. The callback expects "data" to be a list whose items are dictionaries, one
		// per app request.
		List<Dictionary<string, object>> found = null;
		FB.API(user + "/apprequests", HttpMethod.GET, r => found = ((List<object>)r.ResultDictionary["data"]).Cast<Dictionary<string, object>>().ToList());
		EngineHost.Frame();
		return found;
	}

	[Fact]
	public void ALanguageWithoutTablesFallsBackToEnglishAndOnlyKoreanSetsTheKoreanFlag()
	{
		// Works on a bare setting object without starting the game: an unknown language name is
		// stored as English, and the Korean flag is set by Korean and cleared again by Japanese.
		var setting = new GameSaveDataGNBSetting();
		setting.SetLanguage("Klingon");
		Assert.Equal("English", setting.language);
		setting.SetLanguage("Korean");
		Assert.True(setting.isCurrenLanguageKorean);
		setting.SetLanguage("Japanese");
		Assert.Equal("Japanese", setting.language);
		Assert.False(setting.isCurrenLanguageKorean);
	}

	[Fact]
	public void FacebookLoginReceivesAFriendsGiftSharesAPngReturnsTheGiftThenSendsGiftsAndInvites()
	{
		string data = Game.Play();
		// The second friend is added with an extra true argument; later in this test gifts go to
		// the first friend and the invite to the second.
		FB.AddFriend("20001", "Ann", "Lee");
		FB.AddFriend("20002", "Bob", "Kim", true);
		// A pending Gift request from friend 20001 to the local user; logging in must pick it up.
		FB.AddAppRequest("20001", new[] { FB.LocalUserId }, "Zap Zombies Gift!", "Gift");
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnFacebookClicked", "wait 1", "press UIFacebookContext.OnShareButtonClicked", "wait 3");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("20001", BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.GetFirstRecord().userId);
		// After login, no requests are left for the local user: the gift was moved from the store
		// into the social receive data.
		Assert.Empty(Requests(FB.LocalUserId));
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2");
		// Single requires exactly one PNG in the data folder's Facebook photos folder, and the
		// file's first bytes must match the PNG signature.
		byte[] png = File.ReadAllBytes(Directory.GetFiles(Path.Combine(data, "Facebook", "photos"), "*.png").Single());
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Assert.Contains("Shared on Facebook.", Program.Show());

		// The next start opens the return popup for the unreturned gift; the gift waits as a drone behind the social button.
		Game.Run("quit");
		Game.Restart(data);
		// "wait 10" lets startup finish before the social popup is expected to be open on its
		// return context.
		Game.Run("wait 10");
		Assert.Equal(UISocialContextType.Return, UIPopupManager.socialLayerPopup.currentContext.type);
		Game.Run("press UIPopupSocialLayer.OnSendButtonClicked", "wait 1", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2");
		// Sending from the return popup puts exactly one Gift request in friend 20001's list.
		Assert.Equal("Gift", Requests("20001").Single()["data"]);
		Game.Run("press UISocialButton.OnButtonClicked", "wait 1");
		// Pressing the social button while a gift waits flies exactly one picture drone and
		// empties the receive list.
		Assert.Single(Object.FindObjectsOfType<PictureDroneController>());
		Assert.Equal(0, BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.ListCount());

		// With no gift waiting the button opens the gift popup; from it, the invite popup.
		Game.Run("wait 2", "press UISocialButton.OnButtonClicked", "wait 2", "press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1");
		// The gift sent from the gift popup is the second Gift request to 20001, after the
		// returned one.
		Assert.Equal(2, Requests("20001").Count(r => (string)r["data"] == "Gift"));
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2", "press UISocialButton.OnButtonClicked", "wait 2", "press UIPopupSocialLayer.OnOpenInvitePopup", "wait 2");
		Game.Run("press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1");
		Assert.Equal("Invite", Requests("20002").Single()["data"]);
		Assert.Contains("Invitation sent!", Program.Show());
	}

	[Fact]
	public void TheSocialButtonsFriendsPopupListsAPlayingFriendForAGiftThenAnInvitableOneForAnInviteAndWakesAlone()
	{
		Game.Play();
		FB.AddFriend("20001", "Ann", "Lee");
		FB.AddFriend("20002", "Bob", "Kim", true);
		// Login here goes through the settings context's login button, and the menu layer is
		// closed before the social button is pressed.
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingContext.OnFacebookLogInButtonClicked", "wait 1", "press UILayerBackgroundButton.CloseOpenedGNBLayer", "wait 1");
		Game.Run("press UISocialButton.OnButtonClicked", "wait 2");
		string screen = Program.Show();
		Assert.Contains("m_firstNameText: Ann", screen);
		// No Canvas/m_layer line means the friends popup opened with no menu layer behind it.
		Assert.DoesNotContain("Canvas/m_layer", screen);
		Game.Run("press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2");
		Assert.Equal("Gift", Requests("20001").Single()["data"]);

		Game.Run("press UISocialButton.OnButtonClicked", "wait 2", "press UIPopupSocialLayer.OnOpenInvitePopup", "wait 2");
		Assert.Contains("m_firstNameText: Bob", Program.Show());
		Game.Run("press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1");
		Assert.Equal("Invite", Requests("20002").Single()["data"]);
		// No exception may have been recorded across the gift and invite popups.
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AFriendsSecondGiftWithinADayIsRefusedAndOneSentADayAgoIsTakenAgain()
	{
		var received = new SocialReceiveSaveData();
		received.Initialize();
		// Gift builds an initialized receive record from friend 20001 with the given request id
		// and send time.
		SocialReceiveSaveDataRecord Gift(string id, DateTime sent) { var r = new SocialReceiveSaveDataRecord(); r.Initialize(); r.requestId = id; r.userId = "20001"; r.sentDate = sent; return r; }
		// A gift sent 23 hours ago is accepted; a second gift from the same friend sent now is
		// refused.
		Assert.True(received.AddRecord(Gift("r1", DateTime.UtcNow.AddHours(-23))));
		Assert.False(received.AddRecord(Gift("r2", DateTime.UtcNow)));
		// After OnResume, a new gift from that friend is still refused while the accepted one is
		// 23 hours old.
		received.OnResume();
		Assert.False(received.AddRecord(Gift("r1", DateTime.UtcNow)));

		var old = new SocialReceiveSaveData();
		old.Initialize();
		// Here the first gift is 25 hours old, and after OnResume a new gift from the same friend
		// is accepted.
		Assert.True(old.AddRecord(Gift("r3", DateTime.UtcNow.AddHours(-25))));
		old.OnResume();
		Assert.True(old.AddRecord(Gift("r4", DateTime.UtcNow)));

		// Sent records are found by the receiving user's id.
		var sent = new SocialSendSaveData();
		var record = new SocialSendSaveDataRecord();
		record.Initialize();
		record.userId = "20001";
		sent.AddRecord(record);
		Assert.True(sent.IsRecordedUserExist("20001"));
	}

	// A coupon link as the deep-link gift controller decodes it: each of its four steps undoes itself, so encoding runs them in reverse.
	static string CouponLink(string coupon)
	{
		// Mirrors each digit, capital letter and small letter within its own range and turns '+'
		// into '!'. For example, '0' becomes '9', 'A' becomes 'Z' and 'b' becomes 'y'; other
		// characters stay as they are.
		char[] c = coupon.Select(ch => ch >= '0' && ch <= '9' ? (char)('9' - ch + '0') : ch >= 'A' && ch <= 'Z' ? (char)('Z' - ch + 'A') : ch >= 'a' && ch <= 'z' ? (char)('z' - ch + 'a') : ch == '+' ? '!' : ch).ToArray();
		int n = c.Length;
		// Swaps the first half with the second half. With an odd length, the last character stays
		// in place; for n = 5, characters 0 and 2 swap, 1 and 3 swap, and 4 stays.
		for (int i = 0; i < n / 2; i++) { char t = c[i]; c[i] = c[n / 2 + i]; c[n / 2 + i] = t; }
		Array.Reverse(c);
		// Swaps each pair of neighbours. Traced for "ab12": mirrored "zy87", halves swapped
		// "87zy", reversed "yz78", pairs swapped "zy87".
		for (int i = 0; i < n - 1; i += 2) { char t = c[i]; c[i] = c[i + 1]; c[i + 1] = t; }
		return "zapzombies://" + new string(c) + "?mat_click_id=1";
	}

	/// <summary>
	/// Delivers the link to the deep-link callback, then pauses and resumes the app and waits. The
	/// tests expect any coupon drone to exist after these steps.
	/// </summary>
	static void OpenLink(string coupon) { Game.Run("press TZAnalyticsMAT.OnDeepLinkCallback " + CouponLink(coupon), "pause", "resume", "wait 2"); }

	[Fact]
	public void ACouponDeepLinkSendsAGiftDroneWithItsCrystalsAndTheSameEventCodeGivesNothingTheSecondTime()
	{
		Game.Play();
		// A coupon link with 50 crystals and event code EVT01 must produce exactly one drone;
		// tapping it raises the fresh save's crystals to 50.
		OpenLink("Coupon+2+50+EVT01");
		DroneController drone = Object.FindObjectsOfType<DroneController>().Single();
		Game.Run("wait 3");
		var resource = BlSingleton<GameSaveDataManager>.Instance.resource;
		TapDrone(drone, () => resource.crystal.Get());
		Assert.Equal(50, resource.crystal.Get());
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
		// Opening the same event code again produces no drone.
		OpenLink("Coupon+2+50+EVT01");
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
	}

	[Fact]
	public void DeepLinksThatAreNoCouponOrGiveNothingSendNoDrone()
	{
		Game.Play();
		// Zero crystals, a kind other than Coupon, and a link with no event code each send no
		// drone. The Reward link's event code is not recorded as used either.
		OpenLink("Coupon+2+0+EVT02");
		OpenLink("Reward+2+50+EVT03");
		OpenLink("Coupon+2+50");
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
		Assert.False(BlSingleton<GameSaveDataManager>.Instance.eventReward.CheckEventCode("EVT03"));
	}

	[Fact]
	public void TheDronesVideoPlaysOnTheFirstNetworkOfAdControlAndGrantsItsCrystals()
	{
		Game.Play();
		var shown = new List<string>();
		// Logs each ad state message together with the module type of the ad that sent it, so the
		// list shows which network played.
		BlSingleton<TZAdvertiseManager>.Instance.RegisterAdsStateCallback(i => shown.Add(i.message + " " + BlSingleton<BlAdvertiseManager>.Instance.GetAdvertiseModuleType(i.sender)));
		// Asks for a crystal drone with an ad; the final check expects these 5 crystals to be
		// granted.
		BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestPlayDrone(DroneController.Present.CrystalWidthAd, 5, 0);
		Game.Run("wait 3");
		DroneController drone = Object.FindObjectsOfType<DroneController>().Single();
		// Taps the drone's current position up to six times, one second apart, stopping once its
		// popup exists.
		for (int i = 0; i < 6 && Object.FindObjectsOfType<UIPopupDrone>().Length == 0; i++)
		{
			Game.Tap(drone.transform.position);
			Game.Run("wait 1");
		}
		Assert.Contains("Watch a video to get this present?", Program.Show());
		// "wait 20" covers the video. Exactly one FinishAds from UnityAds must be logged, and the
		// 5 crystals granted.
		Game.Run("press UIPopupDrone.OnConfirmButtonClicked", "wait 2", "press UIPopupDroneReward.OnRewardButtonClicked", "wait 20");
		Assert.Equal(new[] { "FinishAds UnityAds" }, shown);
		Assert.Equal(5, BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get());

		// The item shop's enzyme buff plays its video the same way, then the buff runs.
		ShopCell(ItemShopType.EnzymeBuffWithAd).OnUseButtonClick();
		Game.Run("wait 1");
		Assert.Equal(new[] { "FinishAds UnityAds", "FinishAds UnityAds" }, shown);
		Assert.True(BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_EnzymeBuff));
	}

	// An item shop cell, the shop opened and scrolled to the last items.
	static UIItemCellData ShopCell(ItemShopType type)
	{
		// If no cell of that type is on screen, opens the market and scrolls it to offset 10.
		// First throws InvalidOperationException when the type is not listed at all; the
		// like-reward test relies on this.
		if (!Object.FindObjectsOfType<UIItemCellData>().Any(c => c.ItemData.itemType == type))
		{
			Game.Run("press GMBController.OnMarketClicked", "wait 1");
			Object.FindObjectOfType<UIItemShopLayer>().SetForceOffsetPosition(10);
			Game.Run("wait 1");
		}
		return Object.FindObjectsOfType<UIItemCellData>().First(c => c.ItemData.itemType == type);
	}

	// Taps a drone where it flies until the counter grows.
	static void TapDrone(DroneController drone, Func<int> counter)
	{
		// Stops after six taps or as soon as the counter changes; the final "wait 5" lets the
		// reward finish arriving.
		int before = counter();
		for (int i = 0; i < 6 && counter() == before; i++)
		{
			Game.Tap(drone.transform.position);
			Game.Run("wait 1");
		}
		Game.Run("wait 5");
	}

	[Fact]
	public void TheFacebookLikeRewardLogsInThenGivesItsCrystalsByDroneOnce()
	{
		Game.Play();
		// The first use of the like reward logs in through a popup; the second use, after pause
		// and resume, shows the thanks message.
		ShopCell(ItemShopType.LikeReward).OnUseButtonClick();
		Game.Run("wait 2", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 1");
		Assert.True(FB.IsLoggedIn);
		ShopCell(ItemShopType.LikeReward).OnUseButtonClick();
		Game.Run("pause", "resume", "wait 1");
		Assert.Contains("Thanks for the like! Tap OK to get your reward.", Program.Show());
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 5");
		var crystal = BlSingleton<GameSaveDataManager>.Instance.resource.crystal;
		TapDrone(Object.FindObjectsOfType<DroneController>().Single(), () => crystal.Get());
		// The like reward's drone brings 20 crystals.
		Assert.Equal(20, crystal.Get());
		Assert.True(BlSingleton<GameSaveDataManager>.Instance.estimate.bFacebookLike);
		// Once given, the like reward leaves the shop's list.
		Assert.Throws<InvalidOperationException>(() => ShopCell(ItemShopType.LikeReward));
		Assert.Contains(ItemShopType.EnzymeBuffWithAd, Object.FindObjectsOfType<UIItemCellData>().Select(c => c.ItemData.itemType));
	}

	[Fact]
	public void ClosingAMenuShowsAnInterstitialOnlyWhenTheSystemTableTimesHavePassedAndNoPurchaseBlocksAds()
	{
		string copy = Game.DataCopy();
		string system = Path.Combine(copy, "ScriptData/TapZombie_System/System.csv");
		// Works on a copied data folder and lowers the two interstitial conditions in System.csv
		// from 60 to 5 and from 300 to 30, so both times are reached within the test. Replace
		// changes nothing unless the exact text is present.
		File.WriteAllText(system, File.ReadAllText(system).Replace("InterstitialAdsGNBOpenTimeCondition,60", "InterstitialAdsGNBOpenTimeCondition,5").Replace("InterstitialAdsPlayTimeCondition,300", "InterstitialAdsPlayTimeCondition,30"));
		Game.Play(copy);
		var shown = new List<string>();
		BlSingleton<TZAdvertiseManager>.Instance.RegisterAdsStateCallback(i => shown.Add(i.message + " " + BlSingleton<BlAdvertiseManager>.Instance.GetAdvertiseModuleType(i.sender)));
		// This first close comes before the lowered times have passed, so no ad is shown.
		Game.Run("press GMBController.OnHeroClicked", "wait 2", "press UIHeroLayer.Close", "wait 2");
		Assert.Empty(shown);
		// With adBannerBlocked set, even a close after "wait 30", when both times have passed,
		// shows no ad.
		BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.adBannerBlocked = true;
		Game.Run("wait 30", "press GMBController.OnHeroClicked", "wait 6", "press UIHeroLayer.Close", "wait 2");
		Assert.Empty(shown);
		BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.adBannerBlocked = false;
		// Once the block is cleared, the next close shows exactly one Admob interstitial.
		Game.Run("press GMBController.OnHeroClicked", "wait 6", "press UIHeroLayer.Close", "wait 2");
		Assert.Equal(new[] { "FinishAds Admob_InterstitialAd" }, shown);
	}

	[Fact]
	public void AnalyticsEventsReachGameAnalyticsFacebookAndMatWithTheirFieldsWhenTheCodeSendsThem()
	{
		// All three event lists are cleared before Play, so only this session's events are
		// compared, in order.
		GameAnalyticsSDK.GameAnalytics.Events.Clear();
		MATSDK.MATBinding.Events.Clear();
		FB.LoggedAppEvents.Clear();
		Game.Play();
		Assert.Equal(new[] { "session", "Registration" }, MATSDK.MATBinding.Events.Select(e => e.name));
		Assert.Equal(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID, MATSDK.MATBinding.UserId);
		Assert.Equal(new[] { "fb_mobile_activate_app", "fb_mobile_complete_registration", "FunnelStageReady" }, FB.LoggedAppEvents.Select(e => e.Key));
		// GameAnalytics receives nothing at startup; its first events come from the deep link
		// below.
		Assert.Empty(GameAnalyticsSDK.GameAnalytics.Events);

		OpenLink("Coupon+2+50+EVT01");
		// The coupon link logs, in order: a design event for the link use, one for reward id 2,
		// and a crystal source event for 50 crystals.
		Assert.Equal(new[] { "Design|deeplink:useDeeplink:alreadyInstallUser", "Design|deeplink:getReward:rewardID2", "Resource|GAResourceFlowTypeSource|crystal|50|reward|connectReward" }, GameAnalyticsSDK.GameAnalytics.Events);
		Game.Run("pause", "resume");
		// Pause and resume add a second MAT session event; Take(3) ignores any events after it.
		Assert.Equal(new[] { "session", "Registration", "session" }, MATSDK.MATBinding.Events.Select(e => e.name).Take(3));
	}

	[Fact]
	public void TheLeaderboardButtonAsksForItsScreenAndReachingANewTierReportsItToTheLeaderboardAndAchievementsReachTheSignedInPlayer()
	{
		Game.Play();
		// Cleared after Play, so only reports from this test's actions are compared.
		UnityEngine.SocialPlatforms.Local.Scores.Clear();
		UnityEngine.SocialPlatforms.Local.ShownUIs.Clear();
		Game.Run("press GMBController.OnExtraClicked", "wait 1", "press GMBController.OnLeaderboardClicked");
		Assert.Equal(new[] { "Leaderboard" }, UnityEngine.SocialPlatforms.Local.ShownUIs);
		var stage = BlSingleton<GameSaveDataManager>.Instance.stage;
		// The settings' cheat page moves the battle to the tier's last wave; the next wave starts the next tier.
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnCheatClicked", "wait 1");
		// Nine increases and then a move. The checks expect tier 2 afterwards, with exactly one
		// score of 2 posted to the leaderboard.
		for (int i = 0; i < 9; i++) Game.Run("press UICheatWave.OnIncreaseWave");
		Game.Run("press UICheatWave.OnMoveWave", "wait 1");
		Assert.Equal(2, (int)stage.currentTier);
		Assert.Equal(new[] { new KeyValuePair<string, long>("LEADERBOARD_ID_PLACEHOLDER", 2) }, UnityEngine.SocialPlatforms.Local.Scores);

		// No screen of the game reports achievements; the library's calls reach the signed-in player's achievements.
		UnityEngine.SocialPlatforms.Local.Achievements.Clear();
		GooglePlayGames.PlayGamesPlatform.AchievementSteps.Clear();
		// Calls BlGameCenterManager directly: 100 for "first", three steps for "steps", then the
		// achievements screen.
		BlGameCenterManager.SetAchievementData("first", 100, null);
		BlGameCenterManager.SetIncreasementAchievementData("steps", 3, null);
		BlGameCenterManager.ShowAchievementUI();
		Assert.Equal(100, UnityEngine.SocialPlatforms.Local.Achievements["first"]);
		Assert.Equal(3, GooglePlayGames.PlayGamesPlatform.AchievementSteps["steps"]);
		Assert.Equal("Achievements", UnityEngine.SocialPlatforms.Local.ShownUIs.Last());
	}

	[Fact]
	public void LoadersFindAssetsByNameThroughTheirTablesAndTheListMakersFileIsReadBackByTheParser()
	{
		string copy = Game.DataCopy();
		Game.Play(copy);
		// Load must return the very prefab object registered under Prefab/UISocialButton.
		// AbsolutePath maps a bare file name to its folder path through the loaders' tables.
		Assert.Same(EngineHost.Prefabs["Prefab/UISocialButton"], BlResourcesLoader.Instance.Load("UISocialButton.prefab"));
		Assert.Equal("Prefab/UISocialButton", BlAssetsLoader.Instance.AbsolutePath("UISocialButton.prefab"));
		Assert.EndsWith("/Sound/BGM_ingame.wav", BlAssetsLoader.Instance.AbsolutePath("BGM_ingame.wav"));
		Assert.False(BlAssetsLoader.Instance.IsExist("NoSuchAsset.prefab"));

		// Builds a Resources tree holding one prefab and its .meta file. The filelist command then
		// writes the MadeTable that the parser below reads.
		string folder = Path.Combine(copy, "Made", "Assets", "Resources");
		Directory.CreateDirectory(Path.Combine(folder, "Prefab", "Drone"));
		File.WriteAllText(Path.Combine(folder, "Prefab", "Drone", "GiftDrone.prefab"), "");
		File.WriteAllText(Path.Combine(folder, "Prefab", "Drone", "GiftDrone.prefab.meta"), "");
		Game.Run("filelist " + folder + " " + Path.Combine(copy, "Resources", "MadeTable"));
		var parser = new BlCsvFileListParser("MadeTable");
		parser.Parsing();
		string directory;
		// The parser maps the file name to its folder path without the extension, and it does not
		// list the .meta file.
		Assert.True(parser.GetData("GiftDrone.prefab", out directory));
		Assert.Equal("Prefab/Drone/GiftDrone", directory);
		Assert.False(parser.IsExist("GiftDrone.prefab.meta"));
	}

	// The clips playing, as `show` lists them: object and channel, clip, volume, loop.
	static string[] Playing() { return Program.Show().Split('\n').Where(l => l.StartsWith("  audio ")).Select(l => l.Substring(8)).ToArray(); }

	[Fact]
	public void BattleMusicPlaysOnTheBgmChannelDucksWhileAMenuIsOpenAndTheSettingsSwitchMusicAndEffectsOff()
	{
		Game.Play();
		// Channel 0 plays the battle music and channel 1 the ambience, both looping at volume 1.
		Assert.Contains("SoundManager #0: BGM_ingame.wav volume 1 loop", Playing());
		Assert.Contains("SoundManager #1: ambience_battle01.wav volume 1 loop", Playing());
		Game.Run("press GMBController.OnHeroClicked", "wait 2");
		// Opening the hero menu lowers both to 0.3, and Equal also proves nothing else is playing.
		Assert.Equal(new[] { "SoundManager #0: BGM_ingame.wav volume 0.3 loop", "SoundManager #1: ambience_battle01.wav volume 0.3 loop" }, Playing());
		Game.Run("press UIHeroLayer.Close", "wait 2");
		// After the menu closes, only looping clips are compared, so one-shot effects do not
		// matter; both are back at volume 1.
		Assert.Equal(new[] { "SoundManager #0: BGM_ingame.wav volume 1 loop", "SoundManager #1: ambience_battle01.wav volume 1 loop" }, Playing().Where(p => p.EndsWith(" loop")));

		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingContext.OnMusicOnOffButtonClicked", "press UISettingContext.OnSoundOnOffButtonClicked", "wait 1");
		Assert.Empty(Playing());
		var setting = BlSingleton<GameSaveDataManager>.Instance.gnb_setting;
		Assert.False(setting.musicPlay);
		Assert.False(setting.soundPlay);
		// With both switches off, an effect played directly on the sound manager is not heard
		// either.
		BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, 5, "item_drone(-8d).wav");
		Assert.Empty(Playing());
		Game.Run("press UISettingContext.OnMusicOnOffButtonClicked", "wait 1");
		// Music switched back on resumes at 0.3, because the settings menu is still open.
		Assert.Contains("SoundManager #0: BGM_ingame.wav volume 0.3 loop", Playing());
	}
}
