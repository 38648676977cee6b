/*
 * Shows an in-game web page chosen by platform and language, and reacts to the text messages that
 * page sends back. A message can open an external browser, open a single-sign-on link once a
 * session token has been fetched, compose a support email, or return to the saloon scene. The SSO
 * link and token are held in fields between the asynchronous token request and its callback. The
 * player is marked busy in Start and unmarked in OnDestroy.
 */
using UnityEngine;

public class InstructionsScene : HN3DScene 
{
	private WebViewObject webviewObject;

	private string accountToken = string.Empty;
	private string ssoUrl = string.Empty;
	
	public InstructionsScene()
	{
	}

	public override void Start()
	{
		LoadWebview();
		
		HNPlayerStateManager.MarkBusy();
	}
	
	private void LoadWebview() 
	{
		webviewObject = (new GameObject("WebviewObject")).AddComponent<WebViewObject>();
		// The callback is registered before the page loads, so messages sent while the page is
		// loading are still handled.
		webviewObject.Init(CallbackFromJS);
		webviewObject.LoadURL(GetURL());
		webviewObject.SetVisibility(true);
	}

	private void GetSessionToken()
	{
		string accountSessionId = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		
		// The request is asynchronous; GetSessionTokenFinished continues the SSO flow once it
		// completes.
		HappyUserServiceController.instance.GetSessionToken(accountSessionId, GetSessionTokenFinished);
	}

	void GetSessionTokenFinished(TokenResponse response)
	{
		if(response.Status.status_code == (int)StatusCode.Success)
		{
			accountToken = response.Token.token;
		}
		// Runs even when the token request fails, so the link still opens, just without the token
		// parameter.
		LoadSSOWebsite();
	}
	
	private void LoadSSOWebsite()
	{
		// ssoUrl is set only by a browser_sso message, so without one nothing opens.
		if(string.IsNullOrEmpty(ssoUrl)) return;

		if(!string.IsNullOrEmpty(accountToken))
		{
			ssoUrl = ssoUrl + "&sso_token_id=" + accountToken;
		}
		
		OpenBrowser(ssoUrl);
		// Clearing both fields means a repeated callback opens nothing until a new browser_sso
		// message arrives.
		ssoUrl = string.Empty;
		accountToken = string.Empty;
	}

	void OnDestroy() 
	{
		HNPlayerStateManager.UnmarkBusy();
	}

	string GetURL()
	{		
		string url = AppController.instance.GetStringConfig("faqHttpUrl");
		if(Application.platform == RuntimePlatform.Android)
		{
			url += "android/";
		}
		else
		{
			url += "ios/";
		}
		
		// On Android with language "en", the result is the configured value followed by
		// "android/en".
		url += UserContext.GetUserLanguage();
		
		HNDebug.Log("********** Instrunctions Open webview with URL: " + url);
		
		return url;
	}
	
	private void CallbackFromJS(string msg) {
		HNDebug.Log("------- Callback from js ------- : " + msg);

		// Replace removes every occurrence of the prefix, not only the leading one.
		if(msg.StartsWith("browser:"))
		{
			OpenBrowser(msg.Replace("browser:", string.Empty));
			return;
		}
		
		if(msg.StartsWith("browser_sso:"))
		{
			ssoUrl = msg.Replace("browser_sso:", string.Empty);
			GetSessionToken();
			return;
		}

		if(msg.StartsWith("mailto:"))
		{
			MailToSupport(msg);
			return;
		}
		
		if(msg.Equals("onBack"))
		{
			OnBack();
			return;
		}
	}	

	private void OnBack()
	{
		HNSceneManager.instance.LoadLevel("SaloonScene");
	}
	
	void OpenBrowser(string url)
	{
		// Only the part before the first '?' is logged, which keeps query parameters such as the
		// SSO token out of the log.
		HNDebug.Log("**********  InstructionsScene Open Browser with URL: " + (url == null ? url : url.Split('?')[0]));
		Application.OpenURL(url);
	}
	
	void MailToSupport(string url)
	{
		HNPlayer p = UserContext.instance.me;
		// Without a current player, the mailto link opens exactly as the page sent it, with no
		// subject or body.
		if(p != null)
		{
			string subject = string.Format(HNStrings.Get(HNString.PERSONALIZED_EMAIL_SUBJECT), p.Name, p.Hn_id);
			string body = string.Format(HNStrings.Get(HNString.PERSONALIZED_EMAIL_BODY), p.Hn_id, HNToolsController.DeviceId, p.Name, Settings.AppId, Settings.AppVersion, SystemInfo.deviceModel, HNToolsController.OsVersion, HNToolsController.AndroidId, HNToolsController.AndroidTelephonyId);
			subject = System.Uri.EscapeUriString(subject);
			body = System.Uri.EscapeUriString(body);
			url = string.Format("{0}?&subject={1}&body={2}", url, subject, body);
		}
		Application.OpenURL(url);
	}
	
    public static void Open()
    {
	    HNSceneManager.instance.LoadLevel("InstructionsScene");
    }
}
