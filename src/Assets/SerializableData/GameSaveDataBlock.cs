using System.Collections.Generic;

using UnityEngine;

using Parse;

public class GameSaveDataBlock
{
	public GameSaveDataResource resource = new GameSaveDataResource();
	public GameSaveDataStage stage = new GameSaveDataStage();
	public GameSaveDataBRIRIRELLab bririrel_lab = new GameSaveDataBRIRIRELLab();
	public GameSaveDataBRIRIRELFactory bririrel_factory = new GameSaveDataBRIRIRELFactory();

	public GameSaveDataBRIRIRELHeroes bririrel_heroes = new GameSaveDataBRIRIRELHeroes();
	public GameSaveDataHero hero = new GameSaveDataHero();

	public GameSaveDataBRIRIRELImplant bririrel_implant = new GameSaveDataBRIRIRELImplant();

	public GameSaveDataBRIRIRELItemShop bririrel_itemShop = new GameSaveDataBRIRIRELItemShop();

	public GameSaveDataBRIRIRELTrophy bririrel_trophy = new GameSaveDataBRIRIRELTrophy();

	public GameSaveDataBattleSceneDamage bririrel_battleSceneDamage = new GameSaveDataBattleSceneDamage();

	public GameSaveDataSystemInfo systemInfo = new GameSaveDataSystemInfo();

	public GameSaveDataBRIRIRELSetting bririrel_setting = new GameSaveDataBRIRIRELSetting();

	public GameSaveDataDrone drone = new GameSaveDataDrone();

	public GameSaveDataAwaken awaken = new GameSaveDataAwaken();

	public GameSaveDataCheat cheat = new GameSaveDataCheat();

	public GameSaveDataTutorial tutorial = new GameSaveDataTutorial();

	public GameSaveDataEstimate estimate = new GameSaveDataEstimate();

	public GameSaveDataUpdating updating = new GameSaveDataUpdating();

	public GameSaveDataEventReward eventReward = new GameSaveDataEventReward();

	List<GameSaveDataManagerInterface> interfaceList = new List<GameSaveDataManagerInterface>();

	public int version { get; private set; }

	public GameSaveDataBlock()
	{
		GameSaveDataManagerInterface[] handlerArray = new GameSaveDataManagerInterface[]
		{
			resource, stage, bririrel_lab, bririrel_factory,
			bririrel_heroes, hero,
			bririrel_implant,
			bririrel_itemShop,
			bririrel_trophy,
			bririrel_battleSceneDamage,
			systemInfo,
			bririrel_setting,
			drone,
			awaken,
			cheat,
			tutorial,
			estimate,
			updating,
			eventReward,
		};
		for (int i = 0; i < handlerArray.Length; i++)
		{
			interfaceList.Add(handlerArray[i]);
		}
	}

	public string EncryptionKey()
	{
		return "TempEncryptionKey";
	}

	int ValidMinumumVersion()
	{
		return 101;
	}

	int LatestVersion()
	{
		return 106;
	}

	public BlMemoryStream ToMemoryStream()
	{
		BlMemoryStream memoryStream = new BlMemoryStream();

		memoryStream.Write(version);

		BlMemoryStream tempMemoryStream = new BlMemoryStream();

		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].WriteTo(tempMemoryStream);
		}

		tempMemoryStream.Position = 0;

		memoryStream.Write(BlEncryptionAES.Encrypt256(tempMemoryStream.ReadBytes(), EncryptionKey()));
		memoryStream.Position = 0;
		return memoryStream;
	}

	public bool InitializeWithMemoryStream(BlMemoryStream memoryStream)
	{
		bool success = true;

		memoryStream.Position = 0;

		version = memoryStream.ReadInt();

		memoryStream = DecryptedMemoryStream(memoryStream);

		if (version < ValidMinumumVersion() || memoryStream == null)
		{
			DataInitialize(true);
			BlSingleton<StatisticsDataManager>.Instance.FileInitialize();
			return false;
		}
		else
		{			
			DataInitialize(false);

			switch (version)
			{
			case 101:
				success = ReadFromVer101(memoryStream); break;
			case 102:
				success = ReadFromVer102(memoryStream); break;
			case 103:
				success = ReadFromVer103(memoryStream); break;
			case 104:
				success = ReadFromVer104(memoryStream); break;
			case 105:
				success = ReadFromVer105(memoryStream); break;

			case 106:
				success = ReadFromVer106(memoryStream); break;
			default:
				success = false; break;
			}
		}

		version = LatestVersion();

		return success;
	}

	bool ReadFromVer106(BlMemoryStream memoryStream)
	{
		bool success = true;

		success = ReadFromVer105(memoryStream);

		if (!eventReward.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	bool ReadFromVer105(BlMemoryStream memoryStream)
	{
		bool success = true;

		success = ReadFromVer104(memoryStream);

		if (!updating.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	bool ReadFromVer104(BlMemoryStream memoryStream)
	{
		bool success = true;

		success = ReadFromVer103(memoryStream);

		if (!estimate.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	bool ReadFromVer103(BlMemoryStream memoryStream)
	{
		bool success = true;

		success = ReadFromVer102(memoryStream);

		return success;
	}

	bool ReadFromVer102(BlMemoryStream memoryStream)
	{
		bool success = true;

		success = ReadFromVer101(memoryStream);

		if (!tutorial.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	bool ReadFromVer101(BlMemoryStream memoryStream)
	{
		bool success = true;

		if (!resource.ReadFrom(memoryStream)) { success = false; }
		if (!stage.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_lab.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_factory.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_heroes.ReadFrom(memoryStream)) { success = false; }
		if (!hero.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_implant.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_itemShop.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_trophy.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_battleSceneDamage.ReadFrom(memoryStream)) { success = false; }
		if (!systemInfo.ReadFrom(memoryStream)) { success = false; }
		if (!bririrel_setting.ReadFrom(memoryStream)) { success = false; }
		if (!drone.ReadFrom(memoryStream)) { success = false; }
		if (!awaken.ReadFrom(memoryStream)) { success = false; }
		if (!cheat.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	BlMemoryStream DecryptedMemoryStream(BlMemoryStream memoryStream)
	{
		BlMemoryStream decryptedMemoryStream = new BlMemoryStream();

		byte[] decryptedBytes = BlEncryptionAES.Decrypt256(memoryStream.ReadBytes(), EncryptionKey());
		
		if (decryptedBytes == null)
		{
			return null;
		}

		decryptedMemoryStream.Write(decryptedBytes);
		decryptedMemoryStream.Position = 0;
		return decryptedMemoryStream;
	}

	public void DataInitialize(bool includeVersion)
	{
		if (includeVersion) { version = LatestVersion(); }

		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].Initialize();
		}
	}

	public void AwakenInitialize()
	{
		version = LatestVersion();

		resource.Initialize(false);
		stage.Initialize();
		bririrel_lab.Initialize();
		bririrel_factory.Initialize();
		
		bririrel_heroes.Initialize();
		hero.Initialize();

		bririrel_battleSceneDamage.Initialize();
		drone.InitializeExceptInitialAdReward();

		bririrel_itemShop.AwakenInitialize();
	}
	
	public void OnResume()
	{
		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].OnResume();
		}
	}

	public void OnSuspend()
	{
		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].OnSuspend();
		}
	}

	public void WriteToParse(ParseObject parseObject)
	{
		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].WriteToParse(parseObject);
		}
	}

	public void ReadFromParse(ParseObject parseObject)
	{
		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].ReadFromParse(parseObject, null);
		}
	}
	
	public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
	{
		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].BackUpToAnotherParse(source, destination);
		}
	}
}
