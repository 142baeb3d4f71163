/*
 * Counts NPC clicks, enzyme and gold dropped by NPCs, and watched video ads, and saves them as a
 * versioned binary record. Version 2 of the record appended the ad count. The click count is
 * mirrored into a trophy slot on every change. An awaken resets only the current enzyme and gold
 * drops; the click count, ad count and both drop totals carry over.
 */
using System;

#region CLASSDEF::StatisticsDataNpcInfo : NPC 정보 통계 정보
/**
 * @class	StatisticsDataNPCInfo : NPC 정보 통계 정보
 * @date	2017/09/15
 * @brief	NPC 정보 통계 정보
 */
#endregion
public class StatisticsDataNPCInfo : StatisticsDataInterface
{
   private const int latestVersion = 2; ///< 저장 버전

   private int version; ///< 저장 버전

   public double totalNPCClickedCount { get; private set; }
   public void SetNPCClickedCount(double increaseValue)
   {
      totalNPCClickedCount += increaseValue;
      // Copies the total, not the increase, into the trophy slot.
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.NPCTouchCount].value = totalNPCClickedCount;
   }

   public double currentDroppedNPCEnzyme { get; private set; }
   public double totalDroppedNPCEnzyme { get; private set; }
   public void SetDroppedNPCEnzyme(double increaseValue)
   {
      currentDroppedNPCEnzyme += increaseValue;
      totalDroppedNPCEnzyme   += increaseValue;
   }

   public double currentDroppedNPCGold { get; private set; }
   public double totalDroppedNPCGold { get; private set; }
   public void SetDroppedNPCGold(double increaseValue)
   {
      currentDroppedNPCGold += increaseValue;
      totalDroppedNPCGold   += increaseValue;
   }

   /// <summary>
   /// Stored and saved as an int, unlike the double counters, so WriteTo and Version2Read use the
   /// int forms.
   /// </summary>
   public int totalWatchedVideoAds { get; private set; }
   public void SetWatchedVideoAds(int increaseValue)
   {
      totalWatchedVideoAds += increaseValue;
   }

   public void Initialize()
   {
      version                  = latestVersion;
      totalNPCClickedCount     = 0.0f;
      currentDroppedNPCEnzyme    = 0.0f;
      totalDroppedNPCEnzyme    = 0.0f;
      currentDroppedNPCGold    = 0.0f;
      totalDroppedNPCGold      = 0.0f;
      totalWatchedVideoAds     = 0;
   }

   public void AwakenInitialize()
   {
      version = latestVersion;
      currentDroppedNPCEnzyme = 0.0f;
      currentDroppedNPCGold = 0.0f;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(totalNPCClickedCount);
      destination.Write(currentDroppedNPCEnzyme);
      destination.Write(totalDroppedNPCEnzyme);
      destination.Write(currentDroppedNPCGold);
      destination.Write(totalDroppedNPCGold);
      // This is the last field, matching the version-2 block that ReadFrom reads after the
      // version-1 fields.
      destination.Write(totalWatchedVideoAds);
   }

   /// <summary>
   /// Reads each version's block in turn. A version-1 save runs only Version1Read and leaves
   /// totalWatchedVideoAds at 0 from Initialize, while a version-2 save runs Version1Read and then
   /// Version2Read. The version is then set to 2, so the next WriteTo also writes the ad count.
   /// </summary>
   public void ReadFrom(BlMemoryStream source)
   {
      Initialize();
      version = source.ReadInt();
      for (int i = 1; i <= version && i <= latestVersion; ++i)
      {
         switch (i)
         {
         case 1:
            Version1Read(source);
            break;
         case 2:
            Version2Read(source);
            break;
         }
      }
      version = latestVersion;
   }

   private void Version1Read(BlMemoryStream source)
   {
      totalNPCClickedCount  = source.ReadDouble();
      currentDroppedNPCEnzyme = source.ReadDouble();
      totalDroppedNPCEnzyme   = source.ReadDouble();
      currentDroppedNPCGold = source.ReadDouble();
      totalDroppedNPCGold   = source.ReadDouble();
   }

   private void Version2Read(BlMemoryStream source)
   {
      totalWatchedVideoAds = source.ReadInt();
   }
}
