/*
 * Loads the cooldown reset table, where each row pairs an upper bound on the summed hero skill
 * cooldowns with a crystal cost, and picks the bracket for a given sum.
 */
using UnityEngine;
using System.Collections.Generic;

public class GNBDataTableItemSkillCoolTimePack : DataTableBase< GNBDataTableItemSkillCoolTimePack > 
{
	private List< GNBDataTableItemSkillCoolTimePackRecord > recordList = new List< GNBDataTableItemSkillCoolTimePackRecord >();

	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			var record = new GNBDataTableItemSkillCoolTimePackRecord( data.Read().ToInt32(), data.Read().ToInt32() );
			Add( record );
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_Item/CoolDownReset.csv"
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 1;
	}

	private void Add( GNBDataTableItemSkillCoolTimePackRecord record )
	{
		recordList.Add( record );
	}

	public GNBDataTableItemSkillCoolTimePackRecord GetWithSumOfHeroesSkillCoolTime( int sumOfHeroesSkillCoolTime )
	{
		int index = 0;
		int count = recordList.Count;
		while( index < count )
		{
			// Returns the first row whose bound is at least the sum, so bounds must rise down the
			// file; for example, bounds 60 and 120 with a sum of 90 give the 120 row.
			if ( sumOfHeroesSkillCoolTime <= recordList[ index ].maxSumOfAllHeroesSkillCoolTime )
			{
				return recordList[ index ];
			}
			++index;
		}
		// A sum above every bound, or an empty table, yields null, so callers must check for it.
		return null;
	}
}
