/*
 * Holds every save-data handler of the game and turns them into, or rebuilds them from, one
 * versioned and encrypted save image. The constructor fixes the handler order in interfaceList,
 * and saving, resetting, suspend/resume and the Parse methods all walk that list in that order.
 * Saving writes the plain version number, then the AES-256 encrypted bytes of each handler.
 * Loading reads the version, decrypts the rest and resets all handlers. It then runs the
 * ReadFromVer chain for that version, so handlers added in later versions keep their reset values,
 * and finally raises version to the latest so the next save uses the full layout.
 */
using System.Collections.Generic;

using UnityEngine;

using Parse;

public class GameSaveDataBlock
{
	public GameSaveDataResource resource = new GameSaveDataResource();
	public GameSaveDataStage stage = new GameSaveDataStage();
	public GameSaveDataGNBLab gnb_lab = new GameSaveDataGNBLab();
	public GameSaveDataGNBFactory gnb_factory = new GameSaveDataGNBFactory();

	public GameSaveDataGNBHeroes gnb_heroes = new GameSaveDataGNBHeroes();
	public GameSaveDataHero hero = new GameSaveDataHero();

	public GameSaveDataGNBImplant gnb_implant = new GameSaveDataGNBImplant();

	public GameSaveDataGNBItemShop gnb_itemShop = new GameSaveDataGNBItemShop();

	public GameSaveDataGNBTrophy gnb_trophy = new GameSaveDataGNBTrophy();

	public GameSaveDataBattleSceneDamage gnb_battleSceneDamage = new GameSaveDataBattleSceneDamage();

	public GameSaveDataSystemInfo systemInfo = new GameSaveDataSystemInfo();

	public GameSaveDataGNBSetting gnb_setting = new GameSaveDataGNBSetting();

	public GameSaveDataDrone drone = new GameSaveDataDrone();

	public GameSaveDataAwaken awaken = new GameSaveDataAwaken();

	public GameSaveDataCheat cheat = new GameSaveDataCheat();

	public GameSaveDataTutorial tutorial = new GameSaveDataTutorial();

	public GameSaveDataEstimate estimate = new GameSaveDataEstimate();

	public GameSaveDataUpdating updating = new GameSaveDataUpdating();

	public GameSaveDataEventReward eventReward = new GameSaveDataEventReward();

	/// <summary>
	/// Sets the write order for ToMemoryStream and the call order for the broadcast methods. It
	/// must match the read order of ReadFromVer101 through ReadFromVer106, so a new handler goes at
	/// the end of handlerArray together with a new version step.
	/// </summary>
	List<GameSaveDataManagerInterface> interfaceList = new List<GameSaveDataManagerInterface>();

	/// <summary>
	/// The constructor leaves this at 0. DataInitialize(true), AwakenInitialize and
	/// InitializeWithMemoryStream all end with it at LatestVersion, so a save after any of them
	/// writes the newest number.
	/// </summary>
	public int version { get; private set; }

	public GameSaveDataBlock()
	{
		GameSaveDataManagerInterface[] handlerArray = new GameSaveDataManagerInterface[]
		{
			resource, stage, gnb_lab, gnb_factory,
			gnb_heroes, hero,
			gnb_implant,
			gnb_itemShop,
			gnb_trophy,
			gnb_battleSceneDamage,
			systemInfo,
			gnb_setting,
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

	/// <summary>
	/// ToMemoryStream encrypts and DecryptedMemoryStream decrypts with this same key, so changing
	/// it breaks reading files written under the old key.
	/// </summary>
	public string EncryptionKey()
	{
		return "TempEncryptionKey";
	}

	/// <summary>
	/// Files older than this are not migrated; InitializeWithMemoryStream resets all data for them.
	/// </summary>
	int ValidMinumumVersion()
	{
		return 101;
	}

	/// <summary>
	/// Raise this together with a new case in InitializeWithMemoryStream and a ReadFromVer method
	/// that reads the newly appended handler.
	/// </summary>
	int LatestVersion()
	{
		return 106;
	}

	public BlMemoryStream ToMemoryStream()
	{
		BlMemoryStream memoryStream = new BlMemoryStream();

		// The version stays outside the encryption so the loader can read it before decrypting.
		memoryStream.Write(version);

		BlMemoryStream tempMemoryStream = new BlMemoryStream();

		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].WriteTo(tempMemoryStream);
		}

		// Rewinds so ReadBytes starts at the first handler byte rather than at the end of what was
		// just written.
		tempMemoryStream.Position = 0;

		memoryStream.Write(BlEncryptionAES.Encrypt256(tempMemoryStream.ReadBytes(), EncryptionKey()));
		// Rewound so the caller works with the image from its start.
		memoryStream.Position = 0;
		return memoryStream;
	}

	public bool InitializeWithMemoryStream(BlMemoryStream memoryStream)
	{
		bool success = true;

		memoryStream.Position = 0;

		// The version is read first, so the stream handed to DecryptedMemoryStream holds only the
		// encrypted handler data that follows it.
		version = memoryStream.ReadInt();

		// Decryption runs before the version check, and a null result for unreadable data takes
		// the same path as a version that is too old.
		memoryStream = DecryptedMemoryStream(memoryStream);

		if (version < ValidMinumumVersion() || memoryStream == null)
		{
			// In both failure cases everything is discarded: all handlers reset, version becomes
			// the latest, StatisticsDataManager.FileInitialize is called, and false is returned
			// before the version switch.
			DataInitialize(true);
			BlSingleton<StatisticsDataManager>.Instance.FileInitialize();
			return false;
		}
		else
		{			
			// Handlers are reset first so any handler the older file lacks keeps its initial
			// values. For example, a version 103 file fills the 101 set and tutorial, while
			// estimate, updating and eventReward stay reset.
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
			// A version above LatestVersion lands here: handlers stay reset and the load reports
			// failure.
			default:
				success = false; break;
			}
		}

		// Whichever case ran, the next save writes the newest layout.
		version = LatestVersion();

		return success;
	}

	bool ReadFromVer106(BlMemoryStream memoryStream)
	{
		bool success = true;

		// Each ReadFromVer method reads the older layout first and then the handler that version
		// appended, so the chain consumes the stream in write order. A failure anywhere is carried
		// up as false, but reading carries on.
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

	/// <summary>
	/// Version 103 appended no handler, so its layout equals that of 102.
	/// </summary>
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

		// A read is attempted for each handler even after an earlier one fails; the flag only
		// records that something failed.
		if (!resource.ReadFrom(memoryStream)) { success = false; }
		if (!stage.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_lab.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_factory.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_heroes.ReadFrom(memoryStream)) { success = false; }
		if (!hero.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_implant.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_itemShop.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_trophy.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_battleSceneDamage.ReadFrom(memoryStream)) { success = false; }
		if (!systemInfo.ReadFrom(memoryStream)) { success = false; }
		if (!gnb_setting.ReadFrom(memoryStream)) { success = false; }
		if (!drone.ReadFrom(memoryStream)) { success = false; }
		if (!awaken.ReadFrom(memoryStream)) { success = false; }
		if (!cheat.ReadFrom(memoryStream)) { success = false; }

		return success;
	}

	BlMemoryStream DecryptedMemoryStream(BlMemoryStream memoryStream)
	{
		BlMemoryStream decryptedMemoryStream = new BlMemoryStream();

		byte[] decryptedBytes = BlEncryptionAES.Decrypt256(memoryStream.ReadBytes(), EncryptionKey());
		
		// The null result is passed on so InitializeWithMemoryStream takes its reset path.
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
		// Passing false keeps the version just read from the file, which
		// InitializeWithMemoryStream still needs for its switch.
		if (includeVersion) { version = LatestVersion(); }

		int interfaceListCount = interfaceList.Count; // For performance
		for (int i = 0; i < interfaceListCount; i++)
		{
			interfaceList[i].Initialize();
		}
	}

	/// <summary>
	/// This is a partial reset that touches only the handlers called here. Implant, trophy,
	/// systemInfo, setting, awaken, cheat, tutorial, estimate, updating and eventReward keep their
	/// values, and the item shop and drone use their own narrower resets.
	/// </summary>
	public void AwakenInitialize()
	{
		version = LatestVersion();

		resource.Initialize(false);
		stage.Initialize();
		gnb_lab.Initialize();
		gnb_factory.Initialize();
		
		gnb_heroes.Initialize();
		hero.Initialize();

		gnb_battleSceneDamage.Initialize();
		drone.InitializeExceptInitialAdReward();

		gnb_itemShop.AwakenInitialize();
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
