/*
 * Drives InAppBtn's purchases through OpenIAB, where a purchase succeeds only after payForTest has
 * paid its store SKU, and each payment serves a single purchase because purchaseProduct removes
 * it. SetUp adds the AdMob and billing objects and runs Frames(1) before any purchase. Each test
 * then checks the PlayerPrefs keys a product unlocks and the printed event lines that Take
 * returns.
 */
using OnePF;
using UnityEngine;
using Xunit;

public class BillingTests : SceneTest
{
	static InAppBtn SetUp()
	{
		new GameObject("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
		InAppBtn inApp = new GameObject("InAppBilling").AddComponent<InAppBtn>();
		Frames(1);
		return inApp;
	}

	[Fact]
	public void AnUnpaidPurchaseFailsAndUnlocksNothing()
	{
		InAppBtn inApp = SetUp();
		// This Take drops what set-up printed, so the assertion below sees only the two failures.
		Take();
		inApp.PurchaseCall(InAppBtn.SKU_PREMIUM_PACK);
		inApp.PurchaseCall(InAppBtn.SKU_BUY_PRO);
		// The failure text names the store SKU, as purchaseProduct builds it, not InAppBtn's
		// constant.
		Assert.Equal("purchaseFailedEvent: thispremium_pack was not paid for\npurchaseFailedEvent: thisbuy_pro was not paid for", Take());
		Assert.Equal(0, PlayerPrefs.GetInt("Truck2"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
	}

	[Fact]
	public void EachPaidProductGivesItsResult()
	{
		InAppBtn inApp = SetUp();
		// Paid under the store SKU, since purchaseProduct looks for payment after turning the app
		// SKU into the store SKU.
		OpenIAB.payForTest("thispremium_pack");
		inApp.PurchaseCall(InAppBtn.SKU_PREMIUM_PACK);
		Assert.Equal(1, PlayerPrefs.GetInt("Truck4"));
		Assert.Equal(12, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.Equal(22, PlayerPrefs.GetInt("UnlockedLevell"));
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Take();
		OpenIAB.payForTest("thisbuy_pro");
		inApp.PurchaseCall(InAppBtn.SKU_BUY_PRO);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.EndsWith("AdMob banner hidden", Take());
		// The store sells this pack under the SKU that mapSku gives it, and reports it under the app's.
		OpenIAB.payForTest("buy_250_coins_4");
		inApp.PurchaseCall(InAppBtn.SKU_250_COINS);
		Assert.EndsWith("consumePurchaseSucceededEvent: Purchase buy_2500_coins_4", Take());
		OpenIAB.payForTest("gems");
		// "gems" has no mapping, so it is paid and bought under that name and OpenIAB reports
		// success; the warning is expected from the game.
		inApp.PurchaseCall("gems");
		Assert.EndsWith("Warning: Unknown SKU: gems", Take());
	}

	[Fact]
	public void SetUpRestoresOwnedPacksAndConsumesCoins()
	{
		// Bought on an earlier install, with no game running to take them.
		foreach (string sku in new[] { InAppBtn.SKU_PREMIUM_PACK, InAppBtn.SKU_BUY_PRO, InAppBtn.SKU_100_COINS })
		{
			// Bought straight through OpenIAB before any InAppBtn exists, so the purchases sit in
			// OpenIAB's inventory for queryInventory to report at set-up.
			OpenIAB.payForTest(sku);
			OpenIAB.purchaseProduct(sku, "");
		}
		SetUp();
		Assert.Equal(1, PlayerPrefs.GetInt("Truck2"));
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		string said = Take();
		Assert.Contains("AdMob banner hidden", said);
		// The coins purchase is expected to be consumed last, while the packs stay unlocked.
		Assert.EndsWith("consumePurchaseSucceededEvent: Purchase buy_100_coins_1", said);
	}

	[Fact]
	public void PurchaseCallBeforeSetUpDoesNothing()
	{
		OpenIAB.payForTest("thispremium_pack");
		// No frame is run, so Start is never sent; the paid purchase is expected to print and
		// unlock nothing.
		new GameObject("InAppBilling").AddComponent<InAppBtn>().PurchaseCall(InAppBtn.SKU_PREMIUM_PACK);
		Assert.Equal("", Take());
		Assert.Equal(0, PlayerPrefs.GetInt("Truck2"));
	}

	[Fact]
	public void CoinsAdditionLogsTheCoins()
	{
		new GameObject("Data").AddComponent<Data>().CoinsAddition(150);
		Assert.Equal("150 coins added", Take());
	}
}
