using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using Xunit;

public class SdkTests
{
	[Fact]
	public void SavedParseObjectIsFoundAgainByWhereEqualToAfterAFreshLoad()
	{
		ParseClient.StorageFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		ParseObject saved = ParseObject.Create("SaveData");
		GameSaveDataHelper.SetParseData(saved, "deviceID", "device-1");
		GameSaveDataHelper.SetParseDataArray(saved, "trophyLevel", new int[] { 3, 0, 7 });
		saved.SaveAsync().Wait();

		ParseObject found = ParseObject.GetQuery("SaveData").WhereEqualTo("deviceID", "device-1").FindAsync().Result.Single();
		Assert.Equal(saved.ObjectId, found.ObjectId);
		Assert.Equal(new[] { 3, 0, 7 }, GameSaveDataHelper.GetParseData<IList<int>>(found, "trophyLevel", null));
		Assert.Equal(-1, GameSaveDataHelper.GetParseData(found, "missingKey", -1));
		Assert.Empty(ParseObject.GetQuery("SaveData").WhereEqualTo("deviceID", "device-2").FindAsync().Result);
		Assert.Single(ParseObject.GetQuery("SaveData").WhereEqualTo("objectId", saved.ObjectId).FindAsync().Result);
	}

	[Fact]
	public void UnknownCloudFunctionFaultsWithAParseExceptionThatBlParseErrorCanRead()
	{
		var task = ParseCloud.CallFunctionAsync<DateTime>("noSuchFunction", new Dictionary<string, object>());
		Assert.True(task.IsFaulted);
		var ex = Assert.IsType<ParseException>(task.Exception.InnerExceptions[0]);
		Assert.Equal(ParseException.ErrorCode.ScriptFailed, ex.Code);
		Assert.True(ParseCloud.CallFunctionAsync<DateTime>("getTime", null).Result > DateTime.UtcNow.AddMinutes(-1));
	}

	[Fact]
	public void UnityAdsShownThroughTheGameReportFinished()
	{
		var messages = new List<BlAdvertiseInterface.MsgType>();
		BlAdvertiseInterface.systemMessageCallback = (sender, type, obj) => messages.Add(type);
		var ads = new BlBlAdvertiseUnityAds();
		ads.Initialize("YOUR_UNITY_ADS_GAME_ID");

		Assert.True(ads.IsContentReady("defaultZone"));
		ads.ShowContent("defaultZone");
		Assert.Equal(new[] { BlAdvertiseInterface.MsgType.FinishAds }, messages);
	}

	[Fact]
	public void TapjoyContentIsShownOnlyAfterItWasRequested()
	{
		var messages = new List<BlAdvertiseInterface.MsgType>();
		BlAdvertiseInterface.systemMessageCallback = (sender, type, obj) => messages.Add(type);
		var tapjoy = new BlAdvertiseTapjoy();
		tapjoy.Initialize("YOUR_TAPJOY_SDK_KEY");
		tapjoy.ShowContent("Ads_Video");
		Assert.DoesNotContain(BlAdvertiseInterface.MsgType.FinishAds, messages);

		tapjoy.CreatePlacement("Ads_Video");
		tapjoy.ShowContent("Ads_Video");
		Assert.Contains(BlAdvertiseInterface.MsgType.FinishAds, messages);
		Assert.Equal(BlAdvertiseInterface.MsgType.SkippedAds, messages.Last());
	}
}
