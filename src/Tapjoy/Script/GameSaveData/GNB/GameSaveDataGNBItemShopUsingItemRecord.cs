/*
 * Stores one active shop item: identifier, infinite flag, value, remaining and total play time,
 * and an awakenDuration flag. WriteTo emits the version 2 layout, and ReadFrom dispatches on the
 * stored version, version 2 being version 1 plus the awakenDuration flag. ApplyTimeDifference
 * subtracts elapsed seconds from timed records only. The static helpers split a record array into
 * six parallel Parse lists under one version key, copy those keys between Parse objects, and turn
 * the lists back into a counted stream of records in the layout ReadFrom reads.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBItemShopUsingItemRecord : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    /// <summary>
    /// Version 2 layout: version, identifier, infinity, value, remainingTime, totalPlayTime,
    /// awakenDuration.
    /// </summary>
    private const int latestVersion = 2;

    private int version;

    public int identifier;

    public bool infinity;

    public double value;

    /// <summary>
    /// Seconds left for a timed item; it can reach zero or below before the owning list removes the
    /// record.
    /// </summary>
    public double remainingTime;

    /// <summary>
    /// Set from the first playTime in the owner's Add; extensions add only to remainingTime.
    /// </summary>
    public double totalPlayTime;

    /// <summary>
    /// Records without this flag are dropped by the owner's AwakenInitialize.
    /// </summary>
    public bool awakenDuration;


    public GameSaveDataGNBItemShopUsingItemRecord()
    {
    }

    public void Initialize()
    {
        version = latestVersion;
        identifier = 0;
        infinity = false;
        value = 0;
        remainingTime = 0;
        totalPlayTime = 0;
        awakenDuration = false;
    }


    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(identifier);
        destination.Write(infinity);
        destination.Write(value);
        destination.Write(remainingTime);
        destination.Write(totalPlayTime);
        destination.Write(awakenDuration);
    }


    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        // The reset leaves awakenDuration false for version 1 data and all fields zeroed for an
        // unknown version.
        Initialize();

        version = source.ReadInt();
        
        if(version > latestVersion)
        {
            isSucceeded = false;
        }

        switch(version)
        {
            case 1:
                ReadFromVersion1(source);
                break;
            case 2:
                ReadFromVersion2(source);
                break;
        }
        
        version = latestVersion;

        return isSucceeded;
    }

    public void ReadFromVersion2(BlMemoryStream source)
    {
        // Reuses the version 1 reader because version 2 only appends one bool; the field order
        // here must mirror WriteTo.
        ReadFromVersion1(source);

        awakenDuration = source.ReadBool();
    }

    public void ReadFromVersion1(BlMemoryStream source)
    {
        identifier = source.ReadInt();
        infinity = source.ReadBool();
        value = source.ReadDouble();
        remainingTime = source.ReadDouble();
        totalPlayTime = source.ReadDouble();

    }


    public void ApplyTimeDifference(double timeDifference)
    {
        // Infinite items keep their remainingTime however much time has passed.
        if (infinity == true)
            return;

        remainingTime -= timeDifference;
    }

    public void OnSuspend()
    {
    }
    public void OnResume()
    {
    }


    public void WriteToParse(Parse.ParseObject parseObject)
    {
    }


    public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
    {
    }
    public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
    }
    
    public static void WriteArrayToParse(GameSaveDataGNBItemShopUsingItemRecord[] array, Parse.ParseObject parseObject)
    {
        List<int> identifiers = new List<int>();
        List<bool> infinitys = new List<bool>();
        List<double> values = new List<double>();
        List<double> remainingTimes = new List<double>();
        List<double> totalPlayTimes = new List<double>();
        List<bool> awakenDurations = new List<bool>();

        // One version key covers all records; each field becomes its own list indexed by record
        // position.
        parseObject["usingItemDataVersion"] = latestVersion;
        for (int i = 0; i < array.Length; i++)
        {
            identifiers.Add(array[i].identifier);
            infinitys.Add(array[i].infinity);
            values.Add(array[i].value);
            remainingTimes.Add(array[i].remainingTime);
            totalPlayTimes.Add(array[i].totalPlayTime);
            awakenDurations.Add(array[i].awakenDuration);
        }
        GameSaveDataHelper.SetParseDataArray<int>(parseObject, "usingItemID", identifiers.ToArray());
        GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "usingItemInfinity", infinitys.ToArray());
        GameSaveDataHelper.SetParseDataArray<double>(parseObject, "usingItemValue", values.ToArray());
        GameSaveDataHelper.SetParseDataArray<double>(parseObject, "usingItemRemainTime", remainingTimes.ToArray());
        GameSaveDataHelper.SetParseDataArray<double>(parseObject, "usingItemTotalTime", totalPlayTimes.ToArray());
        GameSaveDataHelper.SetParseDataArray<bool>(parseObject, "usingItemAwakenDuration", awakenDurations.ToArray());
    }


    public static void ReadArrayToParse(GameSaveDataGNBItemShopUsingItemRecord[] array, Parse.ParseObject parseObject, BlMemoryStream memoryStream)
    {
        // A missing key defaults to latestVersion, so data without it is read as the version 2
        // layout, awakenDuration included.
        int version = GameSaveDataHelper.GetParseData<int>(parseObject, "usingItemDataVersion", latestVersion);

        System.Collections.Generic.IList<int> identifiers = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<int>>(parseObject, "usingItemID", null);
        System.Collections.Generic.IList<bool> infinitys = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<bool>>(parseObject, "usingItemInfinity", null);
        System.Collections.Generic.IList<double> values = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<double>>(parseObject, "usingItemValue", null);
        System.Collections.Generic.IList<double> remainingTimes = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<double>>(parseObject, "usingItemRemainTime", null);
        System.Collections.Generic.IList<double> totalPlayTimes = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<double>>(parseObject, "usingItemTotalTime", null);
        System.Collections.Generic.IList<bool> awakenDurations = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<bool>>(parseObject, "usingItemAwakenDuration", null);

        // With no identifier list the stream gets only a zero count; otherwise the identifier list
        // length alone sets the record count.
        if(identifiers == null)
        {
            memoryStream.Write(0);
            return;
        }

        memoryStream.Write(identifiers.Count);

        for (int i = 0; i < identifiers.Count; i++)
        {
            // Each record repeats the shared version, since ReadFrom reads a version per record.
            memoryStream.Write(version);
            memoryStream.Write(GameSaveDataHelper.GetData<int>(i, identifiers, 0));
            memoryStream.Write(GameSaveDataHelper.GetData<bool>(i, infinitys, false));
            // Each list is read at index i, with 0 or false passed as the fallback value.
            memoryStream.Write(GameSaveDataHelper.GetData<double>(i, values, 0.0f));
            memoryStream.Write(GameSaveDataHelper.GetData<double>(i, remainingTimes, 0.0f));
            memoryStream.Write(GameSaveDataHelper.GetData<double>(i, totalPlayTimes, 0.0f));
            // Version 1 records end after totalPlayTime, so awakenDuration is written only for
            // version 2 or later to keep the layout ReadFrom expects.
            if (version >= 2)
                memoryStream.Write(GameSaveDataHelper.GetData<bool>(i, awakenDurations, false));
        }
    }

    public static void BackUpArrayToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
        // Copies each of the seven keys WriteArrayToParse sets.
        GameSaveDataHelper.SetParseData<int>(source, destination, "usingItemDataVersion");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<int>>(source, destination, "usingItemID");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<bool>>(source, destination, "usingItemInfinity");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<double>>(source, destination, "usingItemValue");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<double>>(source, destination, "usingItemRemainTime");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<double>>(source, destination, "usingItemTotalTime");
        GameSaveDataHelper.SetParseData<System.Collections.Generic.IList<bool>>(source, destination, "usingItemAwakenDuration");
    }
}
