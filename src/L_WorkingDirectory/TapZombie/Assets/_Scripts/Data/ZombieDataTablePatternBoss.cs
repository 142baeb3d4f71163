/*
 * Loads boss wave patterns from a CSV into a list and picks one at random. Each row after row 0
 * supplies eight columns, which build an immutable record holding minion type, count and scale,
 * boss and minion HP ratios and a spawn interval range. Random selection draws an identifier and
 * then looks it up, so it relies on pattern identifiers running from 1 through Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieDataTablePatternBoss : DataTableBase<ZombieDataTablePatternBoss>
{
	/* private */
	List< ZombieDataTablePatternBossRecord > recordList = new List< ZombieDataTablePatternBossRecord >();

	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		if( 1 <= data.row )
		{
			// Rows from 1 on are read in this column order: pattern identifier, minion type as an
			// integer, minion count, minion scale, boss HP ratio, minion HP ratio, then minimum
			// and maximum spawn interval.
			ZombieDataTablePatternBossRecord record = new ZombieDataTablePatternBossRecord( 
				data.Read().ToInt32(), 
				data.Read().ToInt32(),
				data.Read().ToInt32(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat(), 
				data.Read().ToFloat()
				);
			
			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_NewZombie/BossPattern.csv";
	}
	
	
	// -------------------------------------------
	// public int Count()
	// -------------------------------------------
	public int Count()
	{
		return recordList.Count;
	}

	// -------------------------------------------
	// public ZombieDataTablePatternBossRecord Get( int patternIdentifier )
	// -------------------------------------------
	public ZombieDataTablePatternBossRecord Get( int patternIdentifier )
	{
		// A linear scan that returns the first record with this pattern identifier.
		for( int i = 0, max = recordList.Count;i < max;++i )
			if( recordList[i].patternIdentifier == patternIdentifier )
				return recordList[i];
		
		// Reached when no record carries the identifier.
		return null;
	}
	
	// ---------------------------------
	// public ZombieDataTablePatternBossRecord GetRandomRecord()
	// ---------------------------------
	public ZombieDataTablePatternBossRecord GetRandomRecord()
	{
		return Get( GetRandomIdentifier() );
	}
	
	// ------------------------------
	// public int GetRandomIdentifier()
	// ------------------------------
	public int GetRandomIdentifier()
	{
		// Unity's integer Random.Range excludes its upper bound, so with 4 records this yields 1
		// to 4. With no records, Random.Range(0, 0) gives 0, the result is 1, and Get returns
		// null.
		return ( 1 + Random.Range( 0, Count() ) );
	}
	
	// ------------------------------
	// void Add( ZombieDataTablePatternBossRecord record )
	// ------------------------------
	void Add( ZombieDataTablePatternBossRecord record )
	{
		recordList.Add( record );
	}
}

public class ZombieDataTablePatternBossRecord
{
	public enum MinionType
	{
		None, Big, Small
	}

	/* constructor */
	public ZombieDataTablePatternBossRecord( int _identifier, int _minionType, int _minionCount, float _minionScale, float _bossHpRatio, float _minionHpRatio, float _generationIntervalMin, float _generationIntervalMax )
	{
		patternIdentifier = _identifier;
		// Unchecked cast: 0 is None, 1 is Big, 2 is Small.
		minionType		  = (MinionType)_minionType;
		minionCount       = _minionCount;
		minionScale		  = _minionScale;
		bossHpRatio		  = _bossHpRatio;
		minionHpRatio     = _minionHpRatio;
		generationTimeIntervalMin = _generationIntervalMin;
		generationTimeIntervalMax = _generationIntervalMax;
	}

	/* public - Field declaration */
	public int			patternIdentifier	{ get; private set; }
	public MinionType	minionType    	{ get; private set; }
	public int			minionCount    	{ get; private set; }
	public float		minionScale		{ get; private set; }
	public float		bossHpRatio		{ get; private set; }
	public float		minionHpRatio	{ get; private set; }
	public float		generationTimeIntervalMin  	{ get; private set; }
	public float		generationTimeIntervalMax	{ get; private set; }

	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
