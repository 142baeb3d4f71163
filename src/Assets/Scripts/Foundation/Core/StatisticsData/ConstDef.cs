public static class ConstDef
{
   /// <summary>
   /// Length of heroesData. Heroes are indexed by identifier minus 1, so identifiers 1 to 5 fit.
   /// </summary>
   public const int LINE_COUNT = 5; ///< 영웅 / 연구소 라인 수
}
