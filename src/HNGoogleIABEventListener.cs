/*
 * Forwards Google Play billing events from the plugin to the helper held by AppController.instance
 * and, for the support and inventory events, to LogSystem. Handlers are added in Start and removed
 * in OnDestroy, so they stay attached for the object's whole lifetime regardless of whether it is
 * enabled. Each success or failure event is routed to the helper's matching Callback or Errback
 * method, with one exception: the awaiting-verification event is only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class HNGoogleIABEventListener : MonoBehaviour
{
	// Listens to all the events.  All event listeners MUST be removed before this object is disposed!
	void Start()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	
	void OnDestroy()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void billingSupportedEvent()
	{
		HNDebug.Log( "billingSupportedEvent" );
		AppController.instance.googleIABHelper.SupportCallback();
		// The fixed "No Error" text fills the error slot of the analytics log on the success path.
		LogSystem.LogPurchaseSupported(true, "No Error");
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		HNDebug.Log( "billingNotSupportedEvent: " + error );
		AppController.instance.googleIABHelper.SupportErrback(error);
		LogSystem.LogPurchaseSupported(false, error);
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		HNDebug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		// The helper receives the purchases and SKUs before the analytics summary is built.
		AppController.instance.googleIABHelper.QueryProductsCallback(purchases, skus);
		string skuInfo = string.Empty;
		// Builds a summary of productId:price pairs, each followed by a comma, so two SKUs give
		// "a:1,b:2," and an empty list gives an empty string.
		foreach(GoogleSkuInfo skuInfoInstance in skus){
			skuInfo += skuInfoInstance.productId;
			skuInfo += ":";
			skuInfo += skuInfoInstance.price;
			skuInfo += ",";
		}
		LogSystem.LogPurchaseProductInfo(true, skuInfo);
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		HNDebug.Log( "queryInventoryFailedEvent: " + error );
		AppController.instance.googleIABHelper.QueryProductsErrback(error);
		LogSystem.LogPurchaseProductInfo(false, error);
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		// Nothing is forwarded at this stage; the purchase reaches the helper later through
		// purchaseSucceededEvent.
		HNDebug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		HNDebug.Log( "purchaseSucceededEvent: " + purchase );
		AppController.instance.googleIABHelper.PurchaseCallback(purchase);
	}
	
	
	void purchaseFailedEvent( string error )
	{
		HNDebug.Log( "purchaseFailedEvent: " + error );
		AppController.instance.googleIABHelper.PurchaseErrback(error);
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		HNDebug.Log( "consumePurchaseSucceededEvent: " + purchase );
		// Consumption results reach the helper only through this handler and
		// consumePurchaseFailedEvent.
		AppController.instance.googleIABHelper.ConsumeCallback(purchase);
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		HNDebug.Log( "consumePurchaseFailedEvent: " + error );
		AppController.instance.googleIABHelper.ConsumeErrback(error);
	}
}
