// Stands in for the AdColony Unity plugin (legacy static API): configures, reports its zones' videos available, "shows" one as a log line and reports it finished.
using System.Collections.Generic;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adWasShown);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	static readonly HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		foreach (string zone in zoneIds ?? new string[0])
		{
			if (zone == null || !zones.Add(zone)) continue;
			if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zone);
		}
	}

	public static bool IsVideoAvailable(string zoneId) { return zoneId != null && zones.Contains(zoneId); }

	public static bool ShowVideoAd(string zoneId = null)
	{
		if (!IsVideoAvailable(zoneId)) return false;
		UnityEngine.Debug.Log("[AdColony] showing video ad in zone " + zoneId);
		if (OnVideoStarted != null) OnVideoStarted();
		if (OnVideoFinished != null) OnVideoFinished(true);
		return true;
	}
}
