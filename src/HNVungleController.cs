/*
 * Rewarded-video controller backed by the VungleAndroid plugin. Awake registers it under "vungle"
 * in HNAdsManager.movieControllerMap. Availability and display calls go straight to the plugin,
 * and onPause and onResume pass lifecycle changes through to it. Init attaches it with
 * HNVungleAndroidEventListener only when enableVungle allows it.
 */
using UnityEngine;

public class HNVungleController : HNAdsMovieBaseController {
	public static HNVungleController instance = null;
	/// <summary>
	/// These values are read from AppController the first time the class is used, so
	/// AppController.instance must exist before then.
	/// </summary>
	public static string APP_ID = AppController.instance.GetStringConfig("vungleAppId");
	public static bool showCloseButton = AppController.instance.GetBoolConfig("showVungleCloseBtn");
	public static bool enableLogging = AppController.instance.GetBoolConfig("enableVungleLogging");
	
	public void Awake() {
        instance = this;
		HNAdsManager.movieControllerMap["vungle"] = this;
        // The plugin is started with the app ID only after the controller is registered in the
        // map.
        VungleAndroid.init(APP_ID);
	}
	
	public override bool IsMovieAvailable() {
		bool available = false;
		available = VungleAndroid.isVideoAvailable ();
        return available;
    }

    public override void DisplayMovie(string userId) {
        // The close-button choice comes from the showVungleCloseBtn setting, and userId is passed
        // on to the incentivized advert.
        VungleAndroid.displayIncentivizedAdvert(showCloseButton, userId);
	}
	
	public void onPause() {
		VungleAndroid.onPause ();
	}
	
	public void onResume() {
		VungleAndroid.onResume ();
	}
	
	public static void Init(GameObject go) {
		HNDebug.Log("HNVungleController: enableVungle: "+HNAdsMovieBaseController.Enabled("enableVungle"));
		if(!HNAdsMovieBaseController.Enabled("enableVungle")) {
			return;
		}
		
		// Awake sets instance, so calling Init again adds no second controller or listener.
		if(instance == null) {
			go.AddComponent<HNVungleController>();
			go.AddComponent<HNVungleAndroidEventListener>();
		}
	}
}
