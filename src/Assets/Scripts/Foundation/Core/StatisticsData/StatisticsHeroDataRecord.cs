#region CLASSDEF::StatisticsHeroDataRecord : 영웅별 통계 정보
/**
 * @class	StatisticsHeroDataRecord : 영웅별 통계 정보
 * @brief	영웅별 통계 정보
 */
#endregion
public class StatisticsHeroDataRecord : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   /// <summary>
   /// Public fields that StatisticsDataHero sets directly when a hero's weapon or skill levels up.
   /// </summary>
   public double weaponLevel;
   public double skillLevel;

   public void Initialize()
   {
      version     = latestVersion;
      weaponLevel = 0.0f;
      skillLevel  = 0.0f;
   }

   /// <summary>
   /// Clears both levels, the same as Initialize.
   /// </summary>
   public void AwakenInitialize()
   {
      Initialize();
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(weaponLevel);
      destination.Write(skillLevel);
   }

   public void ReadFrom(BlMemoryStream source)
   {
      Initialize();
      version = source.ReadInt();
      // Unlike the statistics containers, this loop has no latestVersion bound. Versions above 1
      // match no case, so only the version-1 fields are read.
      for (int i = 1; i <= version; ++i)
      {
         switch (i)
         {
         case 1:
            weaponLevel = source.ReadDouble();
            skillLevel  = source.ReadDouble();
            break;
         }
      }
      version = latestVersion;
   }
}
