/*
 * Owns one instance of each ad provider in a list whose order matches AdsType, so (int)type is
 * both the list index and the index into the enabled flags. Initialize subscribes to the shared
 * provider callback, creates all five providers and initializes only the enabled ones. The other
 * methods pass a request to the provider for a type, and do nothing or return false when that type
 * is disabled. Provider messages are turned into BlAdvertiseCallbackInfo and handed to
 * advertiseStateCallback.
 */
using System.Collections.Generic;


public class BlAdvertiseManager : BlSingleton<BlAdvertiseManager>
{
    public enum AdsType
    {
        None = -1, 
        TapjoyAds,
        UnityAds,
        VungleAds,
        AdColony,
        Admob_InterstitialAd,
        Max,
    }

    public delegate void AdvertiseStateCallback(BlAdvertiseCallbackInfo callbackInfo);
    /// <summary>
    /// Must be assigned before any provider reports a handled message, because
    /// CreateBlAdvertiseCallbackInfo invokes it without a null check.
    /// </summary>
    public AdvertiseStateCallback advertiseStateCallback;

    public List<BlAdvertiseInterface> m_advertiseList = new List<BlAdvertiseInterface>();
    /// <summary>
    /// Holds one flag per provider, indexed by (int)AdsType; its length of 5 equals AdsType.Max.
    /// </summary>
    private bool[] m_enableAds = new bool[5] { true, true, true, true, true};

    /// <summary>
    /// Skips a provider's setup only when called before Initialize. Called later, it still blocks
    /// every following call for that type, but the provider stays initialized.
    /// </summary>
    public void InitializeDisableAds(AdsType type)
    {
        m_enableAds [(int)type] = false;
    }

    public void Initialize(string tapjoyId, string unityAdsId, string vungleAdsId, string adColonyId, string[] adColony_placementId, string[] admob_placementId)
    {
        BlAdvertiseInterface.systemMessageCallback += AdvertiseCallbackMessage;

        // Providers are added in AdsType order, TapjoyAds at 0 through Admob_InterstitialAd at 4.
        // All of them are created even when disabled, so the indices stay aligned.
        m_advertiseList.Add(new BlAdvertiseTapjoy());
        m_advertiseList.Add(new BlBlAdvertiseUnityAds());
        m_advertiseList.Add(new BlAdvertiseVungle());
        m_advertiseList.Add(new BlAdvertiseAdColony());
        m_advertiseList.Add (new BlAdvertiseAdmob_IntersitialAd ());

        // Initialization runs in a different order from the list: Unity Ads first, then Tapjoy,
        // Vungle, AdColony, and last AdMob, which gets a null app id.
        if (m_enableAds[(int)AdsType.UnityAds])
            m_advertiseList[(int)AdsType.UnityAds].Initialize(unityAdsId);
        if (m_enableAds[(int)AdsType.TapjoyAds])
            m_advertiseList[(int)AdsType.TapjoyAds].Initialize(tapjoyId);
        if (m_enableAds[(int)AdsType.VungleAds])
            m_advertiseList[(int)AdsType.VungleAds].Initialize(vungleAdsId);
        if (m_enableAds[(int)AdsType.AdColony])
            m_advertiseList[(int)AdsType.AdColony].Initialize(adColonyId, adColony_placementId);
        if (m_enableAds [(int)AdsType.Admob_InterstitialAd])
            m_advertiseList [(int)AdsType.Admob_InterstitialAd].Initialize (null, admob_placementId);
    }

    public void CreatePlacement(AdsType type, string placementId)
    {
        if (m_enableAds [(int)type])
        {
            m_advertiseList [(int)type].CreatePlacement (placementId);
        }
    }

    public void RequestPlacement(AdsType type, string placementId = null)
    {
        if (m_enableAds[(int)type])
        {
            m_advertiseList [(int)type].RequestContent (placementId);
        }
    }

    public void ShowContent(AdsType type, string placementId = null)
    {
        if (m_enableAds[(int)type])
        {
            m_advertiseList [(int)type].ShowContent (placementId);
        }
    }

    public bool IsContentsReady(AdsType type, string placementId = null)
    {
        if (m_enableAds[(int)type] == false)
        {
            return false;
        }

        bool bResult = false;
        if (m_advertiseList[(int)type].IsContentReady(placementId) == true)
        {
            bResult = true;
        }

        return bResult;
    }

    public bool IsConnected(AdsType type)
    {
        if (m_enableAds[(int)type] == false)
        {
            return false;
        }
        else
        {
            return m_advertiseList[(int)type].IsConnected();
        }
    }

    public void Connect(AdsType type)
    {
        if (m_enableAds[(int)type])
        {
            m_advertiseList [(int)type].Connect ();
        }
    }

    public AdsType GetAdvertiseModuleType(BlAdvertiseInterface target)
    {
        // Starts at -1 so an unknown provider maps to AdsType.None. The loop does not stop early,
        // and a provider found at index 3 comes back as AdsType.AdColony.
        int iIndex = -1;
        int iMax = m_advertiseList.Count;

        for (int i = 0; i < iMax; ++i)
        {
            if (target == m_advertiseList[i])
            {
                iIndex = i;
            }
        }

        return (AdsType)iIndex;
    }

    private void AdvertiseCallbackMessage(BlAdvertiseInterface sender, BlAdvertiseInterface.MsgType type, object messageObject)
    {
        // SuccessConnected yields two messages in order, SuccessConnect then ReadyToCreateContent.
        // ErrorAds keeps the provider's object as data. FailRequestContentWithString, and any type
        // without a case such as StartAds or ReadyContent, produce nothing.
        switch (type)
        {
            case BlAdvertiseInterface.MsgType.FailConnected:
                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.FailedConnect);
                break;
            case BlAdvertiseInterface.MsgType.SuccessConnected:
                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.SuccessConnect);

                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.ReadyToCreateContent);
                break;
            case BlAdvertiseInterface.MsgType.FailRequestContentWithString:
                break;
            case BlAdvertiseInterface.MsgType.FinishAds:
                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.FinishAds);
                break;
            case BlAdvertiseInterface.MsgType.SkippedAds:
                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.SkippedAds);
                break;
            case BlAdvertiseInterface.MsgType.ErrorAds:
                CreateBlAdvertiseCallbackInfo(sender, BlAdvertiseCallbackInfo.AdsMessage.ErrorAdsWithString, messageObject);
                break;
        }
    }

    private void CreateBlAdvertiseCallbackInfo(BlAdvertiseInterface sender, BlAdvertiseCallbackInfo.AdsMessage message, params object[] data)
    {
        BlAdvertiseCallbackInfo blAdvertiseCallbackInfo = new BlAdvertiseCallbackInfo();
        blAdvertiseCallbackInfo.sender  = sender;
        blAdvertiseCallbackInfo.message = message;
        // With no extra arguments, data is an empty array. For ErrorAds the single messageObject
        // is wrapped, so a null from Unity Ads arrives as a one-element array holding null.
        blAdvertiseCallbackInfo.data    = data;

        advertiseStateCallback(blAdvertiseCallbackInfo);
    }
}
