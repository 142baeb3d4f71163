/*
 * Keeps one cached upgrade record per hero, lab type, the mine and each trophy category, loaded
 * from saved levels. It turns them into per-item upgrade flags and per-layer notification flags.
 * Initialize builds everything once, and ReLoadAllData reloads the same objects after levels
 * change. Update reruns every notification check about once a second; each check raises its layer
 * flag only when an item's flag goes from false to true. Hero costs are resolved by
 * LoadUpgradeStateRequireCurrency, which picks unlock, skill-up or weapon upgrade.
 */
using UnityEngine;

public class GNBDataManager : BlSingleton<GNBDataManager>
{
    bool m_bInitialize = false;

    public bool Initialized { get { return m_bInitialize; } }

    /// <summary>
    /// 영웅 업그레이드 데이터
    /// </summary>
    public GNBHeroDataWeapon[] heroDataWeapon;
    /// <summary>
    /// 영웅 스킬업 데이터
    /// </summary>
    public GNBHeroDataSkill[] heroDataSkill;
    /// <summary>
    /// 현재 업그레이드에 필요한 재화 량. 
    /// 영웅이 잠겨있으면 언락에 필요한 재화를, skill이 max 상태가 아니면 skill에 필요한 재화를, 무기가 max 상태가 아니면 무기 업그레이드에 필요한 재화를 표시
    /// </summary>
    public double[] currentHeroRequireCurrency;
    /// <summary>
    /// 영웅의 상태
    /// </summary>
    public UIHeroLayer.UpgradeState[] heroUpgradeType;
    /// <summary>
    /// 영웅 업그레이드 알림
    /// </summary>
    public bool[] enableUpgradeHero;
    /// <summary>
    /// 영웅 레이어 알림
    /// </summary>
    public bool enableNotificationGNBHero = false;

    /// <summary>
    /// 실험실 GNB 데이터
    /// </summary>
    public GNBLabData[] labData;
    /// <summary>
    /// 실험실 GNB 업그레이드 체크
    /// </summary>
    public bool[] enableUpgradeLab;
    /// <summary>
    /// 실험실 레이어 알림
    /// </summary>
    public bool enableNotificationGNBLab = false;

    /// <summary>
    /// 광산 GNB 데이터
    /// </summary>
    public GNBMineData mineData;
    /// <summary>
    /// 광산 GNB 업그레이드 체크
    /// </summary>
    public bool enableUpgradeMine;
    /// <summary>
    /// 광산 레이어 알림
    /// </summary>
    public bool enableNotificationGNBMine = false;

    /// <summary>
    /// 트로피 GNB 데이터
    /// </summary>
    public GNBTrophyData[] trophyData;
    /// <summary>
    /// 트로피 GNB 업그레이드 체크
    /// </summary>
    public bool[] enableUpgradeTrophy;
    
    public void Initialize()
    {
        // Runs once; later calls return at once, so use ReLoadAllData to refresh.
        if (m_bInitialize) { return; }

        const int HERO_MAX = 6;

        heroDataWeapon = new GNBHeroDataWeapon[HERO_MAX];
        heroDataSkill = new GNBHeroDataSkill[HERO_MAX];
        currentHeroRequireCurrency = new double[HERO_MAX];
        
        enableUpgradeHero = new bool[HERO_MAX];
        heroUpgradeType = new UIHeroLayer.UpgradeState[HERO_MAX];
        // Heroes are read from index 1 up to 5; slot 0 of each hero array is left at its default
        // here.
        for (int i = 1; i < HERO_MAX; ++i)
        {
            heroDataWeapon[i] = new GNBHeroDataWeapon();
            heroDataWeapon[i].LoadData((HeroScriptData.Identifier)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i]);

            heroDataSkill[i] = new GNBHeroDataSkill();
            heroDataSkill[i].LoadData((HeroScriptData.Identifier)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i]);

            heroUpgradeType[i] = UIHeroLayer.UpgradeState.Unlock;
            enableUpgradeHero[i] = false;
        }
        
        enableNotificationGNBHero = false;

        // Must follow the hero loads above, because it reads each hero's weapon and skill records.
        ReloadAllHeroRequireCurrency();

        labData = new GNBLabData[5];
        enableUpgradeLab = new bool[5];
        for (int i = 0; i < 5; ++i)
        {
            labData[i] = new GNBLabData();
            labData[i].LoadData((GNBDataTableLab.Type)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i]);
            enableUpgradeLab[i] = false;
        }
        
        enableNotificationGNBLab = false;

        mineData = new GNBMineData();
        mineData.LoadData((int)BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel);
        enableUpgradeMine = false;
        enableNotificationGNBMine = false;

        trophyData = new GNBTrophyData[15];
        enableUpgradeTrophy = new bool[15];
        for (int i = 0; i < 15; ++i)
        {
            trophyData[i] = new GNBTrophyData();
            trophyData[i].LoadData((GNBDataTableTrophy.Category)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[i]);
            // Trophy flags are set here rather than left false, so the first trophy check sees
            // them already on and sends no AchievementTrophy message for trophies that were ready
            // at start.
            if (trophyData[i].CheckCurrency() &&
                !trophyData[i].IsMaxLevel(BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i]))
                enableUpgradeTrophy[i] = true;
            else
                enableUpgradeTrophy[i] = false;
        }

        // Stores the current ticket count as the baseline that UpdateNotification_ItemShop
        // compares against; any ticket at start turns the shop notification on.
        ticketCountGNBItem = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.totalTicketCount;
        if (ticketCountGNBItem > 0)
            enableNotificationGNBItem = true;

        m_bInitialize = true;
    }

    #region Update
    float m_updateLatency = 1f;
    /// <summary>
    /// Starting the timer at the latency makes the first Update run the checks at once, then
    /// roughly once per second.
    /// </summary>
    float m_updateTimer = 1f;

    /// <summary>
    /// The checks read the arrays built by Initialize, so Initialize must have run before this
    /// component ticks.
    /// </summary>
    void Update()
    {
        m_updateTimer += Time.deltaTime;

        if (m_updateTimer > m_updateLatency)
        {
            UpdateNotification();
            m_updateTimer = 0f;
        }
    }

    void UpdateNotification()
    {
        UpdateNotification_Hero();
        UpdateNotification_Lab();
        UpdateNotification_Mine();
        UpdateNotification_Trophy();
        UpdateNotification_ItemShop();
    }
    #endregion

    /// <summary>
    /// Reuses the objects made by Initialize, so it must only be called after it; cached max levels
    /// are kept. The shop ticket baseline is not touched here.
    /// </summary>
    public void ReLoadAllData()
    {
        const int HERO_MAX = 6;

        for (int i = 1; i < HERO_MAX; ++i)
        {
            heroDataWeapon[i].LoadData((HeroScriptData.Identifier)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i]);
            heroDataSkill[i].LoadData((HeroScriptData.Identifier)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i]);
            heroUpgradeType[i] = UIHeroLayer.UpgradeState.Unlock;
            enableUpgradeHero[i] = false;
        }

        enableNotificationGNBHero = false;

        ReloadAllHeroRequireCurrency();

        for (int i = 0; i < 5; ++i)
        {
            labData[i].LoadData((GNBDataTableLab.Type)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i]);
            enableUpgradeLab[i] = false;
        }

        enableNotificationGNBLab = false;

        mineData.LoadData((int)BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel);
        enableUpgradeMine = false;
        enableNotificationGNBMine = false;

        // Trophy flags are recomputed at once, as in Initialize, so a trophy that becomes ready
        // through the reload sets its flag here without sending a message.
        for (int i = 0; i < 15; ++i)
        {
            trophyData[i].LoadData((GNBDataTableTrophy.Category)i, (int)BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.levelArray[i]);
            if (trophyData[i].CheckCurrency() &&
                !trophyData[i].IsMaxLevel(BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i]))
                enableUpgradeTrophy[i] = true;
            else
                enableUpgradeTrophy[i] = false;
        }

    }

    public void ReloadAllHeroRequireCurrency()
    {
        const int HERO_MAX = 6;
        for (int i = 1; i < HERO_MAX; ++i)
            LoadUpgradeStateRequireCurrency(i);
    }

    /// <summary>
    /// 영웅의 현재 강화 상태와 그에 필요한 재화 양을 불러옴
    /// </summary>
    public void LoadUpgradeStateRequireCurrency(int heroType)
    {
        //언락이  false면 Unlock으로 바뀌어야함
        //언락이 true, 스킬 max가 아니면 skillup
        //모두 max면 upgrade
        if ((bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[heroType] == false)
        {
            // A locked hero costs its weapon record's current-level total, read from data rather
            // than nextData.
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal(heroDataWeapon[heroType].data.requiredEnzymeAmount, heroDataWeapon[heroType].data.requiredEnzymeExponent);
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.Unlock;
        }
        else if ((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[heroType] < heroDataSkill[heroType].maxLevel &&
            (int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] >= heroDataSkill[heroType].nextData.requiredHeroLevel)
        {
            // Skill-up is chosen only when the skill is below max and the weapon level meets the
            // next skill's requiredHeroLevel; the max test runs first, so nextData is non-null
            // when read.
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal(heroDataSkill[heroType].nextData.requiredEnzymeAmount, heroDataSkill[heroType].nextData.requiredEnzymeExponent);
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.SkillUp;
        }
        else if ((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[heroType] < heroDataWeapon[heroType].maxLevel)
        {
            // Otherwise the next weapon level's cost is used while the weapon is below max. If no
            // branch matches, the cost and state keep their previous values.
            currentHeroRequireCurrency[heroType] = CurrencyHelper.GetExponentialCurrencyToTotal(heroDataWeapon[heroType].nextData.requiredEnzymeAmount, heroDataWeapon[heroType].nextData.requiredEnzymeExponent);
            heroUpgradeType[heroType] = UIHeroLayer.UpgradeState.Upgrade;
        }

        // The implant discount scales whatever amount is now stored; e.g. a Cost_HeroUnlock value
        // of 0.2 turns 1000 into 1000 × 0.8 = 800.
        double unlockDisc = 1.0D - BlSingleton<GameSaveDataManager>.Instance.gnb_implant.Value(GNBDataTableImplant.Category.Cost_HeroUnlock);
        currentHeroRequireCurrency[heroType] *= unlockDisc;
    }

    /// <summary>
    /// 영웅 업그레이드 체크
    /// </summary>
    void UpdateNotification_Hero()
    {
        const int HERO_MAX = 6;
        // check records whether any hero is upgradeable this pass; if none is, the layer
        // notification is cleared at the end.
        bool check = false;

        for (int i = 1; i < HERO_MAX; ++i)
        {
            // Locked heroes are skipped and keep their previous flag.
            if (!(bool)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_opened[i])
            {
                continue;
            }

            // Enzyme must be strictly greater than the stored cost, and at least one of weapon or
            // skill must be below max.
            if (currentHeroRequireCurrency[i] < BlSingleton<GameSaveDataManager>.Instance.resource.enzyme)
            {
                if ((heroDataWeapon[i].IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_weaponLevel[i]) == false ||
                    heroDataSkill[i].IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_skillLevel[i]) == false))
                {
                    // The layer flag is raised only when this hero's flag turns on, so once
                    // cleared while the hero stays upgradeable it is not raised again each pass.
                    if (!enableUpgradeHero[i]) { enableNotificationGNBHero = true; }
                    enableUpgradeHero[i] = true;
                    check = true;
                    continue;
                }
            }

            enableUpgradeHero[i] = false;
        }
        if (check == false) { enableNotificationGNBHero = false; }
    }

    /// <summary>
    /// 실험실 업그레이드 체크
    /// </summary>
    void UpdateNotification_Lab()
    {
        // While the lab is closed the check returns early and leaves all lab flags as they were.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened) { return; }
        bool check = false;

        for (int i = 0; i < 5; ++i)
        {
            // labData.CheckCurrency compares the next level's gold cost; the max test uses the
            // saved upgrade level.
            if (labData[i].CheckCurrency() &&
                !labData[i].IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_UpgradeLevel[i]))
            {
                if (!enableUpgradeLab[i]) { enableNotificationGNBLab = true; }
                enableUpgradeLab[i] = true;
                check = true;
            }
            else
                enableUpgradeLab[i] = false;
        }
        if (check == false) { enableNotificationGNBLab = false; }
    }
    /// <summary>
    /// 광산 업그레이드 체크
    /// </summary>
    void UpdateNotification_Mine()
    {
        // A closed factory leaves the mine flags unchanged.
        if (!BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open) { return; }

        if (mineData.CheckCurrency() &&
            !mineData.IsMaxLevel((int)BlSingleton<GameSaveDataManager>.Instance.gnb_factory.gnb_factory_goldLevel))
        {
            if (!enableUpgradeMine) { enableNotificationGNBMine = true; }
            enableUpgradeMine = true;
        }
        else
        {
            // Unlike the hero and lab checks, the layer notification is cleared directly when the
            // mine cannot upgrade.
            enableUpgradeMine = false;
            enableNotificationGNBMine = false;
        }
    }
    /// <summary>
    /// 트로피 업그레이드 체크
    /// </summary>
    void UpdateNotification_Trophy()
    {
        // Readiness uses rewardedLevelArray for the max test, while each loaded record came from
        // levelArray.
        for (int i = 0; i < 15; ++i)
        {
            if (trophyData[i].CheckCurrency() &&
                !trophyData[i].IsMaxLevel(BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.rewardedLevelArray[i]))
            {
                if (!enableUpgradeTrophy[i])
                {
                    // The message is sent only on the false-to-true change; if no scene exists the
                    // flag is still set below, so that change is not announced later.
                    if (TZSceneHelper.Scene() != null)
                        TZSceneHelper.Scene().dynamicMessageManager.SendEvent(DynamicMessageType.AchievementTrophy);
                }

                enableUpgradeTrophy[i] = true;
            }
            else
            {
                enableUpgradeTrophy[i] = false;
            }
        }
    }

    /// <summary>
    /// GNB Item Shop Notification
    /// </summary>
    int ticketCountGNBItem = 0;
    public bool enableNotificationGNBItem = false;

    void UpdateNotification_ItemShop()
    {
        int curTicketCount = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.freeTicket.totalTicketCount;
        // Once raised, the shop notification stays on here; only a rise in tickets since the last
        // tick turns it on, e.g. 2 then 3 raises it, 3 then 2 does not.
        if (!enableNotificationGNBItem)
        {
            if (curTicketCount > ticketCountGNBItem)
                enableNotificationGNBItem = true;
            else
                enableNotificationGNBItem = false;
        }

        // The baseline is updated every tick, so each increase is noticed only once.
        ticketCountGNBItem = curTicketCount;
    }
}
