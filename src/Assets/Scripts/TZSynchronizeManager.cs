//==================================//
// DESCRIPTION : TZSynchronizeManager
//==================================//

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Parse;

/// <summary>
/// Keeps the local save in step with a remote Parse "SaveData" record, both while loading and
/// during play. Loading calls Initialize first to wire the request callbacks, then polls the
/// ProcessStepN/IsFinishedStepN pairs: step 1 looks up the remote record or uploads local data,
/// step 3 lets the player pick one copy, and step 4 logs analytics. Callbacks and SaveAsync
/// continuations report back through shared flags: m_bDataSync marks a request in flight, m_bSynced
/// marks the current stage as done, and m_bEnableSync switches syncing off after failures.
/// Synchronize later pushes updates, and Update retries a failed upload.
/// </summary>
public class TZSynchronizeManager
	: BlSingleton<TZSynchronizeManager>, BlParseEventHandler, ILoadingComponent
{
	//==========//
	// variable //
	//==========//
	#region Variables
	private bool	m_bEnableSync	= true;
	
	private bool	m_bInitialize		= false;
	
	/// <summary>
	/// Seconds accumulated by IsFinishedStep1 polling. ProcessStep1 resets it, and reaching 5
	/// forces the step to finish.
	/// </summary>
	private float 	m_serverWaitingTime = 0f;
	
	/// <summary>
	/// Remote copies read by RequestFindLoadData. They are offered in the popup, then applied or
	/// backed up depending on the player's choice, and cleared afterwards.
	/// </summary>
	private GameSaveDataBlock m_loadedGameSaveData			= null;
	private StatisticsDataBlock m_loadedStatisticsSaveData	= null;
	private ParseObject 	m_loadedParseObject				= null;
	
	private UIPopupSynchronize 			m_popupSynchronize = null;
	/// <summary>
	/// The first handler serves the Update retry lookup after a failed upload; the second serves
	/// the LoadFile lookup.
	/// </summary>
	private TZParseFileEventHandler 	m_findSaveFileParseObject	= new TZParseFileEventHandler();
	private TZParseFileEventHandler 	m_loadFileParseObject		= new TZParseFileEventHandler();
	
	/// <summary>
	/// Set when an upload fails; Update then looks the record up again by cloudUserID.
	/// </summary>
	private bool 	m_isFindParseData 	= false;
	/// <summary>
	/// True while a lookup or save is in flight. Every request path checks it so that no second
	/// request starts.
	/// </summary>
	private bool	m_bDataSync			= false;
	private bool	m_bSynced			= false;
	
	/// <summary>
	/// Set when a remote record is found for never-synchronized local data; ProcessStep3 consumes
	/// it and opens the chooser.
	/// </summary>
	private bool	m_bSyncPopup		= false;
	
	/// <summary>
	/// Raised by the worker thread once the save block has been written into the ParseObject.
	/// </summary>
	private	bool	m_threadSynch		= false;
	
	private bool	m_bSuccessCreate		= false;
	private bool	m_bSuccessSynchro		= false;
	
	/// <summary>
	/// Counts retry lookups. Once it reaches 2, Update stops retrying and disables sync.
	/// </summary>
	private int		m_trySaveAsyncCount		= 0;
	#endregion
	//===========//
	// Delegator //
	//===========//
	#region Delegator
	#endregion
	//================//
	// MonoBehaviour  //
	//================//	
	#region Cocos2D Cycle
	private void Update()
	{
		// Entered only after a faulted upload sets m_isFindParseData.
		if (m_isFindParseData && m_bEnableSync == true)
		{
			if (m_trySaveAsyncCount >= 2)
			{
				m_isFindParseData = false;
				m_bDataSync = false;
				m_bSynced = true;
				m_bEnableSync = false;
				m_trySaveAsyncCount = 0;
			}
			else if (BlSingleton<BlParseManager>.Instance.Initialized && m_bDataSync == false)
			{
				// The flag is cleared right after the request, so each failure triggers one
				// lookup; RequestFindSaveData then creates or updates the record.
				m_trySaveAsyncCount ++;
				
				m_bDataSync = true;
				BlSingleton<BlParseManager>.Instance.RequestFindParseObject(
					m_findSaveFileParseObject,
					"SaveData",
					"objectId", 
					BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
				m_isFindParseData = false;
			}
		}
	}
	
	public void Initialize()
	{
		// Repeated calls are ignored, so the handlers are wired only once.
		if (m_bInitialize)
		{
			return;
		}
		
		BlSingleton<BlParseManager>.Instance.Initialize(this, 
			"YOUR_PARSE_APPLICATION_ID", 
			"YOUR_PARSE_CLIENT_KEY");

		// The load handler serves LoadFile; the find-save handler serves the Update retry.
		m_loadFileParseObject.requestErrorOccuredCallback = RequestErrorLoadData;
		m_loadFileParseObject.requestFindObjectCallback = RequestFindLoadData;

		m_findSaveFileParseObject.requestErrorOccuredCallback = RequestErrorFindSaveData;
		m_findSaveFileParseObject.requestFindObjectCallback = RequestFindSaveData;
		
		m_bInitialize = true;
	}
	
	public void ProcessStep1()
	{
		// 네트워크 접속이 되어있지 않으면 실패로 간주하고 동기화를 종료한다.
		if (BlNetworkState.IsNetworkConnected() == false)
		{			
			m_bSynced = true;
			return;
		}
		
		// Parse not ready, or a stage already finished: the step ends with nothing done.
		if (BlSingleton<BlParseManager>.Instance.Initialized == false ||
			m_bSynced == true)
		{
			m_bSynced = true;
			return;
		}
		
		m_bSynced = false;
		
		// Local data that was never synchronized first checks for a remote record so the player
		// can choose; otherwise the local data is uploaded.
		if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData == false)
		{
			this.LoadFile();
		}
		else
		{
			this.SaveFile();
		}
		
		// Restarts the 5-second timeout that IsFinishedStep1 enforces.
		m_serverWaitingTime = 0f;
	}
	
	public bool IsFinishedStep1()
	{
		if (BlSingleton<BlParseManager>.Instance.Initialized == false ||
			m_bSynced == true)
		{
			return true;
		}
		
		bool bResult = true;
		if (m_bSynced == false)
		{
			bResult = false;
		}
		
		// Each poll adds the frame time; at 60 fps that is about 300 polls before the step is
		// forced to finish and sync is turned off.
		m_serverWaitingTime += Time.deltaTime;
		
		if (m_serverWaitingTime >= 5f)
		{
			bResult = true;
			m_bEnableSync	= false;
			m_bDataSync		= false;
			m_bSynced		= true;
		}
		
		return bResult;		
	}
	
	public void ProcessStep2()
	{
		
	}
	
	public bool IsFinishedStep2()
	{
		return true;
	}	
	
	public void ProcessStep3()
	{
		if (m_bSyncPopup == true)
		{
			// Reset so that IsFinishedStep3 waits until the player picks a copy. The cloud path
			// sets the flag in ApplySaveDataWithLoadScene; the client path sets it when its upload
			// ends.
			m_bSynced = false;
			m_bSyncPopup = false;
			this.CreateSelectSaveDataPopup();
		}
	}
	
	public bool IsFinishedStep3()
	{
		// Unlike step 1, this step has no timeout and waits for the player's choice.
		if (BlSingleton<BlParseManager>.Instance.Initialized == false ||
			m_bSynced != false)
		{
			return true;
		}
		bool bResult = true;
		if (m_bSynced == false)
		{
			bResult = false;
		}
		
		return bResult;	
	}
	
	public void ProcessStep4()
	{
		// Each flag is set by a successful save continuation, so this logs only the outcomes that
		// actually happened.
		if (m_bSuccessCreate == true)
		{
			TZAnalyticsManager.LogCompletedCreateCloudData();
		}
		
		if (m_bSuccessSynchro == true)
		{
			TZAnalyticsManager.LogCompletedSynchronizeCloudData();
		}
	}
	
	public bool IsFinishedStep4()
	{
		return true;
	}	
	#endregion
	
	#region Synchronize Save File With Parse DataBase
	public void Synchronize()
	{
		if (m_bEnableSync == false)
		{
			return;
		}
		
		// 네트워크 접속이 되어있지 않으면 중단
		if (BlNetworkState.IsNetworkConnected() == false)
		{
			return;
		}
		
		// Only updates an existing remote record; without a cloudUserID nothing is sent.
		if (BlSingleton<BlParseManager>.Instance.Initialized &&
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length > 0)
		{
			StartCoroutine(this.AppendPartOfSaveFile());
			return;
		}
	}
	#endregion
	
	#region Update File Save
	private void SaveFile()
	{
		if (BlSingleton<BlParseManager>.Instance.Initialized)
		{
			// Synchronize Tag를 설정한다.
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData = true;
			
			// A known record id is updated in place. Otherwise a new record is created, and that
			// requires a device ID because deviceID is stored with it.
			if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length > 0)
			{
				this.AppendParseSaveData();
			}
			else
			{
				string udid = BlDeviceInfo.GetDeviceID();
				
				if(string.IsNullOrEmpty(udid) == false)
				{
					this.CreateParseSaveData();
				}
				else
				{
					m_bEnableSync	= false;
					m_bSynced		= true;
				}
			}
		}
		else
		{
			// Parse is not ready, so the stage ends without uploading.
			m_bSynced = true;
		}
	}
	#endregion
	
	#region Update File Load
	private void LoadFile()
	{
		// If a request is already in flight, nothing new starts, and step 1 waits for that request
		// or for the timeout.
		if (BlSingleton<BlParseManager>.Instance.Initialized && 
			m_bDataSync == false)
		{
			m_bDataSync = true;
			// Looks the record up by its known id, or else by this device's ID so that a record
			// created earlier on this device can be found.
			if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length > 0)
			{
				BlSingleton<BlParseManager>.Instance.RequestFindParseObject(
					m_loadFileParseObject,
					"SaveData",
					"objectId", 
					BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
			}
			else
			{
				string udid = BlDeviceInfo.GetDeviceID();
				
				if(string.IsNullOrEmpty(udid) == false)
				{
					BlSingleton<BlParseManager>.Instance.RequestFindParseObject(
						m_loadFileParseObject,
						"SaveData",
						"deviceID", 
						udid);
				}
				else
				{
					m_bEnableSync	= false;
					m_bSynced		= true;
				}
			}
		}
	}
	
	private void RequestFindLoadData(List<BlParseObject> parseObjectList)
	{
		m_bDataSync = false;
		
		if (m_bEnableSync == false)
		{
			m_bSynced = true;
			return;
		}
		
		if (parseObjectList != null)
		{
			if (parseObjectList.Count > 0)
			{
				// Adopts the remote record's id as cloudUserID so later saves update that record.
				BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID = parseObjectList[0].parseObject.ObjectId;
				m_loadedParseObject = parseObjectList[0].parseObject;
				
				// Both copies are decoded before branching so that the popup, the backup or the
				// cloud apply can use them.
				ReadGameSaveDataWithBytes(parseObjectList[0]);
				ReadStatisticsDataWithBytes(parseObjectList[0]);
				
				// m_bSynced lets step 1 end, while m_bSyncPopup defers the choice to step 3.
				if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData == false)
				{
					// Popup을 띠운다.
					m_bSyncPopup = true;
					m_bSynced = true;
				}
				else
				{
					this.SaveFile();
				}
			}
			else
			{
				// No matching record: a new one is created, and the server assigns its id.
				this.CreateParseSaveData();
			}
		}
		else
		{
			this.CreateParseSaveData();
		}	
	}
	
	private void RequestErrorLoadData(List<BlParseError> errorList)
	{
		// Any lookup error disables sync for the rest of the session and ends the stage.
		m_bEnableSync	= false;
		m_bDataSync		= false;
		m_bSynced		= true;
	}
	
	private void ReadGameSaveDataWithBytes(BlParseObject parseObject)
	{
		// A record holding a gameSaveFile blob is decoded from bytes. Otherwise its fields written
		// by WriteToParse are read into a freshly initialized block.
		if (parseObject.parseObject["gameSaveFile"] != null)
		{
			byte[] saveByteArray = parseObject.GetBytes("gameSaveFile");
			BlMemoryStream memoryStream = new BlMemoryStream();
			
			memoryStream.Write(saveByteArray, 0, saveByteArray.Length);
			// Rewinds the stream so initialization reads from the first byte written.
			memoryStream.SeekToBegin();
			
			GameSaveDataBlock loadedData = new GameSaveDataBlock();
			
			loadedData.InitializeWithMemoryStream(memoryStream);
			
			m_loadedGameSaveData = loadedData;
		}
		else
		{
			m_loadedGameSaveData = new GameSaveDataBlock();
			m_loadedGameSaveData.DataInitialize(true);
			
			m_loadedGameSaveData.ReadFromParse(parseObject.parseObject);
		}
	}
	
	private void ReadStatisticsDataWithBytes(BlParseObject parseObject)
	{
		// Unlike the game save, statisticsFile is read with no presence check.
		byte[] saveByteArray = parseObject.GetBytes("statisticsFile");
		BlMemoryStream memoryStream = new BlMemoryStream();
		
		memoryStream.Write(saveByteArray, 0, saveByteArray.Length);
		memoryStream.SeekToBegin();
		
		StatisticsDataBlock loadedData = new StatisticsDataBlock();
		
		loadedData.FileLoad(memoryStream);
		
		m_loadedStatisticsSaveData = loadedData;
	}
	#endregion
	
	#region Update Find Save File Available Or Not
	private void RequestFindSaveData(List<BlParseObject> parseObjectList)
	{
		m_bDataSync = false;
		
		if (m_bEnableSync == false)
		{
			m_bSynced = true;
			return;
		}
		
		if (parseObjectList != null)
		{
			// Retry lookup: if no record exists under cloudUserID, one is created with that same
			// id; otherwise the found object is updated.
			if (parseObjectList.Count == 0)
			{
				this.CreateParseSaveData(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
			}
			else
			{
				this.AppendParseSaveData(parseObjectList[0].parseObject);
			}
		}
		else
		{
			this.CreateParseSaveData(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
		}	
	}
	
	private void RequestErrorFindSaveData(List<BlParseError> errorList)
	{
		m_bEnableSync	= false;
		m_bDataSync		= false;
		m_bSynced		= true;
	}
	#endregion
	
	#region Update Parse DataBase
	private void AppendParseSaveData(ParseObject parseObject = null)
	{
		// Skipped while another request is in flight.
		if (m_bDataSync == false)
		{
			m_bDataSync = true;
			
			if (parseObject == null)
			{
				// Without a fetched object, a reference to the record with id cloudUserID is built
				// so the save targets that record.
				parseObject = ParseObject.CreateWithoutData("SaveData", BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
			}
			
			parseObject["deviceID"] = BlDeviceInfo.GetDeviceID();
			BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.WriteToParse(parseObject);
			// The save now travels as fields, so the blob is cleared and later readers take the
			// field path.
			parseObject["gameSaveFile"] = null;
			parseObject["statisticsFile"] = BlSingleton<StatisticsDataManager>.Instance.GetMemoryStreamFileData().ToArray();
			
			// A fault flags a retry for Update, and success ends the stage. m_bDataSync is cleared
			// in both cases so the retry can start.
			parseObject.SaveAsync().ContinueWith( t =>
			{
				if (t.IsFaulted)  
				{
					m_isFindParseData = true;
				}
				else
				{
					m_bSuccessSynchro = true;
					m_bSynced = true;
				}
				
				m_bDataSync = false;
			});
		}
	}
	
	private IEnumerator AppendPartOfSaveFile()
	{
		if (m_bDataSync == false)
		{
			m_bDataSync = true;
			
			System.Threading.ParameterizedThreadStart threadFunction = new System.Threading.ParameterizedThreadStart(AppendPartOfSaveFile_Thread);
			System.Threading.Thread thread = new System.Threading.Thread(threadFunction);
			
			// deviceID and statistics are filled in on the main thread; only the save block's
			// WriteToParse runs on the worker.
			ParseObject parseObject = ParseObject.CreateWithoutData("SaveData", BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
			parseObject["deviceID"] = BlDeviceInfo.GetDeviceID();
			parseObject["statisticsFile"] = BlSingleton<StatisticsDataManager>.Instance.GetMemoryStreamFileData().ToArray();
			
			thread.Start(parseObject);
			
			// Yields once per frame until the worker has both signalled and exited, so the game
			// keeps running meanwhile.
			while (m_threadSynch == false || thread.IsAlive == true)
			{
				yield return null;
			}
			
			thread.Join();
			
			// m_bDataSync is released only when the save completes, so Synchronize calls made in
			// the meantime are skipped.
			parseObject.SaveAsync().ContinueWith( t =>
			{
				m_bDataSync = false;
				m_threadSynch = false;
			});
		}
		
		yield return null;
	}
	
	private void AppendPartOfSaveFile_Thread(object parseParam)
	{
		ParseObject parseObject = (ParseObject)parseParam;
		BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.WriteToParse(parseObject);
		
		m_threadSynch = true;
	}
	
	private void CreateParseSaveData()
	{
		CreateParseSaveData(null);
	}
	
	private void CreateParseSaveData(string objectId)
	{
		if (m_bDataSync == false)
		{
			m_bDataSync = true;
			
			// Cloud에 보관되는 세이브 파일이 있기 때문에 동기화 태그를 설정한다.
			BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData = true;
			
			ParseObject parseObject = null;
			// A given id (the retry case) creates a reference with that id; null creates an object
			// whose id the server assigns.
			if (objectId != null)
			{
				parseObject = ParseObject.CreateWithoutData("SaveData", objectId);
			}
			else
			{
				parseObject = ParseObject.Create("SaveData");
			}
			
			parseObject["deviceID"] = BlDeviceInfo.GetDeviceID();
			BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.WriteToParse(parseObject);
			parseObject["gameSaveFile"] = null;
			parseObject["statisticsFile"] = BlSingleton<StatisticsDataManager>.Instance.GetMemoryStreamFileData().ToArray();
			
			parseObject.SaveAsync().ContinueWith( t =>
			{
				if (t.IsFaulted == false && t.IsCanceled == false)
				{
					// On success the saved object's id becomes cloudUserID, linking the local save
					// to this record.
					BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID = parseObject.ObjectId;
					m_bSuccessCreate = true;
				}
				
				m_bDataSync = false;
				// The stage ends even when the save fails, so loading is not blocked.
				m_bSynced = true;
			});
		}
		
		// Runs even when no request started, so SaveBackupFile afterwards has nothing to copy.
		m_loadedParseObject = null;
	}
	#endregion
	
	#region Update Back Up File Save
	private void SaveBackupFile()
	{
		// Only a remote record loaded by RequestFindLoadData can be backed up.
		if (m_loadedParseObject == null)
		{
			return;
		}
		
		if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID.Length > 0)
		{
			// Copies the remote record into a separate SaveBackUpData object, keeping its id,
			// device and timestamps, before the local upload overwrites it.
			ParseObject parseObject = ParseObject.Create("SaveBackUpData");
			parseObject["userObjectID"] = m_loadedParseObject.ObjectId;
			parseObject["deviceID"] = m_loadedParseObject.Get<string>("deviceID");
			parseObject["userCreatedAt"] = m_loadedParseObject.CreatedAt;
			parseObject["userUpdatedAt"] = m_loadedParseObject.UpdatedAt;
			parseObject["gameSaveFile"] = null;
			parseObject["statisticsFile"] = m_loadedParseObject.Get<byte[]>("statisticsFile");
			
			// Blob-format remote data is written from the decoded block; field-format data is
			// copied field by field.
			if (m_loadedParseObject["gameSaveFile"] != null)
			{
				m_loadedGameSaveData.WriteToParse(parseObject);
			}
			else
			{
				BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.BackUpToAnotherParse(m_loadedParseObject, parseObject);
			}
			
			// The save is not awaited, and the loaded copies are released straight away.
			parseObject.SaveAsync();
			
			m_loadedGameSaveData 		= null;
			m_loadedStatisticsSaveData 	= null;
			m_loadedParseObject 		= null;
		}
	}
	#endregion
	
	#region Select Save File After Load
	private void CreateSelectSaveDataPopup()
	{
		// Only one chooser can exist at a time.
		if (m_popupSynchronize != null)
		{
			return;
		}
		
		GameObject popupObj = Instantiate(BlResourcesLoader.Instance.Load("UISynchronizePopup.prefab")) as GameObject;
		
		m_popupSynchronize = popupObj.GetComponent<UIPopupSynchronize>();
		m_popupSynchronize.Initialize(BlSingleton<GameSaveDataManager>.Instance.saveDataBlock, m_loadedGameSaveData, 
							  		  BlSingleton<StatisticsDataManager>.Instance.statisticDataBlock, m_loadedStatisticsSaveData, 
							  		  OnClientButtonClick, OnCloudButtonClick);
	}
	
	public void OnClientButtonClick()
	{
		// The backup must come first, because SaveFile's upload replaces the contents of the
		// remote record.
		this.SaveBackupFile();
		this.SaveFile();
	}
	
	public void OnCloudButtonClick()
	{
		StartCoroutine(this.ApplySaveDataWithLoadScene());
	}
	
	private IEnumerator ApplySaveDataWithLoadScene()
	{
		if (m_loadedGameSaveData == null || m_loadedStatisticsSaveData == null)
		{
			yield break;
		}
		
		UIInGameLoadingController.Show();
		
		// Field-format remote data is read straight into the local block. Blob-format data is
		// decoded locally, and the remote record is rewritten in field format before continuing.
		if (m_loadedParseObject["gameSaveFile"] == null)
		{
			BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.ReadFromParse(m_loadedParseObject);
		}
		else
		{
			BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.InitializeWithMemoryStream(m_loadedGameSaveData.ToMemoryStream());
			BlSingleton<GameSaveDataManager>.Instance.saveDataBlock.WriteToParse(m_loadedParseObject);
			
			m_loadedParseObject["gameSaveFile"] = null;
			
			bool saveSync = false;
			
			m_loadedParseObject.SaveAsync().ContinueWith( t =>
			{
				saveSync = true;
			});
			
			// Polled once per frame until the rewrite's continuation runs, whether or not the save
			// succeeded.
			while (saveSync == false)
			{
				yield return null;
			}
		}
		
		// Persists the adopted save, then the statistics, yielding between stages so the work is
		// spread over frames.
		BlSingleton<GameSaveDataManager>.Instance.FileSave();
		
		yield return null;
		
		BlSingleton<StatisticsDataManager>.Instance.FileLoad(m_loadedStatisticsSaveData);
		BlSingleton<StatisticsDataManager>.Instance.FileSave();
		
		yield return null;
		
		// Rebuilds derived data and item effects from the newly adopted save.
		BlSingleton<GNBDataManager>.Instance.ReLoadAllData();
		BlSingleton<ItemManager>.Instance.ActivateItemEffectFromSaveData();
		
		yield return null;
		
		// Marks the data as synchronized, so the next startup uploads instead of asking again.
		BlSingleton<GameSaveDataManager>.Instance.systemInfo.bSynchronizeData = true;
		
		m_loadedGameSaveData 		= null;
		m_loadedStatisticsSaveData	= null;
		m_loadedParseObject 		= null;
		
		m_bSynced = true;
		
		yield return null;
		
		UIInGameLoadingController.Hide();
	}
	#endregion
	
	#region Unity EventHandler (Parse Client)
	/// <summary>
	/// No handling here; lookups in this class report through the callbacks of the
	/// TZParseFileEventHandler objects.
	/// </summary>
	public void ParseEventHandlerInitialized()
	{
		
	}
	
	public void ParseEventHandlerErrorOccured(List<BlParseError> errorList)
	{
		
	}
	
	public void ParseEventHandlerFindingCompleted(List<BlParseObject> parseObjectList)
	{
			
	}
	#endregion
}
