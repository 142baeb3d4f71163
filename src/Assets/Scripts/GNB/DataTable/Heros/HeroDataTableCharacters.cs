/*
 * Holds per-level stats for five heroes, with one CSV sheet and one record list for each hero.
 * Awake must create the lists before parsing starts, because Add files each row under
 * currentParsingSheetIndex. Lookups turn the hero identifier, which starts at 1, into a list index
 * by subtracting 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroDataTableCharacters : DataTableBase<HeroDataTableCharacters>
{
	public List<List<HeroDataTableCharactersRecord>> recordList;

	void Awake()
	{
		recordList = new List<List<HeroDataTableCharactersRecord>>();

		// Makes one empty list for each sheet.
		for (int index = 0; index < SheetCount(); index++) {
			recordList.Add(new List<HeroDataTableCharactersRecord>());
		}
	}

	protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
	{
		if (data.row >= 1) {
			// Row 0 is skipped; five columns are read in the record constructor's order.
			HeroDataTableCharactersRecord record = new HeroDataTableCharactersRecord(data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToInt32(), data.Read().ToInt32(), data.Read().ToInt32());

			Add(record);
		}
	}

    protected override string DataFileName()
    {


        string[] TableName = {
            "ScriptData/TapZombie_Heroes/SurJason.csv",
            "ScriptData/TapZombie_Heroes/SurAmy.csv",
            "ScriptData/TapZombie_Heroes/SurKurt.csv",
            "ScriptData/TapZombie_Heroes/SurEd.csv",
            "ScriptData/TapZombie_Heroes/SurLarry.csv"
        };

        // The order of the file names sets the sheet index, and with it the hero identifier minus
        // 1.
        return TableName[currentParsingSheetIndex];
    }

    protected override int SheetCount()
    {
        return 5;
    }

	public int Count(int heroIndex)
	{
		return recordList[heroIndex].Count;
	}

	public void Add(HeroDataTableCharactersRecord record)
	{
		recordList[currentParsingSheetIndex].Add(record);
	}

	public HeroDataTableCharactersRecord Get(HeroScriptData.Identifier heroIdentifier, int heroLevel)
	{
		return Get((int)heroIdentifier, heroLevel);
	}

	public HeroDataTableCharactersRecord Get(int heroIdentifier, int heroLevel)
	{
		// Scans the hero's list for the first record whose level matches exactly.
		var query = 
				from record in recordList[heroIdentifier - 1]
					where record.level == heroLevel
						select record;

		// First throws InvalidOperationException when no record has that level.
		return query.First();
	}

	public int GetMaxUpgradeLevel(HeroScriptData.Identifier heroIdentifier)
	{
		// Takes the level of the last row, so the sheet has to list levels in ascending order.
		return recordList[(int)heroIdentifier - 1].LastItem().level;
	}
}
