using UnityEngine;
using System.Collections.Generic;

public class BRIRIRELDataTableItemSkillCoolTimePack : DataTableBase< BRIRIRELDataTableItemSkillCoolTimePack > 
{
	private List< BRIRIRELDataTableItemSkillCoolTimePackRecord > recordList = new List< BRIRIRELDataTableItemSkillCoolTimePackRecord >();

	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			var record = new BRIRIRELDataTableItemSkillCoolTimePackRecord( data.Read().ToInt32(), data.Read().ToInt32() );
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

	private void Add( BRIRIRELDataTableItemSkillCoolTimePackRecord record )
	{
		recordList.Add( record );
	}

	public BRIRIRELDataTableItemSkillCoolTimePackRecord GetWithSumOfHeroesSkillCoolTime( int sumOfHeroesSkillCoolTime )
	{
		int index = 0;
		int count = recordList.Count;
		while( index < count )
		{
			if ( sumOfHeroesSkillCoolTime <= recordList[ index ].maxSumOfAllHeroesSkillCoolTime )
			{
				return recordList[ index ];
			}
			++index;
		}
		return null;
	}
}
