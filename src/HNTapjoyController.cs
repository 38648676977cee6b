/*
 * Connects to Tapjoy on Awake, using connect flags that depend on the platform. It reports
 * completed game actions and opens the offer wall through TapjoyPlugin. App credentials and action
 * IDs come from AppController string settings. Init attaches the controller with
 * HNTapjoyEventListener only when enableTapjoy allows it and no instance exists yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class HNTapjoyController : HNAdsBaseController {
	
	//get the instance of controller
	public static HNTapjoyController instance;
	
	private static string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	private static string ENABLE_LOGGING_ANDROID = "enable_logging";

	public void Awake() {
		instance = this;
	
		//start a connect call for one receiving one key for the game to use
		Dictionary<string, object> connectFlags = new Dictionary<string, object>();
		// The logging flag is added only in non-release builds, under a key name that differs per
		// platform. On other platforms the dictionary stays empty.
		if(Application.platform == RuntimePlatform.Android) {
			if(!Settings.Release) {
				connectFlags.Add(ENABLE_LOGGING_ANDROID, true);
			}
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			if(!Settings.Release) {
				connectFlags.Add(ENABLE_LOGGING_IOS, true);
			}
			// This flag is added on iPhone in every build, release or not.
			connectFlags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
		}
		// The callback handler is set before RequestTapjoyConnect, so callbacks from that request
		// have a target object.
		TapjoyPlugin.SetCallbackHandler(gameObject.name);
		TapjoyPlugin.RequestTapjoyConnect(AppController.instance.GetStringConfig("tapjoyAppId"), 
			  AppController.instance.GetStringConfig("tapjoyAppSecretKey"), connectFlags);
	}
	
	public void CompleteRegistration() {
		string actionId = AppController.instance.GetStringConfig("tapjoyRegistrationActionId");
		// A missing or empty action ID means that action is not configured, and nothing is sent.
		// ReachToLevel2 and FinishTutorial follow the same rule.
		if(!string.IsNullOrEmpty(actionId)) {
			TapjoyPlugin.ActionComplete(actionId);
		}
	}
	
	public void ReachToLevel2() {
		string actionId = AppController.instance.GetStringConfig("tapjoyLevel2ActionId");
		if(!string.IsNullOrEmpty(actionId)) {
			TapjoyPlugin.ActionComplete(actionId);
		}
	}
	
	public void FinishTutorial() {
		string actionId = AppController.instance.GetStringConfig("tapjoyFinishTutorialActionId");
		if(!string.IsNullOrEmpty(actionId)) {
			TapjoyPlugin.ActionComplete(actionId);
		}
	}
	
	public void ShowOffers(string playerId) {
		// The offer wall has its own switch, so Tapjoy can be connected while offers stay off.
		if(!Enabled("enableTapjoyOffers")) {
			return;
		}
		// The user ID is set before the wall is shown.
		TapjoyPlugin.SetUserID (playerId);
		TapjoyPlugin.ShowOffers ();
	}
	
	public static void Init(GameObject go) {
		if(!Enabled("enableTapjoy")) {
			return;
		}
		
		if(instance == null) {
			go.AddComponent<HNTapjoyController>();
			go.AddComponent<HNTapjoyEventListener>();
		}
	}
		
}
