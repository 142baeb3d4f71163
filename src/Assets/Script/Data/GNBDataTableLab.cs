/*
 * Loads five lab research sheets, one per Type, into one record list each, choosing the list by
 * currentParsingSheetIndex while parsing. The GoldResearch sheet reads the same file as
 * ZombieResearch but chains each record to the one before it, so every level stores a running
 * total. Lookups go by type and level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GNBDataTableLab : DataTableBase< GNBDataTableLab >
{
	private List< List< GNBDataTableLabRecord > > recordGroupList = new List< List< GNBDataTableLabRecord > >();
	private GNBDataTableLabRecord previousRecord = null;

	void Awake()
	{
		// Awake must run before parsing, because Add indexes these groups by the sheet being
		// parsed.
		for( int index = 0; index < SheetCount(); ++index )
		{
			recordGroupList.Add( new List< GNBDataTableLabRecord >() );
		}
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			// Only the GoldResearch sheet passes previousRecord, so its records accumulate while
			// the other sheets keep accumulatedValue at 0.
			if ( (int)Type.GoldResearch == currentParsingSheetIndex )
			{
				// 다른 구조의 파일에 대한 예외처리.
				var record = new GNBDataTableLabRecord(
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToFloat(),
				data.Read().ToFloat(),
				data.Read().ToFloat(),
				previousRecord );
				Add( record );
				// Kept so the next row's total builds on this one.
				previousRecord = record;
			}
			else
			{
				var record = new GNBDataTableLabRecord(
				data.Read().ToInt32(),
				data.Read().ToFloat(),
				data.Read().ToFloat(),
				data.Read().ToFloat(),
				data.Read().ToFloat() );
				Add( record );
			}
		}
		else
		{
			// A header row clears the chain, so a sheet's running total does not start from an
			// earlier sheet's last record.
			previousRecord = null;
		}
	}

	protected override string DataFileName()
	{
		// The fifth entry reuses the zombie research file; only the way it is parsed differs.
		string [] dataFileName =
			{
				"ScriptData/TapZombie_Lab/ZombieResearch.csv",			// 좀비 연구 (level, Tier Clear 보상).
				"ScriptData/TapZombie_Lab/MarksmanshipResearch.csv",	// 사격술 연구 (level, DPS).
				"ScriptData/TapZombie_Lab/GunResearch.csv",				// 총기개량 연구 (level, GPS).
				"ScriptData/TapZombie_Lab/EnzymeResearch.csv",			// 효소 연구 (level, Zombie Normal Kill Reward).
				"ScriptData/TapZombie_Lab/ZombieResearch.csv",			// 골드 연구 (이전 레벨까지의 총 골드획득량).
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return (int)Type.Max;
	}

	public enum Type : int
	{
		ZombieResearch = 0,
		MarksmanshipResearch,
		GunResearch,
		EnzymeResearch,
		GoldResearch,

		Max,
	}

	public void Add( GNBDataTableLabRecord record )
	{
		// The group comes from the sheet currently being parsed, not from the record itself.
		List< GNBDataTableLabRecord > categoryGroup = recordGroupList[ currentParsingSheetIndex ];
		categoryGroup.Add( record );
	}

	public GNBDataTableLabRecord Get( GNBDataTableLab.Type type, int level )
	{
		List< GNBDataTableLabRecord > categoryGroup = recordGroupList[ (int)type ];
		var wheredRecord = from record in categoryGroup
			where record.level == level
			select record;
		// First throws when the level is absent from that type.
		return Enumerable.First( wheredRecord );
	}

	public int GetMaxUpgradeLevel( GNBDataTableLab.Type type )
	{
		// Uses the final entry, which is the highest level only if levels rise down the file.
		return recordGroupList[ (int)type ].LastItem().level;
	}
}
