/*
 * Keeps factory counters for ammo gained and used and for gold gained, and saves them as a
 * versioned binary record. The current values are reset by an awaken, while the gold total
 * outlives it. Each Set method adds its argument to the value rather than replacing it. ReadFrom
 * resets through Initialize, then reads the version number and each version's fields in order, so
 * WriteTo and Version1Read must list the fields in the same order.
 */
using System;

#region CLASSDEF::StatisticsDataFactory : 공장 통계 정보
/**
 * @class	StatisticsDataFactory : 공장 통계 정보
 * @date	2017/09/15
 * @brief	공장 통계 정보
 */
#endregion
public class StatisticsDataFactory : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   public double currentGainedAmmo { get; private set; }
   public void SetGainedAmmo(double increaseValue)
   {
      currentGainedAmmo += increaseValue;
   }

   public double currentUsedAmmo { get; private set; }
   public void SetUsedAmmo(double increaseValue)
   {
      currentUsedAmmo += increaseValue;
   }

   public double currentGainedGold { get; private set; }
   public double totalGainedGold { get; private set; }
   public void SetGainedGold(double increaseValue)
   {
      currentGainedGold += increaseValue;
      totalGainedGold += increaseValue;
      // The trophy slot gets the running total, not the increase, so it matches totalGainedGold
      // after this call.
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.AccumulatedGoldAmount].value = totalGainedGold;
   }

   public void Initialize()
   {
      version              = latestVersion;
      currentGainedAmmo    = 0.0f;
      currentUsedAmmo      = 0.0f;
      currentGainedGold    = 0.0f;
      totalGainedGold      = 0.0f;
   }

   /// <summary>
   /// Unlike Initialize, this leaves totalGainedGold as it is.
   /// </summary>
   public void AwakenInitialize()
   {
      version = latestVersion;
      currentGainedAmmo = 0.0f;
      currentUsedAmmo = 0.0f;
      currentGainedGold = 0.0f;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(currentGainedAmmo);
      destination.Write(currentUsedAmmo);
      destination.Write(currentGainedGold);
      destination.Write(totalGainedGold);
   }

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
      currentGainedAmmo = source.ReadDouble();
      currentUsedAmmo   = source.ReadDouble();
      currentGainedGold = source.ReadDouble();
      totalGainedGold   = source.ReadDouble();
   }
}
