#region CLASSDEF::StatisticsDataTrophy : 트로피 통계 정보
/**
 * @class	StatisticsDataTrophy : 트로피 통계 정보
 * @date	2017/09/15
 * @brief	트로피 통계 정보
 */
#endregion
public class StatisticsDataTrophy : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   /// <summary>
   /// Stored and saved as an int, written and read with the int forms of the stream calls.
   /// </summary>
   public int totalTrophyAchievementLevel { get; private set; }
   public void SetTrophyAchievementLevel(int increaseValue)
   {
      totalTrophyAchievementLevel += increaseValue;
   }

   public void Initialize()
   {
      version = latestVersion;
      totalTrophyAchievementLevel = 0;
   }

   /// <summary>
   /// Unlike most other records here, an awaken clears this total too, so it behaves the same as
   /// Initialize.
   /// </summary>
   public void AwakenInitialize()
   {
      version = latestVersion;
      totalTrophyAchievementLevel = 0;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(totalTrophyAchievementLevel);
   }

   /// <summary>
   /// Initialize runs first so that a save with version 0 leaves the level at 0. The version is
   /// then stamped as latest for the next WriteTo.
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
      totalTrophyAchievementLevel = source.ReadInt();
   }
}
