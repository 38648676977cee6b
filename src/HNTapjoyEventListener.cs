using UnityEngine;

/// <summary>
/// Subscribes to static TapjoyPlugin events. Every handler added in Start must be removed in
/// OnDestroy. Otherwise the static events keep the destroyed component referenced and still call
/// it.
/// </summary>
public class HNTapjoyEventListener : MonoBehaviour {
	
	/// <summary>
	/// True while any Tapjoy view is open, whatever its type. It is used only to hold back display
	/// ads.
	/// </summary>
	private bool openingFullScreenAd = false;

	/// <summary>
	/// Subscriptions begin in Start, so events raised before then are not handled here.
	/// </summary>
	void Start() {
		print ("Awaking and adding Tapjoy Events");
		//Handle connect events
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		
		//Handle currency events
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
		//Even without the virtual currency system, can be used to reward user.
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		
		//Handle v8.1 Managed Ad Unit widget/Full Screen Ad loading events
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
		
		//Handle v8.1 Managed Ad Unit widget/Full Screen Ad video events
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		
		//Handle view/dismiss events
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
	
	}
	/// <summary>
	/// Must mirror Start exactly, one removal for each handler added.
	/// </summary>
	void OnDestroy() {
		print ("Disabling and removing Tapjoy Events");
		//Remove connect event when not needed
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		
		//Remove currency events
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		
		//Remove v8.1 Managed Ad Unit widget/Full Screen Ad loading events
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
		
		//Handle v8.1 Managed Ad Unit widget/Full Screen Ad video events
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		
		//Handle view/dismiss events
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
	}
	//Connect callback events
	public void HandleTapjoyConnectSuccess() {
		print ("HandleTapjoyConnectSuccess");
	}
	
	public void HandleTapjoyConnectFailed() {
		print ("HandleTapjoyConnectFailed");
	}
	
	//Currency callback events
	void HandleGetTapPointsSucceeded(int points) {
		print ("HandleGetTapPointsSucceeded: " + points);
	}
	
	public void HandleGetTapPointsFailed() {
		print ("HandleGetTapPointsFailed");
	}
	
	public void HandleSpendTapPointsSucceeded(int points) {
		print ("HandleSpendTapPointsSucceeded: " + points);
	}
	
	public void HandleSpendTapPointsFailed() {
		print ("HandleSpendTapPointsFailed");
	}
	
	public void HandleAwardTapPointsSucceeded() {
		print ("HandleAwardTapPointsSucceeded");
	}
	
	public void HandleAwardTapPointsFailed() {
		print ("HandleAwardTapPointsFailed");
	}
	
	public void HandleTapPointsEarned(int points) {
		print ("CurrencyEarned: " + points);
		// The default alert appears on every earned event, each time points arrive.
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
	}
	
	//Handle v8.1 Managed Ad Unit widget/Full Screen Ad loading events
	public void HandleGetFullScreenAdSucceeded() {
		print ("HandleGetFullScreenAdSucceeded");
		//Method that displays Ad when the ad is fully loaded and ready to show.
		TapjoyPlugin.ShowFullScreenAd();
	}
	
	public void HandleGetFullScreenAdFailed() {
		print ("HandleGetFullScreenAdFailed");
	}
	
	public void HandleGetDisplayAdSucceeded() {
		print ("HandleGetDisplayAdSucceeded");
		// A loaded display ad is dropped, not queued, while a view is open.
		if (!openingFullScreenAd){
			//Method that displays Ad when the ad is fully loaded and ready to show.
			TapjoyPlugin.ShowDisplayAd();
		}
	}
	
	public void HandleGetDisplayAdFailed() {
		print ("HandleGetDisplayAdFailed");
	}
	
	//Handle v8.1 Managed Ad Unit widget/Full Screen Ad video events
	public void HandleVideoAdStarted() {
		print ("HandleVideoAdStarted");
	}
	
	public void HandleVideoAdFailed() {
		print ("HandleVideoAdFailed");
	}
	
	public void HandleVideoAdCompleted() {
		print ("HandleVideoAdCompleted");
	}
	
	//Handle view/dismiss events
	public void HandleViewOpened(TapjoyViewType viewType) {
		print("HandleViewOpened of view type " + viewType.ToString());
		// Any view type sets the flag, and any single close clears it.
		openingFullScreenAd = true;
	}
	
	public void HandleViewClosed(TapjoyViewType viewType) {
		print("HandleViewClosed of view type " + viewType.ToString());
		openingFullScreenAd = false;
	}
}
