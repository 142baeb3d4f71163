/*
 * Tracks the implant feature: whether it has opened, an opened flag and a level for each of 22
 * categories, a bio-chip count and a list of implant ids. GNB_Implant_Opened latches the feature
 * open once the tier reaches a threshold taken from SystemDataTable. Value and AttackMultiplier
 * look up GNBDataTableImplant records for opened categories at their stored level. Saving uses a
 * versioned binary layout, and ReadFromParse writes Parse fields into a stream and replays it
 * through ReadFrom.
 */
using System.Collections;
using Parse;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBImplant : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
	private const int latestVersion = 1;
	private int version;

	public bool openedInGNB;
	public ObscuredBool[] openList;
	public ObscuredInt[] levelList;

	public ObscuredInt bioChip;
	public List<int> openImplant;

	public GameSaveDataGNBImplant()
	{
	}

	// method
	public int GNB_Awaken_MinimumTierIdentifierToOpen()
	{
		return (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ContentsOpenAwaken).value;
	}

	public bool GNB_Implant_Opened(int currentTierIdentifier)
	{
		// Once true, the flag stays true even if the tier later drops below the threshold; only
		// Initialize or a load can clear it. Example: with a threshold of 5, tier 4 returns false,
		// and tier 5 sets the flag and returns true.
		if (false == openedInGNB && currentTierIdentifier >= GNB_Awaken_MinimumTierIdentifierToOpen())
		{
			openedInGNB = true;
		}
		return openedInGNB;
	}

	public int openCount
	{
		get
		{
			return openImplant.Count;
		}
	}

	// override
	public void Initialize()
	{
		version = latestVersion;
		openedInGNB = false;
		openList	= new ObscuredBool[22];
		levelList	= new ObscuredInt[22];
		for (int _i = 0; _i < 22; ++_i)
		{
			openList[_i]	= false;
			levelList[_i]	= 0;
		}

		bioChip = 0;

		openImplant = new List<int>();
	}

	public double Value(GNBDataTableImplant.Category category)
	{
		// A closed category contributes 0 without touching the data table.
		if (false == openList[(int)category])
			return 0.0f;

		GNBDataTableImplantRecord _record	= BlSingleton<GNBDataTableImplant>.Instance.Get(category, levelList[(int)category]);
		return _record.value;
	}

	public double AttackMultiplier()
	{
		// Multiplies (1 + attack) over every opened category, so the bonuses compound. Example:
		// two opened categories with attack 0.1 and 0.2 give 1.1 × 1.2 = 1.32; with none opened
		// the result is 1.
		double _attackMultiplier = 1.0f;
		// Walks all 22 slots by index, so openList and levelList need at least 22 entries or the
		// loop throws.
		for (int _i = 0; _i < 22; ++_i)
		{
			if (false == openList[_i])
				continue;

			GNBDataTableImplantRecord _record = BlSingleton<GNBDataTableImplant>.Instance.Get((GNBDataTableImplant.Category)_i, levelList[_i]);
			_attackMultiplier *= (1.0f + _record.attack);
		}

		return _attackMultiplier;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write(version);

		destination.Write(openedInGNB);
		destination.Write(openList);
		destination.Write(levelList);
		destination.Write((int)bioChip);
		// The id list is written as an int array, which version 1 reads back with ReadIntArray.
		destination.Write(openImplant.ToArray());
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		bool _result = true;

		Initialize();

		version = source.ReadInt();

		// version 고려는 handler를 상속받은 쪽에서 버전 변경점에 따른 데이터 보정 처리 부분에 대해 결정함.
		if (version > latestVersion)		// version은 외부에서 serialize하는 쪽에서 기재해서 보낸다.
		{
			// error
			_result = false;
		}

		// Read는 이 switch문이 필요하다는 생각.
		switch (version)
		{
		// Version 0 saves lack the bio-chip and the id list, so bioChip is set to 0 and
		// openImplant keeps the empty list from Initialize.
		case 0:
		{
			openedInGNB	= source.ReadBool();
			openList	= source.ReadObscuredBoolArray();
			levelList	= source.ReadObscuredIntArray();
			bioChip		= 0;
		}
		break;

		case 1:		// latest
		{
			openedInGNB	= source.ReadBool();
			openList	= source.ReadObscuredBoolArray();
			levelList	= source.ReadObscuredIntArray();
			bioChip		= source.ReadInt();

			if (openImplant == null)
			{
				openImplant	= new List<int>();
			}
			openImplant	= source.ReadIntArray().ToList();
		}
		break;
		}
		version = latestVersion;		// version 보정처리로 바꿔준다.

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
		GameSaveDataHelper.SetParseData<int>(parseObject, "implantVersion",		latestVersion);
		GameSaveDataHelper.SetParseData<bool>(parseObject, "isImplantOpened",	openedInGNB);

		GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "implantOpenInfo",		openList.ToBoolArray());
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "implantLevelInfo",		levelList.ToIntArray());

		GameSaveDataHelper.SetParseData<int>(parseObject, "biochip",					(int)bioChip);
		GameSaveDataHelper.SetParseDataArray<int>(parseObject, "gettingImplantList",	openImplant.ToArray());
	}

	public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memorystream = memoryStreamFromOtherClass;
		if (memoryStreamFromOtherClass == null)
		{
			memorystream = new BlMemoryStream();
		}

		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "implantVersion",		latestVersion));
		memorystream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "isImplantOpened",	openedInGNB));

		memorystream.Write(GameSaveDataHelper.GetParseData<IList<bool>>(parseObject, "implantOpenInfo",	openList.ToBoolArray()));
		memorystream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "implantLevelInfo",		levelList.ToIntArray()));

		memorystream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "biochip",						(int)bioChip));
		// Each missing key falls back to the current in-memory value. The order of these writes
		// must match WriteTo for ReadFrom to parse them.
		memorystream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "gettingImplantList",	openImplant));

		// 메모리 스트림을 초기화 하므로, 이를 호출하지 않을 경우 기본 값으로 초기화되어 버림. 별도 백업이 없을 경우 영구적인 데이타 유실로 이어짐.
		memorystream.SeekToBegin();
		ReadFrom(memorystream);
	}

	public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
	{
		GameSaveDataHelper.SetParseData<int>(source, destination, "implantVersion");
		GameSaveDataHelper.SetParseData<bool>(source, destination, "isImplantOpened");
		GameSaveDataHelper.SetParseData<IList<bool>>(source, destination, "implantOpenInfo");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "implantLevelInfo");
		GameSaveDataHelper.SetParseData<int>(source, destination, "biochip");
		GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "gettingImplantList");
	}
}
