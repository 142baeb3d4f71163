/*
 * Holds whether the lab is open and five obscured upgrade levels, and saves them in a versioned
 * binary layout and on Parse. GNB_Lab_Opened opens the lab once the current tier reaches a
 * threshold from SystemDataTable, after which it stays open until Initialize resets it.
 * ReadFromParse writes the Parse values into a stream in WriteTo's order, moves to its start and
 * runs ReadFrom, so both load paths share one reader.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSaveDataGNBLab : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    private const int latestVersion = 1;

    private int version;

    public bool gnb_lab_opened;

    /// <summary>
    /// Five slots after Initialize; a read replaces the array with the one read from the stream.
    /// </summary>
    public ObscuredInt[] GNB_Lab_UpgradeLevel;

    public GameSaveDataGNBLab()
    {
    }

    public int GNB_Lab_MinimumTierIdentifierToOpen()
    {
        return (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.ContentsOpenLab).value;
    }

    public bool GNB_Lab_Opened(int currentTierIdentifier)
    {
        // One-way latch: with a threshold of 10, a call with tier 12 sets the flag, and a later
        // call with tier 3 still returns true.
        if (gnb_lab_opened == false && currentTierIdentifier >= GNB_Lab_MinimumTierIdentifierToOpen())
            gnb_lab_opened = true;

        return gnb_lab_opened;
    }

    public void Initialize()
    {
        version = latestVersion;

        gnb_lab_opened = false;

        GNB_Lab_UpgradeLevel = new ObscuredInt[5] { 0, 0, 0, 0, 0 };

        for (int i = 0; i < 5; ++i)
        {
            GNB_Lab_UpgradeLevel[i] = 0;
        }
    }

    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);
        destination.Write(gnb_lab_opened);
        destination.Write(GNB_Lab_UpgradeLevel);
    }

    public bool ReadFrom(BlMemoryStream source)
    {
        bool isSucceeded = true;

        // Resets to closed with five zero levels before reading, which is also what an unknown
        // version leaves.
        Initialize();

        version = source.ReadInt();

        if (version > latestVersion)
            isSucceeded = false;

        switch (version)
        {
            case 1:
                {
                    gnb_lab_opened = source.ReadBool();
                    GNB_Lab_UpgradeLevel = source.ReadObscuredIntArray();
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
        GameSaveDataHelper.SetParseData<int>(parseObject, "labVersion", latestVersion);
        GameSaveDataHelper.SetParseData<bool>(parseObject, "isLabOpened", gnb_lab_opened);
        GameSaveDataHelper.SetParseDataArray<int>(parseObject, "labUpgradeLevel", GNB_Lab_UpgradeLevel.ToIntArray());
    }

    public void ReadFromParse(Parse.ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
    {
        BlMemoryStream memoryStream = memoryStreamFromOtherClass ?? (new BlMemoryStream());

        memoryStream.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "labVersion", latestVersion));
        // Missing keys fall back to the current in-memory values, so absent Parse data keeps what
        // is already loaded.
        memoryStream.Write(GameSaveDataHelper.GetParseData<bool>(parseObject, "isLabOpened", gnb_lab_opened));
        memoryStream.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "labUpgradeLevel", GNB_Lab_UpgradeLevel.ToIntList()));

        // Moves back to the start so ReadFrom begins at the version written above.
        memoryStream.SeekToBegin();

        // Fields are filled by the same reader used for binary saves.
        ReadFrom(memoryStream);
    }

    public void BackUpToAnotherParse(Parse.ParseObject source, Parse.ParseObject destination)
    {
        GameSaveDataHelper.SetParseData<int>(source, destination, "labVersion");
        GameSaveDataHelper.SetParseData<bool>(source, destination, "isLabOpened");
        GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "labUpgradeLevel");
    }
}
