/*
 * Shows the casino FAQ in an in-app web view and acts on messages the page posts back through
 * CallbackFromJS. Depending on the message, it opens an external link, opens a single-sign-on link
 * with a session token appended, composes a support mail with player details, or returns to the
 * lobby. The player is marked busy from Start until the scene is destroyed.
 */
using UnityEngine;

public class CASFAQScene : HN3DScene {

	private WebViewObject webviewObject;
	
	private string accountToken;
	private string ssoUrl;
	
	#region HNScene implementation
	public override void Start () {
		LoadWebview();
		
		HNPlayerStateManager.MarkBusy();
	}
	
	void OnDestroy() {
		HNPlayerStateManager.UnmarkBusy();
	}
	#endregion
	
	void LoadWebview() {
		GameObject go = new GameObject("WebviewObject");
		webviewObject = go.AddComponent<WebViewObject>();
		webviewObject.Init(CallbackFromJS);
		
		LoadURL();
	}
	
	/// <summary>
	/// The token request is asynchronous; GetSessionTokenFinished continues with the ssoUrl saved
	/// by CallbackFromJS.
	/// </summary>
	void GetSessionToken() {
		string accountSessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		HappyUserServiceController.instance.GetSessionToken(accountSessionId, GetSessionTokenFinished);
	}
	
	void GetSessionTokenFinished(TokenResponse response) {
		StatusInfo status = response.Status;
		// Only a status code of 1 supplies a token. Any other result still opens the link, just
		// without the token.
		if(status.status_code == 1) {
			TokenInfo tokenInfo = response.Token; 
			accountToken = tokenInfo.token;
		}
		LoadSSOWebsite();
	}
	
	void LoadSSOWebsite() {
		if(string.IsNullOrEmpty(ssoUrl)) {
			return;
		}
		
		if(!string.IsNullOrEmpty(accountToken)) {
			ssoUrl = ssoUrl + "&sso_token_id=" + accountToken;
		}
		OpenBrowser(ssoUrl);
		
		// Both are cleared so a later SSO message cannot reuse this link or token.
		ssoUrl = string.Empty;
		accountToken = string.Empty;
	}
	
	void LoadURL() {
		LoadURLForAndroid();
	}
	
	void LoadURLForiOS() {

	}
	
	void LoadURLForAndroid() {
		string url = "https://casino-help.example/Casino/FAQ/" + Localization.instance.currentLanguage;
		CASDebug.Log("Load Casino FAQ: " + url);
		webviewObject.LoadURL(url);
		webviewObject.SetVisibility(true);
	}
	
	void CallbackFromJS(string msg) {
		CASDebug.Log("------- Callback from js ------- : " + msg);
		// Prefixes are tested in order and stripped with Replace, which removes every occurrence,
		// not only the leading one.
		if(msg.StartsWith("browser:")) {
			OpenBrowser(msg.Replace("browser:", string.Empty));
		} else if(msg.StartsWith("browser_sso:")) {
			ssoUrl = msg.Replace("browser_sso:", string.Empty);
			GetSessionToken();
		} else if(msg.StartsWith("mailto:")) {
			MailToSupport(msg);
		} else if(msg.Equals("onBack")) {
			OnBack();
		}
	}
	
	void OnBack() {
		HNSceneManager.instance.LoadLevel("CASLobbyScene");
	}
	
	void OpenBrowser(string url) {
		string loggedUrl = url;
		// The token parameter and everything after it are left out of the log line, while the full
		// URL is still opened.
		int tokenIndex = url != null ? url.IndexOf("&sso_token_id=") : -1;
		if(tokenIndex >= 0) {
			loggedUrl = url.Substring(0, tokenIndex);
		}
		CASDebug.Log("**********  CASFAQScene Open Browser with URL: " + loggedUrl);
		Application.OpenURL(url);
	}
	
	void MailToSupport(string url) {
		HNPlayer hnPlayer = UserContext.instance.me;
		if(hnPlayer != null) {
			string subject = string.Format(HNStrings.Get(HNString.SUPPORT_SUBJECT), hnPlayer.Name, hnPlayer.Hn_id);
			string body = string.Format(HNStrings.Get(HNString.SUPPORT_BODY), hnPlayer.Hn_id, HNToolsController.DeviceId, hnPlayer.Name, Settings.AppId, Settings.AppVersion,
				SystemInfo.deviceModel, HNToolsController.OsVersion, HNToolsController.AndroidId, HNToolsController.AndroidTelephonyId);
			
			//Escape the subject and body to the target encoding
			subject = System.Uri.EscapeDataString(subject);
			body = System.Uri.EscapeDataString(body);

			// The subject and body are appended as query parameters to the mailto address from the
			// page. Without a logged-in player, the address opens unchanged.
			url = string.Format("{0}?&subject={1}&body={2}", url, subject, body);
		}
		
		Application.OpenURL(url);
	}
	
	#region static helper
	public static void Open() {
		HNSceneManager.instance.LoadLevel("CASFAQScene");
	}
	#endregion
}
