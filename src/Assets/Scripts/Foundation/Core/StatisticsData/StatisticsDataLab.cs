/*
 * Counts lab level-ups, current and lifetime, stores one value per lab type, and saves them as a
 * versioned binary record. Initialize allocates the per-type array, while AwakenInitialize and
 * Version1Read only fill the existing one, so Initialize or ReadFrom must come first. An awaken
 * clears the current count and every stored lab value but keeps the lifetime count.
 */
using System;

#region CLASSDEF::StatisticsDataLab : 연구실 통계 정보
/**
 * @class	StatisticsDataLab : 연구실 통계 정보
 * @date	2017/09/15
 * @brief	연구실 통계 정보
 */
#endregion
public class StatisticsDataLab : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   public double currentLabLevelUpCount { get; private set; }
   public double totalLabLevelUpCount { get; private set; }
   public void SetLabLevelUpCount(double increaseValue)
   {
      currentLabLevelUpCount += increaseValue;
      totalLabLevelUpCount   += increaseValue;
   }

   /// <summary>
   /// Sized to ConstDef.LINE_COUNT and indexed by the integer value of a lab type.
   /// </summary>
   public double[] currentLabData { get; private set; }
   public void SetLabData(GNBDataTableLab.Type type, double value)
   {
      // Overwrites rather than adds, so it keeps the latest value for that type.
      currentLabData[(int)type] = value;
   }

   public void Initialize()
   {
      version              = latestVersion;
      currentLabLevelUpCount = 0.0f;
      totalLabLevelUpCount = 0.0f;
      currentLabData       = new double[ConstDef.LINE_COUNT];
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         currentLabData[i] = 0.0f;
      }
   }

   public void AwakenInitialize()
   {
      version = latestVersion;
      currentLabLevelUpCount = 0.0f;
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         currentLabData[i] = 0.0f;
      }
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(currentLabLevelUpCount);
      destination.Write(totalLabLevelUpCount);
      // Writes all LINE_COUNT slots in index order, the same order in which Version1Read reads
      // them back.
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         destination.Write(currentLabData[i]);
      }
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
      currentLabLevelUpCount = source.ReadDouble();
      totalLabLevelUpCount = source.ReadDouble();
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         currentLabData[i] = source.ReadDouble();
      }
   }
}
