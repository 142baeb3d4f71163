// Stands in for the Vungle Unity plugin (legacy static API): initializes, reports an ad cached, "plays" it as a log line and reports it viewed.
using System;

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<double, double> onAdViewedEvent;
	public static event Action onCachedAdAvailableEvent;

	static bool initialized;

	public static void init(string androidAppId, string iosAppId)
	{
		initialized = true;
		if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
	}

	public static bool isAdvertAvailable() { return initialized; }

	public static void playAd(bool incentivized = false, string user = "", int orientation = 6)
	{
		if (!initialized) return;
		UnityEngine.Debug.Log("[Vungle] playing ad (incentivized: " + incentivized + ")");
		if (onAdStartedEvent != null) onAdStartedEvent();
		// Fixed durations here; the plugin reports real viewing times.
		if (onAdViewedEvent != null) onAdViewedEvent(15.0, 15.0);
		if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
	}
}
