using System;

/// <summary>
/// Holds only a version and a placeholder bool. The Parse methods are empty, so this record lives
/// only in the local file.
/// </summary>
public class GameSaveDataCheat : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	// Save Data Version.
	const int latestVersion = 1;
	int version;					// Non-save-data-field. This will only be used when data-loading.
	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		version = latestVersion;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination) {
		destination.Write(version);
		// A fixed placeholder keeps the version-1 layout. Its value is never used.
		destination.Write(false);
	}

	public bool ReadFrom(BlMemoryStream source) {
		// Must version is different then '0'
		bool isHandled = true;

		Initialize();

		version = source.ReadInt();
		if(version > latestVersion) {
			isHandled = false;	// To wip-out current data and use freshly create.
		}

		switch (version) {
		case 1:
			// Read and discarded only to step past the placeholder.
			source.ReadBool();
			break;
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
	}
	
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null) {
	}
	
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination) {
	}
	#endregion
}
