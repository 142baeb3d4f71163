/*
 * Stores the player's stage progress, meaning tier, wave and boss state, as a versioned binary
 * record and as flat keys on a Parse object. WriteTo writes the version and six ints in a fixed
 * order. ReadFrom resets to defaults, reads the version, and each version reader calls the
 * previous one before reading its one added field. ReadFromParse builds a binary record from the
 * Parse keys, with the current field values as defaults, and passes it through ReadFrom, so both
 * storage paths share one parser.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataStage : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	/// <summary>
	/// Saved as its int value in both the record and the bossState key, so reordering these members
	/// changes what saved data means.
	/// </summary>
	public enum BossState {
		Normal,
		Flee,
		RetryBossStage
	}

	// Save Data Version.
	const int latestVersion = 3;	// 'bossStageClearTryCount' added.
	int version;				// Non-save-data-field. This will only be used when data-loading.

	// Save Data
	public ObscuredInt currentTier;
	public ObscuredInt currentWave;
	public BossState bossState;
	public int bossFleeWave;
	public int fleeStateContinuousWaveCount;		// Reuse. (v1 -> v2)
	/// <summary>
	/// This count is private. It is set to 1 by BossStageClearTryCount_BeginBossStage and raised by
	/// BossStageClearTryCount_RetryBossStage.
	/// </summary>
	int bossStageClearTryCount;						// Reuse. (v2 -> v3)

	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		// ReadFrom relies on these values for any field that a shorter version lacks; for example,
		// bossStageClearTryCount stays 0 when reading version 2.
		version = latestVersion;
		currentTier = 1;
		currentWave = 1;
		bossState = BossState.Normal;
		bossFleeWave = 0;
		fleeStateContinuousWaveCount = 0;
		bossStageClearTryCount = 0;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination) {
		destination.Write(version);
		// ObscuredInt values are cast to plain int, so the record holds ordinary ints.
		destination.Write((int)currentTier);
		destination.Write((int)currentWave);
		destination.Write((int)bossState);
		destination.Write(bossFleeWave);
		destination.Write(fleeStateContinuousWaveCount);
		// The order must be the four ReadFromVer1 fields, then the one ReadFromVer2 adds, then the
		// one ReadFromVer3 adds.
		destination.Write(bossStageClearTryCount);
	}

	public bool ReadFrom(BlMemoryStream source) {
		// Must version is different then '0'
		bool isHandled = true;

		Initialize();

		version = source.ReadInt();
		if(version > latestVersion) {
			// Only the version int is taken from the stream, and all fields keep their Initialize
			// values.
			isHandled = false;	// To wip-out current data and use freshly created.
		}

		// Version 1 fills four fields, version 2 also fills fleeStateContinuousWaveCount, and
		// version 3 also fills bossStageClearTryCount.
		switch (version) {
		case 1: ReadFromVer1(source); break;
		case 2: ReadFromVer2(source); break;
		case 3: ReadFromVer3(source); break;
		}
		
		// set latest version
		version = latestVersion;
			
		return isHandled;
	}

	void ReadFromVer3(BlMemoryStream source) {
		ReadFromVer2(source);
		bossStageClearTryCount = source.ReadInt();
    }

	void ReadFromVer2(BlMemoryStream source) {
		ReadFromVer1(source);
		fleeStateContinuousWaveCount = source.ReadInt();
	}

	void ReadFromVer1(BlMemoryStream source) {
		// The plain ints read here convert implicitly back to ObscuredInt.
		currentTier = source.ReadInt();
		currentWave = source.ReadInt();
		bossState = (BossState)source.ReadInt();
		bossFleeWave = source.ReadInt();
	}

	/// <summary>
	/// A new boss attempt starts at 1, so the first try counts as one.
	/// </summary>
	public void BossStageClearTryCount_BeginBossStage() {
		bossStageClearTryCount = 1;
	}

	/// <summary>
	/// For example, starting a boss stage and then retrying twice gives a count of 3.
	/// </summary>
	public void BossStageClearTryCount_RetryBossStage() {
		bossStageClearTryCount += 1;
	}

	public int BossStageClearTryCount_Get() {
		return bossStageClearTryCount;
	}

	public void OnSuspend() {}

	public void OnResume() {}
	#endregion

	#region Parse Data Handler
	// Read & Write: Parse
	public void WriteToParse(Parse.ParseObject parseObject) {
		// Version
		GameSaveDataHelper.SetParseData<int>(parseObject, "stageVersion", latestVersion);

		// Var
		GameSaveDataHelper.SetParseData<int>(parseObject, "currentStage", currentTier);
		// The tier is stored under the currentStage key on the line above, and ReadFromParse reads
		// it back from that key.
		GameSaveDataHelper.SetParseData<int>(parseObject, "currentWave", currentWave);
		GameSaveDataHelper.SetParseData<int>(parseObject, "bossState", (int)bossState);
		GameSaveDataHelper.SetParseData<int>(parseObject, "bossFleeWave", bossFleeWave);
		GameSaveDataHelper.SetParseData<int>(parseObject, "fleeStateContinuousWaveCount", fleeStateContinuousWaveCount);
		GameSaveDataHelper.SetParseData<int>(parseObject, "bossStageClearTryCount", bossStageClearTryCount);
	}

	/// <summary>
	/// Writes the keys into a binary record in WriteTo's layout, rewinds the stream to its start
	/// and parses it with ReadFrom. The bool that ReadFrom returns is not passed on.
	/// </summary>
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null) {
		// initialize BlMemoryStream
		BlMemoryStream memoryStream = memoryStreamFromOtherClass;
		if (memoryStream == null) {
			memoryStream = new BlMemoryStream();
		}

		// Input Parse Value
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "stageVersion", latestVersion));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "currentStage", currentTier));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "currentWave", currentWave));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "bossState", (int)bossState));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "bossFleeWave", bossFleeWave));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "fleeStateContinuousWaveCount", fleeStateContinuousWaveCount));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "bossStageClearTryCount", bossStageClearTryCount));
		
		// ReadFrom
		memoryStream.SeekToBegin();
		// If the stored stageVersion is above latestVersion, this leaves the fields at their
		// Initialize values.
		ReadFrom(memoryStream);
	}

	/// <summary>
	/// Copies the same seven keys that WriteToParse writes.
	/// </summary>
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination) {
		GameSaveDataHelper.SetParseData<int>(source, destination, "stageVersion");
		GameSaveDataHelper.SetParseData<int>(source, destination, "currentStage");
		GameSaveDataHelper.SetParseData<int>(source, destination, "currentWave");
		GameSaveDataHelper.SetParseData<int>(source, destination, "bossState");
		GameSaveDataHelper.SetParseData<int>(source, destination, "bossFleeWave");
		GameSaveDataHelper.SetParseData<int>(source, destination, "fleeStateContinuousWaveCount");
		GameSaveDataHelper.SetParseData<int>(source, destination, "bossStageClearTryCount");
	}
	#endregion
}
