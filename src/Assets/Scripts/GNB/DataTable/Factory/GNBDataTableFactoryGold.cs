/*
 * Loads the gold mine CSV into one flat list, one record per data row, and looks records up by
 * level. Each row gives the level, then per-second output, per-tap output and the enzyme upgrade
 * cost, each as an amount and exponent pair.
 */
using System.Linq;
using System.Collections.Generic;

public class GNBDataTableFactoryGold : DataTableBase<GNBDataTableFactoryGold>
{
    List<GNBDataTableFactoryGoldRecord> recordList = new List<GNBDataTableFactoryGoldRecord>();

    void Awake()
    {
    }

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        // Row 0 is the header and is skipped.
        if (data.row >= 1) {
            // C# evaluates arguments left to right, so the seven columns are consumed in
            // constructor parameter order, which the CSV layout must follow.
            GNBDataTableFactoryGoldRecord record = new GNBDataTableFactoryGoldRecord(data.Read().ToInt32(), data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat()
                                                                              , data.Read().ToFloat(), data.Read().ToFloat(), data.Read().ToFloat());

            Add(record);
        }
    }

    protected override string DataFileName()
    {
        string[] TableName = {
			"ScriptData/TapZombie_Factory/GoldMine.csv"
		};

        return TableName[currentParsingSheetIndex];
    }

    protected override int SheetCount()
    {
        return 1;
    }

    public void Add(GNBDataTableFactoryGoldRecord record)
    {
        recordList.Add(record);
    }

    public GNBDataTableFactoryGoldRecord Get(int level)
    {
        var query = 
			from record in recordList
			where record.level == level
				select record;

        // First throws when no row has the level; when levels repeat, the earliest row wins.
        return query.First();
    }

    public int GetMaxUpgradeLevel()
    {
        // Uses the final entry, which is the highest level only if levels rise down the file.
        return recordList.LastItem().level;
    }
}
