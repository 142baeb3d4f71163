/*
 * Checks that a save block's progress survives being written to a Parse object and read back, even
 * when that object claims older hero and used-item record versions. It also checks that statistics
 * saved to their file come back and feed a trophy counter. SetProgress puts one known value into
 * each save section, and AssertProgress checks every one of them, so both sides of a round trip
 * are compared against the same numbers. FreshManager gives a file-based test a new temporary
 * directory and a reset engine host before the save manager initializes its files.
 */
using System.IO;
using Parse;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
	/// <summary>
	/// Returns the save manager after pointing the engine host at a fresh random temp directory,
	/// with its "shipped" subfolder as the second path. Reset runs before SetPaths so nothing set
	/// by an earlier test carries over, and FileInitialize is called only once the paths are set.
	/// </summary>
	static GameSaveDataManager FreshManager()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		EngineHost.Reset();
		EngineHost.SetPaths(dir, Path.Combine(dir, "shipped"));
		GameSaveDataManager manager = BlSingleton<GameSaveDataManager>.Instance;
		manager.FileInitialize();
		return manager;
	}

	/// <summary>
	/// Gives each save section a value that differs from a fresh block, so a field lost on write or
	/// read comes back as its default and fails the check. Crystals come from two sources: 30 in
	/// play and 25 from billing.
	/// </summary>
	static void SetProgress(GameSaveDataBlock block)
	{
		block.stage.currentTier = 7;
		block.stage.currentWave = 4;
		block.stage.bossState = GameSaveDataStage.BossState.Flee;
		block.stage.fleeStateContinuousWaveCount = 2;
		block.stage.BossStageClearTryCount_BeginBossStage();
		block.stage.BossStageClearTryCount_RetryBossStage();
		block.resource.enzyme = 1234.5;
		block.resource.gold = 99;
		block.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		block.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InAppBilling, 25);
		block.gnb_heroes.HeroOpened(HeroScriptData.Identifier.Amy, true);
		block.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason, 12);
		block.gnb_heroes.HeroSkillLevel(HeroScriptData.Identifier.Amy, 3);
		block.gnb_itemShop.freeTicket.Add(7, 2);
		block.gnb_itemShop.usingItem.Add(3, true, 2.0, 0f, false);
		block.gnb_itemShop.purchaseList[2] = 1;
		block.hero.Data(HeroScriptData.Identifier.Larry).skillRemainingCoolTime = 30f;
	}

	/// <summary>
	/// Checks, one by one, every value SetProgress sets; the casts turn the stored values into
	/// plain numbers before comparing.
	/// </summary>
	static void AssertProgress(GameSaveDataBlock block)
	{
		Assert.Equal(7, (int)block.stage.currentTier);
		Assert.Equal(4, (int)block.stage.currentWave);
		Assert.Equal(GameSaveDataStage.BossState.Flee, block.stage.bossState);
		Assert.Equal(2, block.stage.fleeStateContinuousWaveCount);
		// One begin call plus one retry call in SetProgress gives a try count of 2.
		Assert.Equal(2, block.stage.BossStageClearTryCount_Get());
		Assert.Equal(1234.5, (double)block.resource.enzyme);
		Assert.Equal(99.0, (double)block.resource.gold);
		// Get returns the total over both sources: 30 in play plus 25 from billing gives 55.
		Assert.Equal(55, block.resource.crystal.Get());
		Assert.True(block.gnb_heroes.HeroOpened(HeroScriptData.Identifier.Amy));
		Assert.Equal(12, block.gnb_heroes.HeroLevel(HeroScriptData.Identifier.Jason));
		Assert.Equal(3, block.gnb_heroes.HeroSkillLevel(HeroScriptData.Identifier.Amy));
		Assert.Equal(2, block.gnb_itemShop.freeTicket.GetTicketCount(7));
		Assert.Equal(2.0, block.gnb_itemShop.usingItem.Get(3).value);
		Assert.Equal(1, block.gnb_itemShop.purchaseList[2]);
		Assert.Equal(30f, block.hero.Data(HeroScriptData.Identifier.Larry).skillRemainingCoolTime);
	}

	[Fact]
	public void ProgressWrittenToParseReadsBackWithTheStageFields()
	{
		// Both blocks are initialized the same way, so any value in the restored block that
		// matches SetProgress must have come from the Parse object.
		GameSaveDataBlock block = new GameSaveDataBlock();
		block.DataInitialize(true);
		SetProgress(block);
		ParseObject parseObject = new ParseObject("SaveData");
		block.WriteToParse(parseObject);

		GameSaveDataBlock restored = new GameSaveDataBlock();
		restored.DataInitialize(true);
		restored.ReadFromParse(parseObject);

		AssertProgress(restored);

		// A save from an older client: version 1 of the hero and the used-item records.
		parseObject["heroDataVersion"] = 1;
		parseObject["usingItemDataVersion"] = 1;
		// The same Parse object, with only the version fields lowered, must still yield every
		// checked value.
		GameSaveDataBlock older = new GameSaveDataBlock();
		older.DataInitialize(true);
		older.ReadFromParse(parseObject);
		AssertProgress(older);
	}

	[Fact]
	public void StatisticsRoundTripThroughTheirFileAndFeedTheTrophyCounters()
	{
		// Its return value is unused; the call provides the clean temp directory and the
		// initialized save manager whose trophy array is read at the end.
		FreshManager();
		StatisticsDataManager statistics = BlSingleton<StatisticsDataManager>.Instance;
		statistics.FileInitialize();
		statistics.heroStatistics.SetHeroesWeaponLevelUp(HeroScriptData.Identifier.Amy, 3);
		statistics.itemStatistics.SetUsedCrystal(40);
		statistics.userInfoStatistics.SetOfflineTime(120);
		statistics.FileSave();

		// Reinitializing the block in memory before FileLoad clears the values set above, so the
		// assertions pass only if the values were read back from the saved file.
		statistics.statisticDataBlock.FileInitialize();
		statistics.FileLoad();

		// heroesData is indexed by the hero identifier minus one.
		Assert.Equal(3.0, statistics.heroStatistics.heroesData[(int)HeroScriptData.Identifier.Amy - 1].weaponLevel);
		Assert.Equal(3.0, statistics.heroStatistics.totalHeroesWeaponCount);
		Assert.Equal(40.0, statistics.itemStatistics.totalUsedCrystal);
		Assert.Equal(120.0, statistics.userInfoStatistics.totalOfflineTime);
		// The weapon level-up of 3 also shows up as 3 in the save manager's hero level-up trophy
		// counter.
		GameSaveDataGNBTrophyItem trophy = BlSingleton<GameSaveDataManager>.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.HeroLevelUpCount];
		Assert.Equal(3.0, (double)trophy.value);
	}
}
