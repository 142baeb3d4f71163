/*
 * Unity singleton that owns the single GameSaveDataBlock and ties it to two files under the
 * persistent data path, a main save and a backup. On Awake it either creates and saves fresh data
 * or loads the main file, falling back to the backup, and then forwards a first resume. Update
 * counts play time and saves each time the timer passes the configured sync term, while pause and
 * quit forward suspend and resume to every handler. The properties expose the block's handlers,
 * and CheckAbuse counts network times that fall more than a minute behind the stored last play
 * time.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GameSaveDataManager : BlSingleton<GameSaveDataManager>
{
	/// <summary>
	/// Counts seconds since the last FileSave. Only FileSave resets it, so manual saves also push
	/// back the next autosave.
	/// </summary>
	float autoSaveTimer = 0;
	
	public static string BinaryVersion()
	{
		return "1.0.0";
	}

	/// <summary>
	/// Lets OnSuspend and OnResume forward only on a real change of state. Awake's OnResume sets it
	/// to true, so a later unpause does not resume the handlers a second time.
	/// </summary>
	bool focus = false;

	public static int EmbeddedAssetBundleList()
	{
		return 1;
	}

	public GameSaveDataResource resource
	{
		get
		{
			return saveDataBlock.resource;
		}
	}

	public GameSaveDataStage stage
	{
		get
		{
			return saveDataBlock.stage;
		}
	}

	public GameSaveDataGNBLab gnb_lab
	{
		get
		{
			return saveDataBlock.gnb_lab;
		}
	}

	public GameSaveDataGNBFactory gnb_factory
	{
		get
		{
			return saveDataBlock.gnb_factory;
		}
	}

	public GameSaveDataGNBHeroes gnb_heroes
	{
		get
		{
			return saveDataBlock.gnb_heroes;
		}
	}

	public GameSaveDataHero hero
	{
		get
		{
			return saveDataBlock.hero;
		}
	}

	public GameSaveDataGNBImplant gnb_implant
	{
		get
		{
			return saveDataBlock.gnb_implant;
		}
	}

	public GameSaveDataGNBItemShop gnb_itemShop
	{
		get
		{
			return saveDataBlock.gnb_itemShop;
		}
	}

	public GameSaveDataGNBTrophy gnb_trophy
	{
		get
		{
			return saveDataBlock.gnb_trophy;
		}
	}

	public GameSaveDataBattleSceneDamage gnb_battleSceneDamage
	{
		get
		{
			return saveDataBlock.gnb_battleSceneDamage;
		}
	}

	public GameSaveDataSystemInfo systemInfo
	{
		get
		{
			return saveDataBlock.systemInfo;
		}
	}

	public GameSaveDataGNBSetting gnb_setting
	{
		get
		{
			return saveDataBlock.gnb_setting;
		}
	}

	public GameSaveDataDrone drone
	{
		get
		{
			return saveDataBlock.drone;
		}
	}

	public GameSaveDataAwaken awaken
	{
		get
		{
			return saveDataBlock.awaken;
		}
	}

	public GameSaveDataCheat cheat
	{
		get
		{
			return saveDataBlock.cheat;
		}
	}

	public GameSaveDataTutorial tutorial
	{
		get
		{
			return saveDataBlock.tutorial;
		}
	}

	public GameSaveDataEstimate estimate
	{
		get
		{
			return saveDataBlock.estimate;
		}
	}

	public GameSaveDataUpdating updating
	{
		get
		{
			return saveDataBlock.updating;
		}
	}

	public GameSaveDataEventReward eventReward
	{
		get
		{
			return saveDataBlock.eventReward;
		}
	}

	/// <summary>
	/// Assigned in Awake; every handler property above throws a null reference if used before then.
	/// </summary>
	public GameSaveDataBlock saveDataBlock
	{
		get;
		private set;
	}

	public string FileName()
	{
		return "GameSaveFileName.dat";
	}

	string FileBackUpName()
	{
		return "GameSaveFileNameBackUp.dat";
	}

	public string FilePath()
	{
		return FilePath(FileName());
	}

	string FileBackUpPath()
	{
		return FilePath(FileBackUpName());
	}

	/// <summary>
	/// Joins the base path and the name with a forward slash, giving base path + "/" + name.
	/// </summary>
	string FilePath(string name)
	{
		string path = BlFileManager.PersistentDataPath();
		path += "/";
		path += name;
		return path;
	}

	public bool FileExists()
	{
		return FileExists(FilePath());
	}

	public bool FileBackUpExists()
	{
		return FileExists(FileBackUpPath());
	}

	bool FileExists(string path)
	{
		return BlFileManager.Exists(path);
	}

	public void FileRemove()
	{
		if (FileExists()) { BlFileManager.Remove(FilePath()); }
	}

	public void FileBackUpRemove()
	{
		if (FileBackUpExists()) { BlFileManager.Remove(FileBackUpPath()); }
	}

	public void FileSave()
	{
		if (FileExists()) { FileRemove(); }
		BlFileManager.Write(FilePath(), saveDataBlock.ToMemoryStream());
		// Resetting the timer here makes the autosave wait restart after any save, manual or
		// automatic.
		autoSaveTimer = 0f;
	}

	void FileBackUpSave()
	{
		if (FileBackUpExists()) { FileBackUpRemove(); }
		BlFileManager.Write(FileBackUpPath(), saveDataBlock.ToMemoryStream());
	}

	public void FileLoad()
	{
		// A failed main load has already reset the data. The backup is tried next, but its result
		// is not checked, so if it also fails the reset data stays.
		if (!saveDataBlock.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(FilePath())))
		{
			if (FileBackUpExists())
			{
				saveDataBlock.InitializeWithMemoryStream(BlFileManager.LoadAsMemoryStream(FileBackUpPath()));
				BlSingleton<StatisticsDataManager>.Instance.FileBackUpLoad();
			}
		}
		else
		{
			// Only a main file that loaded without error is copied to the backup, re-encoded at
			// the latest version.
			FileBackUpSave();
			BlSingleton<StatisticsDataManager>.Instance.FileBackUpSave();
		}
	}

	public void FileInitialize()
	{
		// Resets every handler, sets the latest version and writes the result to disk at once.
		saveDataBlock.DataInitialize(true);
		FileSave();
	}
	
	public void OnSuspend()
	{
		if (focus == false) { return; }

		focus = false;
		saveDataBlock.OnSuspend();
	}

	public void OnResume()
	{
		if (focus == true) { return; }

		focus = true;
		saveDataBlock.OnResume();
	}

	public void AwakenFileInitialize()
	{
		saveDataBlock.AwakenInitialize();
		FileSave();
	}

	void Awake()
	{
		saveDataBlock = new GameSaveDataBlock();

		if (FileExists() == false)
		{
			FileInitialize();

			// The gift is granted only when a new save file is created; a loaded file skips it.
			gnb_itemShop.freeTicket.GetFirstFreeTicketGift(); // Free Ticket
		}
		else
		{
			FileLoad();
		}

		// Forwards the first resume to the handlers once the data has been created or loaded.
		OnResume();
	}

	void Update()
	{
		systemInfo.totalOnlinePlayThisTime += Time.deltaTime;

		autoSaveTimer += Time.deltaTime;
		// No autosave runs until the system table is loaded. The term is compared with seconds
		// summed from frame times, so a term of 30 saves on the first frame after 30 seconds.
		if (BlSingleton<SystemDataTable>.Instance.Initialized == true && autoSaveTimer > BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SynchronizeSaveTimeTerm).value)
		{
			FileSave();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == false) { OnResume(); }
		else { OnSuspend(); }
	}

	void OnApplicationQuit()
	{
		OnSuspend();
	}

	void OnDestroy()
	{

	}

	public IEnumerator CheckAbuse_Coroutine()
	{
		// Update current time from Cloud Code
		yield return StartCoroutine(TZNetworkTime.GetTimeFromCloudCode_Coroutine());
		// This runs only after the cloud time coroutine has finished, so the check uses the time
		// it produced.
		CheckAbuse();
		yield return null;
	}

	public void CheckAbuse()
	{
		GameSaveDataSystemInfo systemInfo = BlSingleton<GameSaveDataManager>.Instance.systemInfo;
		
		// Already Abused
		if (systemInfo.bAbused)
		{
			return;
		}

		// The difference is negative when the network time is earlier than the saved last play
		// time. For example, a last play of 12:05:00 and a network time of 12:03:30 give -90,
		// which counts as abuse.
		double timeDiff = (TZNetworkTime.currentTime - systemInfo.lastPlayTime).TotalSeconds;
		// 1 min
		if (timeDiff < -60)
		{
			systemInfo.abuseCount++;
			systemInfo.accumulatedAbuseCount++;
			TZAnalyticsManager.LogAbuseEvent(systemInfo.accumulatedAbuseCount);

			// Thresholds sit at consecutive table entries starting at AbuseCount_FirstStage, and
			// abuseStep picks which one applies. With step 0 and a threshold of 3, the third
			// detection punishes, resets the count to 0 and moves to step 1.
			int punishEventTableIndex = (int)SystemDataTableRecord.Type.AbuseCount_FirstStage + systemInfo.abuseStep;
			// 설정된 Abuse Count가 지나면 Punish
			if (systemInfo.abuseCount >= (int)BlSingleton<SystemDataTable>.Instance.Get((SystemDataTableRecord.Type)punishEventTableIndex).value)
			{
				systemInfo.abusePunish = true;
				systemInfo.abuseCount = 0;

				// Step 의 최대값(마지막 단계의 System index)에서만 증가 시키지 않는다.
				if (punishEventTableIndex < ((int)SystemDataTableRecord.Type.AbuseCount_LastStage))
				{
					systemInfo.abuseStep++;
				}
			}

			// In the play scene only a warning popup is shown and later checks keep counting. In
			// any other scene bAbused is set, which makes every later call return at the top.
			if (Application.loadedLevelName == "ScenePlay")
			{
				UIPopupManager.CreateAbuseWarningPopup();
			}
			else
			{
				systemInfo.bAbused = true;
			}
		}
	}
}
