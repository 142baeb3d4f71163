/*
 * Handles in-app crystal purchases through the Soomla store. Start subscribes to store events and
 * initializes the store with TZStoreAsset; the initialized event starts the billing service in the
 * background, and OnDestroy stops it and unsubscribes. BuyButtonClicked logs the attempt and
 * records which pack was picked, then RequestBuy shows a loading indicator and starts the market
 * purchase. onRequest blocks further requests until a purchase, cancel, error or refund event
 * clears it. A completed currency-pack purchase credits crystals, saves, synchronizes with the
 * server, logs the purchase and shows a popup.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;
using Soomla;

public class TZSoomla : MonoBehaviour
{
    string buyID;
    /// <summary>
    /// True from a buy request until one of the outcome events arrives.
    /// </summary>
    bool onRequest = false;
    List<VirtualCurrencyPack> currencyPackList;
    /// <summary>
    /// Set on click and read in OnMarketPurchase to count the purchase, so it always holds the most
    /// recently clicked pack.
    /// </summary>
    TZStoreAsset.ProductID purchaseID;


    void Awake()
    {
        // The loading object is created once and hidden here so the later Show and Hide calls have
        // an object to act on.
        UIInGameLoadingController.CreateInGameLoadingObject();
        UIInGameLoadingController.Hide();
    }

    void Start()
    {
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        StoreEvents.OnMarketRefund += OnMarketRefund;

        //	Initializes the SOOMLA Store.
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new TZStoreAsset());
        }
    }


    public void BuyButtonClicked(UIGemsData crystalInfo)
    {
        PurchasableVirtualItem buyItem = StoreInfo.GetPurchasableItemWithProductId(crystalInfo.PriceID);
        // Every pack in TZStoreAsset is sold with PurchaseWithMarket, which is where its
        // MarketItem comes from.
        MarketItem marketItem = ((buyItem.PurchaseType) as PurchaseWithMarket).MarketItem;
        purchaseID = crystalInfo.CurrencyPackListIndex;
        
        float localizedPrice = GetLocalizedPrice(marketItem);
        TZAnalyticsManager.LogTryPurchase(marketItem.MarketCurrencyCode, localizedPrice, ((VirtualCurrencyPack)buyItem).CurrencyAmount);
        RequestBuy(crystalInfo.PriceID);
    }

    void RequestBuy(string productID)
    {
		// While a request is pending, further clicks are ignored without any message.
		if (!onRequest){
			try
			{
				UIInGameLoadingController.Show();

				onRequest	= true;
				buyID	= productID;
				StoreInventory.BuyItem(buyID);
			}
			catch
			{
				// Clearing the flag after a thrown exception lets the player try to buy again.
				onRequest	= false;
			}
		}
    }


    public void OnSoomlaStoreInitialized()
    {
        SoomlaStore.StartIabServiceInBg();
    }


    void OnDestroy()
    {
        SoomlaStore.StopIabServiceInBg();

        StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
        StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
        StoreEvents.OnMarketRefund -= OnMarketRefund;
    }


    public void OnMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload) 
    {
        UIInGameLoadingController.Hide();

        VirtualCurrencyPack vcp = pvi as VirtualCurrencyPack;
        // Items that are not currency packs get no crystals, but the flag is still cleared below.
        if (vcp != null) 
        {
            int amount = vcp.CurrencyAmount;
            BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InAppBilling, amount);
            BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetAcquiredCrystal(amount);
            // Any pack purchase sets the ad-banner block flag.
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.adBannerBlocked = true;
            // The purchase counter is indexed by the ProductID value stored at click time.
            BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.purchaseList[(int)purchaseID]++;
            // Both save files are written before the server sync starts.
            BlSingleton<GameSaveDataManager>.Instance.FileSave();
            BlSingleton<StatisticsDataManager>.Instance.FileSave();

            BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_get_jewel(-6d).wav");

            // 서버 동기화
            BlSingleton<TZSynchronizeManager>.Instance.Synchronize();

            MarketItem marketItem = ((vcp.PurchaseType) as PurchaseWithMarket).MarketItem;
            float localizedPrice = GetLocalizedPrice(marketItem);
            string originalJson = string.Empty;
            string signature = string.Empty;
            string orderID = string.Empty;

            // originalJson and signature are read from the payload only when present; otherwise
            // they stay empty strings.
            if(payload.ContainsKey("originalJson"))
            {
                originalJson = payload["originalJson"];
            }
            
            if(payload.ContainsKey("signature"))
            {
                signature = payload["signature"];
            }
            
            TZAnalyticsManager.LogCompletedPurchase(originalJson, signature, orderID, marketItem.ProductId, marketItem.MarketCurrencyCode, localizedPrice, vcp.CurrencyAmount);
            UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("itm015"),BlSingleton<StringDataTable>.Instance.Get("itm016"), BlSingleton<StringDataTable>.Instance.Get("itm021"));
        }
        onRequest = false;
    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
    {
        // The failure text is followed by the item's description on a new line.
        UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("itm015"), BlSingleton<StringDataTable>.Instance.Get("itm017") + string.Format("\n{0}", pvi.Description), BlSingleton<StringDataTable>.Instance.Get("itm021"));
        UIInGameLoadingController.Hide();
        onRequest = false;
    }

    public void OnUnexpectedStoreError(int alsoPush) 
    {
        UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("itm015"),BlSingleton<StringDataTable>.Instance.Get("itm017"), BlSingleton<StringDataTable>.Instance.Get("itm021"));
        UIInGameLoadingController.Hide();
        onRequest = false;
    }

    /// <summary>
    /// A refund only hides the loader and clears the flag; no crystals are taken back here.
    /// </summary>
    public void OnMarketRefund(PurchasableVirtualItem pvi)
    {
        UIInGameLoadingController.Hide();
        onRequest = false;
    }


    float GetLocalizedPrice(MarketItem marketItem)
    {
        float localizedPrice = (float)(marketItem.Price);

        // Micros are used when at least 1: 1990000 becomes 1.99. Otherwise the configured Price is
        // used.
        if (1 <= marketItem.MarketPriceMicros)
        {
            localizedPrice = marketItem.MarketPriceMicros * 0.000001f;
        }
        
        return localizedPrice;
    }

}
