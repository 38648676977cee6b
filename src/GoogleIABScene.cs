/*
 * The Google Play billing version of the purchase scene. Product checks and prices come from the
 * shared Google helper. Buying a product first sends a start-transaction request to the server
 * over the socket. On an OK response, the returned payload is handed to the helper's
 * PurchaseProduct. chosenWid holds the single product in flight between OnProduct and that
 * response. Enable is switched off while a purchase is pending and switched back on by the failure
 * response or the waiting and consume callbacks.
 */
using System;
using UnityEngine;

public class GoogleIABScene : PurchaseScene
{
	HNGoogleIABHelper shopHelper;

	/// <summary>
	/// Non-null only while a start-transaction request awaits its response, which stops OnProduct
	/// from sending a second request.
	/// </summary>
	private string chosenWid;

	public override void Start ()
	{
		shopHelper = AppController.instance.googleIABHelper;
		
		base.Start();
	}

	protected override bool ProductsDataIsReady()
	{
		return shopHelper.WProducts != null && shopHelper.WProducts.Count > 0;
	}

	protected override bool IsValidProduct(string wid)
	{
		return shopHelper.WProducts.ContainsKey(shopHelper.WProductIds[wid]);
	}

	protected override string GetPriceInStore(string wid)
	{
		// When Settings.useTestProduct is set, every wid is priced as the test product instead of
		// its mapped store id.
		GoogleSkuInfo skuInfo = shopHelper.WProducts[Settings.useTestProduct ? Settings.googleIABTestProductId : shopHelper.WProductIds[wid]];
		return skuInfo.price;
	}

	public override void PurchaseSucceeded(object wampum)
	{
		UpdateWampum(wampum);
	}

	public override void PurchaseWaiting(object dummy)
	{
		// The argument is converted to a bool, and only a false value re-enables the scene.
		bool cashing = Convert.ToBoolean(dummy);
		if(!cashing)
		{
			Enable = true;
		}		
	}

	public void ConsumePurchaseSucceeded(object dummy)
	{
		Enable = true;
	}
	
	public void ConsumePurchaseFailed(object dummy)
	{
		Enable = true;
	}

	public override void OnProduct(object wid)
	{
		base.OnProduct(wid);

		if (!AppController.instance.IsAppUpdatedOrUndetectable)
		{
		    AlertDialogModule.Alert(HNStrings.Get(HNString.IAB_WARNING), HNStrings.Get(HNString.IAB_SUGGEST_UPDATE_GOOGLE_PLAY),
		                            HNStrings.Get(HNString.OK));
			return;
		}
		
		if (shopHelper.WProductIds == null)
		{
			return;
		}

		HNDebug.Log("=====OnProduct=====" + wid);
		if (!shopHelper.IsSupported)
		{
            AlertDialogModule.Alert(string.Empty, HNStrings.Get(HNString.BILLING_IS_NOT_SUPPORTED), HNStrings.Get(HNString.OK));
			return;
		}

		// Taps are ignored while a transaction is already pending.
		if (chosenWid == null)
		{
			Enable = false;
			chosenWid = wid.ToString();

			IABv3StartTransactionMessage message = new IABv3StartTransactionMessage();
			message.Wid = wid.ToString();
			message.PackageName = Settings.AppId;
			message.Price = GetPriceInStore(wid.ToString());

			SocketsManager.instance.Send(message);
		}
	}

	public bool OnIABv3StartTransactionResponseMessage(IABv3StartTransactionResponseMessage msg)
	{
		if(msg.Result_code != IAB_START_TRANS_CODE.OK)
		{
            AlertDialogModule.Alert(string.Empty, msg.Desc, HNStrings.Get(HNString.OK));
			chosenWid = null;
			Enable = true;
			return true;
		}

		// On success the pending wid is cleared, but Enable is not restored here.
		shopHelper.PurchaseProduct(chosenWid, msg.Payload);
		chosenWid = null;
		return true;
	}
}
