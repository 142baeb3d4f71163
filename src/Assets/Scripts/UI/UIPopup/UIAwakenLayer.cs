/*
 * Popup layer for awakening. It previews how many bio chips a reset at the current tier would
 * give, shows the reward at the next record, and runs either a normal awaken or a super awaken
 * paid with crystals. GetData and GetNextData compute rewards from the saved tier, the opened
 * heroes' weapon levels, the implant acquire rate and system table multipliers, and store them in
 * fields that the Refresh methods print. OnStart fills everything once and sets m_bInitialize;
 * after that, Enable recomputes on each re-enable. An awaken runs PreAwakenEvent, resets the save
 * and statistics files, then PostAwakenEvent recomputes and credits the reward, applies a held
 * warp item, saves, reloads managers and closes the layer.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIAwakenLayer : UILayer
{
    [SerializeField]
    private Text m_explainText;
    [SerializeField]
    private Text m_noteText;
    [SerializeField]
    private Text m_nextStageBiochipText;
    [SerializeField]
    private Text m_crystalText;
    [SerializeField]
    private UIDoubleText m_heroBonusText;
    [SerializeField]
    private UIDoubleText m_stageBonusText;
    [SerializeField]
    private UIDoubleText m_implantBonusText;
    [SerializeField]
    private UIDoubleText m_totalBonusText;
    [SerializeField]
    private UIStrikeLine m_eventStrikeLine;
    [SerializeField]
    private UIDoubleTextButton m_superAwakenButton;
    [SerializeField]
    private UIDoubleTextButton m_normalAwakenButton;

    /// <summary>
    /// Reward record for the current tier; it keeps its last value when GetData returns early.
    /// </summary>
    private HeroDataTableImplantChipRecord m_biochipRecord;

    /// <summary>
    /// Breakdown filled by GetData: the hero part, the stage part and the implant acquire bonus add
    /// up to m_originalBiochip, and m_totalBiochip is that sum times the BonusBiochipMultiply table
    /// value.
    /// </summary>
    private int m_totalHeroBiochip;
    private int m_totalImplantBonusBiochip;
    private int m_totalStageBonusBiochip;
    private int m_originalBiochip;
    private int m_totalBiochip;
    /// <summary>
    /// Crystal cost of a super awaken; it is 300 until GetData replaces it with the
    /// SuperAwakenRequireCrystal table value.
    /// </summary>
    private int m_superAwakenCrystal = 300;

    private HeroDataTableImplantChipRecord m_nextBiochipRecord;
    /// <summary>
    /// Full reward for the next record, computed like m_totalBiochip and printed in the next-stage
    /// text.
    /// </summary>
    private int m_nextStageBiochip;

    /// <summary>
    /// Stays false until OnStart finishes, so Enable does no work before the first full setup.
    /// </summary>
    private bool m_bInitialize;

    /// <summary>
    /// m_totalBiochip times SuperAwakenMultiplier; a super awaken credits this amount instead of
    /// m_totalBiochip.
    /// </summary>
    private int m_superAwakenBiochip;

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Implant;
    }

    protected override UILayer.SceneAnimation OpenAnimation()
    {
        return UILayer.SceneAnimation.ScaleUp;
    }

    protected override UILayer.SceneAnimation CloseAnimation()
    {
        return UILayer.SceneAnimation.ScaleDown;
    }

    protected override bool IsResizingLayer()
    {
        return true;
    }

    protected override void OnAwake()
    {
        // Adds AwakenCallBack to the layer event delegate and keeps any handlers already combined
        // into it.
        this.m_callBack = (UILayer.EventLayerCallback)Delegate.Combine(this.m_callBack, new UILayer.EventLayerCallback(this.AwakenCallBack));
    }

    protected override void OnStart()
    {
        // GetData runs before RefreshAllText, and GetNextData before RefreshNextStageBiochipText,
        // because the text reads the fields they fill.
        this.GetData();
        this.RefreshAllText();
        this.GetNextData();
        this.RefreshNextStageBiochipText();
        this.m_bInitialize = true;
    }

    public void OnSuperAwakenClicked()
    {
        // Returns with no effect when the player has fewer crystals than the cost; the crystals
        // are spent later, in PostAwakenEvent.
        if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < this.m_superAwakenCrystal)
            return;
        TZAnalyticsManager.LogSuperAwaken();
        this.ProcessAwaken(true);
    }

    public void OnAwakenClicked()
    {
        TZAnalyticsManager.LogNormalAwaken();
        this.ProcessAwaken(false);
    }

    private void ProcessAwaken(bool superAwaken)
    {
        // The pre step runs before the save and statistics files are reset. PostAwakenEvent runs
        // after the reset and recomputes the reward with GetData before crediting it.
        this.PreAwakenEvent(superAwaken);
        BlSingleton<GameSaveDataManager>.Instance.AwakenFileInitialize();
        BlSingleton<StatisticsDataManager>.Instance.AwakenFileInitialize();
        this.PostAwakenEvent(superAwaken);
    }

    private void PreAwakenEvent(bool superAwaken)
    {
        // Scene updates and GNB controller updates are stopped before the reset; the cast to
        // UnityEngine.Object makes the null test use Unity's check, which also treats a destroyed
        // controller as null.
        TZSceneHelper.Scene().stopUpdate = true;
        if ((UnityEngine.Object)BlSingleton<UILayerController>.Instance.GNBController != (UnityEngine.Object)null)
            BlSingleton<UILayerController>.Instance.GNBController.EnableGNBUpdate = false;
        BlSingleton<ApplicationStatusController>.Instance.RemoveUIOfflineEnzyme();
        TZAnalyticsManager.LogFirstAwaken();
        TZAnalyticsManager.LogAwakenCountEvent();
    }

    private void PostAwakenEvent(bool superAwaken)
    {
        TZSceneHelper.Scene().AwakenWillBeOccured();
        
        this.GetData();

        // A super awaken replaces the credited amount with m_superAwakenBiochip and spends the
        // crystals; a normal awaken credits m_totalBiochip as GetData left it.
        if (superAwaken)
        {
            m_totalBiochip = m_superAwakenBiochip;
            TZAnalyticsManager.LogSpendCrystal(m_superAwakenCrystal, "superAwaken");
            TZAnalyticsManager.LogSpendCrystal(m_superAwakenCrystal, 13);
            TZAnalyticsManager.LogAcquiredSuperAwakenBiochip(m_totalBiochip);
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(m_superAwakenCrystal);
        }
        else
        {
            TZAnalyticsManager.LogAcquiredAwakenBiochip(m_totalBiochip);
        }

        GameSaveDataGNBImplant gnb_implant = BlSingleton<GameSaveDataManager>.Instance.gnb_implant;
        // The reward is added to the obscured bio chip balance through an int round trip.
        gnb_implant.bioChip = (ObscuredInt)((int)gnb_implant.bioChip + m_totalBiochip);
        // The flag is cleared only after crediting. GetData above ran while it was still set, so
        // its punished branch zeroed the reward whenever the tier check passed.
        BlSingleton<GameSaveDataManager>.Instance.systemInfo.abusePunish = false;
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAcquiredBiochip(this.m_totalBiochip);
        BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAwakenCount(1.0);
        // The warp item is applied before FileSave, so its tier, hero, mine and currency values go
        // into the saved file.
        this.PostAwakenItemEffect();
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();
        // Managers reload only after the files are saved, so they read the post-awaken state.
        BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
        BlSingleton<UIMineFactoryManager>.Instance.Initialize();
        BlSingleton<UINotificationManager>.Instance.ResetAllObject();
        BlSingleton<ItemManager>.Instance.ActivateItemEffectFromSaveData();
        BlSingleton<TZSynchronizeManager>.Instance.Synchronize();
        TZAnalyticsManager.LogAwaken((int)BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount);
        // Clears the current layer before the scene plays the awaken sequence.
        BlSingleton<UILayerController>.Instance.SetCurrentlayer(UILayerController.GNBLayer.None, null);
        TZSceneHelper.Scene().PlayAwaken();
        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_implant_awaken(-4d).wav", 1f, false);
    }

    private void PostAwakenItemEffect()
    {
        // Runs only when saved usingItem entry 13 is present.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Get(13) == null)
            return;
        BlSingleton<GameSaveDataManager>.Instance.stage.currentTier = (ObscuredInt)(int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpStartStage).value;
        BlSingleton<GameSaveDataManager>.Instance.stage.currentWave = (ObscuredInt)1;
        // Index 0 stays 0 and the loop skips it; indexes 1 to 5 take their levels from the system
        // table.
        int[] heroWeaponLevels = new int[6]
        {
      0,
      (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpJasonLv).value,
      (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpAmyLv).value,
      (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpKurtLv).value,
      (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpEdLv).value,
      (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpLarryLv).value
        };
        for (int index = 1; index < 6; ++index)
        {
            // A hero is opened and given the configured weapon level only when that level is at
            // least 1; a level of 0 leaves that hero as the reset set it.
            if (heroWeaponLevels[index] >= 1)
            {
                BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[index] = (ObscuredBool)true;
                BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[index] = (ObscuredInt)heroWeaponLevels[index];
            }
        }
        BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel = (ObscuredInt)(int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpMineLv).value;
        double enzymeAmount = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpStartEnzymeAmount).value;
        int _enzymeExponent = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpStartEnzymeExponent).value;
        // Enzyme and gold are replaced, not added to, by totals that CurrencyHelper builds from
        // each amount and exponent pair.
        ObscuredDouble enzyme = CurrencyHelper.GetExponentialCurrencyToTotal(enzymeAmount, _enzymeExponent);
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = enzyme;
        double goldAmount = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpStartGoldAmount).value;
        int _goldExponent = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AwakenWarpStartGoldExponent).value;
        ObscuredDouble gold = CurrencyHelper.GetExponentialCurrencyToTotal(goldAmount, _goldExponent);
        BlSingleton<GameSaveDataManager>.Instance.resource.gold = gold;
    }

    protected void AwakenCallBack(UILayer layer, UILayer.EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            // On close, only the rect transform's game object is deactivated; other events are
            // ignored.
            case UILayer.EventLayer.Closed:
                this.m_rectTransform.gameObject.SetActive(false);
                break;
        }
    }

    protected override void Enable()
    {
        // Does nothing until OnStart has done the first fill. After that, each enable recomputes
        // the rewards and refreshes every text except the explain and note texts.
        if (!this.m_bInitialize)
            return;
        this.GetData();
        this.RefreshHeroBonusText();
        this.RefreshStageBonusText();
        this.RefreshTotalBiochipText();
        this.RefreshImplaintAdditionalBonusBiochipText();
        this.RefreshButtonText();
        this.GetNextData();
        this.RefreshNextStageBiochipText();
        this.RefreshCrystalText();
    }

    private void GetData()
    {
        // Below the minimum awaken tier the reward fields keep their previous values.
        if (!this.CheckMinimumAwakenTier())
            return;
        this.m_biochipRecord = BlSingleton<HeroDataTableImplantChip>.Instance.Get((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
        // Under abusePunish every reward is 0, and the super awaken button state is not touched.
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.abusePunish)
        {
            this.m_totalHeroBiochip = 0;
            this.m_totalImplantBonusBiochip = 0;
            this.m_totalStageBonusBiochip = 0;
            this.m_originalBiochip = 0;
            this.m_totalBiochip = 0;
            this.m_superAwakenBiochip = 0;
        }
        else
        {
            if (this.m_biochipRecord == null)
                return;
            int openedHeroCount = 0;
            double weaponLevelBonus = 0.0;
            // Hero slot 0 is skipped. Each opened hero adds weaponLevel / 20 with integer
            // division, so levels 0 to 19 add nothing and level 45 adds 2.
            for (int index = 1; index < BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel.Length; ++index)
            {
                if ((bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[index])
                {
                    weaponLevelBonus += (double)((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[index] / 20);
                    ++openedHeroCount;
                }
            }
            // Example: two opened heroes at levels 45 and 60 give weaponLevelBonus 2 + 3 = 5. With
            // evolutionBonusCoefficient 6 the hero part is 5 * 6 / 3 = 10, and with
            // basicChipAmount 20 stageBiochip is 2 * 6 + 20 = 32.
            double heroBiochip = weaponLevelBonus * (double)this.m_biochipRecord.evolutionBonusCoefficient / 3.0;
            this.m_totalHeroBiochip = (int)heroBiochip;
            int evolutionBiochip = openedHeroCount * this.m_biochipRecord.evolutionBonusCoefficient;
            int stageBiochip = evolutionBiochip + this.m_biochipRecord.basicChipAmount;
            double acquireRate = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.ImplantAcquireAmount);
            // Continuing the example, an acquireRate of 0.5 gives an implant bonus of (10 + 32) *
            // 0.5 = 21, so m_originalBiochip is 63. A BonusBiochipMultiply of 2 makes
            // m_totalBiochip 126, truncated to int.
            this.m_totalImplantBonusBiochip = (int)((double)(this.m_totalHeroBiochip + stageBiochip) * acquireRate);
            this.m_totalStageBonusBiochip = stageBiochip;
            this.m_originalBiochip = this.m_totalStageBonusBiochip + this.m_totalHeroBiochip + this.m_totalImplantBonusBiochip;
            this.m_totalBiochip = (int)((double)this.m_originalBiochip * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.BonusBiochipMultiply).value);
            this.m_superAwakenCrystal = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenRequireCrystal).value;
            this.m_superAwakenBiochip = (int)((double)this.m_totalBiochip * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenMultiplier).value);
            // The super awaken button is enabled only when the crystal count covers the current
            // cost.
            if ((int)BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < this.m_superAwakenCrystal)
                this.m_superAwakenButton.SetButtonInteractable(false, true);
            else
                this.m_superAwakenButton.SetButtonInteractable(true, true);
        }
    }

    private void GetNextData()
    {
        if (!this.CheckMinimumAwakenTier())
            return;
        // Uses the same formula as GetData, but with the record GetNext returns for the saved
        // tier. The hero part is truncated before the bonus is applied, and only
        // m_nextStageBiochip and m_nextBiochipRecord are written.
        this.m_nextBiochipRecord = BlSingleton<HeroDataTableImplantChip>.Instance.GetNext((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.abusePunish)
        {
            this.m_nextStageBiochip = 0;
        }
        else
        {
            if (this.m_nextBiochipRecord == null)
                return;
            int openedHeroCount = 0;
            double weaponLevelBonus = 0.0;
            for (int index = 1; index < BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel.Length; ++index)
            {
                if ((bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[index])
                {
                    weaponLevelBonus += (double)((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[index] / 20);
                    ++openedHeroCount;
                }
            }
            double heroBiochip = weaponLevelBonus * (double)this.m_nextBiochipRecord.evolutionBonusCoefficient / 3.0;
            int evolutionBiochip = openedHeroCount * this.m_nextBiochipRecord.evolutionBonusCoefficient;
            int stageBiochip = evolutionBiochip + this.m_nextBiochipRecord.basicChipAmount;
            double acquireRate = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.ImplantAcquireAmount);
            int implantBonusBiochip = (int)((double)(stageBiochip + (int)heroBiochip) * acquireRate);
            this.m_nextStageBiochip = stageBiochip + (int)heroBiochip + implantBonusBiochip;
            this.m_nextStageBiochip = (int)((double)this.m_nextStageBiochip * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.BonusBiochipMultiply).value);
        }
    }

    private bool CheckMinimumAwakenTier()
    {
        bool flag = true;
        // Compares the saved tier with the minimum tier identifier supplied by the implant save
        // data.
        if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier < BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen())
            flag = false;
        return flag;
    }

    private void RefreshAllText()
    {
        this.RefreshExplainText();
        this.RefreshNoteText();
        this.RefreshHeroBonusText();
        this.RefreshStageBonusText();
        this.RefreshTotalBiochipText();
        this.RefreshImplaintAdditionalBonusBiochipText();
        this.RefreshButtonText();
        this.RefreshCrystalText();
    }

    private void RefreshExplainText()
    {
        this.m_explainText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_A, BlSingleton<StringDataTable>.Instance.Get("imp052"));
    }

    private void RefreshNoteText()
    {
        // A punished player sees key abp004 in place of the usual note imp053.
        if (!BlSingleton<GameSaveDataManager>.Instance.systemInfo.abusePunish)
            this.m_noteText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("imp053"));
        else
            this.m_noteText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, BlSingleton<StringDataTable>.Instance.Get("abp004"));
    }

    private void RefreshHeroBonusText()
    {
        this.m_heroBonusText.UISecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp054"));
        // The shared builder is cleared before each use, because several Refresh methods reuse it.
        this.m_strBuilder.Length = 0;
        this.m_strBuilder.Append(this.m_totalHeroBiochip);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, this.m_strBuilder);
        this.m_heroBonusText.UIText.text = this.m_strBuilder.ToString();
    }

    private void RefreshStageBonusText()
    {
        this.m_stageBonusText.UISecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp055"));
        this.m_strBuilder.Length = 0;
        this.m_strBuilder.Append(this.m_totalStageBonusBiochip);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, this.m_strBuilder);
        this.m_stageBonusText.UIText.text = this.m_strBuilder.ToString();
    }

    private void RefreshImplaintAdditionalBonusBiochipText()
    {
        this.m_implantBonusText.UISecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp056"));
        this.m_strBuilder.Length = 0;
        this.m_strBuilder.Append(this.m_totalImplantBonusBiochip);
        LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, this.m_strBuilder);
        this.m_implantBonusText.UIText.text = this.m_strBuilder.ToString();
    }

    private void RefreshTotalBiochipText()
    {
        this.m_totalBonusText.UISecondText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp057"));

        // When a bonus multiplier changes the total and cipher is below 5, the original number is
        // shown struck out after the coloured total. At 5 or more, only the coloured total is
        // shown. With no change, the original number is shown alone.
        int cipher = CurrencyHelper.GetNumberCipher(m_totalBiochip) + 1;
        // The strike line is set to zero length first, so it has width only when the first branch
        // sets it.
        m_eventStrikeLine.length = 0f;

        if (m_originalBiochip != m_totalBiochip && cipher < 5)
        {
            m_totalBonusText.UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_originalBiochip.ToString());
            // preferredWidth is read while the text holds only the original number, so the strike
            // line matches that number's width.
            m_eventStrikeLine.length = m_totalBonusText.UIText.preferredWidth;
            m_totalBonusText.UIText.text = string.Format("<color=#{0}>{1} </color>", m_eventStrikeLine.lineImage.color.ToHexStringRGBA(), LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_totalBiochip.ToString())) + m_totalBonusText.UIText.text;
        }
        else if (m_originalBiochip != m_totalBiochip && cipher >= 5)
        {
            m_totalBonusText.UIText.text = string.Format("<color=#{0}>{1} </color>", m_eventStrikeLine.lineImage.color.ToHexStringRGBA(), LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_totalBiochip.ToString()));
        }
        else
        {
            m_totalBonusText.UIText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, m_originalBiochip.ToString());
        }

    }

    private void RefreshButtonText()
    {
        this.m_normalAwakenButton.ButtonText.text = this.m_totalBiochip.ToString();
        this.m_normalAwakenButton.SecondText.text = "FREE";
        // The super awaken reward shown here is recomputed from the table rather than read from
        // m_superAwakenBiochip, and the cost is the raw table value turned into text.
        this.m_superAwakenButton.ButtonText.text = ((int)((double)this.m_totalBiochip * (double)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenMultiplier).value)).ToString();
        this.m_superAwakenButton.SecondText.text = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SuperAwakenRequireCrystal).value.ToString();
    }

    private void RefreshNextStageBiochipText()
    {
        // Without a next record, the text keeps its previous content.
        if (this.m_nextBiochipRecord == null)
            return;
        // Key imp066 is a format string that takes the next record's minimumWaveIdentifier and the
        // next reward.
        string str = string.Format(BlSingleton<StringDataTable>.Instance.Get("imp066"), this.m_nextBiochipRecord.minimumWaveIdentifier, this.m_nextStageBiochip);
        this.m_nextStageBiochipText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Small_B, str);
    }

    private void RefreshCrystalText()
    {
        // Shows the current crystal balance without font size formatting.
        m_crystalText.text = BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get().ToString();
    }
}
