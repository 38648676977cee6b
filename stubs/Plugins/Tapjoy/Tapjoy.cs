// Stands in for the Tapjoy plugin (TapjoyPlugin, TapjoyViewType, TapjoyEvent, TapjoyEventRequest).
// No ad network is reached: no ad or offer is ever available (the offer wall says so in the log),
// no points are awarded, so none of the events fires.
using System;
using System.Collections.Generic;

public enum TapjoyViewType { }

public class TapjoyEvent { }

public class TapjoyEventRequest { }

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action getDisplayAdSucceeded;
	public static event Action getDisplayAdFailed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;

	public static void SetCallbackHandler(string handlerName) { }

	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags) { }

	public static void ActionComplete(string actionId) { }

	static string userId;

	public static void SetUserID(string userId) { TapjoyPlugin.userId = userId; }

	public static void ShowOffers() { UnityEngine.Debug.Log("[Tapjoy] offer wall for user " + userId + ": no offers"); }

	public static void ShowDefaultEarnedCurrencyAlert() { }

	public static void ShowFullScreenAd() { }

	public static void ShowDisplayAd() { }
}
