// AdColony
using UnityEngine;
using UnityEngine.Advertisements;

public class BlAdvertiseAdColony : BlAdvertiseInterface
{
    private bool m_bInitialize;
    private string m_appId;
    private string[] m_placementId;

    /// <summary>
    /// Stores the app id and placement ids so Connect can repeat the same Configure call, then
    /// hooks the SDK events. Calling it twice subscribes each handler twice, so every event would
    /// be reported twice.
    /// </summary>
    public override void Initialize(string appID = null, string[] placementId = null)
    {
        m_appId = appID;
        m_placementId = placementId;

        AdColony.Configure ("1.0.5", m_appId, m_placementId);

        AdColony.OnVideoStarted     += OnContentStarted;
        AdColony.OnVideoFinished    += OnContentFinished;
        AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;

        m_bInitialize = true;
    }

    public override void Connect()
    {
        // Reconfigures with the stored ids only while m_bInitialize is false; Initialize sets it
        // true and nothing here resets it.
        if (IsConnected() == false)
        {
            AdColony.Configure ("1.0.5", m_appId, m_placementId);
        }
    }

    public override bool IsConnected()
    {
        return m_bInitialize;
    }

    public override bool IsContentReady(string placementId = null)
    {
        return AdColony.IsVideoAvailable (placementId);
    }

    public override void ShowContent(string placementId = null)
    {
        // When no video is available the call is skipped silently, so no event follows it.
        if (AdColony.IsVideoAvailable (placementId))
        {
            AdColony.ShowVideoAd (placementId);
        }
    }

    private void OnContentStarted()
    {
        systemMessageCallback(this, MsgType.StartAds, null);
    }

    private void OnContentFinished(bool adWasShown)
    {
        // adWasShown true becomes FinishAds and false becomes SkippedAds; the manager forwards
        // each as the matching AdsMessage.
        if (adWasShown)
        {
            systemMessageCallback (this, MsgType.FinishAds, null);
        }
        else
        {
            systemMessageCallback (this, MsgType.SkippedAds, null);
        }
    }

    private void OnAdAvailabilityChange( bool avail, string zoneId)
    {
        // Both arguments are ignored: the same ReadyContent goes out whether an ad became
        // available or unavailable, and the manager's switch drops it.
        systemMessageCallback (this, MsgType.ReadyContent, null);
    }
}
