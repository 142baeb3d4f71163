/*
 * Loads zombie graphic rows from a CSV into a list and serves them by position or by identifier.
 * The CSV parser calls DataParserEventHandler once per row, and every row after row 0 is read as
 * seven columns in a fixed order, checked for a repeated identifier, then appended. Lookups by
 * identifier are linear scans that return the first match or null. RandomSpeed draws a per-zombie
 * movement speed from the record's min-max range.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieDataTableGraphic : DataTableBase<ZombieDataTableGraphic>
{
	/* private */
	List< ZombieDataTableGraphicRecord > recordList = new List< ZombieDataTableGraphicRecord >();

	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		// Row 0 is skipped; each row from 1 on becomes one record.
		if( 1 <= data.row )
		{
			// Columns are consumed left to right by successive Read calls, so this order must
			// match the CSV: identifier, prefab name, gender as an integer, icon name, minimum
			// speed, maximum speed, knock-back coefficient.
			ZombieDataTableGraphicRecord record = new ZombieDataTableGraphicRecord( 
				data.Read().ToInt32(), 
				data.Read(),
				data.Read().ToInt32(), 
				data.Read(),
				data.Read().ToFloat(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat()
				);
			
			// The check runs before Add, so Get can only find an earlier row with the same
			// identifier. A duplicate is logged but still added, and Get keeps returning the first
			// one.
			DebugDuplicatedIdentifier( record.identifier );
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_NewZombie/ZombieGraphic.csv";
	}
	
	
	// -------------------------------------------
	// public int Count()
	// -------------------------------------------
	public int Count()
	{
		return recordList.Count;
	}

	// -------------------------------------------
	// public ZombieDataTableGraphicRecord this[int recordIndex]
	// -------------------------------------------
	public ZombieDataTableGraphicRecord this[int recordIndex]
	{
		get { return recordList[recordIndex]; }
		// Setting inserts the value at that index and shifts later records up by one, so Count
		// grows by one.
		set { recordList.Insert( recordIndex, value ); }
	}

	// -------------------------------------------
	// public ZombieDataTableGraphicRecord Get( int identifier )
	// -------------------------------------------
	public ZombieDataTableGraphicRecord Get( int identifier )
	{
		for( int i = 0, max = recordList.Count;i < max;++i )
			if( recordList[i].identifier == identifier )
				return recordList[i];
		
		return null;
	}

	// -------------------------------------------
	// public void Add( ZombieDataTableGraphicRecord record )
	// -------------------------------------------
	public void Add( ZombieDataTableGraphicRecord record )
	{
		recordList.Add( record );
	}

	// ------------------------------------------
	// void DebugDuplicatedIdentifier( int identifier )
	// ------------------------------------------
	void DebugDuplicatedIdentifier( int identifier )
	{
		if( Get( identifier ) != null )
  			Debug.LogError( "Obbenor Error!!! , " + DataFileName() + " : duplicated zombie graphic identifier ( " + identifier + " )" );
	}
}

public class ZombieDataTableGraphicRecord
{
	public enum Gender
	{
		Female, Male
	} 

	/* constructor */
	public ZombieDataTableGraphicRecord( int _identifier, string _prefabName, int _gender, string _iconName, float _moveSpeedMin, float _moveSpeedMax, float _knockBackCoefficient )
	{
		identifier          = _identifier;
		prefabName	        = _prefabName;
		// The cast is not range checked: 0 is Female, 1 is Male, and any other number is kept as
		// an unnamed Gender value.
		gender	            = (Gender)_gender;
		iconName	    	= _iconName;
		moveSpeedMin 		= _moveSpeedMin;
		moveSpeedMax		= _moveSpeedMax;
		knockBackCoefficient = _knockBackCoefficient;
	}

	/* public - Field declaration */
	public int		identifier          { get; private set; }
 	public string	prefabName          { get; private set; }
	public Gender	gender          	{ get; private set; }
	public string	iconName    		{ get; private set; }
	public float	moveSpeedMin    	{ get; private set; }
	public float	moveSpeedMax		{ get; private set; }
	public float	knockBackCoefficient { get; private set; }

	// ------------------------------
	// public float RandomSpeed()
	// ------------------------------
	public float RandomSpeed()
	{
		// Unity's float Random.Range includes both bounds, so min 1.5 and max 2.5 give any speed
		// in that span. Equal bounds give a fixed speed.
		return Random.Range( moveSpeedMin, moveSpeedMax );
	}
	
	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
