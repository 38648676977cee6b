using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Google Play billing for the wampum products. Setting WProductIds (wid to store product id)
/// starts billing; HNGoogleIABEventListener hands each billing answer back here, and the outcome
/// goes out to the purchase screens as a PRODUCTS_EVENT.
/// </summary>
public class HNGoogleIABHelper : HNShopBaseHelper
{
	public bool IsSupported { get; private set; }

	/// <summary>
	/// The store's product details by product id, filled once the inventory query answers.
	/// </summary>
	public Dictionary<string, GoogleSkuInfo> WProducts { get; private set; }

	protected override void init()
	{
		GoogleIAB.init(Settings.googleIABPublicKey);
	}

	/// <summary>
	/// wid's product, or the test product when Settings.useTestProduct is on, is bought with the
	/// payload the game server issued for this transaction.
	/// </summary>
	public void PurchaseProduct(string wid, string payload)
	{
		string productId = Settings.useTestProduct ? Settings.googleIABTestProductId : wProductIds[wid];
		GoogleIAB.purchaseProduct(productId, payload);
	}

	public void SupportCallback()
	{
		IsSupported = true;
		List<string> productIds = new List<string>(wProductIds.Values);
		if (Settings.useTestProduct)
			productIds.Add(Settings.googleIABTestProductId);
		GoogleIAB.queryInventory(productIds.ToArray());
	}

	public void SupportErrback(string error)
	{
		IsSupported = false;
		BroadcastMessage(QUERY_PRODUCTS_FAILED_METHOD, error);
	}

	/// <summary>
	/// Purchases still owned from an earlier run are consumed, so they can be bought again.
	/// </summary>
	public void QueryProductsCallback(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		WProducts = new Dictionary<string, GoogleSkuInfo>();
		foreach (GoogleSkuInfo sku in skus)
			WProducts[sku.productId] = sku;
		foreach (GooglePurchase purchase in purchases)
			GoogleIAB.consumeProduct(purchase.productId);
		BroadcastMessage(QUERY_PRODUCTS_SUCCEEDED_METHOD, null);
	}

	public void QueryProductsErrback(string error)
	{
		BroadcastMessage(QUERY_PRODUCTS_FAILED_METHOD, error);
	}

	/// <summary>
	/// The game server credits the wampum for a paid purchase; here the purchase is consumed and
	/// the screens are told the wampum is being cashed.
	/// </summary>
	public void PurchaseCallback(GooglePurchase purchase)
	{
		BroadcastMessage(PURCHASE_WAITING_METHOD, bool.TrueString);
		GoogleIAB.consumeProduct(purchase.productId);
	}

	public void PurchaseErrback(string error)
	{
		BroadcastMessage(PURCHASE_FAILED_METHOD, error);
	}

	public void ConsumeCallback(GooglePurchase purchase)
	{
		BroadcastMessage(CONSUME_PURCHASE_SUCCEEDED_METHOD, purchase.productId);
	}

	public void ConsumeErrback(string error)
	{
		BroadcastMessage(CONSUME_PURCHASE_FAILED_METHOD, error);
	}
}
