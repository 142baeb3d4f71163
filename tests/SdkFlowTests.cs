/*
 * Checks that obscured int and bool arrays written to a BlMemoryStream read back unchanged after
 * rewinding. It also checks that running the network-time coroutine to its end marks the run as
 * online, with a time from the last minute.
 */
using System;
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
}
