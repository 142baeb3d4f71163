using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// Jobs 26–30: the local save, the cloud save, the server data, the clock check and the anti-cheat warning.
public class PersistJobTests
{
	// A later start on the same data folder: the boot again, the guest login, into the battle scene.
	static void Restart(string data)
	{
		Program.Boot(data, Program.ShippedData());
		Login();
	}

	static void Login()
	{
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay" && !EngineHost.QuitRequested; i++) Game.Run("wait 1");
	}

	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	static GameSaveDataBlock ReadFile(string path)
	{
		var block = new GameSaveDataBlock();
		Assert.True(block.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(path)));
		return block;
	}

	[Fact]
	public void ProgressIsAutosavedWrittenOnPauseAndLoadedBackAtTheNextStart()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		Game.Run("wait 61");
		Assert.Equal(30, ReadFile(Save.FilePath()).resource.crystal.Get());
		Login();
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 12);
		double playTime = BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.totalPlayTime;
		Game.Run("pause", "quit");
		Assert.Equal(42, ReadFile(Save.FilePath()).resource.crystal.Get());

		Restart(data);
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.Equal(42, Save.resource.crystal.Get());
		Assert.True(BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.totalPlayTime >= playTime);
		Assert.Equal(42, ReadFile(Path.Combine(data, "GameSaveFileNameBackUp.dat")).resource.crystal.Get());
	}

	static ParseObject[] Rows(string className)
	{
		return ParseObject.GetQuery(className).FindAsync().Result.ToArray();
	}

	static GameSaveDataBlock Cloud(ParseObject row)
	{
		var block = new GameSaveDataBlock();
		block.DataInitialize(true);
		block.ReadFromParse(row);
		return block;
	}

	// A start on a fresh install (no local save) of a device whose save is in the cloud: the login, then the popup.
	static void ReinstallToThePopup(string data)
	{
		foreach (string file in Directory.GetFiles(data, "*.dat")) File.Delete(file);
		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 2");
		Assert.NotNull(GameObject.Find("Canvas/UISynchronizePopup(Clone)"));
	}

	static void ToScenePlay()
	{
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Game.Run("wait 1");
	}

	[Fact]
	public void TheSaveGoesToTheCloudAndAFreshInstallTakesItBackFromThePopup()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		string id = Save.systemInfo.cloudUserID;
		Assert.Equal(id, Rows("SaveData").Single().ObjectId);
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		Login();
		Game.Run("quit");
		Restart(data);
		Assert.Equal(30, Cloud(Rows("SaveData").Single()).resource.crystal.Get());
		Game.Run("quit");

		ReinstallToThePopup(data);
		Assert.Equal(0, Save.resource.crystal.Get());
		Game.Run("press Canvas/UISynchronizePopup(Clone)/m_cloudButton");
		ToScenePlay();
		Assert.Equal(30, Save.resource.crystal.Get());
		Assert.Equal(id, Save.systemInfo.cloudUserID);
		Assert.Equal(30, ReadFile(Save.FilePath()).resource.crystal.Get());
	}

	[Fact]
	public void KeepingTheLocalSaveUploadsItAndBacksUpTheCloudOne()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		ParseObject row = Rows("SaveData").Single();
		GameSaveDataBlock cloud = Cloud(row);
		cloud.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		cloud.WriteToParse(row);
		row.SaveAsync().Wait();

		ReinstallToThePopup(data);
		Game.Run("press Canvas/UISynchronizePopup(Clone)/m_clientButton");
		ToScenePlay();
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.Equal(0, Cloud(Rows("SaveData").Single()).resource.crystal.Get());
		ParseObject backUp = Rows("SaveBackUpData").Single();
		Assert.Equal(row.ObjectId, backUp.Get<string>("userObjectID"));
		Assert.Equal(30, Cloud(backUp).resource.crystal.Get());
	}

	[Fact]
	public void ACheatReportedToADetectorShowsTheWarningWhoseButtonQuits()
	{
		Game.Boot();
		Game.Run("wait 4");
		CodeStage.AntiCheat.Detectors.SpeedHackDetector.Instance.ReportCheat();
		Game.Run("wait 1");
		Assert.Contains("A cheating tool was found. The game will now close.", Program.Show());
		Assert.False(EngineHost.QuitRequested);
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button");
		Assert.True(EngineHost.QuitRequested);
	}

	// A returning player's start whose saved last play time is the given seconds later than the server's clock.
	static void StartWithTheClockRolledBack(double seconds, int earlierAbuses)
	{
		Game.Boot();
		Game.Run("wait 4");
		Save.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
		Save.awaken.introSceneWatch = true;
		Save.systemInfo.lastPlayTime = System.DateTime.UtcNow.AddSeconds(seconds);
		Save.systemInfo.abuseCount = earlierAbuses;
		Login();
	}

	[Fact]
	public void ARolledBackClockIsCountedAndWarnedInTheBattleScene()
	{
		StartWithTheClockRolledBack(600, 0);
		Assert.Equal(1, Save.systemInfo.abuseCount);
		Assert.Equal(1, Save.systemInfo.accumulatedAbuseCount);
		Assert.False(Save.systemInfo.abusePunish);
		Game.Run("wait 1");
		Assert.Contains(BlSingleton<StringDataTable>.Instance.Get("abp002"), Program.Show());
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button");
		Assert.False(Save.systemInfo.bAbused);
	}

	[Fact]
	public void TheThirdRollBackTurnsOnThePunishmentAndLessThanAMinuteIsNoAbuse()
	{
		StartWithTheClockRolledBack(600, 2);
		Assert.True(Save.systemInfo.abusePunish);
		Assert.Equal(0, Save.systemInfo.abuseCount);
		Assert.Equal(1, Save.systemInfo.abuseStep);

		StartWithTheClockRolledBack(30, 2);
		Assert.Equal(2, Save.systemInfo.abuseCount);
		Assert.False(Save.systemInfo.abusePunish);
	}
}
