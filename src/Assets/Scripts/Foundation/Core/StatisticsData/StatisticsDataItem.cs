#region CLASSDEF::StatisticsDataItem : 아이템 통계 정보
/**
 * @class	StatisticsDataItem : 아이템 통계 정보
 * @date	2017/09/15
 * @brief	아이템 통계 정보
 */
#endregion
public class StatisticsDataItem : StatisticsDataInterface
{
   /// <summary>
   /// WriteTo saves this at the head of the record. Raising it needs a matching case in ReadFrom
   /// and the new fields appended to WriteTo.
   /// </summary>
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   public double totalAcquiredCrystal { get; private set; }
   /// <summary>
   /// Adds to the lifetime total. An awaken leaves both crystal totals untouched, because
   /// AwakenInitialize only restamps the version.
   /// </summary>
   public void SetAcquiredCrystal(double increaseValue)
   {
      totalAcquiredCrystal += increaseValue;
   }

   public double totalUsedCrystal { get; private set; }
   public void SetUsedCrystal(double increaseValue)
   {
      totalUsedCrystal += increaseValue;
   }

   public void Initialize()
   {
      version              = latestVersion;
      totalAcquiredCrystal = 0.0f;
      totalUsedCrystal     = 0.0f;
   }

   public void AwakenInitialize()
   {
      version = latestVersion;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(totalAcquiredCrystal);
      destination.Write(totalUsedCrystal);
   }

   public void ReadFrom(BlMemoryStream source)
   {
      Initialize();
      version = source.ReadInt();
      // Runs each version's reader from 1 up to the lower of the saved and current versions. With
      // a saved version of 0, nothing is read and both totals stay zero.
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
      totalAcquiredCrystal = source.ReadDouble();
      totalUsedCrystal     = source.ReadDouble();
   }
}
