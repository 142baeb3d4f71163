/*
 * Owns the block that holds all statistics records and exposes each record through a property that
 * reads through the current block. It saves and loads that block as a binary file in the
 * persistent data path, and handles a second backup file the same way. On Awake it loads the main
 * file when it exists; otherwise it resets every record and writes a new file. Each frame, Update
 * adds the frame time to the play-time statistics. Replacing the block through
 * FileLoad(StatisticsDataBlock) changes what every property returns, since none of them caches a
 * record.
 */
using System.Text;
using UnityEngine;

#region CLASSDEF::StatistcisDataManager : 통계 정보 매니저
/**
 * @class	StatistcisDataManager : 통계 정보 매니저
 * @date	2017/09/15
 * @brief	통계 정보 매니저
 */
#endregion
public class StatisticsDataManager : BlSingleton<StatisticsDataManager>
{
   private StatisticsDataBlock _statisticDataBlock = new StatisticsDataBlock();
   /// <summary>
   /// Every FilePath call reuses this builder and clears it first. A returned string stays valid,
   /// but the builder itself holds only the last path built.
   /// </summary>
   private StringBuilder       filePath;

   public StatisticsDataUserInfo    userInfoStatistics   { get { return _statisticDataBlock.userInfoStatistics; } }
   public StatisticsDataBattleScene battleSceneStatistics { get { return _statisticDataBlock.battleSceneStatistics; } }
   public StatisticsDataHero        heroStatistics      { get { return _statisticDataBlock.heroStatistics; } }
   public StatisticsDataLab         labStatistics        { get { return _statisticDataBlock.labStatistics; } }
   public StatisticsDataFactory     factoryStatistics    { get { return _statisticDataBlock.factoryStatistics; } }
   public StatisticsDataImplant     implantStatistics    { get { return _statisticDataBlock.implantStatistics; } }
   public StatisticsDataItem        itemStatistics       { get { return _statisticDataBlock.itemStatistics; } }
   public StatisticsDataNPCInfo     npcInfoStatistics    { get { return _statisticDataBlock.npcInfoStatistics; } }
   public StatisticsDataAnalytics   analyticsData        { get { return _statisticDataBlock.analyticsData; } }
   public StatisticsDataTrophy      trophyData { get { return _statisticDataBlock.trophyData; } }

   public StatisticsDataBlock statisticDataBlock
   {
      get { return _statisticDataBlock; }
   }

   public string FileName()
   {
      return "ZapZombiesStasticsData.dat";
   }

   private string FileBackUpName()
   {
      return "ZapZombiesStasticsBackUpData.dat";
   } 

   public string FilePath()                { return FilePath(FileName()); }
   private string FileBackUpPath()         { return FilePath(FileBackUpName()); }
   private string FilePath(string name)
   {
      if (filePath == null)
      {
         filePath = new StringBuilder();
      }
      else
      {
         filePath.Length = 0;
      }

      filePath.Append(BlFileManager.PersistentDataPath());
      filePath.Append("/");
      filePath.Append(name);

      return filePath.ToString();
   }

   public bool FileExists()       { return FileExists(FilePath()); }
   public bool FileBackUpExists() { return FileExists(FileBackUpPath()); }
   private bool FileExists(string path)
   {
      return BlFileManager.Exists(path);
   }

   public void FileRemove()
   {
      if (FileExists())
      {
         BlFileManager.Remove(FilePath());
      }
   }

   public void FileBackUpRemove()
   {
      if (FileBackUpExists())
      {
         BlFileManager.Remove(FileBackUpPath());
      }
   }

   public void FileInitialize()
   {
      _statisticDataBlock.FileInitialize();
      FileSave();
   }

   public void AwakenFileInitialize()
   {
      _statisticDataBlock.AwakenFileInitialize();
      FileSave();
   }

   public void FileSave()
   {
      if (FileExists())
      {
         FileRemove();
      }

      // The whole block is serialized into memory first and then written out in one call.
      BlMemoryStream blMemoryStream = new BlMemoryStream();
      _statisticDataBlock.FileSave(blMemoryStream);

      BlFileManager.Write(FilePath(), blMemoryStream);
   }

   public void FileBackUpSave()
   {
      if (FileBackUpExists())
      {
         FileBackUpRemove();
      }

      BlMemoryStream blMemoryStream = new BlMemoryStream();
      _statisticDataBlock.FileSave(blMemoryStream);

      BlFileManager.Write(FileBackUpPath(), blMemoryStream);
   }

   public void FileLoad()
   {
      // Expects the main file to exist; Awake calls this only after FileExists returns true.
      BlMemoryStream blMemoryStream = BlFileManager.LoadAsMemoryStream(FilePath());

      _statisticDataBlock.FileLoad(blMemoryStream);
   }

   public void FileBackUpLoad()
   {
      // With no backup file, nothing is loaded and the current block stays as it is.
      if (FileBackUpExists())
      {
         BlMemoryStream blMemoryStream = BlFileManager.LoadAsMemoryStream(FileBackUpPath());

         _statisticDataBlock.FileLoad(blMemoryStream);
      }
   }

   public void FileLoad(StatisticsDataBlock dataBlock)
   {
      // Swaps in the given block without reading or writing any file, so the next FileSave writes
      // this block.
      _statisticDataBlock = dataBlock;
   }

   private void Awake()
   {
      if (FileExists() == false)
      {
         FileInitialize();
      }
      else
      {
         FileLoad();
      }
   }

   private void Update()
   {
      // Time.deltaTime is the number of seconds since the last frame. A minute of play therefore
      // adds about 60 to each play-time counter.
      this.userInfoStatistics.SetPlayTime(Time.deltaTime);
   }

   public BlMemoryStream GetMemoryStreamFileData()
   {
      return BlFileManager.LoadAsMemoryStream(FilePath());
   }

   public void EmptryFunction()
   {
   }
}
