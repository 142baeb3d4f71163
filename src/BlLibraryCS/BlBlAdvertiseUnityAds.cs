/*
 * Adapts Unity Ads to the provider contract. Connection state is read from the SDK rather than
 * stored, and one ShowOptions object with its result callback is reused for every Show. A show
 * result of Finished, Skipped or Failed becomes FinishAds, SkippedAds or ErrorAds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class BlBlAdvertiseUnityAds : BlAdvertiseInterface
{
    private string m_appId;
    private ShowOptions options = new ShowOptions();

    public override void Initialize(string appID = null, string[] placementId = null)
    {
        // The callback must be set before any ShowContent, because options is passed to every
        // Show.
        options.resultCallback = CallbackHandler;
        m_appId = appID;

        Connect();
    }

    public override void Connect()
    {
        // Does nothing on unsupported platforms, or when the SDK already reports it is
        // initialized.
        if (Advertisement.isSupported && IsConnected() == false)
        {
            Advertisement.Initialize (m_appId, false);
        }
    }

    public override bool IsConnected()
    {
        return Advertisement.isInitialized;
    }

    public override bool IsContentReady(string placementId = null)
    {
        return Advertisement.IsReady(placementId);
    }

    public override void ShowContent(string placementId = null)
    {
        if (Advertisement.IsReady (placementId))
        {
            Advertisement.Show (placementId, options);
        }
    }

    private void CallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    systemMessageCallback(this, MsgType.FinishAds, null);
                }
                break;
            case ShowResult.Skipped:
                {
                    systemMessageCallback(this, MsgType.SkippedAds, null);
                }
                break;
            case ShowResult.Failed:
                {
                    systemMessageCallback(this, MsgType.ErrorAds, null);
                }
                break;
        }
    }
}
