// Waits for BlMemoryStream (BlMemoryStreamHandler), GameSaveDataManager, TZNetworkTime and TZFacebookManager (engine types) to enter the build.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class SdkFlowTests
{
	[Fact]
	public void ObscuredArraysRoundTripThroughBlMemoryStream()
	{
		var stream = new BlMemoryStream();
		stream.Write(new ObscuredInt[] { 1, -5, 40 });
		stream.Write(new ObscuredBool[] { true, false });
		stream.SeekToBegin();

		Assert.Equal(new[] { 1, -5, 40 }, stream.ReadObscuredIntArray().ToIntArray());
		Assert.Equal(new[] { true, false }, stream.ReadObscuredBoolArray().ToBoolArray());
	}

	[Fact]
	public void NetworkTimeComesFromTheGetTimeCloudFunction()
	{
		var routine = TZNetworkTime.GetTimeFromCloudCode_Coroutine();
		while (routine.MoveNext()) { }

		var info = BlSingleton<GameSaveDataManager>.Instance.systemInfo;
		Assert.True(info.isRunOnline);
		Assert.InRange(info.onlineRunTime, DateTime.UtcNow.AddMinutes(-1), UnityEngine.EngineHost.UtcNow);
	}

	[Fact]
	public void GiftSentToThePlayerIsReceivedOnceAndDeleted()
	{
		FB.StorageFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		FB.AddFriend("friend-1", "Amy", "Lee");
		var facebook = BlSingleton<TZFacebookManager>.Instance;
		facebook.Initialize();
		facebook.LogInWithReadPermission(null);
		FB.AddAppRequest("friend-1", new[] { facebook.GetUserId() });

		List<object> gifts = null;
		facebook.GetGift(r => gifts = (List<object>)r.ResultDictionary["data"]);
		UnityEngine.EngineHost.Frame();
		Assert.Single(gifts);
		facebook.DeleteGift((string)((Dictionary<string, object>)gifts[0])["id"], null);
		UnityEngine.EngineHost.Frame();
		facebook.GetGift(r => gifts = (List<object>)r.ResultDictionary["data"]);
		UnityEngine.EngineHost.Frame();
		Assert.Empty(gifts);
	}
}
