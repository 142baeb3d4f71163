/*
 * Holds one hero's skill timing state and saves it in two forms: as a versioned binary record for
 * each hero, and as parallel arrays covering all heroes for Parse. BackupSkillCoolTime takes a
 * snapshot of the remaining cooldown and, when the hero is opened, its live skill state;
 * RestoreSkillCoolTime hands that snapshot back once. WriteTo writes the version and then seven
 * fields in a fixed order. ReadFrom resets to defaults, reads the version and dispatches to a
 * reader for that version, so both sides must keep the same field order. The instance Parse
 * methods do nothing; the static methods below write, back up and rebuild one list per field for a
 * whole array of records.
 */
using System.Collections;
using System.Collections.Generic;

public class GameSaveDataHeroRecord : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	// Data Version
	const int latestVersion = 2;	// Skill's HeroSkill.State backup added.
	/// <summary>
	/// WriteTo saves this value. ReadFrom overwrites it with the stored value and then puts
	/// latestVersion back.
	/// </summary>
	int version;

	// System Skill Data & Recover
	public HeroScriptData.Identifier heroIdentifier;
	/// <summary>
	/// These three fields are the snapshot written by BackupSkillCoolTime. The flag marks that a
	/// snapshot is pending.
	/// </summary>
	public bool skillCoolTimeBackup;
	public float skillCoolTimeBackupTime;
	public HeroSkill.State skillStateBackup;

	// Player Skill Data & Recover
	public bool skillRemainingInfoReady;
	public float skillRemainingCoolTime;
	public float skillRemainingPlayTime;
	public bool skillResetReserved;

	/// <summary>
	/// The constructor leaves every field at its C# default, including the enum's zero value, until
	/// Initialize or ReadFrom runs.
	/// </summary>
	public GameSaveDataHeroRecord() {
	}
	
	/// <summary>
	/// Calling this again before a restore overwrites the earlier snapshot.
	/// </summary>
	public void BackupSkillCoolTime() {
		skillCoolTimeBackup = true;
		skillCoolTimeBackupTime = skillRemainingCoolTime;

		// The scene's hero manager is looked up only for an opened hero; for any other hero, None
		// is stored as the state.
		if(BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.HeroOpened(heroIdentifier)) {
			skillStateBackup = TZSceneHelper.Scene().HeroManager_Get().Hero(heroIdentifier).skill.state;
		}
		else {
			skillStateBackup = HeroSkill.State.None;
		}
	}

	/// <summary>
	/// The snapshot is used up here. The first call after a backup clears the flag, copies the
	/// saved time into skillRemainingCoolTime and returns the saved state. Later calls return None
	/// and change nothing until the next backup.
	/// </summary>
	public HeroSkill.State RestoreSkillCoolTime() {
		if (skillCoolTimeBackup) {			
			skillCoolTimeBackup = false;
			skillRemainingCoolTime = skillCoolTimeBackupTime;

			return skillStateBackup;
		}
		else {
			return HeroSkill.State.None;
		}
	}

	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		// version
		version = latestVersion;

		// ReadFrom calls this first, so any field an older version does not carry keeps these
		// values; for example, skillStateBackup stays None when reading version 1.
		skillRemainingInfoReady = true;
		skillRemainingCoolTime = -1f; // Special value: Ready.
		skillRemainingPlayTime = 0f;
		skillResetReserved = false;
		skillCoolTimeBackup = false;
		skillCoolTimeBackupTime = 0f;
		skillStateBackup = HeroSkill.State.None;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination)
	{
		// version
		destination.Write(version);

		// This order must match ReadFrom_Ver1 and then ReadFrom_Ver2. ReadArrayToParse writes the
		// same seven values in the same order.
		destination.Write(skillRemainingInfoReady);
		destination.Write(skillRemainingCoolTime);
		destination.Write(skillRemainingPlayTime);
		destination.Write(skillResetReserved);
		destination.Write(skillCoolTimeBackup);
		destination.Write(skillCoolTimeBackupTime);
		// The state is stored as its int value and cast back to the enum on read.
		destination.Write((int)skillStateBackup);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		// Must version is different then '0'
		bool isHandled = true;

		// Resetting first means that a version with no matching case, including 0 or anything
		// above latestVersion, leaves default fields rather than values from an earlier load.
		Initialize();

		version = source.ReadInt();

		// increase this value when new version released (try latest available version for backward compatibility)
		if(version > latestVersion) {
			// A newer record is not parsed, and only its version int is taken from the stream. The
			// false result reports this, and the fields keep their Initialize values.
			isHandled = false;
		}

		// load
		switch(version) {
		// Version 1 records have no stored state, so skillStateBackup stays None.
		case 1: ReadFrom_Ver1(source); break;
		case 2: ReadFrom_Ver2(source); break;
		}

		// set latest version
		version = latestVersion;
		
		return isHandled;
	}

	/// <summary>
	/// A version 2 record is the six version 1 fields followed by the state int, so this reuses the
	/// version 1 reader before reading the extra value.
	/// </summary>
	public void ReadFrom_Ver2(BlMemoryStream source)
	{
		ReadFrom_Ver1(source);

		skillStateBackup = (HeroSkill.State)source.ReadInt();
	}

	/// <summary>
	/// Reads in exactly the order WriteTo writes its first six fields.
	/// </summary>
	public void ReadFrom_Ver1(BlMemoryStream source)
	{
		skillRemainingInfoReady = source.ReadBool();
		skillRemainingCoolTime = source.ReadFloat();
		skillRemainingPlayTime = source.ReadFloat();
		skillResetReserved = source.ReadBool();
		skillCoolTimeBackup = source.ReadBool();
		skillCoolTimeBackupTime = source.ReadFloat();
	}

	public void OnSuspend() {}

	public void OnResume() {}
	#endregion
	
	#region Parse Data Handler
	// Read & Write: Parse
	public void WriteToParse(Parse.ParseObject parseObject)
	{
		// Empty
	}
	
	/// <summary>
	/// This is empty. For every hero together, these fields are covered by the static array methods
	/// below.
	/// </summary>
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		// Empty
	}
	
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		// Empty
	}
	
	/// <summary>
	/// Stores the whole array as one version key plus seven parallel lists, where index i of every
	/// list belongs to array[i]. For example, three heroes produce seven lists of three elements
	/// each.
	/// </summary>
	public static void WriteArrayToParse(GameSaveDataHeroRecord[] array, Parse.ParseObject parseObject)
	{
		List<bool> list_skillRemainingInfoReady = new List<bool>();
		List<float> list_skillRemainingCoolTime = new List<float>();
		List<float> list_skillRemainingPlayTime = new List<float>();
		List<bool> list_skillResetReserved = new List<bool>();
		List<bool> list_skillCoolTimeBackup = new List<bool>();
		List<float> list_skillCoolTimeBackupTime = new List<float>();
		List<int> list_skillStateBackup = new List<int>();
		
		// Set Lists
		parseObject["heroDataVersion"] = latestVersion;
		
		for(int i = 0; i < array.Length; ++i) {
			list_skillRemainingInfoReady.Add(array[i].skillRemainingInfoReady);
			list_skillRemainingCoolTime.Add(array[i].skillRemainingCoolTime);
			list_skillRemainingPlayTime.Add(array[i].skillRemainingPlayTime);
			list_skillResetReserved.Add(array[i].skillResetReserved);
			list_skillCoolTimeBackup.Add(array[i].skillCoolTimeBackup);
			list_skillCoolTimeBackupTime.Add(array[i].skillCoolTimeBackupTime);
			// The state goes into the int list as its numeric value.
			list_skillStateBackup.Add((int)array[i].skillStateBackup);
		}
		
		// Set parseObject
		GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "skillRemainingReady", list_skillRemainingInfoReady.ToArray());
		GameSaveDataHelper.SetParseDataArray<float>(parseObject, "skillRemainingCoolTime", list_skillRemainingCoolTime.ToArray());
		GameSaveDataHelper.SetParseDataArray<float>(parseObject, "skillRemainingPlayTime", list_skillRemainingPlayTime.ToArray());
		GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "skillResetReserved", list_skillResetReserved.ToArray());
		GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "skillCoolTimeBackup", list_skillCoolTimeBackup.ToArray());
		GameSaveDataHelper.SetParseDataArray<float>(parseObject, "skillCoolTimeBackupTime", list_skillCoolTimeBackupTime.ToArray());
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "skillStateBackup", list_skillStateBackup.ToArray());
	}
	
	/// <summary>
	/// Writes array.Length binary records into the supplied stream, each in WriteTo's layout. It
	/// does not seek or call ReadFrom, so rewinding and reading each record is left to the caller.
	/// </summary>
	public static void ReadArrayToParse(GameSaveDataHeroRecord[] array, Parse.ParseObject parseObject, BlMemoryStream memoryStream)
	{
		// get Parse data
		IList<bool> parse_skillRemainingInfoReady = GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "skillRemainingReady", null);
		// A list is null when null is what the helper returns for its key. Each list is indexed by
		// hero position in the loop below.
		IList<float> parse_skillRemainingCoolTime = GameSaveDataHelper.GetParseData<IList<float>>(parseObject, "skillRemainingCoolTime", null);
		IList<float> parse_skillRemainingPlayTime = GameSaveDataHelper.GetParseData<IList<float>>(parseObject, "skillRemainingPlayTime", null);
		IList<bool> parse_skillResetReserved = GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "skillResetReserved", null);
		IList<bool> parse_skillCoolTimeBackup = GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "skillCoolTimeBackup", null);
		IList<float> parse_skillCoolTimeBackupTime = GameSaveDataHelper.GetParseData<IList<float>>(parseObject, "skillCoolTimeBackupTime", null);
		IList<int> parse_skillStateBackup = GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "skillStateBackup", null);
		
		// Input Parse Value
		for(int i = 0; i < array.Length; ++i) {
            // Every record is stamped with latestVersion whatever heroDataVersion the object
            // holds, so the seven values that follow must match the current layout.
            memoryStream.Write(latestVersion);
			// Each value comes from index i of the matching list, and the hero's current field is
			// passed as the fallback.
			memoryStream.Write(GameSaveDataHelper.GetData<bool>(i, parse_skillRemainingInfoReady, array[i].skillRemainingInfoReady));
			memoryStream.Write(GameSaveDataHelper.GetData<float>(i, parse_skillRemainingCoolTime, array[i].skillRemainingCoolTime));
			memoryStream.Write(GameSaveDataHelper.GetData<float>(i, parse_skillRemainingPlayTime, array[i].skillRemainingPlayTime));
			memoryStream.Write(GameSaveDataHelper.GetData<bool>(i, parse_skillResetReserved, array[i].skillResetReserved));
			memoryStream.Write(GameSaveDataHelper.GetData<bool>(i, parse_skillCoolTimeBackup, array[i].skillCoolTimeBackup));
			memoryStream.Write(GameSaveDataHelper.GetData<float>(i, parse_skillCoolTimeBackupTime, array[i].skillCoolTimeBackupTime));
			memoryStream.Write(GameSaveDataHelper.GetData<int>(i, parse_skillStateBackup, (int)array[i].skillStateBackup));
		}
	}
	
	/// <summary>
	/// Copies the version key and all seven list keys, which is the same set WriteArrayToParse
	/// writes.
	/// </summary>
	public static void BackUpArrayToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "heroDataVersion");
		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "skillRemainingReady");
		GameSaveDataHelper.SetParseData<IList<float>>(source, destination, "skillRemainingCoolTime");
		GameSaveDataHelper.SetParseData<IList<float>>(source, destination, "skillRemainingPlayTime");
		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "skillResetReserved");
		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "skillCoolTimeBackup");
		GameSaveDataHelper.SetParseData<IList<float>>(source, destination, "skillCoolTimeBackupTime");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "skillStateBackup");
	}
	#endregion
}
