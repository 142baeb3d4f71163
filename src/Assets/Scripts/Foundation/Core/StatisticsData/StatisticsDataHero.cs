/*
 * Tracks weapon and skill level-ups for each hero and in sum, with current counts and totals. It
 * saves them as a versioned binary record followed by one record per hero, each with its own
 * version. Each level-up call updates the hero's record, both counters and the matching trophy
 * slot in one step. Initialize builds the per-hero array, while AwakenInitialize and Version1Read
 * reuse it, so Initialize or ReadFrom must run before either of them.
 */
using System;

#region CLASSDEF::StatisticsDataHero : 영웅 통계 정보
/**
 * @class	StatisticsDataHero : 영웅 통계 정보
 * @date	2017/09/15
 * @brief	영웅 통계 정보
 */
#endregion
public class StatisticsDataHero : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   /// <summary>
   /// Holds ConstDef.LINE_COUNT records. A hero identifier of value n uses slot n - 1, so
   /// identifier 1 maps to slot 0.
   /// </summary>
   public StatisticsHeroDataRecord[] heroesData;

   public double currentHeroesWeaponCount { get; private set; }
   public double totalHeroesWeaponCount   { get; private set; }
   public void SetHeroesWeaponLevelUp(HeroScriptData.Identifier type, double increaseValue)
   {
      heroesData[(int)type - 1].weaponLevel += increaseValue;
      currentHeroesWeaponCount              += increaseValue;
      totalHeroesWeaponCount                += increaseValue;
      // Adds the increase to the trophy slot's stored value rather than copying
      // totalHeroesWeaponCount into it.
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.HeroLevelUpCount].value += increaseValue;
   }

   public double currentHeroesSkillCount { get; private set; }
   public double totalHeroesSkillCount { get; private set; }
   public void SetHeroesSkillLevelUp(HeroScriptData.Identifier type, double increaseValue)
   {
      heroesData[(int)type - 1].skillLevel += increaseValue;
      currentHeroesSkillCount              += increaseValue;
      totalHeroesSkillCount                += increaseValue;
      GameSaveDataManager.Instance.gnb_trophy.itemValueArray[(int)GNBDataTableTrophy.Category.SkillLevelUpCount].value += increaseValue;
   }

   public void Initialize()
   {
      version                = latestVersion;
      currentHeroesWeaponCount = 0.0f;
      totalHeroesWeaponCount = 0.0f;
      currentHeroesSkillCount  = 0.0f;
      totalHeroesSkillCount    = 0.0f;
      heroesData = new StatisticsHeroDataRecord[ConstDef.LINE_COUNT];
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         heroesData[i] = new StatisticsHeroDataRecord();
         heroesData[i].Initialize();
      }
      heroesData[0].weaponLevel = 0.0f;
      heroesData[0].skillLevel  = 0.0f;
   }

   /// <summary>
   /// Restarts both current counters at 1 rather than 0, keeps both totals, and clears every
   /// per-hero record.
   /// </summary>
   public void AwakenInitialize()
   {
      version = latestVersion;
      currentHeroesWeaponCount = 1.0f;
      currentHeroesSkillCount  = 1.0f;
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         heroesData[i].AwakenInitialize();
      }
      heroesData[0].weaponLevel = 0.0f;
      heroesData[0].skillLevel = 0.0f;
   }

   /// <summary>
   /// The layout is the version, then the four counters, then each hero record in slot order.
   /// </summary>
   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(currentHeroesWeaponCount);
      destination.Write(totalHeroesWeaponCount);
      destination.Write(currentHeroesSkillCount);
      destination.Write(totalHeroesSkillCount);
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         heroesData[i].WriteTo(destination);
      }
   }

   /// <summary>
   /// Initialize runs first so that a fresh array exists for Version1Read to fill. It also means
   /// any field missing from an older save keeps its default.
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
      currentHeroesWeaponCount = source.ReadDouble();
      totalHeroesWeaponCount   = source.ReadDouble();
      currentHeroesSkillCount  = source.ReadDouble();
      totalHeroesSkillCount    = source.ReadDouble();
      for (int i = 0; i < ConstDef.LINE_COUNT; i++)
      {
         heroesData[i].ReadFrom(source);
      }
   }
}
