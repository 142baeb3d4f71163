// Stands in for the MobileAppTracking (Tune) Unity plugin (MATSDK): each measured event is logged with its fields and kept in MATBinding.Events.
using System.Collections.Generic;

namespace MATSDK
{
	public class MATEvent
	{
		public string name;
		public double? revenue;
		public string currencyCode;
		public string advertiserRefId;
		public string attribute1;
		public string attribute2;
		public string attribute3;
		public string attribute4;
		public string attribute5;
		public MATEvent(string name) { this.name = name; }
	}

	public static class MATBinding
	{
		/// <summary>The events measured so far (the last 1000).</summary>
		public static readonly List<MATEvent> Events = new List<MATEvent>();
		public static string AdvertiserId { get; private set; }
		public static string UserId { get; private set; }
		public static string FacebookUserId { get; private set; }
		public static string DeepLink { get; private set; }
		public static bool ExistingUser { get; private set; }

		/// <summary>
		/// Keeps only the advertiser id, while the plugin also hands the conversion key to the
		/// native tracker.
		/// </summary>
		public static void Init(string advertiserId, string conversionKey) { AdvertiserId = advertiserId; }
		/// <summary>
		/// Empty here, so no callbacks ever arrive, while the plugin switches them on.
		/// </summary>
		public static void SetDelegate(bool enable) { }
		public static void SetExistingUser(bool isExistingUser) { ExistingUser = isExistingUser; }
		public static void SetUserId(string userId) { UserId = userId; }
		public static void SetFacebookUserId(string facebookUserId) { FacebookUserId = facebookUserId; }
		public static void SetDeepLink(string deepLinkUrl) { DeepLink = deepLinkUrl; }
		public static void MeasureSession() { MeasureEvent(new MATEvent("session")); }
		public static void MeasureEvent(string eventName) { MeasureEvent(new MATEvent(eventName)); }

		public static void MeasureEvent(MATEvent matEvent)
		{
			if (Events.Count >= 1000) Events.RemoveAt(0);
			Events.Add(matEvent);
			UnityEngine.Debug.Log("[MAT] " + matEvent.name + " revenue=" + matEvent.revenue + " currency=" + matEvent.currencyCode + " ref=" + matEvent.advertiserRefId
				+ " a1=" + matEvent.attribute1 + " a2=" + matEvent.attribute2 + " user=" + UserId + " fb=" + FacebookUserId);
		}
	}
}
