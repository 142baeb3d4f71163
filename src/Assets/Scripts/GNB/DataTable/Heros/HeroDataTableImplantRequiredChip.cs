/*
 * Loads the chip cost of each implant from one CSV file. Get returns the tier that applies to a
 * given implant count, which requires the rows to be in ascending order of implantNumber.
 */
using System.Collections.Generic;

public class HeroDataTableImplantRequiredChip : DataTableBase<HeroDataTableImplantRequiredChip>
{
    public List<HeroDataTableImplantRequiredChipRecord> recordList = new List<HeroDataTableImplantRequiredChipRecord>();
    
    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        if (data.row >= 1) {
            
            // Row 0 is skipped; two integer columns are read.
            HeroDataTableImplantRequiredChipRecord record = new HeroDataTableImplantRequiredChipRecord(data.Read().ToInt32(), data.Read().ToInt32());
            Add(record);
        }
    }

    protected override string DataFileName()
    {
        return "ScriptData/TapZombie_Heroes/BioChipReq.csv";
    }

    public int Count()
    {
        return recordList.Count;
    }

    public HeroDataTableImplantRequiredChipRecord this[int recordIndex]
    {
        get
        {
            return recordList[recordIndex];
        }
        set
        {
            recordList.Insert(recordIndex, value);
        }
    }

    public HeroDataTableImplantRequiredChipRecord Get(int currentImplantNumber)
    {
        HeroDataTableImplantRequiredChipRecord implantTableRecord = null;
		
		int recordCount = recordList.Count;
		
		for (int i = 0; i < recordCount; i++)
		{
            // Keeps the last row whose implantNumber does not exceed the request: with rows 1, 5
            // and 10, a request of 7 returns row 5.
            if (currentImplantNumber < recordList[i].implantNumber)
            {
                break;
            }

            implantTableRecord = recordList[i];
        }

        // Null when the request is below the first implantNumber, or when the list is empty.
        return implantTableRecord;
    }

    public void Add(HeroDataTableImplantRequiredChipRecord record)
    {
        recordList.Add(record);
    }
}
