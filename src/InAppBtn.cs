/*
 * Handles Google Play in-app billing through OpenIAB and turns purchase results into saved game
 * state. Start maps the SKUs and calls OpenIAB.init, whose outcome arrives through the static
 * events subscribed in OnEnable. A billingSupported callback marks the component initialized and
 * queries the inventory. Only after that does PurchaseCall forward purchase requests. Coin SKUs
 * are consumed, the premium pack unlocks content through Data.PremiumPurchased, and the pro SKU
 * stores RemoveAds in PlayerPrefs and hides the ad; the query, purchase and consume handlers also
 * record a status string in _label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OnePF;

public class InAppBtn : MonoBehaviour
{
	private const string SKU = "sku";

	// Keys are defined in Google Play Console
	public const string SKU_100_COINS = "buy_100_coins_1";
	public const string SKU_150_COINS = "buy_150_coins_2";
	public const string SKU_200_COINS = "buy_200_coins_3";
	public const string SKU_250_COINS = "buy_2500_coins_4";
	public const string SKU_PREMIUM_PACK = "thispremium_pack";
	public const string SKU_BUY_PRO = "thisbuy_pro";

	/// <summary>
	/// Set to true only by billingSupportedEvent and to false by billingNotSupportedEvent;
	/// PurchaseCall does nothing while it is false.
	/// </summary>
	private bool _isInitialized = false;
	private Inventory _inventory;

	private string _label = string.Empty;

	/// <summary>
	/// Subscribes to static events, so each handler added here must be removed in OnDisable, or a
	/// disabled or destroyed instance would still be called.
	/// </summary>
	void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void Awake()
	{
		// Keeps the object across scene loads so its subscriptions and initialized state stay
		// alive when callbacks arrive after a scene change.
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start()
	{
		// Maps each internal SKU to its Google Play product id, so purchaseProduct and GetPurchase
		// can be called with the internal names.
		OpenIAB.mapSku(SKU_100_COINS, OpenIAB_Android.STORE_GOOGLE, "buy_100_coins_1");
		OpenIAB.mapSku(SKU_150_COINS, OpenIAB_Android.STORE_GOOGLE, "buy_150_coins_2");
		OpenIAB.mapSku(SKU_200_COINS, OpenIAB_Android.STORE_GOOGLE, "buy_200_coins_3");
		OpenIAB.mapSku(SKU_250_COINS, OpenIAB_Android.STORE_GOOGLE, "buy_250_coins_4");
		OpenIAB.mapSku(SKU_PREMIUM_PACK, OpenIAB_Android.STORE_GOOGLE, "thispremium_pack");
		OpenIAB.mapSku(SKU_BUY_PRO, OpenIAB_Android.STORE_GOOGLE, "thisbuy_pro");

		string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		// Restricts store selection to Google Play alone and registers the key for that store.
		Options options = new Options
		{
			checkInventory = false,
			verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
			prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
			availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
			storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, key } },
			storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
		};
		
		// Asynchronous; nothing can be bought until billingSupportedEvent has fired.
		OpenIAB.init(options);
	}

	/// <summary>
	/// productType should be one of the SKU constants above; requests made before billing support
	/// is reported are dropped without notice, and an empty payload is sent.
	/// </summary>
	public void PurchaseCall(string productType)
	{
		if(_isInitialized)
			OpenIAB.purchaseProduct(productType, "");
	}

	#region Billing initialize
	private void billingSupportedEvent()
	{
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");

		// check SKUs defined in Google Play Console
		OpenIAB.queryInventory(new string[] { SKU_BUY_PRO });
	}

	private void billingNotSupportedEvent(string error)
	{
		_isInitialized = false;
		Debug.Log("billingNotSupportedEvent: " + error);
	}
	#endregion

	#region Billing query
	/// <summary>
	/// Re-applies the non-consumable entitlements on every successful query and consumes any coin
	/// purchase still owned. A null inventory is ignored and leaves _inventory and _label
	/// unchanged.
	/// </summary>
	private void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		if (inventory != null)
		{
			_label = inventory.ToString();
			this._inventory = inventory;
			
			Purchase premiumPack = inventory.GetPurchase(SKU_PREMIUM_PACK); 
			bool hasBought = premiumPack != null; 
			Debug.Log("User " + (hasBought ? "HAS" : "HAS NOT") + " purchased premium pack"); 

			if(hasBought)
			{
				Data.PremiumPurchased();
			}

			Purchase buyPro = inventory.GetPurchase(SKU_BUY_PRO); 
			hasBought = buyPro != null; 
			Debug.Log("User " + (hasBought ? "HAS" : "HAS NOT") + " purchased pro"); 
			
			if(hasBought)
			{
				PlayerPrefs.SetInt("RemoveAds", 1); 
				
				PlayerPrefs.Save(); 
				
				// Needs a GameObject named AdMob with a GoogleMobileAdsDemoScript in the loaded
				// scene; if Find returns null, this chain throws.
				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd(); 
			}

			Purchase coins100 = inventory.GetPurchase(SKU_100_COINS);
			if(coins100 != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_100_COINS));
			}

			Purchase coins150 = inventory.GetPurchase(SKU_150_COINS);
			if(coins150 != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_150_COINS));
			}

			Purchase coins200 = inventory.GetPurchase(SKU_200_COINS);
			if(coins200 != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_200_COINS));
			}

			Purchase coins250 = inventory.GetPurchase(SKU_250_COINS);
			if(coins250 != null)
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(SKU_250_COINS));
			}
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		_label = error;
	}
	#endregion

	#region Purchase
	/// <summary>
	/// Grants a completed purchase by SKU. The premium and pro grants only set fixed PlayerPrefs
	/// values, so granting them again has no further effect.
	/// </summary>
	private void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		_label = "PURCHASED:" + purchase.ToString();

		switch(purchase.Sku)
		{
		// Consumption completes asynchronously and reports back through
		// consumePurchaseSucceededEvent or consumePurchaseFailedEvent.
		case SKU_100_COINS:
			OpenIAB.consumeProduct(purchase);
			break;
		case SKU_150_COINS:
			OpenIAB.consumeProduct(purchase);
			break;
		case SKU_200_COINS:
			OpenIAB.consumeProduct(purchase);
			break;
		case SKU_250_COINS:
			OpenIAB.consumeProduct(purchase);
			break;
		case SKU_PREMIUM_PACK:
			Data.PremiumPurchased();
			break;
		case SKU_BUY_PRO:
			PlayerPrefs.SetInt("RemoveAds", 1); 
			
			PlayerPrefs.Save(); 
			
			GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd(); 
			break;

		// An unrecognized SKU is only logged; no state changes.
		default:
			Debug.LogWarning("Unknown SKU: " + purchase.Sku);
			break;
		}

	}

	/// <summary>
	/// errorCode is ignored; only the message is logged and kept.
	/// </summary>
	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log("purchaseFailedEvent: " + errorMessage);
		_label = "Purchase Failed: " + errorMessage;
	}
	#endregion

	#region Consume
	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		_label = "CONSUMED: " + purchase.ToString();
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		_label = "Consume Failed: " + error;
	}
	#endregion
}
