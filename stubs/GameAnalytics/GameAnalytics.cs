// Stands in for the GameAnalytics Unity SDK (GameAnalyticsSDK): each event is logged with its fields and kept in GameAnalytics.Events.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public static class GA_Resource
	{
		public enum GAResourceFlowType { Undefined = 0, GAResourceFlowTypeSource = 1, GAResourceFlowTypeSink = 2 }
	}

	public static class GameAnalytics
	{
		/// <summary>The events sent so far, as "Kind|field|field…" lines (the last 1000).</summary>
		public static readonly List<string> Events = new List<string>();

		static void Send(string line)
		{
			if (Events.Count >= 1000) Events.RemoveAt(0);
			Events.Add(line);
			UnityEngine.Debug.Log("[GameAnalytics] " + line);
		}

		public static void NewDesignEvent(string eventName) { Send("Design|" + eventName); }
		public static void NewDesignEvent(string eventName, float eventValue) { Send("Design|" + eventName + "|" + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public static void NewResourceEvent(GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Send("Resource|" + flowType + "|" + currency + "|" + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + itemType + "|" + itemId);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Send("Business|" + currency + "|" + amount + "|" + itemType + "|" + itemId + "|" + cartType + "|" + receipt + "|" + signature);
		}
	}
}
