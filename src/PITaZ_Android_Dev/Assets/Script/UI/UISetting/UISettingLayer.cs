/*
 * Settings window that holds several child contexts (settings, guide, language, statistics,
 * Facebook, cheat) and shows one at a time. A button records the next context and starts the
 * layer's close animation. When the Closed event arrives, UpdateClose either hides the layer or
 * switches context and reopens it. The Opened event turns input back on for the layer and for the
 * active context. The enum value of a context is the index into the child contexts and into the
 * title images, and level enter and exit keep the current context in a memory stream.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UISettingLayer : UILayer
{
    /// <summary>
    /// Each value except None is an index into m_settingContexts and m_titleImage.Images, so the
    /// enum order must match both.
    /// </summary>
    public enum ContextType
    {
        None = -1,
        Setting = 0,
        Guide = 1,
        Langauge = 2,
        Statistics = 3,
        Facebook = 4,
        Cheat = 5
    }

    //--------------------------------------------------------------------
    public UIImageList m_titleImage;
    public Text m_titleText;

    //--------------------------------------------------------------------
    private UISettingInterface[] m_settingContexts;
    /// <summary>
    /// The next context is None when no switch is pending, and UpdateClose then hides the layer.
    /// </summary>
    ContextType m_currentContextUI = ContextType.Setting;
    ContextType m_nextContextUI = ContextType.None;

    //--------------------------------------------------------------------
    private bool m_bIntiailize;
    /// <summary>
    /// Cleared when a switch starts and set again on the Opened event, which blocks double clicks
    /// during the animation.
    /// </summary>
    private bool m_bButtonInteractable = true;
    public bool ButtonInteractable
    {
        get { return m_bButtonInteractable; }
    }

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Setting;
    }

    protected override UILayer.SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override UILayer.SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }

    /// <summary>
    /// The context is stored before ChangeContext is called, so it takes effect in OnStart even if
    /// this runs before initialization.
    /// </summary>
    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        m_currentContextUI = (ContextType)memoryStream.ReadInt();

        ChangeContext(m_currentContextUI);
        m_settingContexts[(int)m_currentContextUI].OnLevelEnter(memoryStream);
    }

    /// <summary>
    /// Writes the context int first, matching the ReadInt at the start of OnLevelEnter, then lets
    /// that context append its own data.
    /// </summary>
    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        memoryStream.Write((int)m_currentContextUI);
        m_settingContexts[(int)m_currentContextUI].OnLevelExit(memoryStream);
    }

    /// <summary>
    /// Contexts come from hierarchy order, which must follow the ContextType values.
    /// </summary>
    override protected void OnAwake()
    {
        m_callBack += SettingCallBack;

        m_settingContexts = GetComponentsInChildren<UISettingInterface>();
    }

    override protected void OnStart()
    {
        // Must be set before ChangeContext, or that call returns at once.
        m_bIntiailize = true;

        ChangeContext(m_currentContextUI);
    }

    /// <summary>
    /// Closed finishes a pending switch; Opened turns input back on for the layer and for the
    /// context that ChangeContext disabled.
    /// </summary>
    protected void SettingCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.Closed:
                UpdateClose(m_nextContextUI);
                break;
            case EventLayer.Opened:
                m_bButtonInteractable = true;
                m_settingContexts[(int)m_currentContextUI].buttonInteractable = true;
                break;
        }
    }

    /// <summary>
    /// After the first start, each re-enable shows the Setting context.
    /// </summary>
    override protected void Enable()
    {
        m_bButtonInteractable = true;

        if(m_bIntiailize == true)
        {
            ChangeContext(ContextType.Setting);
        }
    }

    /// <summary>
    /// Resets the stored state, so a later OnLevelExit writes Setting.
    /// </summary>
    override protected void Disable()
    {
        m_currentContextUI = ContextType.Setting;
        m_nextContextUI = ContextType.None;
    }

    /// <summary>
    /// The Facebook context returns to Statistics; every other context returns to Setting and
    /// resets the extra button image to 1.
    /// </summary>
    public void OnCloseButtonClickedAtContext()
    {
        if (m_bButtonInteractable == false)
        {
            return;
        }

        ContextType next = ContextType.Setting;

        if (m_currentContextUI == ContextType.Facebook)
        {
            next = ContextType.Statistics;
        }
        else
        {
            BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(1);
        }

        OnButtonClicked(next);
    }

    #region UIButton

    public void OnLangaugeClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
        {
            return;
        }

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);
        OnButtonClicked(ContextType.Langauge);
    }

    public void OnGuideClicked()
    {
        if(BlSingleton<UILayerController>.Instance.IsLayerAnimating)
        {
            return;
        }

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);
        OnButtonClicked(ContextType.Guide);
    }

    public void OnStasticsClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
        {
            return;
        }

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);
        OnButtonClicked(ContextType.Statistics);
    }

    public void OnCheatClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
        {
            return;
        }

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);
        OnButtonClicked(ContextType.Cheat);
    }

    public void OnFacebookClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
        {
            return;
        }

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);
        OnButtonClicked(ContextType.Facebook);
    }

    #endregion

    #region private
    /// <summary>
    /// Starts the switch: stores the target, blocks input, and closes the layer, and the Closed
    /// event then leads to UpdateClose.
    /// </summary>
    private void OnButtonClicked(ContextType type)
    {
        if (m_bButtonInteractable == false)
        {
            return;
        }

        m_bButtonInteractable = false;
        m_nextContextUI = type;

        CloseButtonClicked();
    }

    /// <summary>
    /// A pending Setting while Setting is already shown closes the window; any other target
    /// switches the context and reopens it.
    /// </summary>
    void UpdateClose(ContextType type)
    {
        switch (type)
        {
            case ContextType.None:
                m_rectTransform.gameObject.SetActive(false);
                break;
            case ContextType.Setting:
                if (m_currentContextUI == ContextType.Setting)
                {
                    m_rectTransform.gameObject.SetActive(false);
                }
                else
                {
                    ChangeContext(type);
                    Open();
                }

                break;
            case ContextType.Guide:
            case ContextType.Langauge:
            case ContextType.Statistics:
            case ContextType.Facebook:
            case ContextType.Cheat:
                ChangeContext(type);
                Open();
                break;
        }
	}

    /// <summary>
    /// Hides every child context, sizes and scales the title for the new one, then shows it with
    /// its buttons disabled until the Opened event.
    /// </summary>
    void ChangeContext(ContextType type)
    {
        if (m_bIntiailize == false)
        {
            return;
        }

        m_currentContextUI = type;
        m_nextContextUI = ContextType.None;

        for (int i = 0; i < m_settingContexts.Length; ++i)
        {
            if (m_settingContexts[i].gameObject.activeSelf)
            {
                m_settingContexts[i].gameObject.SetActive(false);
            }
        }

        RectTransform rect = m_titleImage.GetComponent<RectTransform>();
        // The title rect takes the pixel size of the sprite picked for this context.
        rect.sizeDelta = m_titleImage.Images[(int)m_currentContextUI].rect.size;
        // The Setting title is drawn at 0.8 scale, and every other title at full scale.
        if ((int)m_currentContextUI == (int)ContextType.Setting)
        {
            rect.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }
        else
        {
            rect.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        m_titleImage.SetImage((int)m_currentContextUI);
        // The title text is the enum member name, for example "Statistics", not a value from the
        // string table.
        m_titleText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Big_A, m_currentContextUI.ToString());

        m_settingContexts[(int)m_currentContextUI].gameObject.SetActive(true);
        m_settingContexts[(int)m_currentContextUI].buttonInteractable = false;
    }
    #endregion
}
