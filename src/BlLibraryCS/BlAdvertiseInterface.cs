/// <summary>
/// Defines the contract every ad provider implements: set up, connect, check content and show
/// content, with placement calls that do nothing by default. All providers report events through
/// the one static systemMessageCallback delegate and pass themselves as sender, so a single
/// subscriber such as the manager receives every provider's events.
/// </summary>
public abstract class BlAdvertiseInterface
{
    public enum MsgType
    {
        SuccessConnected,
        FailConnected,
        SuccessRequestContent,
        FailRequestContentWithString,
        ReadyContent,
        StartAds,
        SkippedAds,
        ShowingAds,
        FinishAds,
        ErrorAds,
    }

    
    public delegate void OnSystemMessage(BlAdvertiseInterface sender, MsgType type, object messageObject);

    public static OnSystemMessage systemMessageCallback = null;

    public abstract void Initialize(string appID = null, string[] placementId = null);
    public abstract void Connect();

    public abstract bool IsConnected();

    public abstract bool IsContentReady(string placementId = null);
    public abstract void ShowContent(string placementId = null);

    public virtual void CreatePlacement(string placementId) { }
    public virtual void RequestContent(string placementId = null) { }

    public virtual void RequestAllContent() { }
}
