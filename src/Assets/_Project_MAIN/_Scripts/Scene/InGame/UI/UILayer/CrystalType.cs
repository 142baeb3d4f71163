// 크리스탈 상품 종류 - (int) 는 아이콘 인덱스 (TZStoreAsset.ProductID 순서)
public enum CrystalType
{
    /// <summary>
    /// Values index the icons in product order, so inserting one shifts every later icon.
    /// </summary>
    Crystal_2 = 0,
    Crystal_5,
    Crystal_10,
    Crystal_25,
    Crystal_50,
    Crystal_60,
}
