/*
 * Keeps system values keyed by an enum type. The base class parses the CSV named by DataFileName
 * and passes each record to DataParserEventHandler. Reload downloads a CSV from a URL and runs the
 * same handler over it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SystemDataTable : DataTableBase<SystemDataTable>
{
	/* private */
	Dictionary< SystemDataTableRecord.Type, SystemDataTableRecord > recordDictionary = new Dictionary< SystemDataTableRecord.Type, SystemDataTableRecord >();

	#region Virtuals
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		// Row 0 is the header. In each later row, column one is an enum name (an unknown name
		// makes Enum.Parse throw) and column two is a double. A repeated type keeps the later row.
		if( 1 <= data.row )
		{
			// string type, double value
			SystemDataTableRecord record = new SystemDataTableRecord(
				(SystemDataTableRecord.Type)Enum.Parse( typeof(SystemDataTableRecord.Type), data.Read().ToString() ),
				data.Read().ToDouble()
				);

			recordDictionary[ record.type ] = record;
		}
	}

	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_System/System.csv";
	}
	#endregion

	// -------------------------------------------
	// public SystemDataTableRecord Get( SystemDataTableRecord.Type type )
	// -------------------------------------------
	public SystemDataTableRecord Get( SystemDataTableRecord.Type type )
	{
		// Throws KeyNotFoundException for a type that has no row.
		return recordDictionary[ type ];
	}

	public void Reload(string csvUrl)
	{
		StartCoroutine( ReloadCoroutine(csvUrl) );
	}

	IEnumerator ReloadCoroutine(string csvUrl)
	{
		// Initialized stays false until the download and parse finish, and it is set back to true
		// even when the download fails.
		Initialized = false;

		WWW csvWWW = new WWW(csvUrl);
		yield return csvWWW;

		if( csvWWW.error == null ) {
			// The records are cleared only after a successful download, so a failed download keeps
			// the previous values.
			recordDictionary.Clear();

			BlCSVParser parser = BlCSVParser.Create();
			parser.Delegator += new BlCSVParser.EventHandler( this.DataParserEventHandler );
			yield return StartCoroutine( parser.ParseCSVTextAssetCoroutine( string.Empty, csvWWW.text, 0 ) );
		}

		Initialized = true;
	}
}
