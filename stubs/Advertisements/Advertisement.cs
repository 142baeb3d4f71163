// Stands in for Unity Ads (UnityEngine.Advertisements, legacy API): initializes, reports an ad ready, "shows" it as a log line and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static string gameId { get; private set; }

		public static void Initialize(string appId, bool testMode = false)
		{
			gameId = appId;
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null) { return isInitialized; }

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
			if (isInitialized) Debug.Log("[UnityAds] showing placement " + placementId);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}
	}
}
