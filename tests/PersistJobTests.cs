/*
 * Checks that progress survives across starts: the local save and its backup file, the cloud copy
 * held in Parse rows, the server rows that grant support items, reload data tables or show
 * notices, the clock roll-back check and the cheat warning. Tests boot the game on a data folder,
 * play through guest login into the battle scene, and then restart with Program.Boot on the same
 * folder so that the next start reads what the last one wrote. Server rows are written straight
 * through the Parse client before the game reads them, and save blocks are parsed back from files
 * or rows to check what was actually stored.
 */
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The local save, the cloud save, the server data, the clock check and the anti-cheat warning.
public class PersistJobTests
{
	// A later start on the same data folder: the boot again, the guest login, into the battle scene.
	static void Restart(string data)
	{
		// Passing the same data folder is what makes this a later start rather than a fresh
		// install.
		Program.Boot(data, Program.ShippedData());
		Login();
	}

	static void Login()
	{
		// Guest login, then the two-button popup's left button, then up to 30 seconds for the
		// battle scene, stopping early if the game asked to quit.
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay" && !EngineHost.QuitRequested; i++) Game.Run("wait 1");
	}

	static GameSaveDataManager Save { get { return BlSingleton<GameSaveDataManager>.Instance; } }

	static GameSaveDataBlock ReadFile(string path)
	{
		var block = new GameSaveDataBlock();
		// Asserts that the file parses, so a corrupt or truncated file fails here rather than
		// returning empty data.
		Assert.True(block.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(path)));
		return block;
	}

	[Fact]
	public void ProgressIsAutosavedWrittenOnPauseAndLoadedBackAtTheNextStart()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		// 61 seconds passes the 60-second save term, the value the remote-data test below
		// replaces, so the autosave has written the 30 crystals.
		Game.Run("wait 61");
		Assert.Equal(30, ReadFile(Save.FilePath()).resource.crystal.Get());
		Login();
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 12);
		double playTime = BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.totalPlayTime;
		// Pausing alone writes the file: 30 plus 12 is 42 before any quit.
		Game.Run("pause");
		Assert.Equal(42, ReadFile(Save.FilePath()).resource.crystal.Get());
		Game.Run("resume");
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 1);
		// Quitting writes the last crystal too, making 43.
		Game.Run("quit");
		Assert.Equal(43, ReadFile(Save.FilePath()).resource.crystal.Get());

		Restart(data);
		Assert.Equal("ScenePlay", Application.loadedLevelName);
		Assert.Equal(43, Save.resource.crystal.Get());
		// The total play time is restored from the save and keeps growing; it isn't reset at the
		// new start.
		Assert.True(playTime > 0 && BlSingleton<StatisticsDataManager>.Instance.userInfoStatistics.totalPlayTime >= playTime);
		// The backup file holds the same 43, which the corrupt-save test below falls back on.
		Assert.Equal(43, ReadFile(Path.Combine(data, "GameSaveFileNameBackUp.dat")).resource.crystal.Get());
	}

	static ParseObject[] Rows(string className)
	{
		// Blocks on the query's result, so every row of the class has been read before the test
		// goes on.
		return ParseObject.GetQuery(className).FindAsync().Result.ToArray();
	}

	static GameSaveDataBlock Cloud(ParseObject row)
	{
		var block = new GameSaveDataBlock();
		// Initialised first so that fields the row lacks keep their starting values when
		// ReadFromParse fills in the rest.
		block.DataInitialize(true);
		block.ReadFromParse(row);
		return block;
	}

	// A start on a fresh install (no local save) of a device whose save is in the cloud: the login, then the popup.
	static void ReinstallToThePopup(string data)
	{
		// Deleting every .dat file in the folder removes the local save and its backup, which
		// makes the start look like a fresh install.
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
		// The guest's cloud user ID is the ObjectId of the one SaveData row.
		Assert.Equal(id, Rows("SaveData").Single().ObjectId);
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		// The awaken count is held in the statistics, not the save block, so the restore below
		// checks that those come back as well.
		BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAwakenCount(2.0);
		Login();
		Game.Run("quit");
		Restart(data);
		Assert.Equal(30, Cloud(Rows("SaveData").Single()).resource.crystal.Get());
		Game.Run("quit");

		ReinstallToThePopup(data);
		// These 7 crystals are only local; choosing the cloud save discards them, so the count is
		// 30 and not 37.
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 7);
		Game.Run("press Canvas/UISynchronizePopup(Clone)/m_cloudButton");
		ToScenePlay();
		Assert.Equal(30, Save.resource.crystal.Get());
		Assert.Equal(2.0, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount);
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
		// The cloud row is edited directly, so only the server holds these 30 crystals and the
		// local save still has none.
		cloud.WriteToParse(row);
		row.SaveAsync().Wait();

		ReinstallToThePopup(data);
		// The client button keeps the local save: 0 crystals are uploaded over the cloud row, and
		// the old cloud copy goes to a SaveBackUpData row.
		Game.Run("press Canvas/UISynchronizePopup(Clone)/m_clientButton");
		ToScenePlay();
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.Equal(0, Cloud(Rows("SaveData").Single()).resource.crystal.Get());
		ParseObject backUp = Rows("SaveBackUpData").Single();
		// The backup row is linked to the user's SaveData row by its ObjectId.
		Assert.Equal(row.ObjectId, backUp.Get<string>("userObjectID"));
		Assert.Equal(30, Cloud(backUp).resource.crystal.Get());
	}

	[Fact]
	public void ACheatReportedToADetectorShowsTheWarningWhoseButtonQuits()
	{
		Game.Boot();
		Game.Run("wait 4");
		Game.Run("cheat SpeedHackDetector", "wait 1");
		Assert.Contains("A cheating tool was found. The game will now close.", Program.Show());
		// The warning alone doesn't quit; only its button does.
		Assert.False(EngineHost.QuitRequested);
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button");
		Assert.True(EngineHost.QuitRequested);
	}

	// A returning player's start whose saved last play time is the given seconds later than the server's clock.
	static void StartWithTheClockRolledBack(double seconds, int earlierAbuses, int step = 0)
	{
		Game.Boot();
		Game.Run("wait 4");
		// Every tutorial except None is marked done and the intro as watched, so this start takes
		// the normal login path into the battle scene.
		foreach (TutorialIdentifier guide in System.Enum.GetValues(typeof(TutorialIdentifier))) if (guide != TutorialIdentifier.None) Save.tutorial.Complete(guide, true);
		Save.awaken.introSceneWatch = true;
		// A lastPlayTime set in the future of the host's clock makes the current time look earlier
		// than the last play, which is what the check counts as a roll-back.
		Save.systemInfo.lastPlayTime = EngineHost.UtcNow.AddSeconds(seconds);
		Save.systemInfo.abuseCount = earlierAbuses;
		Save.systemInfo.abuseStep = step;
		Login();
	}

	[Fact]
	public void ARolledBackClockIsCountedAndWarnedInTheBattleScene()
	{
		StartWithTheClockRolledBack(600, 0);
		// A single 600-second roll-back is counted in both the current and the accumulated count
		// but does not punish yet.
		Assert.Equal(1, Save.systemInfo.abuseCount);
		Assert.Equal(1, Save.systemInfo.accumulatedAbuseCount);
		Assert.False(Save.systemInfo.abusePunish);
		Game.Run("wait 1");
		Assert.Contains(BlSingleton<StringDataTable>.Instance.Get("abp002"), Program.Show());
		Game.Run("press Canvas/UIOneButtonPopup(Clone)/m_button");
		// Dismissing the warning clears the abused flag.
		Assert.False(Save.systemInfo.bAbused);
	}

	[Fact]
	public void TheThirdRollBackTurnsOnThePunishmentThenEachOneDoesAndLessThanAMinuteIsNoAbuse()
	{
		// Two earlier abuses plus this one make three, which turns the punishment on, resets
		// abuseCount to 0 and moves abuseStep to 1.
		StartWithTheClockRolledBack(600, 2);
		Assert.True(Save.systemInfo.abusePunish);
		Assert.Equal(0, Save.systemInfo.abuseCount);
		Assert.Equal(1, Save.systemInfo.abuseStep);
		Save.stage.currentTier = 20;
		// Awakening with the punishment on, which the next two lines check, sends the tier back to
		// 1, leaves no bio chips and then turns the punishment off.
		Game.Run("press GMBController.OnImplantClicked", "wait 1", "press UIImplantLayer.OnAwakenClick", "wait 1", "press UIAwakenLayer.OnAwakenClicked", "wait 1");
		Assert.Equal(1, (int)Save.stage.currentTier);
		Assert.Equal(0, (int)Save.gnb_implant.bioChip);
		Assert.False(Save.systemInfo.abusePunish);

		// A 30-second roll-back is under a minute, so the count stays at the earlier 2 and no
		// punishment starts.
		StartWithTheClockRolledBack(30, 2);
		Assert.Equal(2, Save.systemInfo.abuseCount);
		Assert.False(Save.systemInfo.abusePunish);

		// At step 1 a single roll-back is enough to punish, with no earlier abuses needed.
		StartWithTheClockRolledBack(600, 0, 1);
		Assert.True(Save.systemInfo.abusePunish);
		Assert.Equal(1, Save.systemInfo.abuseStep);
	}

	[Fact]
	public void MinutesOfPlayFasterThanTheMachinesClockAreNoRollBackAtResumeOrAtTheNextStart()
	{
		string data = Game.Play();
		// Two minutes of play, then a pause and resume, then quitting; none of these may be taken
		// for a roll-back, either on resume or at the next start.
		Game.Run("wait 120", "pause", "resume", "wait 1", "quit");
		Restart(data);
		Assert.Equal(0, Save.systemInfo.accumulatedAbuseCount);
		Assert.False(Save.systemInfo.bAbused);
	}

	static ParseObject Row(string className, params object[] fields)
	{
		var row = ParseObject.Create(className);
		// The fields must come in name and value pairs; each pair sets one column before the row
		// is saved and waited on.
		for (int i = 0; i < fields.Length; i += 2) row[(string)fields[i]] = fields[i + 1];
		row.SaveAsync().Wait();
		return row;
	}

	static ParseFile BackendFile(string name, byte[] bytes)
	{
		var file = new ParseFile(name, bytes);
		file.SaveAsync().Wait();
		return file;
	}

	[Fact]
	public void ASupportRowForTheUserIsGrantedAtTheNextStartAndDeleted()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		// 20 free and 5 bought crystals make the 25 checked below; ticket 7 gains 2, implant 1
		// opens at level 2, and there are 15 bio chips.
		Row("CS_Data", "userObjectID", Save.systemInfo.cloudUserID, "freeCrystal", new[] { 20 }, "purchaseCrystal", new[] { 5 },
			"freeTicketID", new[] { 7 }, "freeTicketCount", new[] { 2 }, "implantOpenInfo", new[] { 1 }, "implantLevelInfo", new[] { 2 },
			"biochip", 15, "currentStage", 3);
		// Read before the grant so that the ticket check holds whatever count ticket 7 already
		// had.
		int tickets = Save.gnb_itemShop.freeTicket.GetTicketCount(7);
		Login();
		Game.Run("quit");

		Restart(data);
		Assert.Equal(25, Save.resource.crystal.Get());
		Assert.Equal(tickets + 2, Save.gnb_itemShop.freeTicket.GetTicketCount(7));
		Assert.True(Save.gnb_implant.openList[1]);
		Assert.Equal(2, (int)Save.gnb_implant.levelList[1]);
		Assert.Equal(15, (int)Save.gnb_implant.bioChip);
		// The row's currentStage 3 becomes a current tier of 4.
		Assert.Equal(4, (int)Save.stage.currentTier);
		// Once granted, the row is deleted, so it can't be granted again at a later start.
		Assert.Empty(Rows("CS_Data"));
	}

	[Fact]
	public void TheRemoteDataRowReloadsTheSystemDroneAndAdTables()
	{
		Game.Boot();
		string tables = Path.Combine(Program.ShippedData(), "ScriptData", "TapZombie_System");
		// Each shipped table is copied with one value changed, so a reload is seen in a single
		// field: the save term goes from 60 to 90, an ad priority to 9 and a drone's minimum stage
		// to 8.
		string system = File.ReadAllText(Path.Combine(tables, "System.csv")).Replace("SynchronizeSaveTimeTerm,60", "SynchronizeSaveTimeTerm,90");
		string ads = File.ReadAllText(Path.Combine(tables, "AdControl.csv")).Replace("1,4", "1,9");
		string drones = File.ReadAllText(Path.Combine(Program.ShippedData(), "ScriptData", "TapZombie_NpcReward", "NpcReward.csv")).Replace("1,0.3,1", "1,0.3,8");
		// This switch row, at -1 and paired with the zz_data2 key, leads to the reload; the last
		// test's switch at 0 with zz_data does not.
		Row("RemoteData", "Key", "zz_switch", "DataSwitch", -1);
		Row("RemoteData", "Key", "zz_data2", "NewFrontier", BackendFile("System.csv", System.Text.Encoding.UTF8.GetBytes(system)),
			"NpcReward", BackendFile("NpcReward.csv", System.Text.Encoding.UTF8.GetBytes(drones)), "AdControl", BackendFile("AdControl.csv", System.Text.Encoding.UTF8.GetBytes(ads)));
		Game.Run("wait 4");
		Assert.Equal(90, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SynchronizeSaveTimeTerm).value);
		Assert.Equal(8f, BlSingleton<DroneDataTable>.Instance.Get(1).minimumStage);
		Assert.Equal(9, BlSingleton<AdvertisementDataTable>.Instance.Get(AdvertisementDataTableRecord.Type.TapJoy).priority);
	}

	[Fact]
	public void ANoticeInsideItsDatesOpensItsPopupWithItsBanner()
	{
		string data = Game.Boot();
		byte[] png = new Texture2D(4, 2).EncodeToPNG();
		Row("NoticeData", "NoticeName", "NoticeList", "NoticeList", new[] { "sale", "old" });
		Row("NoticeData", "NoticeName", "sale", "StartDate", System.DateTime.UtcNow.AddDays(-1), "EndDate", System.DateTime.UtcNow.AddDays(1),
			"PopupType", 0, "ButtonType", 0, "Context", "Half price", "BannerImage", BackendFile("sale.png", png));
		Row("NoticeData", "NoticeName", "old", "StartDate", System.DateTime.UtcNow.AddDays(-9), "EndDate", System.DateTime.UtcNow.AddDays(-8),
			"PopupType", 0, "ButtonType", 0, "Context", "Over");
		Game.Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton", "wait 2");
		// The banner is saved byte for byte to sale.image in the data folder.
		Assert.Equal(png, File.ReadAllBytes(Path.Combine(data, "sale.image")));
		// The notice popup appears while the game is still in the loading scene, and its button
		// leads on to the battle scene.
		Assert.Equal("SceneLoading", Application.loadedLevelName);
		var banner = GameObject.Find("Canvas/UIOneButtonBigPopup(Clone)/m_contextImage").GetComponent<UnityEngine.UI.Image>();
		// The banner sprite has the 4 by 2 size of the uploaded texture.
		Assert.Equal(new Vector2(4, 2), banner.sprite.rect.size);
		Game.Run("press Canvas/UIOneButtonBigPopup(Clone)/m_button");
		ToScenePlay();
		Assert.Equal("ScenePlay", Application.loadedLevelName);
	}

	static void Corrupt(string path)
	{
		byte[] bytes = File.ReadAllBytes(path);
		// Dropping the last byte is enough to make the file fail to parse.
		System.Array.Resize(ref bytes, bytes.Length - 1);
		File.WriteAllBytes(path, bytes);
	}

	[Fact]
	public void ACorruptSaveFallsBackToTheBackUpWithItsStatisticsAndAnUnreadablePairStartsANewSave()
	{
		string data = Game.Boot();
		Game.Run("wait 4");
		Save.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, 30);
		BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAwakenCount(2.0);
		Login();
		Game.Run("quit");
		// A boot on the data folder before the corruption, so the main and backup files both hold
		// the 30 crystals.
		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4");
		Corrupt(Path.Combine(data, "GameSaveFileName.dat"));
		// Four zero bytes replace the statistics file, so the awaken count can only come back from
		// the backup.
		File.WriteAllBytes(Path.Combine(data, "ZapZombiesStasticsData.dat"), new byte[4]);

		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4");
		Assert.Equal(30, Save.resource.crystal.Get());
		Assert.Equal(2.0, BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount);

		Corrupt(Path.Combine(data, "GameSaveFileNameBackUp.dat"));
		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4");
		// With both files unreadable, a new save starts with no crystals and at tier 1.
		Assert.Equal(0, Save.resource.crystal.Get());
		Assert.Equal(1, (int)Save.stage.currentTier);
	}

	[Fact]
	public void TheSocialAndNoticeFilesAreWrittenAndReadBackAtTheNextStart()
	{
		string data = Game.Boot();
		Row("NoticeData", "NoticeName", "NoticeList", "NoticeList", new[] { "soon" });
		// The notice starts tomorrow, so no popup opens now, yet it is still stored in the notice
		// data that the next start reads back.
		Row("NoticeData", "NoticeName", "soon", "StartDate", System.DateTime.UtcNow.AddDays(1), "EndDate", System.DateTime.UtcNow.AddDays(2), "Context", "Soon");
		Game.Run("wait 4", "press TZLoginProcess.OnFacebookButtonDown");
		ToScenePlay();
		var sent = new SocialSendSaveDataRecord { userId = "friend1", sentDate = System.DateTime.UtcNow };
		BlSingleton<SocialSaveDataManager>.Instance.socialSendData.AddRecord(sent);
		Game.Run("quit");
		Assert.True(File.Exists(BlSingleton<SocialSaveDataManager>.Instance.FilePath()));

		Program.Boot(data, Program.ShippedData());
		Game.Run("wait 4");
		// The Facebook login is still in place after the restart, with no login step taken again.
		Assert.True(BlSingleton<TZFacebookManager>.Instance.IsLoggedIn());
		Assert.True(BlSingleton<SocialSaveDataManager>.Instance.socialSendData.IsRecordedUserExist("friend1"));
		Assert.Equal("Soon", BlSingleton<NoticeSaveDataManager>.Instance.noticeData.noticeList.Single().noticeContext);
	}

	[Fact]
	public void ASupportRowForAnotherUserAndARemoteSwitchAtZeroChangeNothing()
	{
		string data = Game.Boot();
		byte[] system = System.Text.Encoding.UTF8.GetBytes("type,value\nSynchronizeSaveTimeTerm,90\n");
		// With the switch at 0, the uploaded tables, whose content is only one save-term line, are
		// not loaded; the term stays at its shipped 60.
		Row("RemoteData", "Key", "zz_switch", "DataSwitch", 0);
		Row("RemoteData", "Key", "zz_data", "NewFrontier", BackendFile("System.csv", system), "NpcReward", BackendFile("NpcReward.csv", system), "AdControl", BackendFile("AdControl.csv", system));
		Row("CS_Data", "userObjectID", "someoneElse", "freeCrystal", new[] { 20 });
		Login();
		Game.Run("quit");
		Restart(data);
		Assert.Equal(60, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SynchronizeSaveTimeTerm).value);
		Assert.Equal(0, Save.resource.crystal.Get());
		// A row for another user is neither granted nor deleted.
		Assert.Equal("someoneElse", Rows("CS_Data").Single().Get<string>("userObjectID"));
	}
}
