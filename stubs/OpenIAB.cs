// Stand-in for the OpenIAB billing plug-in (namespace OnePF): the store's billing service is not here and is not
// rebuilt. It keeps each app SKU's store SKU from mapSku and raises its events at once. It answers unpaid: a
// purchase succeeds only where a test's own call (payForTest) has paid for that store SKU. Nothing else pays.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class Purchase
	{
		public string Sku { get; internal set; }

		public override string ToString()
		{
			return "Purchase " + Sku;
		}
	}

	public class Inventory
	{
		internal readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

		public Purchase GetPurchase(string sku)
		{
			Purchase purchase;
			purchases.TryGetValue(sku, out purchase);
			return purchase;
		}

		public override string ToString()
		{
			return "Inventory [" + string.Join(", ", purchases.Keys) + "]";
		}
	}

	public static class OpenIABEventManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class OpenIAB
	{
		static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
		static readonly HashSet<string> paid = new HashSet<string>();
		static Inventory inventory = new Inventory();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			storeSkus[sku] = storeSku;
		}

		public static void init(Options options)
		{
			if (OpenIABEventManager.billingSupportedEvent != null)
				OpenIABEventManager.billingSupportedEvent();
		}

		public static void queryInventory(string[] skus)
		{
			if (OpenIABEventManager.queryInventorySucceededEvent != null)
				OpenIABEventManager.queryInventorySucceededEvent(inventory);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			string storeSku;
			if (!storeSkus.TryGetValue(sku, out storeSku))
				storeSku = sku;
			if (!paid.Remove(storeSku))
			{
				if (OpenIABEventManager.purchaseFailedEvent != null)
					OpenIABEventManager.purchaseFailedEvent(1, storeSku + " was not paid for");
				return;
			}
			Purchase purchase = new Purchase { Sku = sku };
			inventory.purchases[sku] = purchase;
			if (OpenIABEventManager.purchaseSucceededEvent != null)
				OpenIABEventManager.purchaseSucceededEvent(purchase);
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (inventory.purchases.Remove(purchase.Sku))
			{
				if (OpenIABEventManager.consumePurchaseSucceededEvent != null)
					OpenIABEventManager.consumePurchaseSucceededEvent(purchase);
			}
			else if (OpenIABEventManager.consumePurchaseFailedEvent != null)
				OpenIABEventManager.consumePurchaseFailedEvent(purchase.Sku + " is not owned");
		}

		// For tests only: pays for one purchase of a store SKU.
		public static void payForTest(string storeSku)
		{
			paid.Add(storeSku);
		}

		// For tests only: a new device, with nothing paid or owned.
		public static void resetForTest()
		{
			paid.Clear();
			inventory = new Inventory();
		}
	}
}
