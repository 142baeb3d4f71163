/*
 * Loads stages from a CSV and answers progression and reward questions about them; each stage has
 * a zombie count range and three wave descriptions. Records are keyed by stage identifier in a
 * dictionary, and the largest identifier seen is tracked so progression can wrap around. Wave
 * progress is a tier and wave pair: waves run 1 to 10 in every tier, wave 5 maps to the middle
 * boss entry, wave 10 to the boss entry, and all others to the normal entry. Health and reward
 * totals are stored as a value and exponent pair and turned into doubles by ExpMarkDataTable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZombieDataTableStage : DataTableBase<ZombieDataTableStage>
{
	/* private */
	Dictionary< int, ZombieDataTableStageRecord > recordDictionary = new Dictionary< int, ZombieDataTableStageRecord >();
	/// <summary>
	/// Stays -1 until the first record is added, then holds the highest stage identifier seen.
	/// </summary>
	int maxStageIdentifier = -1;
	
	
	//////////////////////////////////////////////////////////////////
	// Virtuals
	//////////////////////////////////////////////////////////////////	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		
		if( 1 <= data.row )
		{
			// Each row starts with stage identifier, minimum zombie count and maximum zombie
			// count.
			ZombieDataTableStageRecord record = new ZombieDataTableStageRecord( 
				data.Read().ToInt32(), 
				data.Read().ToInt32(), 
				data.Read().ToInt32() 
				);

			//---- Wave Info
			for (int i = 0; i < (int)(ZombieDataTableStageRecordWaveInfo.WaveType.Max); ++i)
			{
				// Three five-column groups follow, read in enum order Normal, Boss, MiddleBoss.
				// Each group holds a zombie identifier string, health value, health exponent,
				// reward value and reward exponent. Adding a WaveType before Max changes how many
				// columns every row must have.
				ZombieDataTableStageRecordWaveInfo waveInfo = new ZombieDataTableStageRecordWaveInfo(
					(ZombieDataTableStageRecordWaveInfo.WaveType)i,
					data.Read().ToString(),
					data.Read().ToFloat(),
					data.Read().ToInt32(),
					data.Read().ToFloat(),
					data.Read().ToInt32()
					);

				record.AddWaveInfo(waveInfo);
			}

			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		return "ScriptData/TapZombie_NewZombie/ZombieWaves.csv";
	}

	
	// ---------------------------------
	// public int Count()
	// ---------------------------------
	public int Count()
	{
		return recordDictionary.Count;	
	}
	
	// ------------------------------------
	// public ZombieDataTableStageRecord Get( int stageIdentifier )
	// ------------------------------------
	public ZombieDataTableStageRecord Get( int stageIdentifier )
	{
		// Dictionary indexing throws KeyNotFoundException for an unknown stage instead of
		// returning null.
		return recordDictionary[stageIdentifier];
	}

	// ---------------------------
	// public ZombieDataTableStageRecord GetRandom()
	// ---------------------------
	public ZombieDataTableStageRecord GetRandom()
	{
		// Assumes stage identifiers run from 1 through Count; with 5 stages it asks for 1 to 5.
		return Get( 1 + UnityEngine.Random.Range( 0, Count() ) );
	}
	
	// -------------------------------
	// void Add( ZombieDataTableStageRecord record )
	// -------------------------------
	void Add( ZombieDataTableStageRecord record )
	{
		// Dictionary.Add throws ArgumentException on a repeated stage identifier, which happens
		// before the maximum is updated.
		recordDictionary.Add( record.stageIdentifier, record );
		
		if( maxStageIdentifier < record.stageIdentifier )
			maxStageIdentifier = record.stageIdentifier;
	}
	
	// ---------------------------------
	// public int MaxStageIdentifier()
	// ---------------------------------
	public int MaxStageIdentifier()
	{
		return maxStageIdentifier;
	}
	
	// ------------------------------------
	// public int WaveCount( int stageIdentifier )
	// ------------------------------------
	public int WaveCount( int stageIdentifier )
	{
		// Every stage has ten waves; stageIdentifier is not consulted.
		return 10;
	}
	
	// ------------------------------------
	// public int MaxWaveIdentifier( int stageIdentifier )
	// ------------------------------------
	public int MaxWaveIdentifier( int stageIdentifier )
	{
		return 10;
	}
	
	// -----------------------------------------
	// public ZombieDataTableWaveTierInfo GetTierInfo( int currentTierIdentifier  )
	// -----------------------------------------
	public ZombieDataTableWaveTierInfo GetTierInfo( int currentTierIdentifier  )
	{
		ZombieDataTableWaveTierInfo tierInfo = new ZombieDataTableWaveTierInfo();
		tierInfo.maxWaveIdentifier 			 = WaveCount(currentTierIdentifier);
		tierInfo.tierIdentifier 			 = currentTierIdentifier;
		// Wave 0 marks a tier that has not started yet; GetNextWave then moves it to wave 1.
		tierInfo.currentWaveIdentifier		 = 0;
		
		return tierInfo;
	}
	
	// -----------------------------------------
	// public ZombieDataTableWaveTierInfo GetNextWave( int currentTierIdentifier, int currentWaveIdentifier )
	// -----------------------------------------
	public ZombieDataTableWaveTierInfo GetNextWave( int currentTierIdentifier, int currentWaveIdentifier )
	{
		// Examples: tier 2 wave 4 becomes tier 2 wave 5. Tier 2 wave 10 becomes tier 3 wave 1, and
		// if 2 is MaxStageIdentifier it wraps to tier 1 wave 1.
		if( currentWaveIdentifier == MaxWaveIdentifier(currentTierIdentifier) )
		{
			++currentTierIdentifier;
			currentWaveIdentifier = 1;
			if( MaxStageIdentifier() < currentTierIdentifier )
			{
				currentTierIdentifier = 1;
			}
		}
		else
		{
			++currentWaveIdentifier;
		}

		var tierInfo = new ZombieDataTableWaveTierInfo {
			maxWaveIdentifier 	 = MaxWaveIdentifier(currentTierIdentifier),
			tierIdentifier 		 = currentTierIdentifier,
			currentWaveIdentifier  = currentWaveIdentifier
		};

		return tierInfo;

	}

	// ------------------------------------------------
	// public double TotalEnzymeReward( int stageIdentifier, int waveIdentifier )
	// ------------------------------------------------
	public double TotalEnzymeReward( int stageIdentifier, int waveIdentifier )
	{
		// Throws for an unknown stage. The wave number only chooses Normal, MiddleBoss or Boss
		// through GetWaveType.
		return Get( stageIdentifier ).WaveInfo( ZombieDataTableStageRecordWaveInfo.GetWaveType( waveIdentifier ) ).TotalRewardEnzyme();
	}
}

public class ZombieDataTableStageRecord
{
	/* constructor */
	public ZombieDataTableStageRecord( int _stageIdentifier, int _minimumZombieCount, int _maximumZombieCount )
	{
		waveInfoList = new List<ZombieDataTableStageRecordWaveInfo>();

		stageIdentifier		 = _stageIdentifier;
		minimumZombieCount	 = _minimumZombieCount;
		maximumZombieCount   = _maximumZombieCount;
	}

	/* public - Field declaration */
	public int stageIdentifier	{ get; private set; }
	public int minimumZombieCount{ get; private set; }
	public int maximumZombieCount{ get; private set; }
	public List< ZombieDataTableStageRecordWaveInfo > waveInfoList { get; private set; }


	// ----------------------------------------
	// public void AddWaveInfo( ZombieDataTableStageRecordWaveInfo waveInfo )
	// ----------------------------------------
	public void AddWaveInfo( ZombieDataTableStageRecordWaveInfo waveInfo )
	{
		// A record holds at most three wave entries, one per WaveType before Max. Any further
		// entry is logged and dropped.
		if (3 <= waveInfoList.Count) {
			Debug.LogError("ZombieDataTableStageRecord.AddWaveInfo( ZombieDataTableStageRecordWaveInfo waveInfo ), overflow! ");
			return;
		}

		waveInfoList.Add(waveInfo);
	}

	// ----------------------------------------
	// public ZombieDataTableStageRecordWaveInfo WaveInfo( ZombieDataTableStageRecordWaveInfo.WaveType waveType )
	// ----------------------------------------
	public ZombieDataTableStageRecordWaveInfo WaveInfo( ZombieDataTableStageRecordWaveInfo.WaveType waveType )
	{
		// Returns the first entry of that type, or null if none was added.
		for (int i = 0, max = waveInfoList.Count; i < max; ++i)
		{
			if (waveInfoList[i].waveType == waveType)
				return waveInfoList[i];
		}

		return null;
	}

	public List<int> AllZombieGraphicIdentifiers() {
							     
		List<int> allZombieGraphicIdentifiers = new List<int>();
		for (int i = 0, max = waveInfoList.Count; i < max; ++i)
		{
			// Merges each wave's zombie identifiers into one fresh list through
			// AddIfDoesNotContain.
			allZombieGraphicIdentifiers.AddIfDoesNotContain(waveInfoList[i].zombieIdentifierList);
		}

		return allZombieGraphicIdentifiers;
	}

	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}

	public double MinimumZombieReward(ZombieDataTableStageRecordWaveInfo.WaveType waveType )
	{
		// Divides the Normal wave's total reward by the average zombie count; for example, reward
		// 120 with counts 4 and 8 gives 120 / 6 = 20. The 2f keeps the halving in floating point,
		// so odd sums are not truncated.
		return this.WaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType.Normal).TotalRewardEnzyme()/((minimumZombieCount + maximumZombieCount)/2f);
	}

	public double TotalEnzymeReward(int waveIdentifier )
	{
		return WaveInfo( ZombieDataTableStageRecordWaveInfo.GetWaveType( waveIdentifier ) ).TotalRewardEnzyme();
	}


}

public class ZombieDataTableStageRecordWaveInfo
{
	public enum WaveType
	{
		Normal,
		Boss,
		MiddleBoss,
		Max
	};
	
	/* private */
	private float waveHealthValue;
	private int waveHealthExponent;

	private float waveRewardEnzymeValue;
	private int waveRewardEnzymeExponent;
	
	
	/* constructor */
	public ZombieDataTableStageRecordWaveInfo(ZombieDataTableStageRecordWaveInfo.WaveType _waveType, string zombieIdentifierString, float _waveHealthValue, int _waveHealthExponent, float _waveRewardEnzymeValue, int _waveRewardEnzymeExponent  )
	{
		waveType			= _waveType;
		waveHealthValue     = _waveHealthValue;
		waveHealthExponent  = _waveHealthExponent;
		waveRewardEnzymeValue = _waveRewardEnzymeValue;
		waveRewardEnzymeExponent = _waveRewardEnzymeExponent;

		zombieIdentifierList = new List<int>();
		// Both straight and curly double quotes are passed to Remove so that a quoted identifier
		// cell can be split on commas and each piece converted; for example, "3,7,12" yields 3, 7
		// and 12.
		char[] trimChars = new char[] { '”', '"' }; 
		zombieIdentifierString = zombieIdentifierString.Remove(trimChars);

		string[] strs ;
		strs = zombieIdentifierString.Split(',' );
		for( int i = 0, max = strs.Length;i < max;++i ) {
			strs[i].ToInt32();
			zombieIdentifierList.Add( strs[i].ToInt32() );
		}
	}

	/* public - Field declaration */
	public ZombieDataTableStageRecordWaveInfo.WaveType waveType	{ get; private set; }
	
	public List<int> zombieIdentifierList	{ get; private set; }
	
	public double TotalHealth()
	{
		// The stored value and exponent pair is turned into a double by ExpMarkDataTable's
		// GetValue.
		return BlSingleton<ExpMarkDataTable>.Instance.GetValue(waveHealthValue, waveHealthExponent);
	}

	// ------------------------------------------------
	// public double TotalRewardEnzyme()
	// ------------------------------------------------
	public double TotalRewardEnzyme()
	{
		return BlSingleton<ExpMarkDataTable>.Instance.GetValue(waveRewardEnzymeValue, waveRewardEnzymeExponent);
	}
	
	public static WaveType GetWaveType( int waveIdentifier )
	{
		// Only waves 5 and 10 are special. Every other number, including 0 or values past 10,
		// counts as Normal.
		switch (waveIdentifier) {
		case 5:
			return WaveType.MiddleBoss;
		case 10:
			return WaveType.Boss;
		default:
			return WaveType.Normal;
			
		}
	}
	
	public void Log()
	{
	}
}

/// <summary>
/// A plain mutable holder for a tier, its last wave number and the current wave, built fresh by
/// GetTierInfo and GetNextWave.
/// </summary>
public class ZombieDataTableWaveTierInfo
{
	public int tierIdentifier;
	public int maxWaveIdentifier;
	public int currentWaveIdentifier;
}
