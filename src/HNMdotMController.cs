/*
 * Starts the MdotM plugin on Awake, and Init attaches it with its event listener only when the
 * enableMdotm setting allows it.
 */
using UnityEngine;

public class HNMdotMController : HNAdsBaseController {

	private const int REFRESH_INITERVAL = 30;
	private const bool ENABLED_CACHING = true;
	
	//get the instance of controller
	public static HNMdotMController instance;

	public void Awake () {
		instance = this;
		MdotMAndroid.init(Settings.AppId, REFRESH_INITERVAL, false, ENABLED_CACHING);
	}
	
	public static void Init(GameObject go) {
		if(!Enabled("enableMdotm")) {
			return;
		}
		// Awake sets instance, so once the component exists, calling Init again adds nothing.
		if(instance == null) {
			go.AddComponent<HNMdotMController>();
			go.AddComponent<HNMdotMAndroidEventListener>();
		}
	}
}
