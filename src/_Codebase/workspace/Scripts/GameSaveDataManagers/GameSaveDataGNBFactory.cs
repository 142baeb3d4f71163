using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Parse keys differ from the field names: "mineLevel" holds goldLevel and "old_FactoryLevel" holds
/// ammoLevel.
/// </summary>
public class GameSaveDataGNBFactory : BlMemoryStreamHandler, GameSaveDataManagerInterface {
	// Save Data Version.
	const int latestVersion = 2;	// GNB Gold Display changed.
	int version;					// Non-save-data-field. This will only be used when data-loading.

	// Save Data
	ObscuredBool gnb_factory_opened;
	public ObscuredInt gnb_factory_goldLevel;
	public ObscuredDouble gnb_factory_goldMined;
	public ObscuredInt gnb_factory_ammoLevel;

	public bool Is_GNB_Factory_Open {
		get {
			return gnb_factory_opened;
		}
	}

	public int GNB_Factory_MinimumTierIdentifierToOpen() {
		return (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ContentsOpenMine).value;
	}

	// Call 'GNB_Factory_Opened' deliberately to open factory.
	public bool GNB_Factory_Opened(int currentTierIdentifier) {
		// Opens once, when the tier reaches the ContentsOpenMine threshold. The analytics mine
		// level is set only on that transition.
		if(gnb_factory_opened == false && currentTierIdentifier >= GNB_Factory_MinimumTierIdentifierToOpen()) {
			gnb_factory_opened = true;
			BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetMineLevel(1);	// At this moment, we did not introduce upgrade gold with level, so, we don't have to manage level of mine.
		}
		return gnb_factory_opened;
	}

	#region GameSaveDataHandler Interface
	// Initialize
	public void Initialize() {
		version = latestVersion;
		gnb_factory_opened = false;
		gnb_factory_ammoLevel = 0;
		// Gold level starts at 1 and ammo level at 0.
		gnb_factory_goldLevel = 1;
		gnb_factory_goldMined = 0;
	}

	// Read & Write: Local File
	public void WriteTo(BlMemoryStream destination) {
		destination.Write(version);
		destination.Write(gnb_factory_opened);
		destination.Write(gnb_factory_goldLevel);
		destination.Write(gnb_factory_goldMined);
		destination.Write(gnb_factory_ammoLevel);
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

		// try read data
		switch(version) {
		// Versions 1 and 2 share one layout. The only difference is that version 1 raises a stored
		// gold level of 0 to 1.
		case 1: {
			// result condition
			gnb_factory_opened = source.ReadBool();
				
			// player upgrade
			gnb_factory_goldLevel = source.ReadInt();
			gnb_factory_goldMined = source.ReadDouble();
			gnb_factory_ammoLevel = source.ReadInt();

			// force begin UI level to 1.
			if((int)gnb_factory_goldLevel == 0) {
				gnb_factory_goldLevel = 1;
			}
			break;
		}
        // Same fields in the same order as version 1, but a stored value is kept as is.
        case 2: {
            // result condition
            gnb_factory_opened = source.ReadBool();

            // player upgrade
            gnb_factory_goldLevel = source.ReadInt();
            gnb_factory_goldMined = source.ReadDouble();
            gnb_factory_ammoLevel = source.ReadInt();

            break;
        }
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
		GameSaveDataHelper.SetParseData<int>(parseObject, "uiMineVersion", latestVersion);
		GameSaveDataHelper.SetParseData<bool>(parseObject, "mineOpened", gnb_factory_opened);

		GameSaveDataHelper.SetParseData<int>(parseObject, "mineLevel", gnb_factory_goldLevel);
		GameSaveDataHelper.SetParseData<double>(parseObject, "old_MinedGold", gnb_factory_goldMined);
		GameSaveDataHelper.SetParseData<int>(parseObject, "old_FactoryLevel", gnb_factory_ammoLevel);
	}
	
	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null) {
		// initialize BlMemoryStream
		BlMemoryStream memoryStream = memoryStreamFromOtherClass;
		if (memoryStream == null) {
			memoryStream = new BlMemoryStream();
		}

		// Input Parse Value
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "uiMineVersion", latestVersion));
		// Missing keys fall back to the current values, read before ReadFrom calls Initialize. The
		// write order must match WriteTo.
		memoryStream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "mineOpened", gnb_factory_opened));

		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "mineLevel", gnb_factory_goldLevel));
		memoryStream.Write(GameSaveDataHelper.GetParseData<double>(parseObject, "old_MinedGold", gnb_factory_goldMined));
		memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "old_FactoryLevel", gnb_factory_ammoLevel));
		
		// ReadFrom
		memoryStream.SeekToBegin();
		ReadFrom(memoryStream);
	}
	
	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination) {
		GameSaveDataHelper.SetParseData<int>(source, destination, "uiMineVersion");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "mineOpened");
		GameSaveDataHelper.SetParseData<int>(source, destination, "mineLevel");
		GameSaveDataHelper.SetParseData<double>(source, destination, "old_MinedGold");
		GameSaveDataHelper.SetParseData<int>(source, destination, "old_FactoryLevel");
	}
	#endregion
}
