/*
 * Holds lifetime implant counters and saves them as a versioned binary record: awaken count,
 * biochips and implants acquired, and implant level-ups. Three of the setters also copy their new
 * total into a trophy slot. An awaken resets none of the values, since AwakenInitialize only
 * restamps the version.
 */
using System;

#region CLASSDEF::StatisticsDataImplant : 이식 통계 정보
/**
 * @class	StatisticsDataImplant : 이식 통계 정보
 * @date	2017/09/15
 * @brief	이식 통계 정보
 */
#endregion
public class StatisticsDataImplant : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   public double totalAwakenCount { get; private set; }
   public void SetAwakenCount(double increaseValue)
   {
      totalAwakenCount += increaseValue;
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.AwakenCount].value = totalAwakenCount;
   }

   public double totalAcquiredBiochip { get; private set; }
   public void SetAcquiredBiochip(double increaseValue)
   {
      totalAcquiredBiochip += increaseValue;
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.AccumulatedBioChipsAmount].value = totalAcquiredBiochip;
   }

   public double totalAcquiredImplant { get; private set; }
   /// <summary>
   /// Unlike the other setters, this one replaces the total with the given value instead of adding
   /// to it. For example, calling it with 5 and then with 3 leaves 3.
   /// </summary>
   public void SetAcquiredImplant(double value)
   {
      totalAcquiredImplant = value;
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.AccumulatedImplantAmount].value = totalAcquiredImplant;
   }

   public double totalImplantLevelUpCount { get; private set; }
   /// <summary>
   /// Changes only this statistic; no trophy slot is updated.
   /// </summary>
   public void SetImplantLevelUpCount(double increaseValue)
   {
      totalImplantLevelUpCount += increaseValue;
   }

   public void Initialize()
   {
      version = latestVersion;
      totalAwakenCount = 0.0f;
      totalAcquiredBiochip = 0.0f;
      totalAcquiredImplant = 0.0f;
      totalImplantLevelUpCount = 0.0f;
   }
   public void AwakenInitialize()
   {
      version = latestVersion;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(totalAwakenCount);
      destination.Write(totalAcquiredBiochip);
      destination.Write(totalAcquiredImplant);
      destination.Write(totalImplantLevelUpCount);
   }

   /// <summary>
   /// Starts from Initialize so that a save with fewer fields than the current version leaves the
   /// rest at zero. It ends by stamping latestVersion so that the next WriteTo writes the full
   /// layout.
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
         }
      }
      version = latestVersion;
   }

   private void Version1Read(BlMemoryStream source)
   {
      totalAwakenCount         = source.ReadDouble();
      totalAcquiredBiochip     = source.ReadDouble();
      totalAcquiredImplant     = source.ReadDouble();
      totalImplantLevelUpCount = source.ReadDouble();
   }
}
