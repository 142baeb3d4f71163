/*
 * Drives the implant screen: a table of opened implants, a bio-chip counter, a pull-up button that
 * spends bio chips to unlock a random unopened implant, and an awaken button that opens a child
 * awaken layer once the stage tier is high enough. OnAwake finds the table, the awaken layer and
 * the explanation object among the children and hooks ImplantCallBack into the layer events. Start
 * sets the first pull-up cost from the number of opened implants. OnLevelExit and OnLevelEnter
 * carry the table state and whether the awaken layer was open across a scene change through a
 * memory stream. Currency text and the awaken button refresh every half second, while the pull-up
 * button is checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIImplantLayer : UILayer
{
    public Text m_bioChipText;

    BlTable m_table;

    public Image                m_awakenBackground;
    UIAwakenLayer               m_awakenLayer;
    public UILayerButton        m_awakenButton;

    public UIDoubleTextButton   m_pullUpButton;

    [SerializeField]
    Text                        m_awakenTitle;

    [SerializeField]
    Text                        m_awakenExplainText;

    UIImplantExplain m_explantObject;
    /// <summary>
    /// Bio-chip cost of the next pull-up, looked up by GetData from the count of opened implants.
    /// </summary>
    int m_requireBioChip;

    float m_updateLatency = 0.5f;
    /// <summary>
    /// Starts equal to the latency so the first OnUpdate refreshes at once instead of waiting half
    /// a second.
    /// </summary>
    float m_updateTime = 0.5f;

    public bool IsAwakenLayerOpened
    {
        get
        {
            if (m_awakenLayer == null)
                return false;

            // Uses activeSelf, not activeInHierarchy, so this stays true while the awaken layer's
            // own flag is set, even if a parent is hidden.
            return m_awakenLayer.gameObject.activeSelf;
        }
    }

    //----------------------implant layer base--------------------------

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Implant;
    }
    protected override SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }
    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();

        // The stream is read in the same order OnLevelExit writes it: table info first, then the
        // awaken-layer flag.
        m_table.LoadTableAllInfo(memoryStream);

        //이전 씬에 이 레이어가 보이는 상태였으면 켜준다.
        bool bAwakenLayerOpen = memoryStream.ReadBool();
        // This only turns the awaken layer on; a false flag leaves the hidden state OnAwake set.
        if (m_awakenLayer != null && bAwakenLayerOpen)
        {
            m_awakenLayer.gameObject.SetActive(bAwakenLayerOpen);
            m_awakenBackground.gameObject.SetActive(bAwakenLayerOpen);
        }

    }
    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();

        m_table.SaveTableAllInfo(memoryStream);

        //이 레이어의 현재 활성화 여부를 저장해둔다.
        memoryStream.Write(m_awakenLayer.gameObject.activeSelf);
    }
    //-----------------------implant layer base-------------------------




    //----------------------implant layer--------------------------

    protected override void OnAwake()
    {
        m_table = GetComponentInChildren<BlTable>();

        m_awakenLayer = GetComponentInChildren<UIAwakenLayer>();
        m_awakenLayer.gameObject.SetActive(false);

        if (m_awakenBackground != null)
        {
            m_awakenBackground.gameObject.SetActive(false);
        }

        m_explantObject = GetComponentInChildren<UIImplantExplain>();
        m_explantObject.CheckImplantExplain();

        m_callBack += ImplantCallBack;
    }

    void Start()
    {
        m_pullUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("imp005"));

        GetData(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);

        RefreshRequireBioChip();
        RefreshAwakenExplain();

        CheckAwakenButtonState();

    }

    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;

        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();

            CheckAwakenButtonState();

            // Subtracting the latency instead of zeroing keeps the half-second cadence even when a
            // frame overshoots it.
            m_updateTime -= m_updateLatency;

        }
        // Checked every frame, outside the timer, so the button reacts as soon as the table
        // animation ends or the balance changes.
        CheckPullUpButtonState();

    }

    public void RefreshCurrency()
    {
        if (m_bioChipText != null)
        {
            m_bioChipText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip.ToString());
        }
    }

    public void RefreshRequireBioChip()
    {
        if (m_pullUpButton != null)
        {
            // 22 is the number of implant slots; once all are open, the cost shows as 0.
            if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count < 22)
            {
                m_pullUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_requireBioChip.ToString());
            }
            else
            {
                m_pullUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, "0");
            }
        }
    }

    void RefreshEnableRequireAwakenTier()
    {
        // Clearing the shared builder's length reuses its buffer and discards everything appended
        // before.
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("<size=25>{0}</size>", BlSingleton<StringDataTable>.Instance.Get("imp002"));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);

        m_awakenButton.ButtonText.text = m_strBuilder.ToString();
    }

    void RefreshDisableAwakenPopupButton()
    {
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("<size=25>{0}</size>\n", BlSingleton<StringDataTable>.Instance.Get("imp002"));
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_strBuilder);

        // A second line names the minimum tier needed to open awakening.
        m_strBuilder.AppendFormat("<size=20>{0} {1}</size>", BlSingleton<StringDataTable>.Instance.Get("imp004")
                                                                       , BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen());
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, m_strBuilder);

        m_awakenButton.ButtonText.text = m_strBuilder.ToString();
    }


    void RefreshAwakenExplain()
    {
        m_awakenTitle.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("imp002"));
        m_awakenExplainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp051"));

    }


    protected override void Disable()
    {
        // Resetting to the latency makes the next OnUpdate after re-enabling refresh immediately.
        m_updateTime = m_updateLatency;
    }
    ///
    /// Control
    ///
    protected void ImplantCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.WillBeClose:
                {
                    // Closing this layer also closes the awaken sub-layer if it is showing.
                    if (m_awakenLayer.gameObject.activeSelf)
                        m_awakenLayer.Close();
                }
                break;

            case EventLayer.Closed:
                {
                    // After the close animation, the whole layer object is switched off.
                    m_rectTransform.gameObject.SetActive(false);
                }
                break;
        }
    }

    bool CheckRequireCurrency()
    {
        bool result = true;

        // Having exactly the required amount is enough, e.g. 50 chips against a cost of 50 passes.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip < m_requireBioChip)
            result = false;

        return result;
    }

    void CheckAwakenButtonState()
    {
        // At or above the minimum tier, the button is enabled with the single-line label; below
        // it, the button is disabled and also shows the required tier.
        if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen())
        {
            m_awakenButton.SetButtonInteractable(true, true);

            RefreshEnableRequireAwakenTier();
        }
        else
        {
            m_awakenButton.SetButtonInteractable(false, true);

            RefreshDisableAwakenPopupButton();
        }
    }

    void CheckPullUpButtonState()
    {
        // All three must hold: enough bio chips, fewer than 22 implants open, and the table not
        // animating, so a new pull cannot start during the insertion animation.
        if (CheckRequireCurrency() && BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count < 22 && !m_table.IsAnimation)
        {
            m_pullUpButton.SetButtonInteractable(true, true);
        }
        else
        {
            m_pullUpButton.SetButtonInteractable(false, true);
        }
    }

    public void OnAwakenClick()
    {
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        if (m_awakenLayer != null)
        {
            TZAnalyticsManager.LogOpenUIAwaken();
            m_awakenLayer.gameObject.SetActive(true);
            m_awakenLayer.Open();
        }
    }

    public void OnPullUpImplantClick()
    {
        if (!CheckRequireCurrency())
            return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);


        // Keeps drawing indices 0–21 until it hits one not in openImplant; the pull-up button is
        // only interactable while fewer than 22 are open.
        for (; ; )
        {
            int index = UnityEngine.Random.Range(0, 22);

            if (!BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Contains(index))
            {
                // Spends the cost of this pull before GetData below replaces it with the next
                // pull's cost.
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip -= m_requireBioChip;
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[index] = true;
                // A newly pulled implant starts at level 1.
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[index] = 1;

                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Add(index);
                BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAcquiredImplant(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);
                TZAnalyticsManager.LogPullUpNewImplant(index, m_requireBioChip);
                GetData(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openCount);

                // The table is rebuilt after the implant is added so the new cell appears. The
                // game save, statistics save and synchronize follow so the spent chips and the new
                // implant persist together.
                m_table.UpdateCellList();
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
                BlSingleton<StatisticsDataManager>.Instance.FileSave();
                BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
                break;
            }
        }

        // Refreshes the button label with the new cost computed by GetData.
        RefreshRequireBioChip();
        CheckPullUpButtonState();

        m_explantObject.CheckImplantExplain();

    }

    void GetData(int implantCount)
    {
        // Example: with 3 implants open, the cost comes from the required-chip record for key 3.
        m_requireBioChip = BlSingleton<HeroDataTableImplantRequiredChip>.Instance.Get(implantCount).requiredChipAmount;
    }

    public void OnCloseAwakenLayer()
    {
        if ((m_awakenLayer != null) && IsAwakenLayerOpened)
            m_awakenLayer.Close(null);
    }


}
