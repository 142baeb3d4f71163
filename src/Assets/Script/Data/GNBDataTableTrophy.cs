/*
 * Loads one trophy CSV and turns each data row into one record per trophy category, keeping a
 * separate list for each category. A row starts with a level, followed by three columns (value,
 * exponent, reward factor) for each category in enum order. Awake must create the per-category
 * lists before parsing, because Add indexes into them. Get returns the record with a given level,
 * and GetMaxUpgradeLevel returns the level of the last row added for a category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GNBDataTableTrophy : DataTableBase< GNBDataTableTrophy > 
{
	private List< List< GNBDataTableTrophyRecord > > recordGroupList = new List< List< GNBDataTableTrophyRecord > >();

	void Awake()
	{
		for( int index = 0; index < (int)Category.Max; ++index )
		{
			recordGroupList.Add( new List< GNBDataTableTrophyRecord >() );
		}
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		// Row 0 is skipped, so only rows from index 1 onward become records.
		if ( 1 <= data.row )
		{
			int level = data.Read().ToInt32();

			for( int index = 0; index < (int)Category.Max; ++index )
			{
				// Arguments are evaluated left to right, so each category takes the next three
				// columns in order. With 15 categories, a row must hold 1 + 45 columns.
				GNBDataTableTrophyRecord record = new GNBDataTableTrophyRecord( level, data.Read().ToDouble(), data.Read().ToInt32(), data.Read().ToInt32() );
				Add( index, record );
			}
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_Trophy/Trophy.csv"
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 1;
	}

	public enum Category
	{
		KilledZombieCount = 0,
		ScreenTouchCount,
		AccumulatedGoldAmount,
		AccumulatedEnzymeAmount,
		AwakenCount,
		MaxWave,
		HeroLevelUpCount,
		SkillLevelUpCount,
		AccumulatedBioChipsAmount,
		NPCTouchCount,
		AccumulatedImplantAmount,
		MaxDPS,
		SkillActivationCount,
		KilledBossZombieCount,
		CriticalAttackCount,

		/// <summary>
		/// Max is the category count and sizes recordGroupList in Awake, so any new category has to
		/// go before it.
		/// </summary>
		Max,
	}

	private List< GNBDataTableTrophyRecord > Group( int category )
	{
		return recordGroupList[ category ];
	}
	private void Add( int category, GNBDataTableTrophyRecord record )
	{
		var targetGroup = Group( category );
		targetGroup.Add( record );
	}

	public GNBDataTableTrophyRecord Get( Category category, int level )
	{
		var targetGroup = Group( (int)category );
		var wheredRecord = from record in targetGroup
			where record.level == level
			select record;
		// Enumerable.First throws InvalidOperationException when no record in the category has
		// this level.
		return Enumerable.First( wheredRecord );
	}

	public int GetMaxUpgradeLevel( Category category )
	{
		// This is the level of the last row appended, so it equals the highest level only if the
		// CSV lists levels in ascending order.
		return recordGroupList[ (int)category ].LastItem().level;
	}
}
