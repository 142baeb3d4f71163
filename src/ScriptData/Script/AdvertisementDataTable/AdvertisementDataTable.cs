/*
 * Loads per-network ad priorities from a CSV and can reload them from a URL at runtime. Records
 * sit in a list indexed by the Type enum, so row order in the CSV decides which network each
 * priority belongs to. Reload downloads the text with WWW, runs the same row handler over it, and
 * toggles Initialized around the work.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AdvertisementDataTable : DataTableBase<AdvertisementDataTable>
{
	/* private */
	List< AdvertisementDataTableRecord > recordList = new List< AdvertisementDataTableRecord >();
	
	#region Virtuals	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		if( 1 <= data.row )
		{
			AdvertisementDataTableRecord record = new AdvertisementDataTableRecord( 
				data.Read().ToInt32(), 
				data.Read().ToInt32() 
				);
			
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_System/AdControl.csv";
	}
	#endregion
	
	// -------------------------------------------
	// public int Count()
	// -------------------------------------------
	public int Count()
	{
		return recordList.Count;
	}
	
	// -------------------------------------------
	// public AdvertisementDataTableRecord Get( AdvertisementDataTableRecord.Type type )
	// -------------------------------------------
	public AdvertisementDataTableRecord Get( AdvertisementDataTableRecord.Type type )
	{
		// Looks up by list position, not by the record's type field. Throws
		// ArgumentOutOfRangeException if fewer rows were loaded.
		return recordList[ (int)type ];
	}

	// -------------------------------------------
	// void Add( AdvertisementDataTableRecord record )
	// -------------------------------------------
	void Add( AdvertisementDataTableRecord record )
	{
		recordList.Add( record );
	}
	
	public void Reload(string csvUrl)
	{
		StartCoroutine( ReloadCoroutine(csvUrl) );
	}

	IEnumerator ReloadCoroutine(string csvUrl)
	{
		// Initialized stays false while the download and parse run. It becomes true again even
		// when the download fails.
		Initialized = false;
		
		WWW csvWWW = new WWW(csvUrl);
		yield return csvWWW;

		// On a download error the previous records are kept; they are cleared only once new text
		// has arrived.
		if( csvWWW.error == null ) {
			recordList.Clear();

			BlCSVParser parser = BlCSVParser.Create();
			parser.Delegator += new BlCSVParser.EventHandler( this.DataParserEventHandler );
			yield return StartCoroutine( parser.ParseCSVTextAssetCoroutine( string.Empty, csvWWW.text, 0 ) );
		}

		Initialized = true;
	}

}

public class AdvertisementDataTableRecord
{
	/* public */
	public enum Type
	{
		TapJoy = 0,
		UnityAds,
		Vungle,
		Adcolony,
		Max
	};

	/* constructor */
	public AdvertisementDataTableRecord( int _type, int _priority ) {
		// The CSV type is 1-based and the enum is 0-based: CSV 1 becomes 0 (TapJoy), and CSV 2
		// becomes 1 (UnityAds).
		type     = _type - 1;
		priority = _priority;
	}
	
	/* public - Field declaration */
	public int type  { get; private set; }
	public int priority  { get; private set; }
	
	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
