/*
 * Keeps timing data (last play, first save), a sync flag, a cloud user id and abuse counters, and
 * persists them in the same versioned pattern as the other save-data classes, here with seven
 * versions. Each VersionNRead calls the previous one and then reads the fields that version
 * appended. ReadFromParse rebuilds a stream from Parse keys and decodes it through ReadFrom.
 * WriteToParse also uploads client version, patch version, device model, OS name and an empty
 * connection location. None of these is read back or backed up. Several fields exist only in
 * memory and are not written anywhere.
 */
using System;
using Parse;

public class GameSaveDataSystemInfo : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	/// <summary>
	/// Version 7's layout is version 6 plus accumulatedAbuseCount. Earlier versions grow the same
	/// way, one step at a time.
	/// </summary>
	private const int latestVersion = 7;

	private int version;

	public DateTime lastPlayTime;

	public double firstSaveTime_Old;

	public bool bOldVersion;

	public DateTime firstSaveTime;

	/// <summary>
	/// onlineRunTime, totalOnlinePlayThisTime and isRunOnline are never written to the stream or to
	/// Parse. Initialize resets the last two on every read, but it does not touch onlineRunTime.
	/// </summary>
	public DateTime onlineRunTime;

	public double totalOnlinePlayThisTime;

	public bool isRunOnline;

	public bool bSynchronizeData;

	public string cloudUserID;

	public int abuseStep;

	public int abuseCount;

	public bool abusePunish;

	/// <summary>
	/// Held only in memory. It is reset to false whenever Initialize runs, including at the start
	/// of each ReadFrom.
	/// </summary>
	public bool bAbused;

	public int accumulatedAbuseCount;

	public void Initialize()
	{
		version = latestVersion;
		// UTC now. firstSaveTime is copied from it, so a fresh record has both times equal.
		lastPlayTime = DateTime.UtcNow;
		// Seconds since midnight of the UTC time, not since an epoch. For example, 13:30:00 gives
		// 48600.0.
		firstSaveTime_Old = lastPlayTime.TimeOfDay.TotalSeconds;
		bOldVersion = false;
		firstSaveTime = lastPlayTime;
		bSynchronizeData = false;
		abuseStep = 0;
		abuseCount = 0;
		abusePunish = false;
		bAbused = false;
		cloudUserID = string.Empty;
		totalOnlinePlayThisTime = 0.0;
		isRunOnline = false;
		accumulatedAbuseCount = 0;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		// The write order must match the read chain. Version 1 has lastPlayTime. Version 2 adds
		// firstSaveTime_Old and bOldVersion. Version 3 adds firstSaveTime. Version 4 adds
		// bSynchronizeData. Version 5 adds the three abuse fields. Version 6 adds cloudUserID.
		// Version 7 adds accumulatedAbuseCount.
		destination.Write(lastPlayTime.ToBinary());
		destination.Write(firstSaveTime_Old);
		destination.Write(bOldVersion);
		destination.Write(firstSaveTime.ToBinary());
		destination.Write(bSynchronizeData);
		destination.Write(abuseStep);
		destination.Write(abuseCount);
		destination.Write(abusePunish);
		destination.Write(cloudUserID);
		destination.Write(accumulatedAbuseCount);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool result = true;
		// Defaults cover fields missing from older data. For example, a version 4 record leaves
		// the abuse counters at 0 and cloudUserID empty.
		Initialize();
		version = source.ReadInt();
		// For a newer version, false is returned and no case matches, so all fields stay at their
		// defaults.
		if (version > latestVersion)
		{
			result = false;
		}
		switch (version)
		{
		case 1:
			Version1Read(source);
			break;
		case 2:
			Version2Read(source);
			break;
		case 3:
			Version3Read(source);
			break;
		case 4:
			Version4Read(source);
			break;
		case 5:
			Version5Read(source);
			break;
		case 6:
			Version6Read(source);
			break;
		case 7:
			Version7Read(source);
			break;
		}
		// Upgrades the in-memory record, so the next save uses the version 7 layout.
		version = latestVersion;
		return result;
	}

	private void Version1Read(BlMemoryStream source)
	{
		// Version 1 held only the last play time.
		lastPlayTime = DateTime.FromBinary(source.ReadInt64());
	}

	private void Version2Read(BlMemoryStream source)
	{
		Version1Read(source);
		firstSaveTime_Old = source.ReadDouble();
		bOldVersion = source.ReadBool();
	}

	private void Version3Read(BlMemoryStream source)
	{
		Version2Read(source);
		firstSaveTime = DateTime.FromBinary(source.ReadInt64());
	}

	private void Version4Read(BlMemoryStream source)
	{
		Version3Read(source);
		bSynchronizeData = source.ReadBool();
	}

	private void Version5Read(BlMemoryStream source)
	{
		Version4Read(source);
		abuseStep = source.ReadInt();
		abuseCount = source.ReadInt();
		abusePunish = source.ReadBool();
	}

	private void Version6Read(BlMemoryStream source)
	{
		Version5Read(source);
		cloudUserID = source.ReadString();
	}

	private void Version7Read(BlMemoryStream source)
	{
		Version6Read(source);
		accumulatedAbuseCount = source.ReadInt();
	}

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData(parseObject, "systemInfoVersion", latestVersion);
		GameSaveDataHelper.SetParseData(parseObject, "savedLastTimeAt", lastPlayTime);
		GameSaveDataHelper.SetParseData(parseObject, "old_CreatedFileTimeAt", firstSaveTime_Old);
		GameSaveDataHelper.SetParseData(parseObject, "old_GetOfflineEnzyme", bOldVersion);
		GameSaveDataHelper.SetParseData(parseObject, "createdFileTimeAt", firstSaveTime);
		GameSaveDataHelper.SetParseData(parseObject, "isSynchronized", bSynchronizeData);
		GameSaveDataHelper.SetParseData(parseObject, "abuseLevel", abuseStep);
		GameSaveDataHelper.SetParseData(parseObject, "abuseCount", abuseCount);
		GameSaveDataHelper.SetParseData(parseObject, "abusePunish", abusePunish);
		GameSaveDataHelper.SetParseData(parseObject, "CS_ID", cloudUserID);
		// The client version is a fixed literal. This key and the four below are upload-only:
		// ReadFromParse skips them and BackUpToAnotherParse does not copy them.
		GameSaveDataHelper.SetParseData(parseObject, "clientVersion", "1.0.5");
		GameSaveDataHelper.SetParseData(parseObject, "patchVersion", GameConstants.EmbededPatchVersion);
		GameSaveDataHelper.SetParseData(parseObject, "deviceModel", BlDeviceInfo.GetDeviceModel());
		GameSaveDataHelper.SetParseData(parseObject, "deviceOS", BlDeviceInfo.GetOSName());
		// Always uploaded as an empty string.
		GameSaveDataHelper.SetParseData(parseObject, "connectLocation", string.Empty);
		GameSaveDataHelper.SetParseData(parseObject, "abuseAccumulatedCount", accumulatedAbuseCount);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream blMemoryStream = memoryStreamFromOtherClass;
		if (blMemoryStream == null)
		{
			blMemoryStream = new BlMemoryStream();
		}
		// Writes values in WriteTo's order, each defaulting to the current field. A missing
		// version key is decoded as version 7.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "systemInfoVersion", latestVersion));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "savedLastTimeAt", lastPlayTime).ToBinary());
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "old_CreatedFileTimeAt", firstSaveTime_Old));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "old_GetOfflineEnzyme", bOldVersion));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "createdFileTimeAt", firstSaveTime).ToBinary());
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "isSynchronized", bSynchronizeData));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "abuseLevel", abuseStep));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "abuseCount", abuseCount));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "abusePunish", abusePunish));
		// A string is written here. Version6Read reads it with ReadString at this position.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "CS_ID", cloudUserID));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "abuseAccumulatedCount", accumulatedAbuseCount));
		blMemoryStream.SeekToBegin();
		// Because ReadFrom calls Initialize, the in-memory-only fields are reset by a cloud load
		// as well.
		ReadFrom(blMemoryStream);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		// Copies only the keys that ReadFromParse reads.
		GameSaveDataHelper.SetParseData<int>(source, destination, "systemInfoVersion");
		GameSaveDataHelper.SetParseData<DateTime>(source, destination, "savedLastTimeAt");
		GameSaveDataHelper.SetParseData<double>(source, destination, "old_CreatedFileTimeAt");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "old_GetOfflineEnzyme");
		GameSaveDataHelper.SetParseData<DateTime>(source, destination, "createdFileTimeAt");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isSynchronized");
		GameSaveDataHelper.SetParseData<int>(source, destination, "abuseLevel");
		GameSaveDataHelper.SetParseData<int>(source, destination, "abuseCount");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "abusePunish");
		GameSaveDataHelper.SetParseData<string>(source, destination, "CS_ID");
		GameSaveDataHelper.SetParseData<int>(source, destination, "abuseAccumulatedCount");
	}
}
