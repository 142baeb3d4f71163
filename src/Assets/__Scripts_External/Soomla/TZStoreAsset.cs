/*
 * Defines the Soomla store catalog: one crystal currency and six crystal packs, each sold through
 * the market. Each pack's name, amount and price come from a PriceDataTable row for Market.Google,
 * plus a localized suffix from StringDataTable. Because the packs are static fields, those tables
 * are read once, when the class is first used, so they must be loaded before that, and later table
 * changes do not reach the packs. The IStoreAssets methods return the currency, the six packs,
 * empty goods and categories, and version 0.
 */
using UnityEngine;
using Soomla.Store;


public class TZStoreAsset : IStoreAssets
{
    /// <summary>
    /// Used both as the currency's item ID and as the currency each pack grants.
    /// </summary>
    public const string CRYSTAL_CURRENCY_ITEM_ID = "currency_crystal";
    /// <summary>
    /// TZSoomla looks packs up by these product strings through the buy button's PriceID.
    /// </summary>
    public const string TIER02_PRODUCT_ID = "crystal02";
    public const string TIER05_PRODUCT_ID = "crystal05";
    public const string TIER10_PRODUCT_ID = "crystal10";
    public const string TIER25_PRODUCT_ID = "crystal25";
    public const string TIER50_PRODUCT_ID = "crystal50";
    public const string TIER60_PRODUCT_ID = "crystal60";

    /// <summary>
    /// Order matters. Each value plus one selects the pack's PriceDataTable row, and TZSoomla uses
    /// the value as the index into purchaseList. Max equals 6, the tier count.
    /// </summary>
    public enum ProductID
    {
        TIER02_PRODUCT,
        TIER05_PRODUCT,
        TIER10_PRODUCT,
        TIER25_PRODUCT,
        TIER50_PRODUCT,
        TIER60_PRODUCT,
        Max
    };


    /// <summary>
    /// Named "Crystals" with an empty description.
    /// </summary>
    public static VirtualCurrency CRYSTAL_CURRENCY = new VirtualCurrency(
        "Crystals",
        "",
        CRYSTAL_CURRENCY_ITEM_ID
        );

    /// <summary>
    /// Row 0 + 1 = 1. Name and description both show crystalAmountFinal followed by the itm012
    /// text, while the granted amount adds eventCrystalBonusAmount. With 100 and 20, the label
    /// reads 100 but 120 crystals are granted. The price passed to the market purchase also comes
    /// from the row.
    /// </summary>
    public static VirtualCurrencyPack CRYSTAL_TIER_02 = new VirtualCurrencyPack(
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER02_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER02_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER02_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER02_PRODUCT) + 1).crystalAmountFinal + BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER02_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER02_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER02_PRODUCT) + 1).price)
      );

    /// <summary>
    /// Built the same way from table row 2.
    /// </summary>
    public static VirtualCurrencyPack CRYSTAL_TIER_05 = new VirtualCurrencyPack(
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER05_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER05_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER05_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER05_PRODUCT) + 1).crystalAmountFinal +  BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER05_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER05_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER05_PRODUCT) + 1).price)
        );

    /// <summary>
    /// Built the same way from table row 3.
    /// </summary>
    public static VirtualCurrencyPack CRYSTAL_TIER_10 = new VirtualCurrencyPack(
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER10_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER10_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER10_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER10_PRODUCT) + 1).crystalAmountFinal + BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER10_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER10_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER10_PRODUCT) + 1).price)
        );

   
    /// <summary>
    /// Built the same way from table row 4.
    /// </summary>
    public static VirtualCurrencyPack CRYSTAL_TIER_25 = new VirtualCurrencyPack(
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER25_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"), 
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER25_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER25_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER25_PRODUCT) + 1).crystalAmountFinal + BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER25_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER25_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER25_PRODUCT) + 1).price)
        );


    
     /// <summary>
     /// Built the same way from table row 5.
     /// </summary>
     public static VirtualCurrencyPack CRYSTAL_TIER_50 = new VirtualCurrencyPack(
         BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER50_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"), 
         BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER50_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER50_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER50_PRODUCT) + 1).crystalAmountFinal + BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER50_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER50_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER50_PRODUCT) + 1).price)
        );


      /// <summary>
      /// Built the same way from table row 6.
      /// </summary>
      public static VirtualCurrencyPack CRYSTAL_TIER_60 = new VirtualCurrencyPack(
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER60_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"), 
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER60_PRODUCT) + 1).crystalAmountFinal + " " + BlSingleton<StringDataTable>.Instance.Get("itm012"),
        TIER60_PRODUCT_ID,
        BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER60_PRODUCT) + 1).crystalAmountFinal + BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER60_PRODUCT) + 1).eventCrystalBonusAmount,
        CRYSTAL_CURRENCY_ITEM_ID,
        new PurchaseWithMarket(TIER60_PRODUCT_ID, BlSingleton<PriceDataTable>.Instance.Get(Market.Google, (int)(TZStoreAsset.ProductID.TIER60_PRODUCT) + 1).price)
        );
    

        public int GetVersion() 
        {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies() 
        {
            return new VirtualCurrency[]{CRYSTAL_CURRENCY};
        }

        public VirtualGood[] GetGoods() 
        {
            // No virtual goods are sold; only currency packs.
            return new VirtualGood[]{};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks() 
        {
            // Listed in the same order as the ProductID values.
            return new VirtualCurrencyPack[]{CRYSTAL_TIER_02, CRYSTAL_TIER_05, CRYSTAL_TIER_10, CRYSTAL_TIER_25, CRYSTAL_TIER_50, CRYSTAL_TIER_60};
        }

        public VirtualCategory[] GetCategories() 
        {
            return new VirtualCategory[0];
        }
}
