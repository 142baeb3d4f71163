/*
 * Loads the implant CSV into one record list per Category and looks records up by category and
 * level. Each data row starts with a level, followed by a value, attack and required-chips triple
 * for every category in enum order. A category whose attack is negative gets no record for that
 * level. Awake must create the groups before any row arrives, because Add indexes them by
 * category.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GNBDataTableImplant : DataTableBase< GNBDataTableImplant > 
{
	private List< List< GNBDataTableImplantRecord > > recordGroupList = new List< List< GNBDataTableImplantRecord > >();

	/// <summary>
	/// Creates one empty group per Category; without this, Add would index past the end of
	/// recordGroupList.
	/// </summary>
	void Awake()
	{
		for( int index = 0; index < (int)Category.Max; ++index )
		{
			recordGroupList.Add( new List< GNBDataTableImplantRecord >() );
		}
	}

	protected override void DataParserEventHandler( BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data )
	{
		// Row 0 is the header; only rows from 1 on carry data.
		if ( 1 <= data.row )
		{
			int level = data.Read().ToInt32();

			// With 22 categories, each row is read as 1 + 22 × 3 = 67 columns, so the CSV column
			// order must follow the enum.
			for( int index = 0; index < (int)Category.Max; ++index )
			{
				GNBDataTableImplantRecord record = new GNBDataTableImplantRecord( level, data.Read().ToDouble(), data.Read().ToDouble(), data.Read().ToDouble() );
				if ( record.attack < 0		// attack값이 -로 들어오면 유효하지 않은 레벨임.
				)
				{
					// The skipped triple has already been read, so the next category stays aligned
					// and only this level is missing from this group.
					continue;
				}
				Add( index, record );
			}
		}
	}

	protected override string DataFileName()
	{
		string [] dataFileName =
			{
				"ScriptData/TapZombie_Implant/Implant.csv"
			};

		return dataFileName[ currentParsingSheetIndex ];
	}

	protected override int SheetCount()
	{
		return 1;
	}

	public enum Category
	{
		EnzymeAcquireAmount_GetByZombieNormal = 0,
		EnzymeAcquireAmount_GetByZombieBoss,
		NPC_AppearanceProbability,
		ZombieHealth_Boss,
		TenTimesReward_Probability,
		Critical_Probability,
		EnzymeAcquireAmount_OffLine,
		Critical_Damage,
		CoolTime_Jason,
		CoolTime_Amy,
		CoolTime_Kurt,
		CoolTime_Ed,
		CoolTime_Larry,
		SkillDuration_Amy,
		SkillDuration_Kurt,
		SkillDuration_Ed,
		Cost_HeroUnlock,
		Cost_Production,
		Cost_Lab,
		ImplantAcquireAmount,
		ZombieBossDuration,

		Wave_DecreaseNormalWaveInTier,

		Max,
	}

	private List< GNBDataTableImplantRecord > Group( int category )
	{
		return recordGroupList[ category ];
	}

	private void Add( int category, GNBDataTableImplantRecord record )
	{
		var targetGroup = Group( category );
		targetGroup.Add( record );
	}

	public GNBDataTableImplantRecord Get( Category category, int level )
	{
		var targetGroup = Group( (int)category );
		var wheredRecord = from record in targetGroup
			where record.level == level
			select record;
		// First throws InvalidOperationException when the level is absent, for example a level
		// skipped for a negative attack.
		return Enumerable.First( wheredRecord );
	}

	public int GetMaxUpgradeLevel( Category category )
	{
		var categoryGroup = Group( (int)category );
		// Uses the group's final entry, which is the highest level only when the CSV lists levels
		// in rising order.
		return categoryGroup.LastItem().level;
	}
}
