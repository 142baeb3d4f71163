/*
 * Stores drone timing state: a last-appearance time in local ticks, play time counted without an
 * ad, and a nested initial-ad-reward record. The binary format is versioned. Version 2 adds the
 * double and version 3 appends the nested record. Each ReadFrom_VerN first calls the previous
 * version's reader and then reads its own addition. Fields that an older save lacks keep the
 * values Initialize gave them. The Parse load path writes the fields into a stream in WriteTo
 * order, lets the nested record append its own data, then rewinds and runs ReadFrom.
 */
using System;
using Parse;

public class GameSaveDataDrone : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 3;

	private int version;
	
	public long lastAppearenceCheckTime
	{
		get; private set;
	}

	public double playTimeWithoutAd
	{
		get; private set;
	}

	public GameSaveDataDroneInitialAdReward initialAdReward
	{
		get; private set;
	}

	public void Initialize()
	{
		version = latestVersion;
		lastAppearenceCheckTime = DateTime.Now.Ticks;
		playTimeWithoutAd = 0;

		initialAdReward = new GameSaveDataDroneInitialAdReward();
		initialAdReward.Initialize();
	}

	/// <summary>
	/// Resets only the timing fields. The nested record reference is held across Initialize, which
	/// replaces it, and is then put back.
	/// </summary>
	public void InitializeExceptInitialAdReward()
	{
		GameSaveDataDroneInitialAdReward stashedInitialAdReward = initialAdReward;

		this.Initialize();

		initialAdReward = stashedInitialAdReward;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);
		destination.Write(lastAppearenceCheckTime);
		destination.Write(playTimeWithoutAd);	// 22.06.02	ver.2

		initialAdReward.WriteTo(destination);	// 15.08.31 ver.3
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool successfullyRead = true;
		
		// Sets defaults first. For example, a version 1 save leaves playTimeWithoutAd at 0 and an
		// empty reward list.
		Initialize();

		version = source.ReadInt();

		// For an unknown newer version no case matches, so all fields stay at the Initialize
		// defaults and false is returned.
		if (version > latestVersion)
		{
			successfullyRead = false;
		}

		switch (version)
		{
			case 1:
				ReadFrom_Ver1(source);
				break;
			case 2:
				ReadFrom_Ver2(source);
				break;
			case 3:
				ReadFrom_Ver3(source);
				break;
		}
		
		version = latestVersion;

		return successfullyRead;
	}

	/// <summary>
	/// The call order must match WriteTo: the long, then the double, then the nested record.
	/// </summary>
	public void ReadFrom_Ver3(BlMemoryStream source)
	{
		ReadFrom_Ver2(source);

		initialAdReward.ReadFrom(source);	// 15.08.31 ver.3
	}

	public void ReadFrom_Ver2(BlMemoryStream source)
	{
		ReadFrom_Ver1(source);
		
		playTimeWithoutAd = source.ReadDouble();	// 22.06.02	ver.2
	}
	public void ReadFrom_Ver1(BlMemoryStream source)
	{
		lastAppearenceCheckTime = source.ReadLong();
	}

	public void OnSuspend()
	{
		
	}

	public void OnResume()
	{
		
	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData<int>(parseObject, "droneVersion", latestVersion);
		GameSaveDataHelper.SetParseData<long>(parseObject, "droneLastAppearTime", this.lastAppearenceCheckTime);
		GameSaveDataHelper.SetParseData<double>(parseObject, "playTimeWithoutAd", this.playTimeWithoutAd);

		this.initialAdReward.WriteToParse(parseObject);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memoryStreamToReadFoward = memoryStreamFromOtherClass;

		if (memoryStreamToReadFoward == null)
			memoryStreamToReadFoward = new BlMemoryStream();

		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "droneVersion", latestVersion));
		// The current in-memory values are the fallbacks. They are written into the stream before
		// ReadFrom calls Initialize, so they survive the reset.
		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<long>(parseObject, "droneLastAppearTime", this.lastAppearenceCheckTime));
		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<double>(parseObject, "playTimeWithoutAd", this.playTimeWithoutAd));

		// The nested record only appends its version and IDs to this stream. Rewinding must come
		// after this call so that ReadFrom sees the full layout.
		this.initialAdReward.ReadFromParse(parseObject, memoryStreamToReadFoward);
		
		memoryStreamToReadFoward.SeekToBegin();

		this.ReadFrom(memoryStreamToReadFoward);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "droneVersion");
		GameSaveDataHelper.SetParseData<long>(source, destination, "droneLastAppearTime");
		GameSaveDataHelper.SetParseData<double>(source, destination, "playTimeWithoutAd");

		this.initialAdReward.BackUpToAnotherParse(source, destination);
	}
}
