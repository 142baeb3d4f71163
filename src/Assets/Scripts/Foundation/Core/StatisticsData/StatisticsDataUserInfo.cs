#region CLASSDEF::StatisticsDataUserInfo : 유저 정보 통계 정보
/**
 * @class	StatisticsDataUserInfo : 유저 정보 통계 정보
 * @date	2017/09/15
 * @brief	유저 정보 통계 정보
 */
#endregion
public class StatisticsDataUserInfo : StatisticsDataInterface
{
   private const int latestVersion = 3; ///< 저장 버전

   private int version; ///< 저장 버전

   public double currentPlayTime { get; private set; }
   public double totalPlayTime { get; private set; }
   /// <summary>
   /// Counts play time since the last Initialize, including the one inside ReadFrom. WriteTo does
   /// not save it, so it starts from zero on each load.
   /// </summary>
   public double totalPlayThisTime = 0;
   /// <summary>
   /// StatisticsDataManager.Update calls this each frame with the frame time, adding it to all
   /// three play-time values.
   /// </summary>
   public void SetPlayTime(double increaseValue)
   {
      currentPlayTime += increaseValue;
      totalPlayTime   += increaseValue;
      totalPlayThisTime += increaseValue;
   }

   public double totalOfflineTime { get; private set; }
   public void SetOfflineTime(double increaseValue)
   {
      totalOfflineTime += increaseValue;
   }

   public double totalTapPlayTime { get; private set; }
   public void SetTapPlayTime(double increaseValue)
   {
      totalTapPlayTime += increaseValue;
   }

   /// <summary>
   /// Derived and not saved: total play time minus tap play time. For example, 100 seconds of play
   /// with 30 of tapping gives 70.
   /// </summary>
   public double totalIdlePlayTime
   {
      get
      {
         return totalPlayTime - totalTapPlayTime;
      }
   }

   public void Initialize()
   {
      version          = latestVersion;
      currentPlayTime  = 0.0f;
      totalPlayTime    = 0.0f;
      totalOfflineTime = 0.0f;
      totalTapPlayTime = 0.0f;
      
      totalPlayThisTime = 0.0f;
   }

   /// <summary>
   /// Restarts only the current play time; the totals, offline time and tap time carry over.
   /// </summary>
   public void AwakenInitialize()
   {
      version = latestVersion;
      currentPlayTime = 0.0f;
   }

   public void WriteTo(BlMemoryStream destination)
   {
      destination.Write(version);
      destination.Write(currentPlayTime);
      destination.Write(totalPlayTime);
      destination.Write(totalOfflineTime);
      destination.Write(totalTapPlayTime);
   }

   /// <summary>
   /// Each saved version adds fields: version 1 has current and total play time, version 2 adds
   /// offline time and version 3 adds tap time. A version-2 save therefore runs the first two
   /// readers and leaves totalTapPlayTime at 0.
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
         case 3:
            Version3Read(source);
            break;
         }
      }
      version = latestVersion;
   }

   private void Version1Read(BlMemoryStream source)
   {
      currentPlayTime = source.ReadDouble();
      totalPlayTime   = source.ReadDouble();
   }

   private void Version2Read(BlMemoryStream source)
   {
      totalOfflineTime = source.ReadDouble();
   }

   private void Version3Read(BlMemoryStream source)
   {
      totalTapPlayTime = source.ReadDouble();
   }
}
