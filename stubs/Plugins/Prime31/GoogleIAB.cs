// Stands in for Prime31's Google in-app billing plugin (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo). Billing reports itself supported and lists the products asked
// for, with no price known, but answers unpaid: every purchase fails and nothing is bought.
// Only a test's own call to GoogleIABManager.TestOnlyCompletePurchase reports a purchase.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;

	public override string ToString()
	{
		return productId;
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;

	public override string ToString()
	{
		return productId + ": " + price;
	}
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			skuInfos.Add(new GoogleSkuInfo { productId = sku, price = string.Empty });
		GoogleIABManager.InventoryQueried(skuInfos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GoogleIABManager.PurchaseFailed("Payment for " + sku + " was not completed");
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.Consumed(new GooglePurchase { productId = sku });
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	/// <summary>Test-only: reports a paid purchase of productId, as the store would after payment. The game never calls it.</summary>
	public static void TestOnlyCompletePurchase(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(new GooglePurchase { productId = productId });
	}

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void InventoryQueried(List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
	}

	internal static void PurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void Consumed(GooglePurchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}
}
