/*
 * Loads normal wave patterns from a CSV and picks one at random; each pattern is only an
 * identifier and a spawn interval range. The parser feeds each row after row 0 to
 * DataParserEventHandler, which reads three columns and appends a record. GetRandomRecord draws an
 * identifier from 1 to Count and finds it by linear scan, so if the identifiers are not exactly 1
 * through Count it can return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieDataTablePatternNormal : DataTableBase<ZombieDataTablePatternNormal>
{
	/* private */
	List< ZombieDataTablePatternNormalRecord > recordList = new List< ZombieDataTablePatternNormalRecord >();

	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		if( 1 <= data.row )
		{
			// Read order: identifier, then minimum and maximum generation interval as floats.
			ZombieDataTablePatternNormalRecord record = new ZombieDataTablePatternNormalRecord( 
				data.Read().ToInt32(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat()
				);
			
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_NewZombie/NormalPattern.csv";
	}
	
	
	// -------------------------------------------
	// public int Count()
	// -------------------------------------------
	public int Count()
	{
		return recordList.Count;
	}

	// -------------------------------------------
	// public ZombieDataTablePatternNormalRecord Get( int patternIdentifier )
	// -------------------------------------------
	public ZombieDataTablePatternNormalRecord Get( int patternIdentifier )
	{
		for( int i = 0, max = recordList.Count;i < max;++i )
			if( recordList[i].patternIdentifier == patternIdentifier )
				return recordList[i];
		
		// Reached when no record carries the identifier.
		return null;
	}
	
	// ---------------------------------
	// public ZombieDataTablePatternNormalRecord GetRandomRecord()
	// ---------------------------------
	public ZombieDataTablePatternNormalRecord GetRandomRecord()
	{
		return Get( GetRandomIdentifier() );
	}
	
	// ------------------------------
	// public int GetRandomIdentifier()
	// ------------------------------
	public int GetRandomIdentifier()
	{
		// Integer Random.Range excludes its maximum, so with 3 records the result is 1, 2 or 3.
		return ( 1 + Random.Range( 0, Count() ) );
	}
	
	// ------------------------------
	// void Add( ZombieDataTablePatternNormalRecord record )
	// ------------------------------
	void Add( ZombieDataTablePatternNormalRecord record )
	{
		recordList.Add( record );
	}
}

public class ZombieDataTablePatternNormalRecord
{
	/* constructor */
	public ZombieDataTablePatternNormalRecord( int _identifier, float _generationIntervalMin, float _generationIntervalMax )
	{
		patternIdentifier = _identifier;
		generationTimeIntervalMin = _generationIntervalMin;
		generationTimeIntervalMax = _generationIntervalMax;
	}

	/* public - Field declaration */
	public int		patternIdentifier	{ get; private set; }
	public float	generationTimeIntervalMin  	{ get; private set; }
	public float	generationTimeIntervalMax	{ get; private set; }

	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
