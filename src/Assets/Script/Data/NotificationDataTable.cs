/*
 * Reads the local-notification CSV into a flat list with one record per data row. Get searches
 * that list by identifier.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NotificationDataTable : DataTableBase< NotificationDataTable > 
{
	private List< NotificationDataTableRecord > recordList = new List< NotificationDataTableRecord >();

	void Awake()
	{
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		if ( 1 <= data.row )
		{
			// Columns are read left to right in this order: identifier, event type, check time and
			// the matching string name.
			var record = new NotificationDataTableRecord( data.Read().ToInt32(), data.Read().ToInt32(), data.Read().ToDouble(), data.Read().ToString() );
			Add( record );
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_LocalNoti/LocalNoti.csv"
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 1;
	}

	private void Add( NotificationDataTableRecord record )
	{
		recordList.Add( record );
	}

	public NotificationDataTableRecord Get( int identifier )
	{
		var wheredRecord = from record in recordList
			where record.identifier == identifier
			select record;
		// If two rows share an identifier, the earlier one wins. If none match, First throws
		// InvalidOperationException.
		return Enumerable.First( wheredRecord );
	}
}
