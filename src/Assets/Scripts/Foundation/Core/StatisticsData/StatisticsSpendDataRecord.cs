#region CLASSDEF::StatisticsSpendDataRecord : 소비 통계 정보
/**
 * @class	StatisticsSpendDataRecord : 소비 통계 정보
 * @brief	소비 통계 정보
 */
#endregion
public class StatisticsSpendDataRecord : StatisticsDataInterface
{
   private const int latestVersion = 1; ///< 저장 버전

   private int version; ///< 저장 버전

   /// <summary>
   /// Public fields with no setter method, so callers change them directly.
   /// </summary>
   public double enzyme;
   public double gold;

   public void Initialize()
   {
      version = latestVersion;
      enzyme  = 0.0f;
      gold    = 0.0f;
   }

   /// <summary>
   /// Does nothing, so an awaken keeps both values and the version.
   /// </summary>
   public void AwakenInitialize()
   {
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(enzyme);
      destination.Write(gold);
   }

   public void ReadFrom(BlMemoryStream source)
   {
      Initialize();
      version = source.ReadInt();
      // Reads the two doubles when the saved version is 1 or more, since higher versions match no
      // case. A version of 0 leaves both at 0 from Initialize.
      for (int i = 1; i <= version; ++i)
      {
         switch (i)
         {
         case 1:
            enzyme = source.ReadDouble();
            gold   = source.ReadDouble();
            break;
         }
      }
      version = latestVersion;
   }
}
