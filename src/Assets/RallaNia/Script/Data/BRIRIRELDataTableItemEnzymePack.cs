using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BRIRIRELDataTableItemEnzymePack : DataTableBase< BRIRIRELDataTableItemEnzymePack > 
{
	private List< BRIRIRELDataTableItemEnzymePackRecord > recordList = new List< BRIRIRELDataTableItemEnzymePackRecord >();

	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			var record = new BRIRIRELDataTableItemEnzymePackRecord( data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToInt32() );
			Add( record );
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_Item/EnzymePack.csv"
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 1;
	}

	private void Add( BRIRIRELDataTableItemEnzymePackRecord record )
	{
		recordList.Add( record );
	}

	public BRIRIRELDataTableItemEnzymePackRecord Get( int tier )
	{
		var wheredRecord = from record in recordList
			where record.tier == tier
			select record;
		return Enumerable.First( wheredRecord );
	}
}
