/*
 * Wraps the Vungle SDK as a provider with a single stream of content: placement ids are ignored
 * throughout, and both readiness and showing rest on Vungle.isAdvertAvailable. Initialize starts
 * the SDK with the stored app id and subscribes three SDK events, which become StartAds, FinishAds
 * or SkippedAds, and ReadyContent messages.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class BlAdvertiseVungle : BlAdvertiseInterface
{
    private bool m_bInitialize;
    private string m_appId;


    public override void Initialize(string appID = null, string[] placementId = null)
    {
        m_appId = appID;
        Vungle.init(m_appId, m_appId);

        Vungle.onAdStartedEvent += OnContentStart;
        Vungle.onAdViewedEvent  += OnContentViewed;
        Vungle.onCachedAdAvailableEvent += OnContentReady;

        m_bInitialize = true;
    }

    public override void Connect()
    {
        if (IsConnected() == false)
        {
            Vungle.init(m_appId, m_appId);
        }
    }

    public override bool IsConnected()
    {
        return m_bInitialize;
    }

    public override bool IsContentReady(string placementId = null)
    {
        return Vungle.isAdvertAvailable();
    }

    public override void ShowContent(string placementId = null)
    {
        if (Vungle.isAdvertAvailable())
        {
            Vungle.playAd(true, string.Empty, 6);
        }
    }

    private void OnContentStart()
    {
        systemMessageCallback(this, MsgType.StartAds, null);
    }

    private void OnContentViewed(double arg1, double arg2)
    {
        //Is Viewed : 시청비율(재생시간/영상시간)이 95% 이상이면 완료, 아니면 스킵 처리
        double viewedRate = arg1 / arg2;
        // For example, 28.5 of 30 gives 0.95 and counts as finished, while 20 of 30 gives about
        // 0.67 and counts as skipped. A zero arg2 yields NaN or infinity, so 0/0 counts as skipped
        // and a positive arg1 counts as finished.
        if (viewedRate >= 0.95)
        {
            systemMessageCallback(this, MsgType.FinishAds, null);
        }
        else
        {
            systemMessageCallback(this, MsgType.SkippedAds, null);
        }
    }

    private void OnContentReady()
    {
        systemMessageCallback(this, MsgType.ReadyContent, null);
    }
}
