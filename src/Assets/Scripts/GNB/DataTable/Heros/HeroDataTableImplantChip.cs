/*
 * Loads implant chip reward tiers from one CSV file, each with a minimum wave identifier, a basic
 * chip amount and an evolution bonus coefficient. Get and GetNext do step lookups by wave. Both
 * assume the rows are sorted by minimumWaveIdentifier in ascending order.
 */
using System.Collections.Generic;

public class HeroDataTableImplantChip : DataTableBase<HeroDataTableImplantChip>
{
    public List<HeroDataTableImplantChipRecord> recordList = new List<HeroDataTableImplantChipRecord>();

    protected override void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        if (data.row >= 1) {

			// Row 0 is skipped; three integer columns are read.
			HeroDataTableImplantChipRecord record = new HeroDataTableImplantChipRecord(data.Read().ToInt32(), data.Read().ToInt32(), data.Read().ToInt32()); 
        	
            Add(record);
        }
    }

    protected override string DataFileName()
    {

		return "ScriptData/TapZombie_Heroes/BioChip.csv";

    }

    public int Count()
    {
        return recordList.Count;
    }

    public HeroDataTableImplantChipRecord this[int recordIndex]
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

	public HeroDataTableImplantChipRecord Get(int currentWaveIdentifier)
	{
		HeroDataTableImplantChipRecord implantTableRecord = null;

		int recordCount = recordList.Count;
		
		for (int i = 0; i < recordCount; i++)
		{
			// Stops at the first threshold above the wave: with thresholds 10, 20 and 30, wave 25
			// returns the tier at 20.
			if (currentWaveIdentifier < recordList[i].minimumWaveIdentifier)
			{
				break;
			}

			implantTableRecord = recordList[i];
		}

		// Null when the wave is below the first threshold, or when the list is empty.
		return implantTableRecord;
	}

	public HeroDataTableImplantChipRecord GetNext(int currentWaveIdentifier)
	{
		HeroDataTableImplantChipRecord implantTableRecord = null;
		
		int recordCount = recordList.Count;
		
		for (int i = 0; i < recordCount; i++)
		{
			// Assigned before the check, so the result is the first tier above the wave: wave 25
			// gives 30, while wave 35 gives 30, the last tier.
			implantTableRecord = recordList[i];
			
			if (currentWaveIdentifier < recordList[i].minimumWaveIdentifier)
			{
				break;
			}
		}
		
		return implantTableRecord;
	}

    public void Add(HeroDataTableImplantChipRecord record)
    {
        recordList.Add(record);
    }

	public int GetImplantOpenTier()
	{
		// The first row's threshold, which is the lowest one when the rows are sorted.
		return recordList.FirstItem().minimumWaveIdentifier;
	}
}
