/*
 * Holds one trophy slot's double value in its own versioned binary format, the version followed by
 * the value. Its instance Parse methods do nothing. The owner saves its whole array through the
 * static helpers instead, which keep all values in one "trophyData" list under a single shared
 * "trophyItemVersion" key.
 */
using System.Collections.Generic;

public class GameSaveDataGNBTrophyItem : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    private const int latestVersion = 1;

    private int version;

    public double value;

    public GameSaveDataGNBTrophyItem()
    {
    }

    public void Initialize()
    {
        version = latestVersion;
        value = 0;
    }

    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(value);
    }

    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        Initialize();

        version = source.ReadInt();

        // Example: a stored version of 2 fails here and, because it matches no case, leaves value
        // at 0 from Initialize; the version int is still consumed.
        if (version > latestVersion)
            isSucceeded = false;

        switch (version)
        {
            case 1:
                {
                    value = source.ReadDouble();
                }
                break;
        }

        version = latestVersion;

        return isSucceeded;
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

    public static void WriteArrayToParse(GameSaveDataGNBTrophyItem[] array, Parse.ParseObject parseObject)
    {
        List<double> values = new List<double>();

        parseObject["trophyItemVersion"] = latestVersion;
        // Values are listed in array order, so list index i belongs to array[i].
        for (int i = 0; i < array.Length; i++)
        {
            values.Add(array[i].value);
        }
        GameSaveDataHelper.SetParseDataArray<double>(parseObject, "trophyData", values.ToArray());
    }


    public static void ReadArrayToParse(GameSaveDataGNBTrophyItem[] array, Parse.ParseObject parseObject, BlMemoryStream memoryStream)
    {
        int version = GameSaveDataHelper.GetParseData<int>(parseObject, "trophyItemVersion", latestVersion);

        System.Collections.Generic.IList<double> values = GameSaveDataHelper.GetParseData<System.Collections.Generic.IList<double>>(parseObject, "trophyData", null);


        // Writes a version and then a value for each item, the same pair that WriteTo emits, so
        // the owner's ReadFrom loop can parse them from the shared stream. The one shared Parse
        // version is repeated for every item, and the item's current value is passed as the
        // fallback.
        for (int i = 0; i < array.Length; i++)
        {
            memoryStream.Write(version);
            memoryStream.Write(GameSaveDataHelper.GetData<double>(i, values, array[i].value));
        }
    }

    public static void BackUpArrayToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
        GameSaveDataHelper.SetParseData<int>(source, destination, "trophyItemVersion");
        GameSaveDataHelper.SetParseData<IList<double>>(source, destination, "trophyData");
    }


}
