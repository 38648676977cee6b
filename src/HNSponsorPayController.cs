/*
 * Rewarded-video controller backed by the SponsorPay plugin. Awake registers it in
 * HNAdsManager.movieControllerMap under "sponsorpay", and Start subscribes to the plugin's events.
 * startSponsorPay must then run before offers are requested. The response and error events set
 * isMBEOffersAvailable, which IsMovieAvailable reports. DisplayMovie starts the engagement and
 * clears that flag, and the result event stores the message and broadcasts CLOSE_VIDEO_EVENT.
 */
using UnityEngine;
using SponsorPay;

public class HNSponsorPayController : HNAdsMovieBaseController {
	
	public static HNSponsorPayController instance = null;
	/// <summary>
	/// These static initializers read AppController.instance the first time the class is used, so
	/// that instance must already exist.
	/// </summary>
	private static string appId = AppController.instance.GetStringConfig("appId");
	private static string securityToken = AppController.instance.GetStringConfig("securityToken");
	
	public string mbeResult;
	public bool isMBEOffersAvailable = false;
	
	private SponsorPayPlugin sponsorPayPlugin;
	
	public void Awake() {
		instance = this;
		HNAdsManager.movieControllerMap["sponsorpay"] = this;
	}
	
	public void Start() {
		// Get a reference to the SponsorPayPlugin object
		// instance to be able to invoke methods on it
		HNDebug.Log("SponsorPaySDKDemo's Start invoked");
		// sponsorPayPlugin is null until this line runs, so startSponsorPay, requestMBEOffers or
		// DisplayMovie called before Start would throw.
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
		
		// React to events of interest
		sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
		sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
		sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;
		sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
	}
	
	public void startSponsorPay(string userId) {
		HNDebug.Log("HNSponsorPayController: startSponsorPay: " + userId);
		
		sponsorPayPlugin.Start(appId, userId, securityToken);
		sponsorPayPlugin.ShowBrandEngageRewardNotification(false);
	}
	
	public void requestMBEOffers() {
		HNDebug.Log("HNSponsorPayController:requestMBEOffers");
		sponsorPayPlugin.RequestBrandEngageOffers(string.Empty, false);
	}
	
	public override bool IsMovieAvailable() {
		return isMBEOffersAvailable;
	}
	
	public override void DisplayMovie(string userId) {
		sponsorPayPlugin.StartBrandEngage();
		// Clearing the flag makes IsMovieAvailable report false until a new request answers with
		// offers available.
		isMBEOffersAvailable = false;
	}
	
	public void OnSPBrandEngageResponseReceived(bool offersAvailable) {
		HNDebug.Log("HNSponsorPayController: OnSPBrandEngageResponseReceived: offersAvailable: "+offersAvailable);
		if (offersAvailable) { // MBE offers available
			isMBEOffersAvailable = true;
		} else { // No MBE offers available
			isMBEOffersAvailable = false;
		}
	}
	
	/// <summary>
	/// An error leaves no offers to show, so availability is reset just as for an empty response.
	/// </summary>
	public void OnSPBrandEngageErrorReceived(string message) {
		HNDebug.Log("HNSponsorPayController: OnSPBrandEngageErrorReceived: message: "+message);
		// This gets called when an error was received when requesting MBE offers
		isMBEOffersAvailable = false;
	
	}
	
	public void OnNativeExceptionReceivedFromSDK(string message) {
		HNDebug.Log("HNSponsorPayController: OnNativeExceptionReceivedFromSDK: message: "+message);
	}
	
	public void OnMBEResultReceived(string message) {
		HNDebug.Log("HNSponsorPayController: OnMBEResultReceived: message: "+message);
		mbeResult = message;
		// Listeners of CLOSE_VIDEO_EVENT learn through Messenger that the engagement has finished.
		Messenger.Broadcast(MessengerEventType.CLOSE_VIDEO_EVENT);
	}
	
	public static void Init(GameObject go) {
		HNDebug.Log("HNSponsorPayController: enableSponsorPay: "+HNAdsMovieBaseController.Enabled("enableSponsorPay"));
		if(!HNAdsMovieBaseController.Enabled("enableSponsorPay")) {
			return;
		}
		
		if(instance == null) {
			// Both components go on the same object, and Start later reads
			// SponsorPayPluginMonoBehaviour.PluginInstance.
			go.AddComponent<SponsorPayPluginMonoBehaviour>();
			go.AddComponent<HNSponsorPayController>();
		}
	}
}
