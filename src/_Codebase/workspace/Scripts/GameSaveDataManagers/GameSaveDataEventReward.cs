using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Remembers event codes already taken. deepLinkData is written by neither WriteTo nor
/// WriteToParse, so it lasts only for the session.
/// </summary>
public class GameSaveDataEventReward : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	// Save Data Version.
	const int latestVersion = 1;
	int version;				// Non-save-data-field. This will only be used when data-loading.

	
	// Json or something else use this. Serialization Problem.
	List<string> m_acquiredCodeList = new List<string>();

	// push notification open event
	public Queue<string> deepLinkData = new Queue<string>();
	
	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		version = latestVersion;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination) {
		// version
		destination.Write(version);
		destination.Write(m_acquiredCodeList);
	}

	public bool ReadFrom(BlMemoryStream source) {
		// Must version is different then '0'
		bool isHandled = true;
		
		// Initialize does not clear m_acquiredCodeList. An unmatched version therefore keeps
		// whatever codes were already in memory.
		Initialize();
		
		version = source.ReadInt();
		
		// increase this value when new version released (try latest available version for backward compatibility)
		if(version > latestVersion) {
			isHandled = false;
		}
		
		// load
		switch(version) {
		case 1: ReadFromVer1(source); break;
		}
			
		// set latest version
		version = latestVersion;
		
		return isHandled;
	}

	void ReadFromVer1(BlMemoryStream source) {
		m_acquiredCodeList = source.ReadStringList();
	}

	/// <summary>
	/// Duplicates are skipped, so each code is stored at most once.
	/// </summary>
	public void Add(string code) {
		if(m_acquiredCodeList.Contains(code) == false) {
			m_acquiredCodeList.Add(code);
		}
	}

	public bool CheckEventCode(string code) {
		return m_acquiredCodeList.Contains(code);
	}

	public void OnSuspend() {}

	public void OnResume() {}
	#endregion
	
	#region Parse Data Handler
	// Read & Write: Parse
	public void WriteToParse(Parse.ParseObject parseObject) {
		// Version
		GameSaveDataHelper.SetParseData<int>(parseObject, "eventRewardVersion", latestVersion);
		GameSaveDataHelper.SetParseDataArray<string>(parseObject, "takeEventCode", m_acquiredCodeList.ToArray());
	}
	
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null) {
		// initialize BlMemoryStream
		BlMemoryStream memoryStream = memoryStreamFromOtherClass;
		if (memoryStream == null) {
			memoryStream = new BlMemoryStream();
		}
		
		// Input Parse Value
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "eventRewardVersion", latestVersion));
		// The current list is the fallback for a missing key. ReadStringList then replaces the
		// field with the list read back.
		memoryStream.Write(new List<string>(GameSaveDataHelper.GetParseData<IList<string>>(parseObject, "takeEventCode", m_acquiredCodeList)));

		// ReadFrom
		memoryStream.SeekToBegin();
		ReadFrom(memoryStream);
	}
	
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination) {
		GameSaveDataHelper.SetParseData<int>(source, destination, "eventRewardVersion");
		GameSaveDataHelper.SetParseData<IList<string>>(source, destination, "takeEventCode");
	}
	#endregion
}
