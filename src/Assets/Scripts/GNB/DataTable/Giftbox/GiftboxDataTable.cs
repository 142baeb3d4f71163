/*
 * Loads gift box reward rows from one CSV file into a list and picks a friend gift at random,
 * weighted by each record's probability. Only the records whose sourceType is FriendGift take part
 * in the draw. That subset is filtered out once, on the first draw, and then cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftboxDataTable : DataTableBase<GiftboxDataTable>
{
    /// <summary>
    /// Records stay in file order; GetListByType and the draw both keep that order.
    /// </summary>
    List<GiftboxDataTableRecord> recordList = new List<GiftboxDataTableRecord> ();
    
    List<GiftboxDataTableRecord> friendGiftList;

    protected override void DataParserEventHandler (BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data)
    {
        if (data.row >= 1) {
            // Row 0 is skipped; four columns are read in order.
            GiftboxDataTableRecord record = new GiftboxDataTableRecord (data.Read().ToInt32 (), data.Read().ToInt32 (), data.Read().ToFloat (), data.Read().ToInt32 ());
            
            this.Add (record);
        }
    }
    
    protected override string DataFileName ()
    {
        return "ScriptData/TapZombie_Giftbox/Giftbox_Reward.csv";
    }

    public int Count ()
    {
        return this.recordList.Count;
    }
    
    public void Add (GiftboxDataTableRecord record)
    {
        this.recordList.Add (record);
    }
    
    public List<GiftboxDataTableRecord> GetListByType(GiftboxDataTableRecord.SourceType type)
    {
        List<GiftboxDataTableRecord> resultList = new List<GiftboxDataTableRecord>();
        
        int recordCount = this.recordList.Count;
        
        for (int index = 0; index < recordCount; ++index) {
            if (this.recordList[index].sourceType == type) {
                resultList.Add(this.recordList[index]);
            }
        }
        
        return resultList;
    }

    public GiftboxDataTableRecord GetRandomFriendGift()
    {
		if (friendGiftList == null) {
			// Filtered only once, so records added after the first draw are never drawn.
			friendGiftList = GetListByType(GiftboxDataTableRecord.SourceType.FriendGift);
		}
        
        float totalProbability = 0;
        
        int probabilityCount = friendGiftList.Count;
        
        for (int index = 0; index < probabilityCount; ++index)
        {
            totalProbability += friendGiftList[index].probability;
        }
        
        // The draw lies between 0 and the sum of all weights.
        float randomNumber = UnityEngine.Random.Range(0, totalProbability);

        GiftboxDataTableRecord randomValue = null;
        
        probabilityCount = friendGiftList.Count;
        
        for (int index = 0; index < probabilityCount; ++index)
        {
            // Subtracts each weight in turn: with weights 1 and 3 (total 4) and a draw of 2.5, the
            // value becomes 1.5 and then -1.5, so the second record is picked.
            randomNumber = randomNumber - friendGiftList[index].probability;

            if (randomNumber <= 0) {
                randomValue = friendGiftList[index];
                break;
            }
        }
        
        if (randomValue == null) {
            // If rounding leaves the draw above 0 after the last weight, the first record is
            // returned instead.
            randomValue = friendGiftList.FirstItem();
        }
        
        return randomValue;

    }
}
