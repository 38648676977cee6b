/*
 * Fetches an ad-provider priority order from a remote service, with a comma-separated
 * moviePriority setting as the fallback. Init either builds the fallback order at once (when
 * enableUltra is false) or adds the component. InitUltra and RequestProviderOrder then format URLs
 * from config templates and fetch them in coroutines. A non-empty JSON array in the provider reply
 * replaces providersOrderList, gets the extra providers appended and sets isUltraOrder; otherwise
 * the self order is used. ResponseToUltra reports back to a provider entry's requestUrl with an
 * impression flag.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class HNUltraController : MonoBehaviour {
	
	private const string FEMALE_STR = "female";
	private const string MALE_STR = "male";
	
	public static readonly string PROVIDER_KEY = "provider";
	
	private const string ANDROID_PLATFORM = "android";
	private const string IPHONE_PLATFORM = "iphone";
	private const string IPOD_PLATFORM = "ipod";
	private const string IPAD_PLATFORM = "ipad";
	
	
	/// <summary>
	/// These static fields read AppController config the first time the class is used, so
	/// AppController.instance must exist by then.
	/// </summary>
	private static string INIT_URL = AppController.instance.GetStringConfig("ultraInitUrl");
	private static string CPV_URL = AppController.instance.GetStringConfig("ultraCpvUrl");
	private static string APPLICATION_KEY = AppController.instance.GetStringConfig("ultraAppKey");
	private static bool ENABLE_ULTRA = AppController.instance.GetBoolConfig("enableUltra");
	
	private const string REQUESTURL_KEY = "requestUrl";
	
	/// <summary>
	/// Nothing here resets this flag once it is true, so a later failed request keeps the existing
	/// list.
	/// </summary>
	public static bool isUltraOrder = false;
	
	public static HNUltraController instance = null;
	
	/// <summary>
	/// In the self order the elements are strings. Extra providers are added as Hashtables keyed by
	/// PROVIDER_KEY.
	/// </summary>
	public static ArrayList providersOrderList = new ArrayList();
	
	public void Awake() {
		instance = this;
	}
	
	private string GetUserGender(bool isFemale) {
		if(isFemale) {
			return FEMALE_STR;
		}
		return MALE_STR;
	}
	
	private string GetPlatform() {
		if(Application.platform == RuntimePlatform.Android) {
			return ANDROID_PLATFORM;
		}
		// Lowercasing and the ignore-case comparison both make the prefix match case-insensitive.
		// For example, a model "iPad4,1" returns "ipad".
		string deviceModel = SystemInfo.deviceModel.ToLower();
		bool iPhoneDetected = deviceModel.StartsWith(IPHONE_PLATFORM, StringComparison.OrdinalIgnoreCase);
		if(iPhoneDetected) {
            return IPHONE_PLATFORM;
        }
        bool iPadDetected = deviceModel.StartsWith(IPAD_PLATFORM, StringComparison.OrdinalIgnoreCase);
        if(iPadDetected) {
            return IPAD_PLATFORM;
        }
        bool iPodDetected = deviceModel.StartsWith(IPOD_PLATFORM, StringComparison.OrdinalIgnoreCase);
        if(iPodDetected) {
            return IPOD_PLATFORM;
        }
        // A model that matches none of the prefixes, such as an editor or desktop model, falls
        // back to "iphone".
        return IPHONE_PLATFORM;
	}
	
	private static void InitProvidersOrderBySelf() {
		string priorityStr = AppController.instance.GetStringConfig("moviePriority");
		// Split keeps empty entries, so "vungle,,sponsorpay" gives three items with an empty
		// middle one. Unlike AddExtraProviders, nothing is filtered out here.
		string[] providers = priorityStr.Split(new Char [] {','});
        providersOrderList = new ArrayList((ICollection)providers);
	}
	
	private void AddExtraProviders() {
		string extraProviders = AppController.instance.GetStringConfig("extraProviders");
		HNDebug.Log("HNUltraController: AddExtraProviders: "+extraProviders);
		if(!string.IsNullOrEmpty(extraProviders)) {
			string[] providers = extraProviders.Split(new Char [] {','});
			foreach(string provider in providers) {
				if(!string.IsNullOrEmpty(provider)) {
					Hashtable ht = new Hashtable();
					ht.Add(PROVIDER_KEY, provider);
					// Extra providers go after the entries returned by the server and carry only
					// the provider key.
					providersOrderList.Add(ht);
				}
			}
		}
	}
	
	public void InitUltra(HNPlayer player) {
		string playerId = player.Id.ToString();
		string userGender = GetUserGender(player.Is_female);
		// The template takes {0} as the app key, {1} as the player id and {2} as the gender.
		// CPV_URL adds {3} for the platform.
		string initUrl = string.Format(INIT_URL, APPLICATION_KEY, playerId, userGender);
		HNDebug.Log("HNUltraController: initUrl: "+initUrl);
		// The init reply is never read; the coroutine only waits for the request to finish.
		StartCoroutine(WaitForUltraInit(initUrl));
	}
	
	public void RequestProviderOrder(HNPlayer player) {
		string playerId = player.Id.ToString();
		string userGender = GetUserGender(player.Is_female);
		string platform = GetPlatform();
		string cpvURL = string.Format(CPV_URL, APPLICATION_KEY, playerId, userGender, platform);
		HNDebug.Log("HNUltraController: cpvURL: "+cpvURL);
		StartCoroutine(WaitForProvider(cpvURL));
	}
	
	public void ResponseToUltra(Hashtable providerTable, bool impression) {
		// Entries without requestUrl, such as the extra providers built in AddExtraProviders, are
		// skipped without any report.
		if(!providerTable.ContainsKey(REQUESTURL_KEY)) {
			return;
		}
		string ultraResponseURL = (string)providerTable[REQUESTURL_KEY];
		string impressionParams = "false";
		if(impression) {
			impressionParams = "true";
		}
		StringBuilder sb = new StringBuilder();
		// The URL must already carry a query string, because "&" is appended. For example,
		// "...?id=7" becomes "...?id=7&impression=true".
		string responseUrl = sb.Append(ultraResponseURL).Append("&impression=").Append(impressionParams).ToString();
		HNDebug.Log("HNUltraController: responseUrl: "+responseUrl);
		StartCoroutine(WaitForResponseToUltra(responseUrl));
	}
	
	private IEnumerator WaitForUltraInit(string uniqueUserURL) {
		WWW www = new WWW(uniqueUserURL);
		yield return www;
	}
	
	private IEnumerator WaitForProvider(string cpvURL) {
		WWW www = new WWW(cpvURL);
		yield return www;
		HNDebug.Log("HNUltraController: providers order from ultra: "+www.text);
		// Only a finished, error-free reply with a non-empty body is decoded.
		if(www.isDone && www.error == null && www.text != null && www.text.Length != 0) {
			// A body that is not a JSON array is treated like an empty array, so the
			// self-order fallback below still applies.
			ArrayList ultraProvidersOrder = MiniJSON.JsonDecode(www.text) as ArrayList;
			if(ultraProvidersOrder != null && ultraProvidersOrder.Count > 0) {
				isUltraOrder = true;
				providersOrderList = ultraProvidersOrder;
				AddExtraProviders();
			}
		}
		// This fallback runs after a failed request, an empty body, a non-array reply or an empty
		// array, unless an earlier request already set isUltraOrder.
		if(!isUltraOrder) {
			// if ultra isn't picked up, use "self-order"
			InitProvidersOrderBySelf();
		}
	}
	
	public IEnumerator WaitForResponseToUltra(string responseUrl) {
		WWW www = new WWW(responseUrl);
		yield return www;
	 	// check for errors
		HNDebug.Log("HNUltraController: responseUrl : www error " + www.error);
	}
	
	public static void Init(GameObject go) {
		HNDebug.Log("HNUltraController: enable Ultra: "+ENABLE_ULTRA);
		// When disabled, no component is added, so instance stays null and only the self order
		// exists.
		if(!ENABLE_ULTRA) {
			InitProvidersOrderBySelf();
			return;
		}
		if(instance == null) {
			go.AddComponent<HNUltraController>();
		}
	}
}
