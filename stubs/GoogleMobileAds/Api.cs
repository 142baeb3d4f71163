// Stands in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): interstitials load at once, "show" as a log line and report closed.
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpening;
		public event EventHandler<EventArgs> AdClosed;

		readonly string adUnitId;
		bool loaded, destroyed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>
		/// Loading succeeds at once, inside this call, and raises AdLoaded before returning, unlike
		/// the plugin, which loads over the network and may fail.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			if (destroyed || request == null)
			{
				if (AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = destroyed ? "Ad was destroyed" : "Invalid request" });
				return;
			}
			loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			UnityEngine.Debug.Log("[AdMob] showing interstitial " + adUnitId);
			if (AdOpening != null) AdOpening(this, EventArgs.Empty);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { destroyed = true; loaded = false; }
	}
}
