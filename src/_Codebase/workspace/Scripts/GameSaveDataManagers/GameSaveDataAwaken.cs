using System;

/// <summary>
/// Tracks whether the intro scene has been watched.
/// </summary>
public class GameSaveDataAwaken : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	// Save Data Version.
	const int latestVersion = 1;
	int version;				// Non-save-data-field. This will only be used when data-loading.

	// Save Data
	public bool introSceneWatch;

	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		version = latestVersion;
		introSceneWatch = false;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination) {
		// version
		destination.Write(version);
		destination.Write(introSceneWatch);
	}

	public bool ReadFrom(BlMemoryStream source) {
		// Must version is different then '0'
		bool isHandled = true;
		
		Initialize();

		version = source.ReadInt();

		// increase this value when new version released (try latest available version for backward compatibility)
		if(version > latestVersion) {
			isHandled = false;
		}

		// A newer or unknown version matches no case and leaves introSceneWatch false.
		switch(version) {
		case 1: introSceneWatch = source.ReadBool(); break;
		}
			
		// set latest version
		version = latestVersion;
		
		return isHandled;
	}

	public void OnSuspend() {}

	public void OnResume() {}
	#endregion
	
	#region Parse Data Handler
	// Read & Write: Parse
	public void WriteToParse(Parse.ParseObject parseObject) {
		GameSaveDataHelper.SetParseData<int>(parseObject, "awakenVersion", latestVersion);
		GameSaveDataHelper.SetParseData<bool>(parseObject, "watchedIntro", introSceneWatch);
	}
	
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null) {
		// initialize BlMemoryStream
		BlMemoryStream memoryStream = memoryStreamFromOtherClass;
		if (memoryStream == null) {
			memoryStream = new BlMemoryStream();
		}
		// Input Parse Value
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "awakenVersion", latestVersion));
		// A missing key falls back to the current value, which is read before ReadFrom calls
		// Initialize.
		memoryStream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "watchedIntro", introSceneWatch));
		
		// ReadFrom
		memoryStream.SeekToBegin();
		// The stream holds version then flag, the same order WriteTo uses.
		ReadFrom(memoryStream);
	}
	
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination) {
		GameSaveDataHelper.SetParseData<int>(source, destination, "awakenVersion");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "watchedIntro");
	}
	#endregion
}
