/*
 * Loads one row of combat definitions per hero from one CSV file into a list. The list can then be
 * read by position or by hero identifier.
 */
using System.Collections.Generic;

public class HeroDataTableDefinition : DataTableBase<HeroDataTableDefinition>
{
    List<HeroDataTableDefinitionRecord> recordList = new List<HeroDataTableDefinitionRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        if (data.row >= 1) {
			// Row 0 is skipped. Eighteen columns are read in order, all floats apart from the 1st
			// and 5th, and they must line up with the record constructor's parameters.
			HeroDataTableDefinitionRecord record = new HeroDataTableDefinitionRecord(data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(),
							                                                         data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(),
							                                                         data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(),
							                                                         data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat(),
							                                                         data.Read().ToFloat(), data.Read().ToFloat());

            Add(record);

        }
    }

    protected override string DataFileName()
    {
		return "ScriptData/TapZombie_Heroes/HeroDefine.csv";
    }

    public int Count()
    {
        return recordList.Count;
    }

    public HeroDataTableDefinitionRecord this[int recordIndex]
    {
        get
        {
            return recordList[recordIndex];
        }
        set
        {
            // Setting inserts at this index rather than replacing, so each later record moves up
            // one position.
            recordList.Insert(recordIndex, value);
        }
    }

    public HeroDataTableDefinitionRecord Get(HeroScriptData.Identifier identifier)
    {
        return Get((int)identifier);
    }

    public HeroDataTableDefinitionRecord Get(int identifier)
    {

        int recordCount = recordList.Count;

        for (int index = 0; index < recordCount; index++)
        {

            // This is a linear scan, so if identifiers repeat, the first matching row wins.
            if (recordList[index].identifier == identifier)
            {

                return recordList[index];

            }

        }

        // Returns null when no row has this identifier, so callers must check for it.
        return null;

    }

    public void Add(HeroDataTableDefinitionRecord record)
    {
        recordList.Add(record);
    }
}
