using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 4 and 31–37: language reload, Facebook, deep links, ads, analytics, achievements, resources, sound.
public class ServicesJobTests
{
	// The shipped data, with the Korean string and guide files translated in their first row.
	static string KoreanData()
	{
		string copy = Path.Combine(Path.GetTempPath(), "zz-data-" + Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Program.ShippedData(), "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(Program.ShippedData(), file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		File.AppendAllText(Path.Combine(copy, "ScriptData/TapZombie_String/Korean.csv"), "Kor001,안녕하세요\n");
		File.AppendAllText(Path.Combine(copy, "ScriptData/TapZombie_Guide/GuideKorean.csv"), "Kor001,좀비를 쏘세요\n");
		return copy;
	}

	[Fact]
	public void ChangingTheLanguageReloadsTheStringAndGuideTablesInThatLanguageThenReturnsToBattle()
	{
		string data = Game.Play();
		PlayerPrefs.Save();
		EngineHost.SetPaths(data, KoreanData());
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnLangaugeClicked", "wait 1", "press UILanguageContext.OnKoreanButtonClicked", "wait 1");
		Game.Run("wait 3");
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.Equal("Korean", BlSingleton<GameSaveDataManager>.Instance.bririrel_setting.language);
		Assert.Equal("안녕하세요", BlSingleton<StringDataTable>.Instance.Get("Kor001"));
		Assert.Equal("좀비를 쏘세요", BlSingleton<GuideDataTable>.Instance.Get("Kor001"));
		Assert.NotEmpty(Object.FindObjectsOfType<ZombieController>());
	}

	// The app requests in the Facebook stand-in's store sent to a user (answered on the next frame).
	static List<Dictionary<string, object>> Requests(string user)
	{
		List<Dictionary<string, object>> found = null;
		FB.API(user + "/apprequests", HttpMethod.GET, r => found = ((List<object>)r.ResultDictionary["data"]).Cast<Dictionary<string, object>>().ToList());
		EngineHost.Frame();
		return found;
	}

	[Fact]
	public void FacebookLoginReceivesAFriendsGiftSharesAPngReturnsTheGiftThenSendsGiftsAndInvites()
	{
		string data = Game.Play();
		FB.AddFriend("20001", "Ann", "Lee");
		FB.AddFriend("20002", "Bob", "Kim", true);
		FB.AddAppRequest("20001", new[] { FB.LocalUserId }, "Zap Zombies Gift!", "Gift");
		Game.Run("press GMBController.OnSettingClicked", "wait 1", "press UISettingLayer.OnFacebookClicked", "wait 1", "press UIFacebookContext.OnShareButtonClicked", "wait 3");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("20001", BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.GetFirstRecord().userId);
		Assert.Empty(Requests(FB.LocalUserId));
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2");
		byte[] png = File.ReadAllBytes(Directory.GetFiles(Path.Combine(data, "Facebook", "photos"), "*.png").Single());
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Assert.Contains("Shared on Facebook.", Program.Show());

		// The next start opens the return popup for the unreturned gift; the gift waits as a drone behind the social button.
		Game.Run("quit");
		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 10");
		Assert.Equal(UISocialContextType.Return, UIPopupManager.socialLayerPopup.currentContext.type);
		Game.Run("press UIPopupSocialLayer.OnSendButtonClicked", "wait 1", "press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2");
		Assert.Equal("Gift", Requests("20001").Single()["data"]);
		Game.Run("press UISocialButton.OnButtonClicked", "wait 1");
		Assert.Single(Object.FindObjectsOfType<PictureDroneController>());
		Assert.Equal(0, BlSingleton<SocialSaveDataManager>.Instance.socialReceiveData.ListCount());

		// With no gift waiting the button opens the gift popup; from it, the invite popup.
		Game.Run("wait 2", "press UISocialButton.OnButtonClicked", "wait 2", "press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1");
		Assert.Equal(2, Requests("20001").Count(r => (string)r["data"] == "Gift"));
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button", "wait 2", "press UISocialButton.OnButtonClicked", "wait 2", "press UIPopupSocialLayer.OnOpenInvitePopup", "wait 2");
		Game.Run("press UIPopupSocialLayer.OnSelectButtonClicked true", "press UIPopupSocialLayer.OnSendButtonClicked", "wait 1");
		Assert.Equal("Invite", Requests("20002").Single()["data"]);
		Assert.Contains("Invitation sent!", Program.Show());
	}

	[Fact]
	public void AFriendsSecondGiftWithinADayIsRefusedAndOneSentADayAgoIsTakenAgain()
	{
		var received = new SocialReceiveSaveData();
		received.Initialize();
		SocialReceiveSaveDataRecord Gift(string id, DateTime sent) { var r = new SocialReceiveSaveDataRecord(); r.Initialize(); r.requestId = id; r.userId = "20001"; r.sentDate = sent; return r; }
		Assert.True(received.AddRecord(Gift("r1", DateTime.UtcNow.AddHours(-23))));
		Assert.False(received.AddRecord(Gift("r2", DateTime.UtcNow)));
		received.OnResume();
		Assert.False(received.AddRecord(Gift("r1", DateTime.UtcNow)));

		var old = new SocialReceiveSaveData();
		old.Initialize();
		Assert.True(old.AddRecord(Gift("r3", DateTime.UtcNow.AddHours(-25))));
		old.OnResume();
		Assert.True(old.AddRecord(Gift("r4", DateTime.UtcNow)));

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
		char[] c = coupon.Select(ch => ch >= '0' && ch <= '9' ? (char)('9' - ch + '0') : ch >= 'A' && ch <= 'Z' ? (char)('Z' - ch + 'A') : ch >= 'a' && ch <= 'z' ? (char)('z' - ch + 'a') : ch == '+' ? '!' : ch).ToArray();
		int n = c.Length;
		for (int i = 0; i < n / 2; i++) { char t = c[i]; c[i] = c[n / 2 + i]; c[n / 2 + i] = t; }
		Array.Reverse(c);
		for (int i = 0; i < n - 1; i += 2) { char t = c[i]; c[i] = c[i + 1]; c[i + 1] = t; }
		return "zapzombies://" + new string(c) + "?mat_click_id=1";
	}

	static void OpenLink(string coupon) { Game.Run("press TZAnalyticsMAT.OnDeepLinkCallback " + CouponLink(coupon), "pause", "resume", "wait 2"); }

	[Fact]
	public void ACouponDeepLinkSendsAGiftDroneWithItsCrystalsAndTheSameEventCodeGivesNothingTheSecondTime()
	{
		Game.Play();
		OpenLink("Coupon+2+50+EVT01");
		DroneController drone = Object.FindObjectsOfType<DroneController>().Single();
		Game.Run("wait 3");
		var resource = BlSingleton<GameSaveDataManager>.Instance.resource;
		for (int i = 0; i < 6 && resource.crystal.Get() == 0; i++)
		{
			Vector3 at = Camera.main.WorldToScreenPoint(drone.transform.position);
			Game.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y), "wait 1");
		}
		Game.Run("wait 5");
		Assert.Equal(50, resource.crystal.Get());
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
		OpenLink("Coupon+2+50+EVT01");
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
	}

	[Fact]
	public void DeepLinksThatAreNoCouponOrGiveNothingSendNoDrone()
	{
		Game.Play();
		OpenLink("Coupon+2+0+EVT02");
		OpenLink("Reward+2+50+EVT03");
		OpenLink("Coupon+2+50");
		Assert.Empty(Object.FindObjectsOfType<DroneController>());
		Assert.False(BlSingleton<GameSaveDataManager>.Instance.eventReward.CheckEventCode("EVT03"));
	}
}
