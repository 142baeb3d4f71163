/// <summary>
/// Statistics data with two initialization steps and memory stream save/load.
/// </summary>
public interface StatisticsDataInterface
{
   void Initialize();
   void AwakenInitialize();
   void WriteTo(BlMemoryStream destination);
   void ReadFrom(BlMemoryStream source);
}
