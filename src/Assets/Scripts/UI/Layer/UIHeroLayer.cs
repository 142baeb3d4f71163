/*
 * Drives the heroes screen: picking a hero tab, showing that hero's weapon and skill data, and
 * spending enzyme on the one action the data manager assigns to the hero (weapon upgrade, unlock
 * or skill up). SelectHero is the central refresh: it caches saved levels and maximums, takes the
 * upgrade state and cost from GNBDataManager, and updates the view. OnButtonClicked checks the
 * cost again, runs the action for the current state, deducts enzyme, has the cost recomputed, then
 * refreshes. OnUpdate polls once a second for currency text, lock images, button state and
 * notification tags. Hero identifiers index the save and data arrays directly, while tab arrays
 * are offset by one.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIHeroLayer : UILayer
{
    public UIHeroDataView m_heroDataView;
    public UIHeroSelectController m_heroSelectController;

    public Text m_enzymeText;

    protected struct CurrencyValue
    {
        public double totalValue;
        public double amountValue;
        public int exponentValue;
    }

    public enum UpgradeState
    {
        Upgrade,
        Unlock,
        SkillUp
    }

    /// <summary>
    /// Copied from GNBDataManager.heroUpgradeType for the selected hero; it picks the branch
    /// OnButtonClicked runs and the button image shown.
    /// </summary>
    private UpgradeState m_upgradeState;

    /// <summary>
    /// Cached copies of the selected hero's saved levels and maximums, filled by GetLevel and
    /// updated after each level-up; CheckUpgradeButtonCurrency compares these copies, not the save
    /// data.
    /// </summary>
    private int m_weaponLevel;
    private int m_maxWeaponLevel;

    private int m_skillLevel;
    private int m_maxSkillLevel;

    /// <summary>
    /// Set in OnStart so that Enable only re-selects a hero once the first start-up selection has
    /// run.
    /// </summary>
    private bool m_bInitialize = false;

    private HeroScriptData.Identifier m_selectHero = HeroScriptData.Identifier.Jason;

    private float m_updateLatency = 1.0f;
    /// <summary>
    /// Starts equal to the latency so the first OnUpdate refreshes at once; Disable resets it the
    /// same way so that re-enabling also refreshes on the next frame.
    /// </summary>
    private float m_updateTime = 1.0f;

    public HeroScriptData.Identifier SelectedHero
    {
        get
        {
            return m_selectHero;
        }
    }

    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Heroes;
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
        // Reads the int that OnLevelExit wrote from the start of the stream, so the chosen hero
        // survives the level change; reads and writes must stay in the same order.
        memoryStream.SeekToBegin();

        m_selectHero = (HeroScriptData.Identifier)memoryStream.ReadInt();
        SelectHero(m_selectHero);
    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();

        memoryStream.Write((int)m_selectHero);
    }

    protected override void OnAwake()
    {
        m_callBack += HeroCallBack;
    }

    protected override void OnStart()
    {
        m_bInitialize = true;

        InitHeroPortrait();

        SelectHero(m_selectHero);
    }

    private void InitHeroPortrait()
    {
        for (int i = 0; i < m_heroSelectController.heroSelectTaps.Length; ++i)
        {
            // Tab i shows save slot i + 1 because this class indexes save arrays by hero
            // identifier starting at 1.
            m_heroSelectController.heroSelectTaps[i].SetLevelText(BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i + 1]);
            m_heroSelectController.heroSelectTaps[i].SetHeroTapButtonState(BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i + 1]);
        }
    }

    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;
        // Time accumulator: subtracting the latency rather than zeroing keeps the one-second
        // cadence, e.g. 1.02 leaves 0.02 toward the next tick.
        if (m_updateTime >= m_updateLatency)
        {
            RefreshCurrency();

            CheckUnlockableHeroes();

            CheckUpgradeButtonCurrency();

            UpdateHeroNotiTag();

            m_updateTime -= m_updateLatency;
        }
    }

    public void RefreshCurrency()
    {
        if (m_enzymeText != null)
        {
            // Wraps the formatted enzyme total in the bold mid-size font markup; the label is
            // optional and skipped when unassigned.
            m_enzymeText.text = LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, CurrencyToString(BlSingleton<GameSaveDataManager>.Instance.resource.enzyme));
        }
    }

    protected override void Enable()
    {
        if (m_bInitialize)
        {
            SelectHero(m_selectHero);
        }
    }

    protected override void Disable()
    {
        m_updateTime = m_updateLatency;
    }

    protected void HeroCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.Closed:
                {
                    // Registered in OnAwake, so a Closed event deactivates the layer's root
                    // object.
                    m_rectTransform.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// This and the four handlers below share a pattern: while the current tutorial step rejects
    /// the Etc action, the tap does nothing, not even the sound.
    /// </summary>
    public void OnSelectJasonButton()
    {
        //TutorialQuest 메인메뉴 서브메뉴 중 [히어로] 메뉴 진입 제한
        if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        SelectHero(HeroScriptData.Identifier.Jason);
    }

    public void OnSelectAmyButton()
    {
        //TutorialQuest 메인메뉴 서브메뉴 중 [히어로] 메뉴 진입 제한
        if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        SelectHero(HeroScriptData.Identifier.Amy);
    }

    public void OnSelectKurtButton()
    {
        //TutorialQuest 메인메뉴 서브메뉴 중 [히어로] 메뉴 진입 제한
        if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        SelectHero(HeroScriptData.Identifier.Kurt);
    }

    public void OnSelectEdButton()
    {
        //TutorialQuest 메인메뉴 서브메뉴 중 [히어로] 메뉴 진입 제한
        if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        SelectHero(HeroScriptData.Identifier.Ed);
    }

    public void OnSelectLarryButton()
    {
        //TutorialQuest 메인메뉴 서브메뉴 중 [히어로] 메뉴 진입 제한
        if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1.0f, false);

        SelectHero(HeroScriptData.Identifier.Larry);
    }

    public void SelectHero(HeroScriptData.Identifier heroType)
    {
        m_selectHero = heroType;

        m_heroSelectController.SetSelectImage(m_selectHero);

        // GetLevel must run before CheckUpgradeStateRequireCurrency, because the button check that
        // follows reads the cached levels and maximums it fills.
        CheckUnlockableHeroes();

        GetLevel();

        CheckUpgradeStateRequireCurrency(m_weaponLevel, m_skillLevel, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)m_selectHero]);

        // The view gets the weapon and skill data already loaded in GNBDataManager for this hero.
        m_heroDataView.SetHeroType(heroType, BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].data, BlSingleton<GNBDataManager>.Instance.heroDataSkill[(int)m_selectHero].data);
    }

    public void OnButtonClicked()
    {
        // Affordability is checked before any state changes, so if enzyme is short, nothing is
        // spent or changed.
        if (!CheckRequireCurrency(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]))
        {
            return;
        }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_levelup_common(-3d).wav", 1.0f, false);

        switch (m_upgradeState)
        {
            case UpgradeState.Upgrade:
                {
                    //TutorialQuest 메인메뉴 서브메뉴 [히어로] 메뉴 무기레벨업 버튼 터치 제한
                    if (false == BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.SubMenu_Upgrade))
                    {
                        return;
                    }

                    OnUpgradeButtonClicked();
                }
                break;

            case UpgradeState.Unlock:
                {
                    // Unlocking is refused unless the hero with the previous identifier is already
                    // opened.
                    if (false == CheckUnlockCondition())
                    {
                        return;
                    }

                    OnUnlockButtonClicked();
                }
                break;

            case UpgradeState.SkillUp:
                {
                    OnSkillButtonClicked();
                }
                break;
        }

        // Charged after the action with the cost read before LoadUpgradeStateRequireCurrency
        // recomputes it, so the price of this step is paid and the next step's price shows
        // afterwards.
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme -= BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero];

        BlSingleton<GNBDataManager>.Instance.LoadUpgradeStateRequireCurrency((int)m_selectHero);

        CheckUpgradeStateRequireCurrency(m_weaponLevel, m_skillLevel, BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)m_selectHero]);

        CheckUnlockableHeroes();
    }

    private void OnUpgradeButtonClicked()
    {
        // Only raises the saved level while it is below the weapon data's maxLevel.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_selectHero] < BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].maxLevel)
        {
            ++BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_selectHero];
        }

        m_weaponLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_selectHero];
        // Tab index is the identifier minus one, matching InitHeroPortrait's offset.
        m_heroSelectController.heroSelectTaps[(int)m_selectHero - 1].SetLevelText(m_weaponLevel);

        // Reloads this hero's weapon data for the new level before the view reads it.
        BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].LoadData(m_selectHero, m_weaponLevel);
        m_heroDataView.RefreshWeaponInfo(BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].data);

        // For Jason only, the skill panel is refreshed as well after a weapon level-up.
        if (HeroScriptData.Identifier.Jason == m_selectHero)
        {
            m_heroDataView.RefreshSkillInfo();
        }

        m_heroDataView.PlayWeaponLevelUpEffect();

        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(m_selectHero, 1);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponEnzyme(m_selectHero, BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);
    }

    private void OnUnlockButtonClicked()
    {
        int heroType = (int)m_selectHero;

        // Marks the hero opened in the save data, tells the scene's hero manager, enables its tab
        // and portrait, and records both a weapon and a skill level-up of 1 in statistics.
        BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroType] = true;

        TZSceneHelper.Scene().HeroManager_Get().AddNewOpenedHero();

        m_heroSelectController.heroSelectTaps[heroType - 1].SetHeroTapButtonState(true);

        m_heroDataView.SetHeroImage(heroType);

        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesWeaponLevelUp(m_selectHero, 1);
        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(m_selectHero, 1);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedWeaponEnzyme(m_selectHero, BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);
    }

    private void OnSkillButtonClicked()
    {
        // Bounded by the cached m_maxSkillLevel from GetLevel, whereas the weapon path reads
        // maxLevel from the data each time.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_selectHero] < m_maxSkillLevel)
        {
            ++BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_selectHero];
        }

        m_skillLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_selectHero];

        BlSingleton<GNBDataManager>.Instance.heroDataSkill[(int)m_selectHero].LoadData(m_selectHero, m_skillLevel);
        m_heroDataView.RefreshSkillInfo(BlSingleton<GNBDataManager>.Instance.heroDataSkill[(int)m_selectHero].data);

        m_heroDataView.PlaySkillLevelUpEffect();

        BlSingleton<StatisticsDataManager>.Instance.heroStatistics.SetHeroesSkillLevelUp(m_selectHero, 1);
        BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetUsedSkillEnzyme(m_selectHero, BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);
    }

    private void GetLevel()
    {
        m_weaponLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[(int)m_selectHero];
        m_maxWeaponLevel = BlSingleton<GNBDataManager>.Instance.heroDataWeapon[(int)m_selectHero].maxLevel;

        m_skillLevel = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[(int)m_selectHero];
        m_maxSkillLevel = BlSingleton<GNBDataManager>.Instance.heroDataSkill[(int)m_selectHero].maxLevel;
    }

    private void CheckUpgradeStateRequireCurrency(int weaponLevel, int skillLevel, bool unlock)
    {
        // Cost and state both come from GNBDataManager and reflect its last
        // LoadUpgradeStateRequireCurrency for this hero.
        m_upgradeState = BlSingleton<GNBDataManager>.Instance.heroUpgradeType[(int)m_selectHero];
        m_heroDataView.SetButtonImage(m_upgradeState);

        m_heroDataView.RefreshButtonCurrency(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]);

        CheckUpgradeButtonCurrency();
    }

    private void CheckUpgradeButtonCurrency()
    {
        // doneUpgrade is true only when weapon and skill are both at their maximums, e.g. weapon
        // 10 of 10 and skill 5 of 5.
        bool doneUpgrade = true;

        if (m_weaponLevel < m_maxWeaponLevel || m_skillLevel < m_maxSkillLevel)
        {
            doneUpgrade = false;
        }

        // Example: weapon 3 of 10 with enzyme at or above the cost shows the active image for the
        // state; an Unlock state whose previous hero is still locked is greyed out anyway.
        if (CheckRequireCurrency(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[(int)m_selectHero]) && !doneUpgrade)
        {
            m_heroDataView.SetButtonImage(m_upgradeState);
            if (m_upgradeState == UpgradeState.Unlock && !CheckUnlockCondition())
            {
                m_heroDataView.SetDisableButtonImage();
            }
        }
        else
        {
            // Reached when enzyme is short or everything is maxed; only the maxed case swaps in
            // the done-upgrade image.
            m_heroDataView.SetDisableButtonImage();
            if (m_weaponLevel >= m_maxWeaponLevel && m_skillLevel >= m_maxSkillLevel)
            {
                m_heroDataView.SetDisableButtonImageWithDoneUpgrade();
            }
        }
    }

    private bool CheckRequireCurrency(double totalEnzyme)
    {
        bool buyable = true;
        var totalValue = (double)System.Convert.ChangeType(totalEnzyme, typeof(double));
        // Strict less-than, so enzyme exactly equal to the cost counts as buyable: 100 enzyme
        // against a cost of 100 passes.
        if (BlSingleton<GameSaveDataManager>.Instance.resource.enzyme < totalValue)
        {
            buyable = false;
        }

        return buyable;
    }

    private void CheckUnlockableHeroes()
    {
        bool allUnlock = true;

        // Scans identifiers 2 to 5 in order and stops at the first locked hero whose previous hero
        // is opened; for example, with heroes 1 and 2 open, only hero 3 is checked.
        for (int type = 2; type < 6; ++type)
        {
            if (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[type - 1] && !BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[type])
            {
                var totalValue = (double)System.Convert.ChangeType(BlSingleton<GNBDataManager>.Instance.currentHeroRequireCurrency[type], typeof(double));

                // Here the lock image's flag is true only when enzyme is strictly greater than the
                // unlock cost.
                if (BlSingleton<GameSaveDataManager>.Instance.resource.enzyme > totalValue)
                {
                    m_heroSelectController.SetLockImage((HeroScriptData.Identifier)type, true);
                }
                else
                {
                    m_heroSelectController.SetLockImage((HeroScriptData.Identifier)type, false);
                }
                allUnlock = false;
                break;
            }
        }

        // allUnlock stays true when no identifier from 2 to 5 is a locked hero following an opened
        // one, as when all are opened; the unlock glow is then hidden.
        if (allUnlock)
        {
            m_heroSelectController.unlockGlowImage.gameObject.SetActive(false);
        }
    }

    private bool CheckUnlockCondition()
    {
        bool buyable = true;

        // Reads the opened flag of the previous identifier; for identifier 1 this is slot 0.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[(int)m_selectHero - 1])
        {
            buyable = false;
        }

        return buyable;
    }

    private void UpdateHeroNotiTag()
    {
        int maxHeroCount = 6;

        // Walks identifiers 1 to 5 and shows or hides each tab's notification tag from
        // GNBDataManager.enableUpgradeHero, using tab index identifier minus one.
        for (int heroCount = 1; heroCount < maxHeroCount; ++heroCount)
        {
            if (BlSingleton<GNBDataManager>.Instance.enableUpgradeHero[heroCount])
            {
                m_heroSelectController.heroSelectTaps[heroCount - 1].AttachNotificationTag();
            }
            else
            {
                m_heroSelectController.heroSelectTaps[heroCount - 1].DetachNotificationTag();
            }
        }
    }
}
