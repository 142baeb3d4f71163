/*
 * Keeps six hero slots of opened flags, weapon levels and skill levels in anti-cheat obscured
 * arrays, indexed by the integer value of HeroScriptData.Identifier. The accessors read and write
 * one slot. The binary layout is the version followed by the three arrays, and ReadFromParse
 * rebuilds that layout from Parse keys into a stream and replays it through ReadFrom. The Parse
 * methods convert the obscured arrays to plain bool and int arrays or lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class GameSaveDataGNBHeroes : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 1;
	private int version;

	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool[] gnb_heroes_opened;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] gnb_heroes_weaponLevel;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] gnb_heroes_skillLevel;

	public GameSaveDataGNBHeroes()
	{
		
	}

	// method
	public bool HeroOpened(HeroScriptData.Identifier heroIdentifier)
	{
		// An identifier whose integer value is past the array end throws IndexOutOfRangeException;
		// the same holds for every accessor here.
		return gnb_heroes_opened[(int)heroIdentifier];
	}

	public void HeroOpened(HeroScriptData.Identifier heroIdentifier, bool opened)
	{
		gnb_heroes_opened[(int)heroIdentifier] = opened;
	}

	public int HeroLevel(HeroScriptData.Identifier heroIdentifier)
	{
		return gnb_heroes_weaponLevel[(int)heroIdentifier];
	}

	public void HeroLevel(HeroScriptData.Identifier heroIdentifier, int heroLevel)
	{
		gnb_heroes_weaponLevel[(int)heroIdentifier] = heroLevel;
	}

	public int HeroSkillLevel(HeroScriptData.Identifier heroIdentifier)
	{
		return gnb_heroes_skillLevel[(int)heroIdentifier];
	}

	public void HeroSkillLevel(HeroScriptData.Identifier heroIdentifier, int heroSkillLevel)
	{
		gnb_heroes_skillLevel[(int)heroIdentifier] = heroSkillLevel;
	}

	public int gnb_heroes_openedCount()
	{
		int _result = 0;
		// The count starts at 1, so slot 0 is never counted; right after Initialize the result is
		// 1, from slot 1.
		for (int _i = 1; _i < 6; ++_i)
		{
			if (gnb_heroes_opened[_i] == true)
				++_result;
		}

		return _result;
	}

	// override
	public void Initialize()
	{
		version	= 1;

		// Slots 0 and 1 start opened and every level is 1. The loop below then sets slot 1 opened,
		// slots 2 to 5 closed and their levels to 1, leaving slot 0 as the literal set it.
		gnb_heroes_opened		= new CodeStage.AntiCheat.ObscuredTypes.ObscuredBool[]{true,true,false,false,false,false};
		gnb_heroes_weaponLevel	= new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[]{1,1,1,1,1,1};
		gnb_heroes_skillLevel	= new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[]{1,1,1,1,1,1};

		for (int _i = 1; _i < 6; ++_i)
		{
			if (_i == 1)
				gnb_heroes_opened[_i]	= true;
			else
				gnb_heroes_opened[_i]	= false;
			gnb_heroes_skillLevel[_i]	= 1;
			gnb_heroes_weaponLevel[_i]	= 1;
		}
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(gnb_heroes_opened);
		destination.Write(gnb_heroes_weaponLevel);
		destination.Write(gnb_heroes_skillLevel);
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool _result	= true;

		// Defaults go in first, so a version that matches no case leaves the hero arrays as
		// Initialize made them.
		Initialize();

		version = source.ReadInt();

		if (version > latestVersion)
		{
			_result	= false;
		}

		switch (version)
		{
		case 1:
		{
			// The arrays take whatever length was stored, so a shorter saved array makes the
			// accessors for the missing slots throw.
			gnb_heroes_opened		= source.ReadObscuredBoolArray();
			gnb_heroes_weaponLevel	= source.ReadObscuredIntArray();
			gnb_heroes_skillLevel	= source.ReadObscuredIntArray();
		}
		break;
		}
		// Stored as the current version so that the next WriteTo uses the latest layout.
		version = latestVersion;

		return _result;
	}

	// Interface	
	public void OnSuspend()
	{
		
	}

	public void OnResume()
	{
		
	}

	public void WriteToParse(Parse.ParseObject parseObject)
	{
		GameSaveDataHelper.SetParseData<int>(parseObject, "uiHeroVersion", latestVersion);

		GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "heroesOpened", gnb_heroes_opened.ToBoolArray());
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "heroesLevel", gnb_heroes_weaponLevel.ToIntArray());
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "heroesSkillLevel", gnb_heroes_skillLevel.ToIntArray());
	}

	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memorystream = memoryStreamFromOtherClass;
		if (memoryStreamFromOtherClass == null)
		{
			memorystream = new BlMemoryStream();
		}
		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "uiHeroVersion", latestVersion));

		// Current in-memory values are the fallback for missing keys, so a Parse object lacking a
		// field keeps local progress.
		memorystream.Write(GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "heroesOpened", gnb_heroes_opened.ToBoolList()));
		memorystream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "heroesLevel", gnb_heroes_weaponLevel.ToIntList()));
		memorystream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "heroesSkillLevel", gnb_heroes_skillLevel.ToIntList()));

		// Rewinds so that ReadFrom starts at the version just written.
		memorystream.SeekToBegin();
		ReadFrom(memorystream);
	}

	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "uiHeroVersion");

		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "heroesOpened");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "heroesLevel");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "heroesSkillLevel");
	}
}
