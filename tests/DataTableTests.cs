/*
 * Each test resets the engine host onto a new temporary save folder and the repository's data
 * folder, then runs table and parser coroutines to their end by stepping frames. The loading test
 * follows the boot's chain from server info to patch table to asset bundle versions. It then
 * initialises every table of the loading list in order and reads one known value back from each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTableTests
{
	/// <summary>
	/// Lets a test wait on a coroutine: Run yields the nested routine through StartCoroutine, so
	/// done turns true only after that routine has finished.
	/// </summary>
	class Runner : MonoBehaviour
	{
		public bool done;
		public IEnumerator Run(IEnumerator routine) { yield return StartCoroutine(routine); done = true; }
	}

	/// <summary>
	/// Climbs from the test binary's folder, one parent at a time, until a folder holds
	/// ZapZombies.csproj; the data folder sits beside it.
	/// </summary>
	static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "ZapZombies.csproj"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	static void Boot(string language)
	{
		EngineHost.Reset();
		// A random temporary name gives each boot a save folder that no earlier test wrote.
		EngineHost.SetPaths(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Path.Combine(RepoRoot(), "data"));
		// The language is set before any table loads; the Korean font size test depends on this.
		BlSingleton<GameSaveDataManager>.Instance.gnb_setting.SetLanguage(language);
	}

	static void RunToEnd(IEnumerator routine)
	{
		Runner runner = new GameObject("runner").AddComponent<Runner>();
		runner.StartCoroutine(runner.Run(routine));
		// Runs at most 2000 frames; the assertion turns a routine that never ends into a failing
		// test instead of a hang.
		for (int i = 0; i < 2000 && !runner.done; ++i) EngineHost.Frame();
		Assert.True(runner.done);
	}

	[Fact]
	public void EveryTableOfTheLoadingListInitsFromTheShippedFilesAndReadsBack()
	{
		Boot("English");
		// The steps run in this order because each uses the previous one's result: the patch table
		// loads for the server info's patch number, and its records set the asset bundle versions.
		RunToEnd(ServerInfo.Instance.InitFromServer());
		RunToEnd(BlSingleton<PatchTableDataTable>.Instance.Init(ServerInfo.Instance.PatchNumber));
		Assert.NotEmpty(BlSingleton<PatchTableDataTable>.Instance.GetRecordList());
		AssetBundleHelper.Instance.MakeIndividualAssetBundleVersions(BlSingleton<PatchTableDataTable>.Instance.GetRecordList());

		// SceneLoadingManager.InitGameData1's list, in its order
		DataTableBaseInterface[] tables = {
			BlSingleton<SystemDataTable>.Instance, BlSingleton<LanguageFontSizeDataTable>.Instance, BlSingleton<AdvertisementDataTable>.Instance,
			BlSingleton<PriceDataTable>.Instance, BlSingleton<DroneDataTable>.Instance, BlSingleton<NotificationDataTable>.Instance,
			BlSingleton<ExpMarkDataTable>.Instance, BlSingleton<StringDataTable>.Instance, BlSingleton<GNBDataTableTrophy>.Instance,
			BlSingleton<GNBDataTableImplant>.Instance, BlSingleton<GNBDataTableItemEnzymePack>.Instance, BlSingleton<GNBDataTableItemGoldPack>.Instance,
			BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance, BlSingleton<GNBDataTableLab>.Instance, BlSingleton<GNBDataTableFactoryGold>.Instance,
			BlSingleton<ZombieDataTableGraphic>.Instance, BlSingleton<ZombieDataTablePatternNormal>.Instance, BlSingleton<ZombieDataTablePatternBoss>.Instance,
			BlSingleton<ZombieDataTableStage>.Instance, BlSingleton<HeroDataTableDefinition>.Instance, BlSingleton<HeroDataTableImplantChip>.Instance,
			BlSingleton<HeroDataTableImplantRequiredChip>.Instance, BlSingleton<HeroDataTableCharacters>.Instance, BlSingleton<HeroDataTableSkill>.Instance,
			BlSingleton<StageDataTable>.Instance, BlSingleton<GuideDataTable>.Instance, BlSingleton<GiftboxDataTable>.Instance, BlSingleton<ItemPriceTable>.Instance };
		// Each Init finishes before the next one starts, so the tables load one at a time in the
		// array's order.
		foreach (DataTableBaseInterface table in tables) RunToEnd(table.Init(-777));
		// An exception the host caught during the loads fails the test here, even though each
		// coroutine reached done.
		Assert.Empty(EngineHost.Exceptions);

		double droneInterval = BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAppearenceIntervalTime).value;
		Assert.InRange(droneInterval, 30, 60);
		Assert.Equal(0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ChristmasEvent).value);
		// In English, Mid_B wraps the text in a size 26 tag around a bold tag.
		Assert.Equal("<size=26><b>x</b></size>", LanguageFontSizeDataTable.SetFontSize_Bold(FontSizeType.Mid_B, "x"));
		Assert.Equal(4, BlSingleton<AdvertisementDataTable>.Instance.Count());
		Assert.Equal(1.99f, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, 1).price);
		Assert.Equal(5, BlSingleton<DroneDataTable>.Instance.Get(6).present);
		Assert.Equal(1, BlSingleton<NotificationDataTable>.Instance.Get(1).identifier);
		Assert.Equal("K", BlSingleton<ExpMarkDataTable>.Instance.Get(3).markString);
		Assert.Equal("Version {0} is out. Please update.", BlSingleton<StringDataTable>.Instance.Get("upd002"));
		Assert.Equal(10, BlSingleton<GNBDataTableTrophy>.Instance.GetMaxUpgradeLevel(GNBDataTableTrophy.Category.KilledZombieCount));
		Assert.Equal(3, BlSingleton<GNBDataTableImplant>.Instance.GetMaxUpgradeLevel(GNBDataTableImplant.Category.Wave_DecreaseNormalWaveInTier));
		Assert.NotNull(BlSingleton<GNBDataTableItemEnzymePack>.Instance.Get(1));
		Assert.NotNull(BlSingleton<GNBDataTableItemGoldPack>.Instance.Get(1));
		Assert.NotNull(BlSingleton<GNBDataTableItemSkillCoolTimePack>.Instance.GetWithSumOfHeroesSkillCoolTime(300));
		Assert.Equal(1, BlSingleton<GNBDataTableLab>.Instance.Get(GNBDataTableLab.Type.GoldResearch, 1).level);
		Assert.Equal(40, BlSingleton<GNBDataTableFactoryGold>.Instance.GetMaxUpgradeLevel());
		Assert.Equal("Zombie01", BlSingleton<ZombieDataTableGraphic>.Instance.Get(1).prefabName);
		Assert.Equal(3, BlSingleton<ZombieDataTablePatternNormal>.Instance.Count());
		Assert.Equal(3, BlSingleton<ZombieDataTablePatternBoss>.Instance.Count());
		Assert.Equal(310, BlSingleton<ZombieDataTableStage>.Instance.MaxStageIdentifier());
		// The tier-1 normal wave's total health of 300 is what the battle tests divide over a wave
		// of 8 to 12 zombies; for example, 300 over 12 gives 25 per zombie.
		Assert.Equal(300.0, BlSingleton<ZombieDataTableStage>.Instance.Get(1).WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).TotalHealth(), 3);
		Assert.Equal(5, BlSingleton<HeroDataTableDefinition>.Instance.Count());
		Assert.Equal(6, BlSingleton<HeroDataTableImplantChip>.Instance.Count());
		Assert.Equal(22, BlSingleton<HeroDataTableImplantRequiredChip>.Instance.Count());
		Assert.Equal(60, BlSingleton<HeroDataTableCharacters>.Instance.GetMaxUpgradeLevel(HeroScriptData.Identifier.Larry));
		Assert.Equal(20, BlSingleton<HeroDataTableSkill>.Instance.GetMaxUpgradeLevel(HeroScriptData.Identifier.Larry));
		Assert.Equal(5, BlSingleton<StageDataTable>.Instance.PrefabCount());
		Assert.StartsWith("Tap the screen", BlSingleton<GuideDataTable>.Instance.Get("hlp001"));
		Assert.Equal(3, BlSingleton<GiftboxDataTable>.Instance.Count());
		Assert.Equal(100, BlSingleton<ItemPriceTable>.Instance.Get(Market.Google, 5).crystalPrice);
	}

	[Fact]
	public void ABlankLineDoesNotStopTheParse()
	{
		Boot("English");
		List<string> rows = new List<string>();
		BlCSVParser parser = BlCSVParser.Create();
		parser.Delegator += (sender, e, data) => { if (e == BlCSVParser.Event.TransferringRecord) rows.Add(data.Read()); };
		// The first line is the header, so only a and b reach the delegate; the empty line between
		// them is skipped and the parse goes on to b.
		RunToEnd(parser.ParseCSVTextAssetCoroutine("test", "name\na\n\nb\n", 1));
		Assert.Equal(new[] { "a", "b" }, rows);
	}

	[Fact]
	public void FontSizeWrapUsesTheSizeOfTheCurrentLanguage()
	{
		Boot("Korean");
		// Only the font size table is loaded here; under Korean, Small_B gives size 18 with bold
		// and italic tags.
		RunToEnd(BlSingleton<LanguageFontSizeDataTable>.Instance.Init(-777));
		Assert.Equal("<size=18><b><i>x</i></b></size>", LanguageFontSizeDataTable.SetFontSize_Bold_Italic(FontSizeType.Small_B, "x"));
	}
}
