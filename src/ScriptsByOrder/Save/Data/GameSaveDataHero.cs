/*
 * Holds skill and state records for heroes, with six list slots indexed by the hero identifier
 * cast to int. Slot 0 is never saved or loaded; only slots 1 through 5 are. The object also keeps
 * a UTC save time in DateTime binary form. OnSuspend refreshes that time, and OnResume uses the
 * gap since it to run down each hero's skill channeling and cooldown timers. The Parse load path
 * rebuilds the version 2 binary layout in a stream and reads it through ReadFrom.
 */
using System;
using System.Collections.Generic;
using Parse;

public class GameSaveDataHero : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 2;

	private int version;

	private List<GameSaveDataHeroRecord> recordList;

	private long lastSavedTime;
	
	public bool enableCountSkillCooldown = true;

	public void Initialize()
	{
		version = latestVersion;

		recordList = new List<GameSaveDataHeroRecord>();

		for (int hero = 0; hero < 6; hero++)
		{
			GameSaveDataHeroRecord newHeroRecord = new GameSaveDataHeroRecord();
			newHeroRecord.Initialize();
            if (hero >= 1)
            {
                // Slots 1 to 5 get their index as identifier, so Data(identifier) finds the
                // matching record; slot 0 keeps the record's default.
                newHeroRecord.heroIdentifier = (HeroScriptData.Identifier)hero;
            }
			recordList.Add(newHeroRecord);
		}

		// ToBinary packs the DateTime and its Kind into a long, which FromBinary in OnResume
		// restores.
		lastSavedTime = DateTime.UtcNow.ToBinary();
	}

	public GameSaveDataHeroRecord Data(HeroScriptData.Identifier identifier)
	{
		return recordList[(int)identifier];
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		for (int heroIdentifier = 1; heroIdentifier < 6; heroIdentifier++)
		{
			recordList[heroIdentifier].WriteTo(destination);
		}

		// Writing also refreshes lastSavedTime in memory.
		lastSavedTime = DateTime.UtcNow.ToBinary();
		destination.Write(lastSavedTime);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool successfullyRead = true;

		Initialize();

		version = source.ReadInt();

		// A version 1 save carries no time, so lastSavedTime keeps Initialize's value of now and
		// OnResume sees almost no elapsed time.
		switch (version)
		{
			case 1:
				if (ReadFromVer1(source) == false)
					successfullyRead = false;
				break;
			case 2:
				if (ReadFromVer2(source) == false)
					successfullyRead = false;
				break;
		}
		
		// This check runs after the switch, which has no case for newer versions, so the stream is
		// left unread.
		if (version > latestVersion)
		{
			successfullyRead = false;
		}

		version = latestVersion;

		return successfullyRead;
	}

	public bool ReadFromVer2(BlMemoryStream source)
	{
		bool successfullyRead = true;

		// Version 2 is the version 1 records followed by one long.
		successfullyRead = ReadFromVer1(source);

		lastSavedTime = source.ReadLong();

		return successfullyRead;
	}

	public bool ReadFromVer1(BlMemoryStream source)
	{
		bool successfullyRead = true;

		for (int heroIdentifier = 1; heroIdentifier < 6; heroIdentifier++)
		{
			// A failed record marks the result but does not stop the loop, so the remaining
			// records are still read.
			if (recordList[heroIdentifier].ReadFrom(source) == false)
			{
				successfullyRead = false;
			}
		}

		return successfullyRead;
	}

	public void OnSuspend()
	{
		// 게임을 Suspend 시킬때는 저장후 가져간다 (Ver2에서 추가됨)
		lastSavedTime = DateTime.UtcNow.ToBinary();
	}

	public void OnResume()
	{
		// Each hero gets the full suspended time. Channeling time is used up first and any
		// leftover reduces the cooldown. Example: channel 3 s and suspend 10 s gives channel 0 and
		// cooldown minus 7. Channel 12 s and suspend 10 s gives channel 2 and cooldown unchanged.
		if (enableCountSkillCooldown == true)
		{
			var currentTime = DateTime.UtcNow;
			var lastTime = DateTime.FromBinary(lastSavedTime);
			var timeDifference = currentTime - lastTime;

			double suspendedTime = (float)timeDifference.TotalSeconds;

			// A zero or negative gap, such as after the clock moves back, leaves every timer
			// unchanged.
			if (suspendedTime > 0)
			{
				// Sync Hero Skill Effect to Painter
				BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.ApplySuspendedTime(suspendedTime);

				for (int heroIdentifier = 1; heroIdentifier < 6; heroIdentifier++)
				{
					float remainingTime = (float)suspendedTime;

					// Skip Counter once main hero skill is activated
					if (recordList[heroIdentifier].skillRemainingInfoReady == true)
						continue;

					// Hero Skill Channeling Time
					if (recordList[heroIdentifier].skillRemainingPlayTime > 0)
					{
						if (recordList[heroIdentifier].skillRemainingPlayTime >= remainingTime)
						{
							recordList[heroIdentifier].skillRemainingPlayTime -= remainingTime;
							remainingTime = 0;
						}
						else
						{
							remainingTime -= recordList[heroIdentifier].skillRemainingPlayTime;
							recordList[heroIdentifier].skillRemainingPlayTime = 0;

							// Also set the cooldown time to corresponding
							recordList[heroIdentifier].skillRemainingCoolTime -= remainingTime;
						}
					}
					else
					{
						recordList[heroIdentifier].skillRemainingCoolTime -= remainingTime;
					}
				}
			}
		}
	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData<int>(parseObject, "heroVersion", latestVersion);
		// Takes records 1 to 5, the same five that the binary loops use.
		List<GameSaveDataHeroRecord> temp = recordList.GetRange(1, recordList.Count - 1);
		GameSaveDataHeroRecord.WriteArrayToParse(temp.ToArray(), parseObject);
		GameSaveDataHelper.SetParseData<long>(parseObject, "heroLastSaveTime", lastSavedTime);  
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memoryStreamToReadFoward = memoryStreamFromOtherClass;

		if (memoryStreamToReadFoward == null)
			memoryStreamToReadFoward = new BlMemoryStream();

		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "heroVersion", latestVersion));
		List<GameSaveDataHeroRecord> temp = recordList.GetRange(1, recordList.Count - 1);
		// Appends the Parse record data in slot order. The long that follows completes the version
		// 2 layout that ReadFrom expects by default.
		GameSaveDataHeroRecord.ReadArrayToParse(temp.ToArray(), parseObject, memoryStreamToReadFoward); // parseObject(parseData)에서 value = data[i] i번째 의 Data를 write to memorystreamtoReadforward (byte[i].write)
		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<long>(parseObject, "heroLastSaveTime", lastSavedTime));

		memoryStreamToReadFoward.SeekToBegin();
		this.ReadFrom(memoryStreamToReadFoward);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "heroVersion");
		GameSaveDataHeroRecord.BackUpArrayToAnotherParse(source, destination);
		GameSaveDataHelper.SetParseData<long>(source, destination, "heroLastSaveTime");  
	}
}
