/*
 * Loads guide text from a per-language CSV into a list and looks it up by name. Each parsed row
 * after row 0 becomes a record, with the first column as its name and the second as its text.
 * Reload empties the list and clears Initialized before re-running the base Init, so a second load
 * does not stack onto the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GuideDataTable : DataTableBase<GuideDataTable>
{
	/* private */
	List<GuideDataTableRecord> recordList = new List<GuideDataTableRecord>();
	///////////////////////////////////////////////////////////////////
	// Engine Callbacks
	///////////////////////////////////////////////////////////////////
	void Awake()
	{
	}
	
	//////////////////////////////////////////////////////////////////
	// Public Functions
	//////////////////////////////////////////////////////////////////
	public IEnumerator Reload()
	{
		// Clearing is needed because parsing only appends. Without it, the previous language's
		// rows would stay ahead of the new ones, and Get would keep returning the old text.
		recordList.Clear();
		Initialized = false;
		yield return StartCoroutine( base.Init() );	
	}
	
	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		string name = null;
		string test = null;
			
		if( 0 < data.row )
		{
			name = data.Read().ToString();
			test = data.Read().ToString();
			GuideDataTableRecord record = new GuideDataTableRecord( name, test );
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		string path = string.Empty;

		path = "ScriptData/TapZombie_Guide/Guide";
		// The file path comes from the saved language setting, so each language reads its own
		// Guide file.
		path = path.Append( BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language );
		path = path.Append( ".csv" );

		return path;
	}
	
	protected override int SheetCount()
	{
		return 1;
	}
	
	// -------------------------------------------
	// void Add( GuideDataTableRecord record )
	// -------------------------------------------
	void Add( GuideDataTableRecord record )
	{
		recordList.Add( record );
	}

	// ----------------------------------
	// public string Get( string name )
	// ----------------------------------
	public string Get( string name )
	{
		// This is a linear scan. If several rows share a name, First returns the one parsed
		// earliest, and a name with no row makes First throw InvalidOperationException.
		var guideRecord = from record in recordList
		                      where record.name == name
		                 select record;
		                 
		return guideRecord.First().text;
	}
}

public class GuideDataTableRecord
{
	/* constructor */
	public GuideDataTableRecord( string _name, string _text ) {
		name	= _name;
		text	= _text;
	}

	/* public - Field declaration */
	public string name	{ get; private set; }
	public string text	{ get; private set; }

	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
