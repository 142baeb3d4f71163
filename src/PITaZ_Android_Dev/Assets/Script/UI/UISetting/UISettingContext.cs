/*
 * Main settings page: on/off toggles for sound effects, music and push notifications, plus button
 * labels, version text and a Facebook login or logout button. The toggle states live in the saved
 * setting data. Each toggle handler flips the saved flag, rebuilds that button's label and then
 * pushes the new state to the sound manager or the notification manager. OnEnable applies the
 * saved states and refreshes the version and Facebook labels each time the page is shown, and
 * Start fills in every label once. Facebook login goes through an asynchronous callback that hides
 * the loading overlay and reports success or failure in a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook.Unity;

public class UISettingContext : UISettingInterface
{
    /// <summary>
    /// Assigned by position in Awake; their off images show the disabled state.
    /// </summary>
    UICheckBoxWithSubImage m_soundButton;
    UICheckBoxWithSubImage m_musicButton;
    UICheckBoxWithSubImage m_pushButton;

    [SerializeField]
    private Text m_versionText;

    /// <summary>
    /// Fixed slots: 0 sound, 1 music, 2 push, 3 guide, 4 language, 5 statistics, 6 Facebook; the
    /// array needs at least seven entries.
    /// </summary>
    [SerializeField]
    private UILayerButton[] m_settingButtons;
    [SerializeField]
    private GameObject m_tempButtons;

    #region UnityEvent
    void Awake()
    {
        // Relies on hierarchy order: the first three checkboxes found must be sound, music and
        // push, in that order.
        UICheckBoxWithSubImage[] buttons = GetComponentsInChildren<UICheckBoxWithSubImage>();
        m_soundButton = buttons[0];
        m_musicButton = buttons[1];
        m_pushButton = buttons[2];
    }

    void Start()
    {
        // Labels are built once here, while OnEnable refreshes only the states and the version and
        // Facebook texts each time the page opens.
        RefreshButtonText();
    }

    void OnEnable()
    {
        // Applies the saved states again on every enable, which also passes the push state to the
        // notification manager each time.
        InitOnOffButton();
        RefreshVersionText();
        RefreshFacebookButtonText(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
    }
    #endregion

    #region private
    private void InitOnOffButton()
    {
        SetSoundState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.soundPlay);
        SetMusicState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.musicPlay);
        SetPushState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState);
    }

    /// <summary>
    /// state ^ true equals !state, so the off image is active only when the sound is off.
    /// </summary>
    private void SetSoundState(bool state)
    {
        bool changeFlag = true;
        m_soundButton.audioOffImage.gameObject.SetActive(state ^ changeFlag);
        BlSoundManager.Instance.IsEnableEffectPlay = state;
    }

    private void SetMusicState(bool state)
    {
        bool changeFlag = true;
        m_musicButton.audioOffImage.gameObject.SetActive(state ^ changeFlag);
        BlSoundManager.Instance.IsEnableBGMPlay = state;
    }

    private void SetPushState(bool state)
    {
        bool changeFlag = true;
        m_pushButton.audioOffImage.gameObject.SetActive(state ^ changeFlag);
        BlSingleton<TZNotification_Manager>.Instance.InitializeRegistDevice(state);
    }

    #region UIButton
    /// <summary>
    /// Order: flip the saved flag, rebuild the label from it, then apply that same value to the
    /// icon and the sound manager.
    /// </summary>
    public void OnSoundOnOffButtonClicked()
    {
        bool changeFlag = true;

        if (buttonInteractable == false)
        {
            return;
        }

        // XOR with true flips the saved flag: on becomes off and off becomes on.
        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.soundPlay ^= changeFlag;
        RefreshSoundButtonText();
        SetSoundState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.soundPlay);
    }

    public void OnMusicOnOffButtonClicked()
    {
        bool changeFlag = true;

        if (buttonInteractable == false)
        {
            return;
        }

        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.musicPlay ^= changeFlag;
        RefreshMusicButtonText();
        SetMusicState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.musicPlay);
    }

    public void OnPushOnOffButtonClicked()
    {
        bool changeFlag = true;
        
        if (buttonInteractable == false)
        {
            return;
        }

        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState ^= changeFlag;
        RefreshPushButtonText();
        SetPushState(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState);
    }

    /// <summary>
    /// Toggles by the current login state, so the same button logs in or logs out.
    /// </summary>
    public void OnFacebookLogInButtonClicked()
    {
        // Log in Facebook
        if (!BlSingleton<TZFacebookManager>.Instance.IsLoggedIn())
        {
            // The overlay stays up until OnFacebookLogInCallback hides it, whatever the result.
            UIInGameLoadingController.Show();
            BlSingleton<TZFacebookManager>.Instance.LogInWithReadPermission(OnFacebookLogInCallback);
        }

        // Already Facebook Loged in
        else
        {
            // Social data is saved to file before logout, and the side social button is removed
            // after it.
            BlSingleton<SocialSaveDataManager>.Instance.FileSave();
            BlSingleton<TZFacebookManager>.Instance.LogOut();

            // SocialButton Remove
            BlSingleton<InfoSideController>.Instance.Remove("UISocialButton");
            RefreshFacebookButtonText(false);
        }
    }
    #endregion

    /// <summary>
    /// Fills all seven button labels; the Facebook label follows the live login state.
    /// </summary>
    private void RefreshButtonText()
    {
        RefreshSoundButtonText();
        RefreshMusicButtonText();
        RefreshPushButtonText();
        RefreshGuideButtonText();
        RefreshLanguageButtonText();
        RefreshStatisticsButtonText();
        RefreshFacebookButtonText(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
    }

    private void RefreshSoundButtonText()
    {
        m_settingButtons[0].ButtonText.text =
            RefreshOptionButtonText(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.soundPlay, BlSingleton<StringDataTable>.Instance.Get("set002"));
    }

    private void RefreshMusicButtonText()
    {
        m_settingButtons[1].ButtonText.text =
            RefreshOptionButtonText(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.musicPlay, BlSingleton<StringDataTable>.Instance.Get("set003"));
    }

    private void RefreshPushButtonText()
    {
        m_settingButtons[2].ButtonText.text =
            RefreshOptionButtonText(BlSingleton<GameSaveDataManager>.Instance.gnb_setting.pushState, BlSingleton<StringDataTable>.Instance.Get("set006"));
    }

    private void RefreshGuideButtonText()
    {
        m_settingButtons[3].ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("set007"));
    }

    private void RefreshLanguageButtonText()
    {
        m_settingButtons[4].ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("set008"));
    }

    private void RefreshStatisticsButtonText()
    {
        m_settingButtons[5].ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("set009"));
    }

    private void RefreshFacebookButtonText(bool status)
    {
        if (status)
        {
            m_settingButtons[6].ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("Fcb003"));
        }

        else
        {
            m_settingButtons[6].ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("Fcb004"));
        }
    }

    /// <summary>
    /// Builds "front text" + " " + the on or off string, then applies the bold Mid_B font size to
    /// the whole result.
    /// </summary>
    private string RefreshOptionButtonText(bool state, string frontText)
    {
        string sequence = frontText + " ";
        if (state)
        {
            sequence += BlSingleton<StringDataTable>.Instance.Get("set004");
        }

        else
        {
            sequence += BlSingleton<StringDataTable>.Instance.Get("set005");
        }

        return LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, sequence);
    }

    /// <summary>
    /// The text has two lines: version label, version and applied patch number, then user-ID label
    /// and cloud user ID. It does nothing if no Text is assigned.
    /// </summary>
    private void RefreshVersionText()
    {
        if (m_versionText == null)
        {
            return;
        }

        string uuid;
        // When the cloud user ID is empty, the fixed literal below is shown in its place.
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length == 0)
        {
            uuid = "00000000";
        }

        else
        {
            uuid = BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID;
        }

        string versionText = string.Format("{0}: {1} (p{2})\n{3}: {4}",
            BlSingleton<StringDataTable>.Instance.Get("set012"),
            "1.0.5",
            PatchInfo.AppliedPatchVersion,
            BlSingleton<StringDataTable>.Instance.Get("set011"),
            uuid);

        m_versionText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, versionText);
    }

    /// <summary>
    /// A login counts as successful only if it was not cancelled and carries no error text.
    /// </summary>
    private void OnFacebookLogInCallback(ILoginResult result)
    {
        UIInGameLoadingController.Hide();
        
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            BlSingleton<SocialSaveDataManager>.Instance.FileLoad();
            TZAnalyticsManager.LogFacebookLoginInSetting();
            
            // Refresh Friend Info
            BlSingleton<ApplicationStatusController>.Instance.socialController.LoadFriendInfo(true, () =>
            {
                BlSingleton<ApplicationStatusController>.Instance.socialController.RefreshSocialButton();

                UIPopupManager.CreateOneButtonPopup(
                BlSingleton<StringDataTable>.Instance.Get("Fcb001"),
                BlSingleton<StringDataTable>.Instance.Get("Fcb008"),
                BlSingleton<StringDataTable>.Instance.Get("bat007"),
                null);
            });

            // The label switches to logged-in at once, without waiting for the friend-info load
            // and its popup.
            RefreshFacebookButtonText(true);
        }

        else
        {
            // Cancellation and errors both show the same failure popup and reset the label to
            // logged-out.
            UIPopupManager.CreateOneButtonPopup(
                    BlSingleton<StringDataTable>.Instance.Get("Fcb001"),
                    BlSingleton<StringDataTable>.Instance.Get("Fcb006"),
                    BlSingleton<StringDataTable>.Instance.Get("bat007"),
                    null);
            RefreshFacebookButtonText(false);
        }
    }
    #endregion
}
