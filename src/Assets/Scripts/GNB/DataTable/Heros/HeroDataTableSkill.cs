/*
 * Holds per-level skill data for five heroes, with one CSV sheet and one record group for each
 * hero. Awake must add the groups before parsing, because Add files each row under
 * currentParsingSheetIndex. Lookups subtract 1 from the hero identifier to get the group index.
 */
using System.Linq;
using System.Collections.Generic;

public class HeroDataTableSkill : DataTableBase<HeroDataTableSkill>
{
	List<List<HeroDataTableSkillRecord>> recordGroupList = new List<List<HeroDataTableSkillRecord>>();

	void Awake()
	{
		// Adds one empty group for each sheet.
		for (int index = 0; index < SheetCount(); index++) {
			recordGroupList.Add(new List<HeroDataTableSkillRecord>());
		}
	}

	protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		if (data.row >= 1) {
			// Row 0 is skipped; five columns are read in the record constructor's order.
			HeroDataTableSkillRecord record = new HeroDataTableSkillRecord(data.Read().ToInt32(), data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToInt32());

			Add(record);
		}
	}

    protected override string DataFileName()
    {


        string[] TableName = {
            "ScriptData/TapZombie_Heroes/SkJason.csv",
            "ScriptData/TapZombie_Heroes/SkAmy.csv",
            "ScriptData/TapZombie_Heroes/SkKurt.csv",
            "ScriptData/TapZombie_Heroes/SkEd.csv",
            "ScriptData/TapZombie_Heroes/SkLarry.csv"
        };

        // The order of the file names sets the group index, and with it the hero identifier minus
        // 1.
        return TableName[currentParsingSheetIndex];
    }

    protected override int SheetCount()
    {
        return 5;
    }

	public void Add(HeroDataTableSkillRecord record)
	{
		recordGroupList[currentParsingSheetIndex].Add(record);
	}

	public HeroDataTableSkillRecord Get(HeroScriptData.Identifier heroIdentifier, int level)
	{
		var query = 
				from record in recordGroupList[(int)heroIdentifier - 1]
					where record.level == level
						select record;

		// First throws InvalidOperationException when no row has that level.
		return query.First();
	}

	public int GetMaxUpgradeLevel(HeroScriptData.Identifier heroIdentifier)
	{
		// Takes the last row's level, which requires the levels in the sheet to be in ascending
		// order.
		return recordGroupList[(int)heroIdentifier - 1].LastItem().level;
	}
}
