// Stands in for the Tapjoy Unity plugin (TapjoyUnity): connects locally, reports content ready, "shows" it as a log line and reports it finished.
using System;
using System.Collections.Generic;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static event Action OnConnectSuccess;
		public static event Action OnConnectFailure;
		public static event Action OnVideoStart;
		public static event Action OnVideoComplete;

		public static bool IsConnected { get; private set; }

		/// <summary>
		/// The SDK key is ignored and connecting always succeeds at once, so OnConnectFailure is
		/// never raised, while the plugin connects over the network and can fail.
		/// </summary>
		public static void Connect(string sdkKey)
		{
			IsConnected = true;
			if (OnConnectSuccess != null) OnConnectSuccess();
		}

		internal static void VideoStarted() { if (OnVideoStart != null) OnVideoStart(); }
		internal static void VideoCompleted() { if (OnVideoComplete != null) OnVideoComplete(); }
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentDismiss;

		bool contentReady;
		public string PlacementName { get; private set; }

		TJPlacement(string name) { PlacementName = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected)
			{
				if (OnRequestFailure != null) OnRequestFailure(this, "Tapjoy is not connected");
				return;
			}
			contentReady = true;
			if (OnRequestSuccess != null) OnRequestSuccess(this);
			if (OnContentReady != null) OnContentReady(this);
		}

		public bool IsContentAvailable() { return contentReady; }
		public bool IsContentReady() { return contentReady; }

		public void ShowContent()
		{
			if (!contentReady) return;
			contentReady = false;
			UnityEngine.Debug.Log("[Tapjoy] showing placement " + PlacementName);
			Tapjoy.VideoStarted();
			Tapjoy.VideoCompleted();
			if (OnContentDismiss != null) OnContentDismiss(this);
		}
	}
}
