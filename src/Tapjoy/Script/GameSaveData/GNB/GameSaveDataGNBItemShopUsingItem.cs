/*
 * Tracks shop items currently in effect, each a GameSaveDataGNBItemShopUsingItemRecord with a
 * remaining time unless it is infinite. OnUpdate counts timed records down by frame time and
 * OnResume subtracts the wall-clock gap since OnSuspend, removing records that reach zero through
 * Remove, which also clears the item from HeroSkillEffectBoard. Add inserts a new record or
 * extends a timed one, and AwakenInitialize keeps only records flagged awakenDuration. The binary
 * form is version, UTC save time, then the record list; the Parse form is two keys plus the record
 * class's parallel arrays, which ReadFromParse writes back into a stream in that order.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBItemShopUsingItem : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    private const int latestVersion = 1;

    private int version;

    private System.Collections.Generic.List<GameSaveDataGNBItemShopUsingItemRecord> itemRecordList;

    /// <summary>
    /// DateTime.ToBinary value of a UTC time, refreshed by Initialize, AwakenInitialize, WriteTo
    /// and OnSuspend, and read by OnResume.
    /// </summary>
    private Int64 lastSavedTime;

    public GameSaveDataGNBItemShopUsingItem()
    {
    }

    public void Initialize()
    {
        version = latestVersion;
        lastSavedTime = DateTime.UtcNow.ToBinary();
        itemRecordList = new List<GameSaveDataGNBItemShopUsingItemRecord>();
    }

    public void AwakenInitialize()
    {
        lastSavedTime = DateTime.UtcNow.ToBinary();

        for (int i = 0; i < itemRecordList.Count; i++)
        {
            if (itemRecordList[i].awakenDuration == false)
            {
                itemRecordList.RemoveAt(i);
                // Setting i to -1 restarts the scan from index 0 after each removal, so the loop
                // ends only after a full pass removes nothing.
                i = -1;
            }
        }
    }


    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        // Refreshed at each write, so a loaded stream carries the moment it was written.
        lastSavedTime = DateTime.UtcNow.ToBinary();
        destination.Write(lastSavedTime);
        destination.Write(itemRecordList);
    }


    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        // Starts from an empty list, so an unknown version yields no records.
        Initialize();

        version = source.ReadInt();
        switch (version)
        {
        case 1:
            {
                lastSavedTime = source.ReadLong();

                // isSucceeded comes from the list read; the version check below can only turn it
                // to false.
                itemRecordList = source.ReadBlMemoryStreamHandlerList<GameSaveDataGNBItemShopUsingItemRecord>(out isSucceeded);
            }
            break;
        }

        if (version > latestVersion)
            isSucceeded = false;

        version = latestVersion;

        return isSucceeded;
    }


    public void Add(int itemIdentifier, bool infinity, double value, float playTime, bool awakenDuration)
    {
        // One record per item identifier; Get returns the first match or null.
        GameSaveDataGNBItemShopUsingItemRecord usingItemRecord = Get(itemIdentifier);

        // 없으면 추가하기
        if (usingItemRecord == null)
        {
            usingItemRecord = new GameSaveDataGNBItemShopUsingItemRecord();
            usingItemRecord.Initialize();

            usingItemRecord.identifier = itemIdentifier;
            usingItemRecord.infinity = infinity;
            usingItemRecord.value = value;
            usingItemRecord.remainingTime = playTime;
            usingItemRecord.totalPlayTime = playTime;
            usingItemRecord.awakenDuration = awakenDuration;

            itemRecordList.Add(usingItemRecord);
        }
        // 시간제인데 이미 사용중이면 기간 연장
        else if (usingItemRecord.infinity == false)
        {
            // An existing infinite record is left unchanged; a timed one takes the new value and
            // added time, e.g. 30 s left plus playTime 60 gives 90, while totalPlayTime keeps its
            // first value.
            usingItemRecord.value = value;
            usingItemRecord.remainingTime += playTime;
        }
    }


    public GameSaveDataGNBItemShopUsingItemRecord Get(int itemIdentifier)
    {
        for (int i = 0, count = itemRecordList.Count; i < count; i ++)
        {
            if (itemRecordList[i].identifier == itemIdentifier)
                return itemRecordList[i];
        }

        return null;
    }


    public System.Collections.Generic.List<GameSaveDataGNBItemShopUsingItemRecord> GetList()
    {
        return itemRecordList;
    }


    public void Remove()
    {
        while (itemRecordList.Count > 0)
        {
            // Removes records one at a time through Remove(record), so each goes through the same
            // HeroSkillEffectBoard clean-up.
            Remove(itemRecordList.FirstItem());
        }
    }


	public void Remove(int itemIdentifier)
	{
		Remove(Get(itemIdentifier));
	}


	public void Remove(GameSaveDataGNBItemShopUsingItemRecord record)
	{
		if (record != null)
		{
			HeroSkillEffectBoard.Instance.Remove(record.identifier);
			itemRecordList.Remove(record);
		}
	}

	public void OnUpdate()
    {
        for (int i = 0; i < itemRecordList.Count; i ++)
        {
            GameSaveDataGNBItemShopUsingItemRecord record = itemRecordList[i];
            if (record.infinity == false)
            {
                record.remainingTime -= UnityEngine.Time.deltaTime;

                if (record.remainingTime <= 0)
                {
                    Remove(record);
                    // Steps back one because the removal shifted the next record into index i.
                    i --;
                }
            }
        }
    }

    public void OnSuspend()
    {
        lastSavedTime = DateTime.UtcNow.ToBinary();
    }
    public void OnResume()
    {
        DateTime lastSavedTimeDate = DateTime.FromBinary(lastSavedTime);

        DateTime currentTimeDate = DateTime.UtcNow;
        TimeSpan timeDifference = (currentTimeDate - lastSavedTimeDate);
        // A zero or negative gap, such as after the clock moved back, skips the expiry loop.
        double timeDifferenceDouble = (float)timeDifference.TotalSeconds;

        if (timeDifferenceDouble > 0)
        {
            for (int i = 0; i < itemRecordList.Count; i++)
            {
                GameSaveDataGNBItemShopUsingItemRecord record = itemRecordList[i];

                // Infinite records ignore the gap; e.g. 100 s remaining and a 150 s gap leaves
                // -50, so the record is removed.
                record.ApplyTimeDifference(timeDifferenceDouble);

                if (record.infinity == false)
                {
                    if (record.remainingTime <= 0)
                    {
                        Remove(record);
                        i --;
                    }
                }
            }
        }

        // Runs on every resume, whether or not time passed or records expired.
        ItemManager.Instance.CallAwake();
        return;
    }

    public void WriteToParse(Parse.ParseObject parseObject)
	{
        // Parse gets the latest version and the current save time; the records go out as parallel
        // arrays via the record class.
        GameSaveDataHelper.SetParseData<int>(parseObject, "usingItemVersion", latestVersion);
        GameSaveDataHelper.SetParseData<long>(parseObject, "usingItemLastSaveTime", lastSavedTime);
        GameSaveDataGNBItemShopUsingItemRecord.WriteArrayToParse(itemRecordList.ToArray(), parseObject);
    }



    public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
	{
		BlMemoryStream memoryStream = memoryStreamFromOtherClass ?? (new BlMemoryStream());

        // Stream order matches ReadFrom: version, save time, then the record count and records
        // from ReadArrayToParse; the fallbacks are latestVersion and the current lastSavedTime.
        memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "usingItemVersion", latestVersion));
        memoryStream.Write(GameSaveDataHelper.GetParseData<long>(parseObject, "usingItemLastSaveTime", lastSavedTime));
        GameSaveDataGNBItemShopUsingItemRecord.ReadArrayToParse(itemRecordList.ToArray(), parseObject, memoryStream);
    }



    public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
        GameSaveDataHelper.SetParseData<int>(source, destination, "usingItemVersion");
        GameSaveDataHelper.SetParseData<long>(source, destination, "usingItemLastSaveTime");
        GameSaveDataGNBItemShopUsingItemRecord.BackUpArrayToAnotherParse(source, destination);
    }
}
