/// <summary>
/// Keeps spending and income statistics as pairs of counters: each setter adds its increment to a
/// current value and to a total value, and AwakenInitialize zeros only the current side, so totals
/// keep growing across resets. Gold gained from auto mining, tapping and items is also forwarded to
/// StatisticsDataManager.Instance.factoryStatistics.SetGainedGold. Hero weapon, hero skill and lab
/// spending are held per row in five-entry arrays of StatisticsSpendDataRecord. Initialize
/// allocates those arrays, so it or ReadFrom must run before any setter, getter or
/// AwakenInitialize; WriteTo and Version1Read must list fields in the same order.
/// </summary>
public class StatisticsDataAnalytics : StatisticsDataInterface
{
    /// <summary>
    /// ReadFrom only dispatches case 1, so raising this needs a matching VersionNRead case and
    /// appended WriteTo fields.
    /// </summary>
    const int latestVersion = 1;
    int version;

    public StatisticsDataAnalytics()
    {
    }

#region GAINEDGOLD_RELATED

    //오토골드
    public double currentGainedAutoGold { get; private set; }
    public double totalGainedAutoGold { get; private set; }
    /// <summary>
    /// Adds rather than assigns, despite the name; the same increment also reaches the factory gold
    /// statistic, so one call updates three counters.
    /// </summary>
    public void SetGainedAutoGold(double increaseValue)
    {
        currentGainedAutoGold += increaseValue;
        totalGainedAutoGold += increaseValue;
        StatisticsDataManager.Instance.factoryStatistics.SetGainedGold(increaseValue);
    }

    //탭골드
    public double currentGainedTappingGold { get; private set; }
    public double totalGainedTappingGold { get; private set; }
    /// <summary>
    /// Same pattern as SetGainedAutoGold: both tapping counters grow by the increment, and the
    /// factory gold statistic receives it too.
    /// </summary>
    public void SetGainedTappingGold(double increaseValue)
    {
        currentGainedTappingGold += increaseValue;
        totalGainedTappingGold += increaseValue;
        StatisticsDataManager.Instance.factoryStatistics.SetGainedGold(increaseValue);
    }
#endregion

#region USEDCURRENCY_RELATED

    //무기, 스킬 강화에 사용한 총 효소량
    public double totalUsedEnzymeHero
    {
        // Sums enzyme over the hero weapon and skill rows, using the weapon array length for both
        // arrays; this works because Initialize gives each array five entries. For example, weapon
        // enzyme 10 in row 0 plus skill enzyme 5 in row 2 gives 15. Gold is not included.
        get
        {
            double value = 0;
            int length = totalUsedWeaponCurrency.Length;
            for (int i = 0; i < length; ++i)                
            {
                value += totalUsedWeaponCurrency[i].enzyme;
                value += totalUsedSkillCurrency[i].enzyme;
            }

            return value;
        }
    }

    //무기 강화에 사용한 통화량(히어로,스킬)
    public StatisticsSpendDataRecord[] currentUsedWeaponCurrency { get; private set; }    
    public StatisticsSpendDataRecord[] totalUsedWeaponCurrency { get; private set; }
    /// <summary>
    /// Identifier values are shifted down by one, so identifier 1 maps to row 0 and identifier 5 to
    /// row 4; any value outside 1 to 5 indexes outside the five-entry arrays and throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetUsedWeaponEnzyme(HeroScriptData.Identifier type, double increaseValue)
    {
        currentUsedWeaponCurrency[(int)type - 1].enzyme += increaseValue;
        totalUsedWeaponCurrency[(int)type - 1].enzyme += increaseValue;
    }
    public void SetUsedWeaponGold(HeroScriptData.Identifier type, double increaseValue)
    {
        currentUsedWeaponCurrency[(int)type - 1].gold += increaseValue;
        totalUsedWeaponCurrency[(int)type - 1].gold += increaseValue;
    }

    //스킬 강화에 사용한 통화량(히로)
    public StatisticsSpendDataRecord[] currentUsedSkillCurrency { get; private set; }
    public StatisticsSpendDataRecord[] totalUsedSkillCurrency { get; private set; }
    /// <summary>
    /// Skill rows use the same identifier-minus-one indexing as the weapon rows, and both feed
    /// totalUsedEnzymeHero.
    /// </summary>
    public void SetUsedSkillEnzyme(HeroScriptData.Identifier type, double increaseValue)
    {
        currentUsedSkillCurrency[(int)type - 1].enzyme += increaseValue;
        totalUsedSkillCurrency[(int)type - 1].enzyme += increaseValue;
    }
    public void SetUsedSkillGold(HeroScriptData.Identifier type, double increaseValue)
    {
        currentUsedSkillCurrency[(int)type - 1].gold += increaseValue;
        totalUsedSkillCurrency[(int)type - 1].gold += increaseValue;
    }

    //연구시설 강화에 사용한 총 효소량
    public double totalUsedEnzymeLab
    {
        // Sums enzyme across all lab rows; lab gold is kept per row but not summed here.
        get
        {
            double value = 0;
            int length = totalUsedLabCurrency.Length;
            for (int i = 0; i < length; ++i)
            {
                value += totalUsedLabCurrency[i].enzyme;
            }

            return value;
        }
    }

    //연구시설 강화에 사용한 통화량
    public StatisticsSpendDataRecord[] currentUsedLabCurrency { get; private set; }
    public StatisticsSpendDataRecord[] totalUsedLabCurrency { get; private set; }
    /// <summary>
    /// Unlike the hero arrays, the lab type casts straight to the row index, so valid types are
    /// those with values 0 to 4.
    /// </summary>
    public void SetUsedLabEnzyme(GNBDataTableLab.Type type, double increaseValue)
    {
        currentUsedLabCurrency[(int)type].enzyme += increaseValue;
        totalUsedLabCurrency[(int)type].enzyme += increaseValue;
    }
    public void SetUsedLabGold(GNBDataTableLab.Type type, double increaseValue)
    {
        currentUsedLabCurrency[(int)type].gold += increaseValue;
        totalUsedLabCurrency[(int)type].gold += increaseValue;
    }

    //채굴기 레벨업에 사용한 통화량(골드)
    public double currentUsedMineLevelupCurrency { get; private set; }
    public double totalUsedMineLevelupCurrency { get; private set; }
    /// <summary>
    /// This setter and the collect count, factory levelup, ammo and item enzyme setters only add to
    /// their own two counters and touch no other statistics object.
    /// </summary>
    public void SetUsedMineLevelupCurrency(double increaseValue)
    {
        currentUsedMineLevelupCurrency += increaseValue;
        totalUsedMineLevelupCurrency += increaseValue;
    }

    //오토채굴기 수집지점 도달 횟수
    public double currentCollectCount { get; private set; }
    public double totalCollectCount { get; private set; }
    public void SetCollectCount(double increaseValue)
    {
        currentCollectCount += increaseValue;
        totalCollectCount += increaseValue;
    }

    //채굴기 최고레벨
    public double currentMineLevel { get; private set; }
    public double totalMineLevel { get; private set; }
    /// <summary>
    /// Adds the argument to both counters instead of storing it, so passing a level of 3 twice
    /// yields 6.
    /// </summary>
    public void SetMineLevel(double increaseValue)
    {
        currentMineLevel += increaseValue;
        totalMineLevel += increaseValue;
    }

    //팩토리 레벨업에 사용한 통화량
    public double currentUsedFactoryLevelupCurrency { get; private set; }
    public double totalUsedFactoryLevelupCurrency { get; private set; }
    public void SetUsedFactoryLevelupCurrency(double increaseValue)
    {
        currentUsedFactoryLevelupCurrency += increaseValue;
        totalUsedFactoryLevelupCurrency += increaseValue;
    }

    //탄약 사용량
    public double currentSpendAmmoCurrency { get; private set; }
    public double totalSpendAmmoCurrency { get; private set; }
    public void SetSpendAmmoCurrency(double increaseValue)
    {
        currentSpendAmmoCurrency += increaseValue;
        totalSpendAmmoCurrency += increaseValue;
    }

#endregion

#region ACQUIREDITEM_RELATED

    //아이템으로 획득한 효소
    public double currentAcquiredItemEnzyme { get; private set; }
    public double totalAcquiredItemEnzyme { get; private set; }
    public void SetAcquiredItemEnzyme(double increaseValue)
    {
        currentAcquiredItemEnzyme += increaseValue;
        totalAcquiredItemEnzyme += increaseValue;
    }

    //아이템으로 획득한 골드
    public double currentAcquiredItemGold { get; private set; }
    public double totalAcquiredItemGold { get; private set; }
    /// <summary>
    /// Item gold is the third path into the factory gold statistic, alongside auto gold and tapping
    /// gold.
    /// </summary>
    public void SetAcquiredItemGold(double increaseValue)
    {
        currentAcquiredItemGold += increaseValue;
        totalAcquiredItemGold += increaseValue;
        StatisticsDataManager.Instance.factoryStatistics.SetGainedGold(increaseValue);
    }



#endregion

    /// <summary>
    /// Builds fresh arrays and record objects rather than clearing the old ones, so an array
    /// reference obtained from the properties beforehand no longer reflects this instance.
    /// </summary>
    public void Initialize()
    {
        version = latestVersion;

        currentGainedAutoGold = 0;
        totalGainedAutoGold = 0;

        currentGainedTappingGold = 0;
        totalGainedTappingGold = 0;

        currentUsedWeaponCurrency = new StatisticsSpendDataRecord[5];
        totalUsedWeaponCurrency = new StatisticsSpendDataRecord[5];
        currentUsedSkillCurrency = new StatisticsSpendDataRecord[5];
        totalUsedSkillCurrency = new StatisticsSpendDataRecord[5];
        // Each StatisticsSpendDataRecord is created and then initialized; the row count 5 here
        // must match the loops in AwakenInitialize, WriteTo and Version1Read.
        for (int row = 0; row < 5; ++row)
        {
            currentUsedWeaponCurrency[row] = new StatisticsSpendDataRecord();
            totalUsedWeaponCurrency[row] = new StatisticsSpendDataRecord();
            currentUsedSkillCurrency[row] = new StatisticsSpendDataRecord();
            totalUsedSkillCurrency[row] = new StatisticsSpendDataRecord();

            currentUsedWeaponCurrency[row].Initialize();
            totalUsedWeaponCurrency[row].Initialize();
            currentUsedSkillCurrency[row].Initialize();
            totalUsedSkillCurrency[row].Initialize();
        }

        currentUsedLabCurrency = new StatisticsSpendDataRecord[5];
        totalUsedLabCurrency = new StatisticsSpendDataRecord[5];
        for (int row = 0; row < 5; ++row)
        {
            currentUsedLabCurrency[row] = new StatisticsSpendDataRecord();
            totalUsedLabCurrency[row] = new StatisticsSpendDataRecord();

            currentUsedLabCurrency[row].Initialize();
            totalUsedLabCurrency[row].Initialize();
        }

        currentUsedMineLevelupCurrency = 0;
        totalUsedMineLevelupCurrency = 0;

        currentCollectCount = 0;
        totalCollectCount = 0;

        currentMineLevel = 0;
        totalMineLevel = 0;

        currentUsedFactoryLevelupCurrency = 0;
        totalUsedFactoryLevelupCurrency = 0;

        currentSpendAmmoCurrency = 0;
        totalSpendAmmoCurrency = 0;

        currentAcquiredItemEnzyme = 0;
        totalAcquiredItemEnzyme = 0;

        currentAcquiredItemGold = 0;
        totalAcquiredItemGold = 0;
    }

    /// <summary>
    /// Zeros the current side in place and leaves every total untouched, reusing the existing
    /// record objects; running it before Initialize or ReadFrom would hit null arrays.
    /// </summary>
    public void AwakenInitialize()
    {
        version = latestVersion;

        currentGainedAutoGold = 0;

        currentGainedTappingGold = 0;

        for (int row = 0; row < 5; ++row)
        {
            currentUsedWeaponCurrency[row].enzyme = 0;
            currentUsedWeaponCurrency[row].gold = 0;
            currentUsedSkillCurrency[row].enzyme = 0;
            currentUsedSkillCurrency[row].gold = 0;
        }

        for (int row = 0; row < 5; ++row)
        {
            currentUsedLabCurrency[row].enzyme = 0;
            currentUsedLabCurrency[row].gold = 0;
        }

        currentUsedMineLevelupCurrency = 0;

        currentCollectCount = 0;

        currentMineLevel = 0;

        currentUsedFactoryLevelupCurrency = 0;

        currentSpendAmmoCurrency = 0;

        currentAcquiredItemEnzyme = 0;

        currentAcquiredItemGold = 0;
    }

    /// <summary>
    /// Layout: the version int, then each counter as a current/total pair of doubles in declaration
    /// order. The array records are interleaved per row (weapon current, weapon total, skill
    /// current, skill total) and come before the lab pairs.
    /// </summary>
    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);

        destination.Write(currentGainedAutoGold);
        destination.Write(totalGainedAutoGold);

        destination.Write(currentGainedTappingGold);
        destination.Write(totalGainedTappingGold);

        for (int row = 0; row < 5; ++row)
        {
            currentUsedWeaponCurrency[row].WriteTo(destination);
            totalUsedWeaponCurrency[row].WriteTo(destination);
            currentUsedSkillCurrency[row].WriteTo(destination);
            totalUsedSkillCurrency[row].WriteTo(destination);
        }

        for (int row = 0; row < 5; ++row)
        {
            currentUsedLabCurrency[row].WriteTo(destination);
            totalUsedLabCurrency[row].WriteTo(destination);
        }

        destination.Write(currentUsedMineLevelupCurrency);
        destination.Write(totalUsedMineLevelupCurrency);

        destination.Write(currentCollectCount);
        destination.Write(totalCollectCount);

        destination.Write(currentMineLevel);
        destination.Write(totalMineLevel);

        destination.Write(currentUsedFactoryLevelupCurrency);
        destination.Write(totalUsedFactoryLevelupCurrency);

        destination.Write(currentSpendAmmoCurrency);
        destination.Write(totalSpendAmmoCurrency);

        destination.Write(currentAcquiredItemEnzyme);
        destination.Write(totalAcquiredItemEnzyme);

        destination.Write(currentAcquiredItemGold);
        destination.Write(totalAcquiredItemGold);
    }

    /// <summary>
    /// Initialize runs first so the arrays exist for Version1Read to fill, and so a stored version
    /// of 0 or less leaves every counter at zero instead of stale values.
    /// </summary>
    public void ReadFrom(BlMemoryStream source)
    {
        Initialize();
        version = source.ReadInt();
        for (int i = 1; i <= version && i <= latestVersion; ++i)
        {
            switch (i)
            {
            case 1: Version1Read(source); break;
            }
        }

        // Stamps the latest version so the next WriteTo records the current layout regardless of
        // what was read.
        version = latestVersion;
    }

    /// <summary>
    /// Reads in exactly the order WriteTo writes; reordering either side shifts every later value
    /// onto the wrong field.
    /// </summary>
    void Version1Read(BlMemoryStream source)
    {
        currentGainedAutoGold = source.ReadDouble();
        totalGainedAutoGold = source.ReadDouble();

        currentGainedTappingGold = source.ReadDouble();
        totalGainedTappingGold = source.ReadDouble();

        for (int row = 0; row < 5; ++row)
        {
            currentUsedWeaponCurrency[row].ReadFrom(source);
            totalUsedWeaponCurrency[row].ReadFrom(source);
            currentUsedSkillCurrency[row].ReadFrom(source);
            totalUsedSkillCurrency[row].ReadFrom(source);
        }

        for (int row = 0; row < 5; ++row)
        {
            currentUsedLabCurrency[row].ReadFrom(source);
            totalUsedLabCurrency[row].ReadFrom(source);
        }

        currentUsedMineLevelupCurrency = source.ReadDouble();
        totalUsedMineLevelupCurrency = source.ReadDouble();

        currentCollectCount = source.ReadDouble();
        totalCollectCount = source.ReadDouble();

        currentMineLevel = source.ReadDouble();
        totalMineLevel = source.ReadDouble();

        currentUsedFactoryLevelupCurrency = source.ReadDouble();
        totalUsedFactoryLevelupCurrency = source.ReadDouble();

        currentSpendAmmoCurrency = source.ReadDouble();
        totalSpendAmmoCurrency = source.ReadDouble();

        currentAcquiredItemEnzyme = source.ReadDouble();
        totalAcquiredItemEnzyme = source.ReadDouble();

        currentAcquiredItemGold = source.ReadDouble();
        totalAcquiredItemGold = source.ReadDouble();
    }
}
