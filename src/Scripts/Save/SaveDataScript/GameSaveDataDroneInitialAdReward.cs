/*
 * Tracks which drone reward identifiers have been granted, as a list that Register keeps free of
 * duplicates. The binary form is a version followed by an int array. On the Parse path,
 * ReadFromParse only appends the version and array to a stream. It neither rewinds nor reads, so
 * this object's list changes only when the stream's owner later runs ReadFrom.
 */
using System;
using System.Collections.Generic;
using Parse;

public class GameSaveDataDroneInitialAdReward : BlMemoryStreamHandler, GameSaveDataManagerInterface
{
    private const int latestVersion = 1;

    private int version;

    private List<int> droneRewardIdentifierList;

    public void Initialize()
    {
        version = latestVersion;

        droneRewardIdentifierList = new List<int>();
    }

    public void WriteTo(BlMemoryStream destination)
    {
        destination.Write(version);

        // Written as an array so that ReadIntArray can read it back in one piece.
        destination.Write(droneRewardIdentifierList.ToArray());
    }

    public bool ReadFrom(BlMemoryStream source)
    {
        bool successfullyRead = true;
        
        // Starts from an empty list, so a newer version with no matching case loads with no
        // identifiers.
        Initialize();
        
        version = source.ReadInt();
        
        if (version > latestVersion)
        {
            successfullyRead = false;
        }
        
        switch (version)
        {
            case 1:
                // Replaces the list with the stored identifiers.
                droneRewardIdentifierList = source.ReadIntArray().ToList();

                break;
        }
        
        version = latestVersion;

        return successfullyRead;
    }

    /// <summary>
    /// Already-registered identifiers are ignored, so each identifier appears at most once; Exists
    /// is a linear Contains scan.
    /// </summary>
    public void Register(int dronePresentIdentifier)
    {
        if (Exists(dronePresentIdentifier) == true)
            return;

        droneRewardIdentifierList.Add(dronePresentIdentifier);
    }

    public bool Exists(int dronePresentIdentifier)
    {
        if (droneRewardIdentifierList.Contains(dronePresentIdentifier) == true)
            return true;

        return false;
    }
    
    public void OnSuspend()
    {

    }

    public void OnResume()
    {

    }

    public void WriteToParse(ParseObject parseObject)
    {
        GameSaveDataHelper.SetParseData<int>(parseObject, "droneInitialAdRewardVersion", latestVersion);
        GameSaveDataHelper.SetParseDataArray<int>(parseObject, "droneRewardID", this.droneRewardIdentifierList.ToArray());
    }

    public void ReadFromParse(ParseObject parseObject, BlMemoryStream memoryStreamFromOtherClass = null)
    {
        BlMemoryStream memoryStreamToReadFoward = memoryStreamFromOtherClass;

        if (memoryStreamToReadFoward == null)
            memoryStreamToReadFoward = new BlMemoryStream();
        
        memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<int>(parseObject, "droneInitialAdRewardVersion", latestVersion));
        // Falls back to the current list when the key is missing. The values are written in the
        // order WriteTo uses: version, then the array.
        memoryStreamToReadFoward.Write(GameSaveDataHelper.GetParseData<IList<int>>(parseObject, "droneRewardID", this.droneRewardIdentifierList));
    }

    public void BackUpToAnotherParse(ParseObject source, ParseObject destination)
    {
        GameSaveDataHelper.SetParseData<int>(source, destination, "droneInitialAdRewardVersion");
        GameSaveDataHelper.SetParseData<IList<int>>(source, destination, "droneRewardID");
    }
}
