/*
 * Keeps a list of time-stamped damage entries and sums the ones recorded within the last second,
 * dropping older ones as it goes. The sum is not saved. The binary layout and the Parse fields
 * both carry only a version and a fixed 0.0 in place of the damage value. Loading rebuilds that
 * same layout in a stream and passes it through ReadFrom, which reads the value and discards it.
 */
using System;
using System.Collections.Generic;
using Parse;

public class GameSaveDataBattleSceneDamage : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 1;

	private int version;

	private double cDPS;
	private List<GameSaveDataBattleSceneDamageItem> damageItemList;

	public void Initialize()
	{
		damageItemList = new List<GameSaveDataBattleSceneDamageItem>();
		version = latestVersion;
		cDPS = 0;
	}

	/// <summary>
	/// Stamps the entry with local DateTime.Now ticks, the same clock Get compares against.
	/// </summary>
	public void Add(double damage) 
	{
		GameSaveDataBattleSceneDamageItem damageItem = new GameSaveDataBattleSceneDamageItem();

		damageItem.generatedTime = DateTime.Now.Ticks;
		damageItem.damage = damage;

		damageItemList.Add(damageItem);
	}

	public double Get()
	{
		GameSaveDataBattleSceneDamageItem damageItemFromList;
		GameSaveDataBattleSceneDamageItem damageItemToAccumulate;

		// 1000 * 1000 * 10 = 10,000,000 ticks; at 100 ns per tick this is one second, so only
		// entries newer than one second ago are summed.
		long checkStart = DateTime.Now.Ticks - (1000 * 1000 * 10);
		double accumulatedDamage = 0;

		for (int index = 0; index < damageItemList.Count; index++)
		{
			damageItemFromList = damageItemList[index];

			if (damageItemFromList.generatedTime < checkStart)
			{
				// RemoveAt shifts later items down one slot, and Count is re-read each pass.
				// Stepping index back makes the loop revisit the same slot. For example, if item 0
				// is stale, index becomes -1 and then 0, so the former item 1 is checked next.
				damageItemList.RemoveAt(index);
				index--;
			}
			else
			{
				damageItemToAccumulate = damageItemList[index];
				accumulatedDamage += damageItemToAccumulate.damage;
			}
		}

		// Cached for ReadFromParse, which uses it as the fallback when the Parse field is absent.
		this.cDPS = accumulatedDamage;
		
		return accumulatedDamage;
	}

	public void WriteTo(BlMemoryStream destination)
	{
//#MEMO: cDPS를 세이브 데이터에 불필요!
		destination.Write(version);	
		// Keeps the version 1 layout of an int followed by a double; ReadFrom consumes this value
		// at case 1.
		destination.Write(0.0);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool successfullyRead = true;

		// Clears the damage list, so a load discards any pending entries.
		Initialize();

		version = source.ReadInt();

		// A newer version is reported as a failure, but no case matches it, so nothing more is
		// read and the version is reset.
		if (version > latestVersion)
		{
			successfullyRead = false;
		}

		switch (version)
		{
			case 1:
				source.ReadDouble();
				break;
		}

		version = latestVersion;

		return successfullyRead;
	}

	public void OnSuspend()
	{

	}
	
	public void OnResume()
	{

	}

	public void WriteToParse(ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData<int>(parseObject, "battleSceneDamageVersion", latestVersion);
		GameSaveDataHelper.SetParseData<double>(parseObject, "cDPS", 0);
	}

	public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memoryStreamToReadFoward = memoryStreamFromOtherClass;

		if (memoryStreamToReadFoward == null)
			memoryStreamToReadFoward = new BlMemoryStream();

		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "battleSceneDamageVersion", latestVersion));
		memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<double>(parseObject, "cDPS", this.cDPS));
		// SeekToBegin rewinds the whole stream, so ReadFrom starts at its first byte.
		memoryStreamToReadFoward.SeekToBegin();

		this.ReadFrom(memoryStreamToReadFoward);
	}

	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "battleSceneDamageVersion");
		GameSaveDataHelper.SetParseData<double>(source, destination, "cDPS");
	}
}
