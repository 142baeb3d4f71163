/// <summary>
/// Tracks battle statistics, mostly as current and total counters that each setter raises by an
/// increment, plus a few values that setters assign outright. Several setters also copy the new
/// value into fixed slots of GameSaveDataManager.Instance.gnb_trophy.itemValueArray. The save
/// layout is versioned: version 1 covers everything through heroesAllDPS, and version 2 appends the
/// two skill-use counters. ReadFrom resets to defaults before reading, so fields a shorter save
/// lacks stay at their defaults.
/// </summary>
public class StatisticsDataBattleScene : StatisticsDataInterface
{
    const int latestVersion = 2;
    int version;
    public StatisticsDataBattleScene()
    {
    }

    //최대도달 등급
    public double totalMaxReachedTier { get; private set; }
    /// <summary>
    /// Assigns rather than adds and does no comparison with the stored value, then copies the value
    /// into slot 5 of the gnb_trophy array.
    /// </summary>
    public void SetMaxReachedTier(double value)
    {             
            totalMaxReachedTier = value;
            GameSaveDataManager.Instance.gnb_trophy.itemValueArray[5].value = totalMaxReachedTier;
    }

    //등급
    public double currentTier { get; private set; }
    public double totalTier { get; private set; }
    /// <summary>
    /// Adds the increment to both tier counters; no slot is updated, and AwakenInitialize does not
    /// reset currentTier.
    /// </summary>
    public void SetTier(double increaseValue)
    {
        currentTier += increaseValue;
        totalTier += increaseValue;
    }

    //처치한 좀비
    public double currentKillZombies { get; private set; }
    public double totalKillZombies { get; private set; }
    /// <summary>
    /// Each of these counters writes its total, not its current value, into its slot: kills go to
    /// 0, boss kills to 13, enzyme to 3, taps to 1, criticals to 14 and skill uses to 12.
    /// </summary>
    public void SetKillZombies(double increaseValue)
    {
        currentKillZombies += increaseValue;
        totalKillZombies += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[0].value = totalKillZombies;        
    }

    //처치한 보스 좀비
    public double currentKillBoss { get; private set; }
    public double totalKillBoss { get; private set; }
    public void SetkillBoss(double increaseValue)
    {
        currentKillBoss += increaseValue;
        totalKillBoss += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[13].value = totalKillBoss;        
    }

    //획득한 효소량
    public double currentAcquiredEnzyme { get; private set; }
    public double totalAcquiredEnzyme { get; private set; }
    public void SetAcquiredEnzyme(double increaseValue)
    {
        currentAcquiredEnzyme += increaseValue;
        totalAcquiredEnzyme += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[3].value = totalAcquiredEnzyme;        
    }

    //총 탭 횟수
    public double currentTappingCount { get; private set; }
    public double totalTappingCount { get; private set; }
    public void SetTappingCount(double increaseValue)
    {
        currentTappingCount += increaseValue;
        totalTappingCount += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[1].value = totalTappingCount;        
    }

    //크리티컬 발생 횟수
    public double currentCriticalCount { get; private set; }
    public double totalCriticalCount { get; private set; }
    public void SetCriticalCount(double increaseValue)
    {
        currentCriticalCount += increaseValue;
        totalCriticalCount += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[14].value = totalCriticalCount;        
    }

    //방어력 관통 횟수
    public double currentPenetratedCount { get; private set; }
    public double totalPenetratedCount { get; private set; }
    /// <summary>
    /// Penetration counts are accumulated but mirrored into no slot.
    /// </summary>
    public void SetPenetratedCount(double increaseValue)
    {
        currentPenetratedCount += increaseValue;
        totalPenetratedCount += increaseValue;
    }

    //히어로 탭 대미지
    public double currentTapDamage { get; private set; }
    /// <summary>
    /// Assigned, not accumulated, and only the current value is kept.
    /// </summary>
    public void SetTapDamage(double value)
    {
        currentTapDamage = value;        
    }

    //히어로 총 dps
    public double heroesAllDPS { get; private set; }
    /// <summary>
    /// Assigns the new DPS and copies it into slot 11; AwakenInitialize zeros the field until the
    /// next call.
    /// </summary>
    public void SetHeroesAllDPS(double value)
    {
        heroesAllDPS = value;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[11].value = heroesAllDPS;        
    }

    //스킬 사용 횟수
    public double currentUsedSkillCount { get; private set; }
    public double totalUsedSkillCount { get; private set; }
    public void SetUsedSkillCount(double increaseValue)
    {
        currentUsedSkillCount += increaseValue;
        totalUsedSkillCount += increaseValue;
        GameSaveDataManager.Instance.gnb_trophy.itemValueArray[12].value = totalUsedSkillCount;        
    }

    public void Initialize()
    {
        version = latestVersion;
        // The maximum reached tier starts at 1, while every other statistic starts at 0.
        totalMaxReachedTier = 1;
        currentTier = 0;
        totalTier = 0;
        currentKillZombies = 0;
        totalKillZombies = 0;
        currentKillBoss = 0;
        totalKillBoss = 0;
        currentAcquiredEnzyme = 0;
        totalAcquiredEnzyme = 0;
        currentTappingCount = 0;
        totalTappingCount = 0;
        currentCriticalCount = 0;
        totalCriticalCount = 0;
        currentPenetratedCount = 0;
        totalPenetratedCount = 0;
        currentTapDamage = 0;
        heroesAllDPS = 0;
        currentUsedSkillCount = 0;
        totalUsedSkillCount = 0;
    }

    /// <summary>
    /// Clears per-run values, while all totals, totalMaxReachedTier and currentTier survive. The
    /// gnb_trophy slots are not touched, so they keep the last totals or DPS copied in.
    /// </summary>
    public void AwakenInitialize()
     {
        version = latestVersion;
        currentTapDamage = 0;
        currentKillZombies = 0;
        currentKillBoss = 0;
        currentAcquiredEnzyme = 0;        
        currentTappingCount = 0;
        currentCriticalCount = 0;
        currentPenetratedCount = 0;
        currentTapDamage = 0;
        heroesAllDPS = 0;
        currentUsedSkillCount = 0;
    }

    /// <summary>
    /// Writes the version 1 fields first, through heroesAllDPS, then the two version 2 skill
    /// counters, matching the order Version1Read and Version2Read consume.
    /// </summary>
    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(totalMaxReachedTier);
        destination.Write(currentTier);
        destination.Write(totalTier);
        destination.Write(currentKillZombies);
        destination.Write(totalKillZombies);
        destination.Write(currentKillBoss);
        destination.Write(totalKillBoss);
        destination.Write(currentAcquiredEnzyme);
        destination.Write(totalAcquiredEnzyme);
        destination.Write(currentTappingCount);
        destination.Write(totalTappingCount);
        destination.Write(currentCriticalCount);
        destination.Write(totalCriticalCount);
        destination.Write(currentPenetratedCount);
        destination.Write(totalPenetratedCount);
        destination.Write(currentTapDamage);
        destination.Write(heroesAllDPS);
        destination.Write(currentUsedSkillCount);
        destination.Write(totalUsedSkillCount);
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // Initialize runs first, so loading a version 1 save leaves the skill-use counters at 0,
        // and a stored version of 0 or less leaves the defaults, including totalMaxReachedTier of
        // 1. Fields are assigned directly, so no gnb_trophy slot is refreshed on load.
        Initialize();
        version = source.ReadInt();
        for (int i=1; i <= version && i <= latestVersion; ++i)
        {
            switch (i)
            {
            case 1: Version1Read(source); break;
            case 2: Version2Read(source); break;
            }
        }

        // Loaded data is upgraded: the next WriteTo writes the version 2 layout.
        version = latestVersion;
    }

    /// <summary>
    /// Field order must match WriteTo exactly; each value is a double.
    /// </summary>
    void Version1Read(BlMemoryStream source)
    {
        totalMaxReachedTier = source.ReadDouble();
        currentTier = source.ReadDouble();
        totalTier = source.ReadDouble();

        currentKillZombies = source.ReadDouble();
        totalKillZombies = source.ReadDouble();

        currentKillBoss = source.ReadDouble();
        totalKillBoss = source.ReadDouble();

        currentAcquiredEnzyme = source.ReadDouble();
        totalAcquiredEnzyme = source.ReadDouble();

        currentTappingCount = source.ReadDouble();
        totalTappingCount = source.ReadDouble();

        currentCriticalCount = source.ReadDouble();
        totalCriticalCount = source.ReadDouble();

        currentPenetratedCount = source.ReadDouble();
        totalPenetratedCount = source.ReadDouble();

        currentTapDamage = source.ReadDouble();
        heroesAllDPS = source.ReadDouble();
    }

    /// <summary>
    /// Only reached when the stored version is at least 2.
    /// </summary>
    public void Version2Read(BlMemoryStream source)
    {
        currentUsedSkillCount = source.ReadDouble();
        totalUsedSkillCount = source.ReadDouble();
    }
}
