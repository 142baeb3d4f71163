/*
 * Adapts the Tapjoy SDK to BlAdvertiseInterface. Initialize hooks the SDK's static connection,
 * placement and video events, stores the app id and connects. Once connected, CreatePlacement
 * registers each placement by id in a dictionary and starts its first content request.
 * ShowContent, RequestContent and IsContentReady then look placements up there. Every SDK event
 * goes through OnTapjoyCallback, which passes it on as a MsgType to systemMessageCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class BlAdvertiseTapjoy : BlAdvertiseInterface
{
    private string                          m_appId;
    /// <summary>
    /// One TJPlacement per placement id; filled only by CreatePlacement, so other lookups silently
    /// do nothing for ids that were never created.
    /// </summary>
    private Dictionary<string, TJPlacement> m_placements = new Dictionary<string, TJPlacement>();
    
    public override void Initialize(string appID = null, string[] placementId = null)
    {
        Tapjoy.OnConnectSuccess     += OnConnectSuccess;
        Tapjoy.OnConnectFailure     += OnConnectFailure;

        TJPlacement.OnRequestSuccess    += OnRequestSuccess;
        TJPlacement.OnRequestFailure    += OnRequestFailure;
        TJPlacement.OnContentReady      += OnContentReady;
        TJPlacement.OnContentDismiss    += OnContentDismiss;

        Tapjoy.OnVideoStart     += OnContentShow;
        Tapjoy.OnVideoComplete  += OnContentFinish;

        m_appId                 = appID;
        // Subscriptions come before Connect so the connect result events are not missed.
        Connect();
    }

    public override void Connect()
    {
        Tapjoy.Connect(m_appId);
    }

    public override bool IsConnected()
    {
        return Tapjoy.IsConnected;
    }

    public override void ShowContent(string placementId = null)
    {
        if (placementId == null)
        {
            // A null id is reported as an error, while an unknown id returns silently below.
            systemMessageCallback (this, MsgType.ErrorAds, "Tapjoy : ShowVideo : Null Placement Name");
            return;
        }
        if (m_placements.ContainsKey (placementId) == false)
        {
            return;
        }

        TJPlacement placement = m_placements [placementId];

        // Showing needs both a loaded ad and ready content; otherwise the call does nothing.
        if (placement.IsContentAvailable () && placement.IsContentReady ())
        {
            placement.ShowContent ();
        }
    }

    public override void CreatePlacement(string placementId)
    {
        // Placements are created only after a successful connect, so call this from the
        // SuccessConnected message.
        if (IsConnected() == false)
        {
            return;
        }

        if (m_placements.ContainsKey (placementId) == true)
        {
            return;
        }

        // Content is requested before the placement is stored, so duplicates are rejected by the
        // check above.
        TJPlacement placement = TJPlacement.CreatePlacement (placementId);
        placement.RequestContent ();
        m_placements.Add (placementId, placement);
    }

    public override void RequestContent(string placementId = null)
    {
        if (IsConnected() == false)
        {
            return;
        }

        if (placementId == null || m_placements.ContainsKey(placementId) == false)
        {
            return;
        }

        // Only a placement without loaded content is re-requested, which avoids replacing an ad
        // that is already waiting.
        if (m_placements[placementId].IsContentAvailable() == false)
        {
            m_placements[placementId].RequestContent();
        }
    }

    public override void RequestAllContent()
    {
        // Unlike RequestContent, this skips the connection check and re-requests every placement,
        // loaded or not.
        foreach (var placement in m_placements)
        {
            placement.Value.RequestContent();
        }
    }

    public override bool IsContentReady(string placementId = null)
    {
        if (placementId == null || m_placements.ContainsKey (placementId) == false)
        {
            return false;
        }

        return m_placements [placementId].IsContentReady ();
    }

    public void OnTapjoyCallback(MsgType msgType, params object[] parameter)
    {
        switch (msgType)
        {
            case MsgType.SuccessConnected:
                systemMessageCallback(this, MsgType.SuccessConnected, null);
                break;
            case MsgType.FailConnected:
                systemMessageCallback(this, MsgType.FailConnected, null);
                break;
            case MsgType.SuccessRequestContent:
                systemMessageCallback(this, MsgType.SuccessRequestContent, null);
                break;
            case MsgType.FailRequestContentWithString:
                // parameter[0] is the placement and parameter[1] is the error text, matching the
                // order OnRequestFailure passes them.
                systemMessageCallback(this, MsgType.FailRequestContentWithString, (string)parameter[1]);
                break;
            case MsgType.ReadyContent:
                systemMessageCallback(this, MsgType.ReadyContent, null);
                break;
            case MsgType.ShowingAds:
                systemMessageCallback(this, MsgType.ShowingAds, null);
                break;
            case MsgType.FinishAds:
                systemMessageCallback(this, MsgType.FinishAds, null);
                break;
            case MsgType.SkippedAds:
                systemMessageCallback(this, MsgType.SkippedAds, null);
                break;
        }
    }

    private void OnConnectSuccess()
    {
        OnTapjoyCallback(MsgType.SuccessConnected);
    }

    private void OnConnectFailure()
    {
        OnTapjoyCallback(MsgType.FailConnected);        
    }

    private void OnRequestSuccess(TJPlacement placement)
    {
        OnTapjoyCallback(MsgType.SuccessRequestContent, placement);
    }

    private void OnRequestFailure(TJPlacement placement, string error)
    {
        OnTapjoyCallback(MsgType.FailRequestContentWithString, placement, error);
    }

    private void OnContentReady(TJPlacement placement)
    {
        OnTapjoyCallback(MsgType.ReadyContent, placement);
    }

    private void OnContentShow()
    {
        OnTapjoyCallback(MsgType.ShowingAds);
    }
    private void OnContentFinish()
    {
        OnTapjoyCallback(MsgType.FinishAds);
    }

    private void OnContentDismiss(TJPlacement placement)
    {
        // The dismissed placement is refilled at once so it can be shown again. Every dismissal is
        // reported as SkippedAds, whether or not the video finished.
        placement.RequestContent();
        OnTapjoyCallback(MsgType.SkippedAds, placement);        
    }
}
