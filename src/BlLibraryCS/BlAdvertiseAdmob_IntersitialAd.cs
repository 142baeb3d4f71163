/*
 * Keeps one Google Mobile Ads interstitial per ad unit id in a dictionary, so each id is created
 * and loaded once. Initialize creates every id it is given and starts loading each one.
 * IsContentReady and ShowContent act only on an entry that is known and loaded. RequestContent
 * replaces an entry that has not loaded with a new one. SDK events go out through the shared
 * systemMessageCallback.
 */
using System.Collections.Generic;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class BlAdvertiseAdmob_IntersitialAd : BlAdvertiseInterface
{
    private bool m_bInitialize;
    private Dictionary<string, InterstitialAd> m_interstitialList = new Dictionary<string, InterstitialAd>();

    public override void Initialize(string appID = null, string[] placementId = null)
    {
        Connect();

        // placementId must be non-null, because its Length is read without a check; appID is not
        // used.
        for (int i = 0; i < placementId.Length; ++i)
        {
            CreatePlacement(placementId[i]);
        }
    }

    public override void Connect()
    {
    }

    public override bool IsConnected()
    {
        return m_bInitialize;
    }

    public override bool IsContentReady(string placementId = null)
    {
        bool bIsLoaded = false;

        if (m_interstitialList.ContainsKey(placementId))
        {
            bIsLoaded = m_interstitialList [placementId].IsLoaded ();
        }

        return bIsLoaded;
    }

    public override void ShowContent(string placementId = null)
    {
        if (m_interstitialList.ContainsKey(placementId) &&
            m_interstitialList[placementId].IsLoaded())
        {
            m_interstitialList [placementId].Show ();
        }
    }

    public override void CreatePlacement(string placementId)
    {
        // A repeated id is ignored, so the existing ad and its event handlers are kept.
        if (m_interstitialList.ContainsKey (placementId))
        {
            return;
        }

        InterstitialAd newInterstitial = new InterstitialAd(placementId);
        // Handlers are attached before LoadAd is called, so the load result is observed.
        newInterstitial.AdLoaded        += OnContentReady;
        newInterstitial.AdClosed        += OnContentFinished;
        newInterstitial.AdFailedToLoad  += OnContentFailedToLoad;

        newInterstitial.LoadAd (CreateRequestAd ());
        m_interstitialList.Add (placementId, newInterstitial);
    }

    public override void RequestContent(string placementId = null)
    {
        if (m_interstitialList.ContainsKey (placementId) == false)
        {
            return;
        }

        if (m_interstitialList[placementId].IsLoaded() == true)
        {
            return;
        }

        // The old entry must be removed before CreatePlacement, which returns early for any id
        // still in the dictionary.
        m_interstitialList [placementId].Destroy ();
        m_interstitialList.Remove (placementId);

        CreatePlacement (placementId);
    }

    private AdRequest CreateRequestAd()  
    {
        AdRequest request            = new AdRequest.Builder ().Build ();
        return request;
    }

    private void OnContentReady(object sender, System.EventArgs e)
    {
        // A finished load is reported as StartAds, which the manager's switch does not forward.
        systemMessageCallback (this, MsgType.StartAds, null);
    }

    private void OnContentFinished(object sender, System.EventArgs e)
    {
        systemMessageCallback (this, MsgType.FinishAds, null);
    }

    private void OnContentFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        systemMessageCallback (this, MsgType.FailRequestContentWithString, e.Message);
    }
}
