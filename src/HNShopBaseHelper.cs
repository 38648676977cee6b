/*
 * Base for store helpers: holds a product-id map whose setter runs the subclass init hook, and
 * broadcasts store results as PRODUCTS_EVENT messages with one of the constant method names and a
 * string payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HNShopBaseHelper : MonoBehaviour
{
	public const string QUERY_PRODUCTS_SUCCEEDED_METHOD = "GetWampumProductsSucceeded";
	public const string QUERY_PRODUCTS_FAILED_METHOD = "GetWampumProductsFailed";
	public const string PURCHASE_SUCCEEDED_METHOD = "PurchaseSucceeded";
	public const string PURCHASE_FAILED_METHOD = "PurchaseFailed";
	public const string PURCHASE_WAITING_METHOD = "PurchaseWaiting";
	public const string CONSUME_PURCHASE_SUCCEEDED_METHOD = "ConsumePurchaseSucceeded";
	public const string CONSUME_PURCHASE_FAILED_METHOD = "ConsumePurchaseFailed";

	protected Dictionary<string, string> wProductIds;
	public Dictionary<string, string> WProductIds {
		get { return wProductIds; }
		// Assigning the map, even the same one again, reruns init, so subclasses set up from the
		// current map.
		set {
			wProductIds = value;
			init();
		}
	}

	protected virtual void init() {}

	protected void BroadcastMessage(string method, string param) {
		Messenger.Broadcast<string, string>(MessengerEventType.PRODUCTS_EVENT, method, param);
	}

	protected void AlertForSuccessfulWampumPurchase(int deltaWampum) {
		HNScene curScene = HNSceneManager.instance.currentScene;
		bool isInGetWampumScene = false;
		// && binds tighter than ||, so being in the SaloonScene level counts by itself, even with
		// no current scene.
		if (curScene != null && curScene.gameObject.name.Contains("PurchaseScene")
		    || AppController.instance.currentLevel == "SaloonScene") 
		{
			isInGetWampumScene = true;
		}
		
		AlertDialogModule.AlertForSuccessfulWampumPurchase(deltaWampum, isInGetWampumScene);
	}

}
