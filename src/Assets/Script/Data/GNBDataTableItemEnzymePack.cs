/*
 * Loads the enzyme pack CSV into a flat list, one record per data row with tier, value and
 * exponent, and looks records up by tier.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GNBDataTableItemEnzymePack : DataTableBase< GNBDataTableItemEnzymePack > 
{
	private List< GNBDataTableItemEnzymePackRecord > recordList = new List< GNBDataTableItemEnzymePackRecord >();

	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		// Row 0 is the header and is skipped.
		if ( 1 <= data.row )
		{
			var record = new GNBDataTableItemEnzymePackRecord( data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToInt32() );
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

	private void Add( GNBDataTableItemEnzymePackRecord record )
	{
		recordList.Add( record );
	}

	public GNBDataTableItemEnzymePackRecord Get( int tier )
	{
		var wheredRecord = from record in recordList
			where record.tier == tier
			select record;
		// First throws when no row has the tier; when tiers repeat, the earliest row wins.
		return Enumerable.First( wheredRecord );
	}
}
