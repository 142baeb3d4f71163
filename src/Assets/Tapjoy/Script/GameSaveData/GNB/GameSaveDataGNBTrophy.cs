/*
 * Stores trophy progress for 15 slots; each slot has a level, a rewarded level and an item holding
 * a double value. WriteTo and ReadFrom share one binary layout: the version, the level array, the
 * rewarded array, then each item's own version and value. ReadFromParse rebuilds that layout from
 * Parse fields into a stream and replays it through ReadFrom, so both load paths go through one
 * parser. WriteToParse and BackUpToAnotherParse move the same fields by key, and the items are
 * stored together through GameSaveDataGNBTrophyItem's static helpers.
 */
using System.Collections.Generic;
using System.Linq;

public class GameSaveDataGNBTrophy : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    private const int latestVersion = 1;

    private int version;

    public int[] levelArray;

    public int[] rewardedLevelArray;

    public GameSaveDataGNBTrophyItem[] itemValueArray;

    public GameSaveDataGNBTrophy()
    {
    }

    public void Initialize()
    {
        version = latestVersion;

        // Every slot starts at level 1 with nothing rewarded and an item value of 0. WriteTo and
        // ReadFrom loop over exactly 15 items, so itemValueArray must keep this length.
        levelArray = new int[15];
        itemValueArray = new GameSaveDataGNBTrophyItem[15];
        rewardedLevelArray = new int[15];

        for (int i = 0; i < 15; i++)
        {
            levelArray[i] = 1;
            rewardedLevelArray[i] = 0;
            itemValueArray[i] = new GameSaveDataGNBTrophyItem();
            itemValueArray[i].Initialize();
        }
    }

    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(levelArray);
        destination.Write(rewardedLevelArray);
        for (int i = 0; i < 15; i++)
        {
            itemValueArray[i].WriteTo(destination);
        }
    }

    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        // Resetting first means that any field the stored version does not cover keeps its default
        // instead of stale data.
        Initialize();

        version = source.ReadInt();

        switch (version)
        {
            case 1:
                {
                    levelArray = source.ReadIntArray();
                    rewardedLevelArray = source.ReadIntArray();
                    for (int i = 0; i < 15; i++)
                    {
                        if (itemValueArray[i].ReadFrom(source) == false)
                            isSucceeded = false;
                    }
                }
                break;
        }

        // A newer stored version matches no case, so nothing past the version was read; the
        // defaults stay and the call reports failure.
        if (version > latestVersion)
            isSucceeded = false;

        // Forces the current version so the next WriteTo emits the latest layout.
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
        GameSaveDataHelper.SetParseData<int>(parseObject, "trophyVersion", latestVersion);
        GameSaveDataHelper.SetParseDataArray<int>(parseObject, "trophyLevel", levelArray);
        GameSaveDataHelper.SetParseDataArray<int>(parseObject, "trophyRewardLevel", rewardedLevelArray);
        GameSaveDataGNBTrophyItem.WriteArrayToParse(itemValueArray, parseObject);
    }

    public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
    {
        BlMemoryStream memoryStream = memoryStreamFromOtherClass ?? (new BlMemoryStream());

        // Each missing Parse key falls back to the value now in memory, so an absent field keeps
        // current progress instead of resetting it.
        memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "trophyVersion", latestVersion));
        memoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "trophyLevel", levelArray.ToList()));
        memoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "trophyRewardLevel", rewardedLevelArray.ToList()));
        GameSaveDataGNBTrophyItem.ReadArrayToParse(itemValueArray, parseObject, memoryStream);

        // Rewinds so that ReadFrom parses from the start of what was just written.
        memoryStream.SeekToBegin();

        ReadFrom(memoryStream);
    }

    public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
        GameSaveDataHelper.SetParseData<int>(source, destination, "trophyVersion");
        GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "trophyLevel");
        GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "trophyRewardLevel");
        GameSaveDataGNBTrophyItem.BackUpArrayToAnotherParse(source, destination);
    }
}
