/*
 * Holds NPC reward entries loaded from a CSV and picks one by weighted random draw among the
 * entries the player may receive. An entry is available once any awakening has been recorded, or
 * otherwise once the saved current tier reaches its minimum stage. GetRandom weighs every
 * available entry, while GetRandomWithOnlyAvailableAd weighs only the entries whose present index
 * is 6, 7 or 8. Reload replaces the list from a downloaded CSV using the same row handler.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DroneDataTable : DataTableBase<DroneDataTable>
{
	/* private */
	List< DroneDataTableRecord > recordList = new List< DroneDataTableRecord >();
	
	///////////////////////////////////////////////////////////////////
	// Engine Callbacks
	///////////////////////////////////////////////////////////////////
	void Awake()
	{
	}
	
	#region Virtuals	
	protected override void DataParserEventHandler(BlCSVParser sender,  BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		// Rows from 1 on are read as identifier, probability weight and minimum stage, in that
		// order.
		if( 1 <= data.row )
		{
			//int identifier, float probability, int minimumStage
			DroneDataTableRecord record = new DroneDataTableRecord( 
				data.Read().ToInt32(), 
				data.Read().ToFloat(),
				data.Read().ToInt32()
				);

			Add( record );
		}
	}
	
	protected override string DataFileName()
	{
		string[] fileNames = new string[]{
			"ScriptData/TapZombie_NpcReward/NpcReward.csv"
		};
		
		// The sheet index comes from the base class. Since SheetCount returns 1, only index 0 is
		// valid.
		return fileNames[currentParsingSheetIndex];
	}
	
	protected override int SheetCount()
	{
		return 1;
	}
	#endregion
	
	public void Add( DroneDataTableRecord record )
	{
		recordList.Add( record );
	}

	// -----------------------------------------------
	// public DroneDataTableRecord Get( int identifier )
	// -----------------------------------------------
	public DroneDataTableRecord Get( int identifier )
	{
		var resultRecord = from record in recordList
		                      where record.identifier == identifier
		                 select record;
		                 
		// First throws InvalidOperationException when no record has this identifier, so callers
		// must pass an existing one.
		return resultRecord.First();
	}

	// -----------------------------------------------
	// public DroneDataTableRecord GetByPresent( int present )
	// -----------------------------------------------
	public DroneDataTableRecord GetByPresent( int present )
	{
		var resultRecord = from record in recordList
		                      where record.present == present
		                 select record;
		                 
		// Works like Get but is keyed by present, which is identifier minus one. A missing present
		// throws.
		return resultRecord.First();
	}

	// ----------------------------------------------
	// public DroneDataTableRecord GetWithCondition( int present )
	// ----------------------------------------------
	public DroneDataTableRecord GetWithCondition( int present )
	{
		DroneDataTableRecord result = null;

		var record = GetByPresent( present );
		bool available = false;

		// Any awakening makes the entry available regardless of stage. Otherwise the current tier
		// must be at least minimumStage, and null is returned when it is not.
		if( 1 <= BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount ) {
			available = true;
		}
		else {
			if( (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= record.minimumStage ) {
				available = true;
			}
		}

		if( available ) {
			result = record;
		}

		return result;
	}


	// ----------------------------------------------
	// public DroneDataTableRecord GetRandom()
	// ----------------------------------------------
	public DroneDataTableRecord GetRandom()
	{
		DroneDataTableRecord result = null;
		List<DroneDataTableRecord> availableList = new List<DroneDataTableRecord>();

		float totalProbability = 0f;
		float randomProbability;
		int listStart = 0, listEnd = recordList.Count; 
		for( int i=listStart; i<listEnd ; ++i ) {
			// Applies the same availability rule as GetWithCondition to every record, summing the
			// weights of those kept.
			if( 1 <= BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount ) {
				availableList.Add( recordList[i] );
				totalProbability += recordList[i].probability;
			}
			else {
					if( (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= recordList[i].minimumStage ) {
					availableList.Add( recordList[i] );
					totalProbability += recordList[i].probability;
				}
			}
		}

		randomProbability = Random.Range( 0f, totalProbability );
		
		listStart = 0;
		listEnd = availableList.Count;
		for( int i=listStart; i<listEnd ; ++i ) {
			// Subtracting weights walks the cumulative ranges. With weights 1 and 3 (total 4), a
			// roll of 2.5 leaves 1.5 after the first and -1.5 after the second, so the second is
			// picked.
			randomProbability -= availableList[i].probability;
			if (randomProbability <= 0f) {
				result = availableList[i];
				break;
			}
		}
		if( result == null ) {
			// Covers a roll that float rounding leaves just above zero after the last weight.
			result = availableList.LastItem();
		}

		return result;
	}

	/// <summary>
	/// 발생한 광고만 줄 수 있는 보상 중에 랜덤으로 준다.
	/// </summary>
	/// <returns>The random with only available ad.</returns>
	public DroneDataTableRecord GetRandomWithOnlyAvailableAd()
	{
		DroneDataTableRecord result = null;
		List<DroneDataTableRecord> availableList = new List<DroneDataTableRecord>();

		float totalProbability = 0f;
		float randomProbability;

		// Presents 6, 7 and 8 correspond to identifiers 7, 8 and 9. Each is added only when
		// GetWithCondition allows it, and GetByPresent throws if one of them is missing from the
		// table.
		AddAvailableRewardList( ref availableList, ref totalProbability, 6 );
		AddAvailableRewardList( ref availableList, ref totalProbability, 7 );
		AddAvailableRewardList( ref availableList, ref totalProbability, 8 );

		randomProbability = Random.Range( 0f, totalProbability );
		
		int listStart = 0, listEnd = availableList.Count;
		for( int i=listStart; i<listEnd ; ++i ) {
			randomProbability -= availableList[i].probability;
			if (randomProbability <= 0f) {
				result = availableList[i];
				break;
			}
		}


		// With no available entries the total is 0, the loop does not run, and null is returned;
		// unlike GetRandom, there is no last-item fallback.
		return result;
	}

	void AddAvailableRewardList( ref List<DroneDataTableRecord> list, ref float totalProbability, int identifier )
	{
		DroneDataTableRecord record = GetWithCondition ( identifier );
		if( record != null ) {
			list.Add( record );
			totalProbability = totalProbability + record.probability;
		}
	}

	public void Reload(string csvUrl)
	{
		StartCoroutine( ReloadCoroutine(csvUrl) );
	}

	IEnumerator ReloadCoroutine(string csvUrl)
	{
		// Initialized stays false during the download. Old records survive a failed request, and
		// Initialized turns true in either case.
		Initialized = false;
		
		WWW csvWWW = new WWW(csvUrl);
		yield return csvWWW;

		if( csvWWW.error == null ) {
			recordList.Clear();

			BlCSVParser parser = BlCSVParser.Create();
			parser.Delegator += new BlCSVParser.EventHandler( this.DataParserEventHandler );
			yield return StartCoroutine( parser.ParseCSVTextAssetCoroutine( string.Empty, csvWWW.text, 0 ) );
		}

		Initialized = true;
	}
}

public class DroneDataTableRecord
{
	/* constructor */
	public DroneDataTableRecord( int _identifier, float _probability, float _minimumStage ) {
		identifier		= _identifier;
		probability		= _probability;
		minimumStage	= _minimumStage;

		// present is the zero-based form of identifier: identifier 7 gives present 6.
		present = identifier - 1;
	}
	
	/* public - Field declaration */
	public int identifier  { get; private set; }
  	public float probability  { get; private set; }
  	public float minimumStage  { get; private set; }

	public int present { get; private set; }
	
	// -----------------------------
	// public void Log()
	// -----------------------------
	public void Log()
	{
	}
}
