/*
 * Persists a single update-notification counter, in stream format version 1, to a binary stream
 * and to Parse. ReadFromParse rebuilds the stream from Parse keys and decodes it through ReadFrom.
 */
using Parse;

public class GameSaveDataUpdating : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 1;

	private int version;

	public int updateNotiCount;

	public void Initialize()
	{
		version = latestVersion;
		updateNotiCount = 0;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(updateNotiCount);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool result = true;
		Initialize();
		// A version newer than 1 returns false and leaves the counter at 0. Versions below 1 also
		// leave it at 0, but return true.
		version = source.ReadInt();
		if (version > latestVersion)
		{
			result = false;
		}
		switch (version)
		{
		case 1:
			Version1Read(source);
			break;
		}
		// Any loaded record is saved back as version 1.
		version = latestVersion;
		return result;
	}

	private void Version1Read(BlMemoryStream source)
	{
		updateNotiCount = source.ReadInt();
	}

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData(parseObject, "updatingVersion", latestVersion);
		GameSaveDataHelper.SetParseData(parseObject, "updatingNotiCount", updateNotiCount);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream blMemoryStream = memoryStreamFromOtherClass;
		if (blMemoryStream == null)
		{
			blMemoryStream = new BlMemoryStream();
		}
		// A missing key falls back to the current count, so a cloud load without it keeps the
		// local value.
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "updatingVersion", latestVersion));
		blMemoryStream.Write(GameSaveDataHelper.GetParseData(parseObject, "updatingNotiCount", updateNotiCount));
		blMemoryStream.SeekToBegin();
		ReadFrom(blMemoryStream);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "updatingVersion");
		GameSaveDataHelper.SetParseData<int>(source, destination, "updatingNotiCount");
	}
}
