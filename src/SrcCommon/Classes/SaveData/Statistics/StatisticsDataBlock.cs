/// <summary>
/// Groups ten statistics sections into one versioned block that is written to, and read from, a
/// BlMemoryStream supplied by the caller. FileSave writes the version and then every section,
/// ending with trophyData. FileLoad reads the stored version and runs each version reader in turn.
/// Version 1 holds the first nine sections, and version 2 adds only trophyData after them. A stream
/// saved at version 1 therefore fills nine sections and leaves trophyData untouched, while a
/// version 2 stream runs both readers and reads all ten in FileSave's order. After loading, version
/// becomes 2, so the next save writes the full layout. FileInitialize and AwakenFileInitialize set
/// the version to latest and call the matching initializer on all ten sections.
/// GetMemoryStreamFileData returns a new stream with the block saved into it. A section added later
/// has to go at the end of FileSave, with its own version reader, or older streams would be read
/// out of order.
/// </summary>
public class StatisticsDataBlock
{
    int version;

    public StatisticsDataUserInfo userInfoStatistics = new StatisticsDataUserInfo();
    public StatisticsDataBattleScene battleSceneStatistics = new StatisticsDataBattleScene();
    public StatisticsDataHero heroStatistics = new StatisticsDataHero();    
    public StatisticsDataLab labStatistics = new StatisticsDataLab();
    public StatisticsDataFactory factoryStatistics = new StatisticsDataFactory();
    public StatisticsDataImplant implantStatistics = new StatisticsDataImplant();
    public StatisticsDataItem itemStatistics = new StatisticsDataItem();
    public StatisticsDataNPCInfo npcInfoStatistics = new StatisticsDataNPCInfo();
    public StatisticsDataAnalytics analyticsData = new StatisticsDataAnalytics();
    public StatisticsDataTrophy trophyData = new StatisticsDataTrophy();

    int latestVersion()
    {
        return 2;
    }
    
    public void FileInitialize()
    {
        version = latestVersion();
        userInfoStatistics.Initialize();
        battleSceneStatistics.Initialize();
        heroStatistics.Initialize();        
        labStatistics.Initialize();
        factoryStatistics.Initialize();
        implantStatistics.Initialize();
        itemStatistics.Initialize();
        npcInfoStatistics.Initialize();
        analyticsData.Initialize();
        trophyData.Initialize();
    }

    public void AwakenFileInitialize()
    {
        version = latestVersion();
        userInfoStatistics.AwakenInitialize();
        battleSceneStatistics.AwakenInitialize();
        heroStatistics.AwakenInitialize();
        labStatistics.AwakenInitialize();
        factoryStatistics.AwakenInitialize();
        implantStatistics.AwakenInitialize();
        itemStatistics.AwakenInitialize();
        npcInfoStatistics.AwakenInitialize();
        analyticsData.AwakenInitialize();
        trophyData.AwakenInitialize();
    }

    public void FileSave(BlMemoryStream memoryStream)
    {
        memoryStream.Write(version);
        userInfoStatistics.WriteTo(memoryStream);
        battleSceneStatistics.WriteTo(memoryStream);
        heroStatistics.WriteTo(memoryStream);
        labStatistics.WriteTo(memoryStream);
        factoryStatistics.WriteTo(memoryStream);
        implantStatistics.WriteTo(memoryStream);
        itemStatistics.WriteTo(memoryStream);
        npcInfoStatistics.WriteTo(memoryStream);
        analyticsData.WriteTo(memoryStream);
        trophyData.WriteTo(memoryStream);
    }

    public void FileLoad(BlMemoryStream memoryStream)
    {
        version = memoryStream.ReadInt();

        for (int v=1; v <= version; ++v)
        {
            switch (v) {
            case 1: Version1Read(memoryStream); break;
            case 2: Version2Read(memoryStream); break;
            }
        }

        version = latestVersion();
    }

    public BlMemoryStream GetMemoryStreamFileData()
    {
        BlMemoryStream memoryStream = new BlMemoryStream();
        FileSave(memoryStream);
        return memoryStream;
    }

    void Version1Read(BlMemoryStream memoryStream)
    {
        userInfoStatistics.ReadFrom(memoryStream);
        battleSceneStatistics.ReadFrom(memoryStream);
        heroStatistics.ReadFrom(memoryStream);
        labStatistics.ReadFrom(memoryStream);
        factoryStatistics.ReadFrom(memoryStream);
        implantStatistics.ReadFrom(memoryStream);
        itemStatistics.ReadFrom(memoryStream);
        npcInfoStatistics.ReadFrom(memoryStream);
        analyticsData.ReadFrom(memoryStream);
    }

    void Version2Read(BlMemoryStream memoryStream)
    {
        trophyData.ReadFrom(memoryStream);
    }
}
