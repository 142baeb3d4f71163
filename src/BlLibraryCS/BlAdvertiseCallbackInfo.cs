/// <summary>
/// Carries one manager-level advertising event to the game: the provider that sent it, the message
/// kind and any extra data.
/// </summary>
public class BlAdvertiseCallbackInfo
{
    public enum AdsMessage
    {
        SuccessConnect,
        FailedConnect,
        ReadyToCreateContent,
        ErrorAdsWithString,
        SkippedAds,
        FinishAds,
    }

    public BlAdvertiseInterface sender;
    public AdsMessage           message;
    public object[]             data;
}
