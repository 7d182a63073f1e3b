// Stand-in for the Soomla store plugin (namespaces Soomla, Soomla.Store): the store's items, the
// balances in StoreInventory (kept in memory) and the StoreEvents the game listens to. There is no
// app store here: a market purchase is answered as cancelled and nothing is granted.
// StoreTestSupport.TestPaid: only tests set it. When true, a market purchase is answered as paid:
// the pack's currency is given through StoreInventory and OnMarketPurchase is raised. Nothing else
// (no setting, file or environment variable) turns it on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	/// <summary>Only tests set this.</summary>
	public static class StoreTestSupport
	{
		public static bool TestPaid = false;
	}

	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets assets)
		{
			StoreInfo.Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
			StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
			Debug.Log("SoomlaStore: initialized with " + StoreInfo.Currencies.Count + " currencies and " + StoreInfo.CurrencyPacks.Count + " packs (no app store)");
		}
	}

	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
	}

	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<int> OnUnexpectedStoreError;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;

		internal static void MarketPurchase(PurchasableVirtualItem item) { OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>()); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) { OnMarketPurchaseCancelled?.Invoke(item); }
		internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int added) { OnCurrencyBalanceChanged?.Invoke(currency, balance, added); }
	}

	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			return balances.TryGetValue(itemId, out int balance) ? balance : 0;
		}

		public static void BuyItem(string itemId)
		{
			VirtualCurrencyPack item = StoreInfo.CurrencyPacks.Find(p => p.ItemId == itemId);
			if (item == null) throw new Exception("No purchasable item with id " + itemId);
			if (!StoreTestSupport.TestPaid)
			{
				Debug.Log("SoomlaStore: purchase of " + itemId + " cancelled (no app store)");
				StoreEvents.MarketPurchaseCancelled(item);
				return;
			}
			Debug.Log("SoomlaStore: purchase of " + itemId + " paid (test)");
			item.Give(1);
			StoreEvents.MarketPurchase(item);
		}

		public static void TakeItem(string itemId, int amount)
		{
			ChangeBalance(itemId, -amount);
		}

		internal static void ChangeBalance(string itemId, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			balances[itemId] = balance;
			Debug.Log("SoomlaStore: balance of " + itemId + " is " + balance);
			VirtualCurrency currency = StoreInfo.Currencies.Find(c => c.ItemId == itemId);
			if (currency != null) StoreEvents.CurrencyBalanceChanged(currency, balance, amount);
		}
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		/// <summary>Gives amount packs: CurrencyAmount each of the pack's currency.</summary>
		public void Give(int amount)
		{
			StoreInventory.ChangeBalance(CurrencyItemId, CurrencyAmount * amount);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		/// <summary>The price as the app store formats it; empty, as no store is reached here.</summary>
		public string MarketPriceAndCurrency = "";

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
