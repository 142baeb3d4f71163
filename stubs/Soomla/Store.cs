// Stands in for SOOMLA Store (Soomla.Store), the in-app billing service: it holds the store's assets and answers unpaid — a purchase completes only when a caller raises StoreEvents.OnMarketPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla
{
	public abstract class SoomlaEntity
	{
		public string Name;
		public string Description;
		public string ID;
		protected SoomlaEntity(string name, string description, string id) { Name = name; Description = description; ID = id; }
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem : SoomlaEntity
	{
		public string ItemId { get { return ID; } }
		protected VirtualItem(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = "";
		public string MarketCurrencyCode = "";
		public long MarketPriceMicros;
		public MarketItem(string productId, double price) { ProductId = productId; Price = price; }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;
		public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal) : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
	}

	public static class StoreInfo
	{
		internal static readonly Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
		public static List<VirtualCategory> Categories = new List<VirtualCategory>();

		internal static void SetStoreAssets(IStoreAssets assets)
		{
			Currencies = assets.GetCurrencies().ToList();
			Goods = assets.GetGoods().ToList();
			CurrencyPacks = assets.GetCurrencyPacks().ToList();
			Categories = assets.GetCategories().ToList();
			Items.Clear();
			foreach (VirtualItem item in Currencies.Cast<VirtualItem>().Concat(Goods).Concat(CurrencyPacks)) Items[item.ItemId] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (!Items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException("itemId", itemId);
			return item;
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (PurchasableVirtualItem item in Items.Values.OfType<PurchasableVirtualItem>())
			{
				PurchaseWithMarket pwm = item.PurchaseType as PurchaseWithMarket;
				if (pwm != null && pwm.MarketItem.ProductId == productId) return item;
			}
			throw new VirtualItemNotFoundException("productId", productId);
		}
	}

	public static class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			if (Initialized) return false;
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>
		/// Both are empty here, while in SOOMLA they start and stop the billing service in the
		/// background.
		/// </summary>
		public static void StartIabServiceInBg() { }
		public static void StopIabServiceInBg() { }
	}

	/// <summary>
	/// Only BuyItem is offered, while SOOMLA's StoreInventory also reads and changes item balances
	/// and buys items priced in virtual currency from a balance.
	/// </summary>
	public static class StoreInventory
	{
		/// <summary>No market can be reached from here: a market purchase never completes by itself and is reported cancelled.</summary>
		public static void BuyItem(string itemId, string payload = "")
		{
			// Every purchasable item is treated as a market purchase here, whatever its
			// PurchaseType, while SOOMLA pays for items priced in virtual currency from a currency
			// balance.
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null) throw new VirtualItemNotFoundException("itemId", itemId);
			StoreEvents.OnMarketPurchaseStarted(item);
			UnityEngine.Debug.Log("[Soomla] purchase of " + itemId + " cancelled: no market on this machine");
			StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}
}
