// 아이템샵 아이템 종류 - (int) 는 무료 티켓 ID 와 아이콘 인덱스, +1 은 ItemPriceTable ID
public enum ItemShopType
{
    EnzymePack = 0,
    GoldPack = 1,
    Eraser = 2,
    ResetSkills = 3,
    IncreaseMagazineLv1 = 4,
    IncreaseMagazineLv2 = 5,
    IncreaseMagazineLv3 = 6,
    AutoTap = 7,
    DecreaseReloadTime = 8,
    IncreaseOfflineEnzyme = 9,
    IncreaseGoldProduct = 10,
    SpecialAmmo = 11,
    AwakenWarp = 12,
    LikeReward = 13,
    EnzymeBuffWithAd = 14,
}
