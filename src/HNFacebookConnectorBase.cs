/*
 * Runs the shared part of the Facebook sign-in. After the platform login, DidFinishLogin asks the
 * Graph API for the user's record, and DidGetMyInfo decides from the local session state whether
 * to link Facebook to an anonymous session, check or link a normal session, or log in with the
 * token. Each server call returns to one of the completion callbacks, which map status codes to
 * handler calls and show an email-verification alert for code 355. Platform subclasses override
 * login, logout and token retrieval, and the handler receives the outcomes after a null check.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;

public abstract class HNFacebookConnectorBase {
    /// <summary>
    /// Shared by all connectors; set by the Android login, cleared by logout and at the end of a
    /// DidGetMyInfo that does not return early.
    /// </summary>
    protected static bool shouldCheckLaunchUrl = false;
    public IAccountEventHandler handler;
    /// <summary>
    /// Set true once the plugin reports login; cleared by each server completion callback and by
    /// the bound-account check.
    /// </summary>
    public static bool didFinishFacebookLogin = false;

    protected HNFacebookConnectorBase() {
    }

    public virtual void StartLogin() { 
    }
    public virtual void StartLogout() { 
    }
    public virtual bool OpenedFromFacebook() { 
        return false; 
    }
    public virtual void FinishedLaunchFacebook() {
        HNDebug.Log("handler FinishedLaunchFacebook" + handler);
        if (handler != null)
            handler.FinishedLaunchFacebook();
    }
    public virtual string GetAccessToken() {
        return string.Empty;
    }

    /// <summary>
    /// Entry point after the plugin login. It requests the user's own graph record, whose callback,
    /// DidGetMyInfo, chooses between linking and logging in; the flag is set after the request is
    /// issued.
    /// </summary>
    public virtual void DidFinishLogin() {
        HNDebug.Log ("==========DidFinishFacebookLogin==========");
        
        Json.useSimpleJson = true;
        Facebook.instance.graphRequest("me", DidGetMyInfo);
        didFinishFacebookLogin = true;
        HNDebug.Log ("==========didFinishFacebookLogin flag==========" + " true");
    }
    
    public virtual void DidLoginFailed() {
        HNDebug.Log("==========DidLoginFailed==========");
        if (handler != null)
            handler.FacebookLoginSSOFailed(null, true);
        didFinishFacebookLogin = false;
        HNDebug.Log ("==========didFinishFacebookLogin flag==========" + " false");
    }
    
    /// <summary>
    /// An error or missing info reports failure through the handler and returns before anything
    /// else. Otherwise an anonymous session is linked, a normal session has its bound Facebook id
    /// compared or a link is requested from the handler, and no session starts a server login.
    /// </summary>
    protected void DidGetMyInfo(string error, object info) {
        HNDebug.Log ("==========DidGetMyInfo==========info: " + info);

        if (!string.IsNullOrEmpty(error) || info == null) {
            HNDebug.Log ("==========DidGetMyInfo==========" + error);
            if (handler != null)
                handler.FacebookLoginSSOFailed(null, true);
            return;
        }

        HNDebug.Log ("==========DidFinishFBLogin==========" + PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON"));
        // The current scene is disabled and notified before branching, whichever path follows.
        if (HNSceneManager.instance.currentScene != null) {
            HNSceneManager.instance.currentScene.Enable = false;
            HNSceneManager.instance.currentScene.OnDidFinishFBLogin();
        }

        if (AccountUtils.HaveAnonymousSession())
        {
            LinkFBToAnonymousSession();
        }
        else if (AccountUtils.HaveNormalSession()) {
            if (UserContext.instance == null) {
                HNDebug.Log("UserContext.instance == null then reset didFinishFacebookLogin flag");
                didFinishFacebookLogin = false;
            }
            else {
                HNDebug.Log("AccountUtils.HaveNormalSession facebookId" + UserContext.instance.facebookId);
                if (AccountUtils.IsAccountBoundWithFacebook()) {
                    HNDebug.Log("AccountUtils.HaveNormalSession but AccountBindedWithFacebook");
                    didFinishFacebookLogin = false;
                    Prime31.JsonObject obj = info as Prime31.JsonObject;
                    HNDebug.Log("obj = " + obj);
                    // The graph result must be a string-keyed dictionary whose id is a numeric
                    // string. A missing key throws, and an unparsable id reports failure.
                    System.Collections.Generic.Dictionary<string, object> ht = info as System.Collections.Generic.Dictionary<string, object>;
                    HNDebug.Log("ht = " + ht);
                    long facebookId = -1;
                    bool suc = long.TryParse((String)ht["id"], out facebookId);
                    if (suc) {
                        HNDebug.Log("id = " + facebookId);
                    }
                    else {
                        HNDebug.Log("id is wrong!");
                        if (handler != null)
                            handler.FacebookLoginSSOFailed(null, true);
                        return;
                    }
                    
                    // A matching id counts as the same account and succeeds without a server call;
                    // a different id is rejected locally with status 351 and the FBMultiBindError
                    // text.
                    if (AccountUtils.GetAccountFacebookId() == facebookId) {
                        HNDebug.Log("the same,then directly loginByFB call LoginSSOSucceed");
                        if (handler != null)
                            handler.LoginSSOSucceed();
                    }
                    else {
                        StatusInfo statusInfo = new StatusInfo();
                        statusInfo.status_code = 351;
                        statusInfo.message = HNStrings.Get("FBMultiBindError");
                        if (handler != null)
                            handler.FacebookLoginSSOFailed(statusInfo, true);
                        return;
                    }
                }
                else if (handler != null) {
                    handler.HandleLinkFBToNormalSession();
                }
            }
        }
        else 
        {
            HNDebug.Log("LoginByFB");
            LoginByFB();
        }
        // Reached only by paths that did not return early. The email, when present, is saved to
        // FB_EMAIL, and the launch-URL check is switched off.
        System.Collections.Generic.Dictionary<string, object> dict = info as System.Collections.Generic.Dictionary<string, object>;
        if (dict.ContainsKey("email"))
        {
            string email = dict["email"] as string;
            PlayerPrefs.SetString("FB_EMAIL", email);
            PlayerPrefs.Save();
        }
        shouldCheckLaunchUrl = false;
    }

    /// <summary>
    /// Maps the link result: Success clears the anonymous marker, 301 means the Facebook account is
    /// already linked, 355 opens the email-verification alert, and any other code is a failure.
    /// </summary>
    protected void OnLinkFBToAnonymousCompleted(BaseResponse response) {

        didFinishFacebookLogin = false;

        StatusInfo statusInfo = response.Status;
        HNDebug.Log("====OnLinkFBToAnonymousCompleted===status code=======" + statusInfo.status_code);

        if (statusInfo.status_code == (int)StatusCode.Success) {
            LinkFBToAnonymousSucceed();
        }
        else if (statusInfo.status_code == 301) {
            if (handler != null)
                handler.HandleFaceBookAlreadyLinked(statusInfo);
        }
        else if (statusInfo.status_code == 355) {
            HNDebug.Log((string.Format("Failed to login sso by facebook, status_code:{0}, {1}", statusInfo.status_code, statusInfo.message)));
            VerifyEmail();
        }
        else {
            if (handler != null)
                handler.FacebookLoginSSOFailed(statusInfo, true);
        }
    }

    /// <summary>
    /// Same status mapping as the anonymous link, but success only notifies the handler and changes
    /// no local session flag.
    /// </summary>
    protected void OnLinkNormalSessionCompleted(BaseResponse response) {

        didFinishFacebookLogin = false;

        StatusInfo statusInfo = response.Status;
        HNDebug.Log("====OnLinkNormalSessionCompleted===status code=======" + statusInfo.status_code);

        if (statusInfo.status_code == (int)StatusCode.Success) {
            LinkFBToNormalSucceed();
        }
        else if (statusInfo.status_code == 301) {
            if (handler != null)
                handler.HandleFaceBookAlreadyLinked(statusInfo);
        }
        else if (statusInfo.status_code == 355) {
            HNDebug.Log((string.Format("Failed to login sso by facebook, status_code:{0}, {1}", statusInfo.status_code, statusInfo.message)));
            VerifyEmail();
        }
        else {
            if (handler != null)
                handler.FacebookLoginSSOFailed(statusInfo, true);
        }
    }

    /// <summary>
    /// Called when login account bind facebook,and try to facebook login another-sso-account
    /// </summary>
    /// <param name='response'>
    /// Response.
    /// </param>
    protected void OnAnotherAccountLoginSSOCompleted(UserInfoResponse response) {
        didFinishFacebookLogin = false;

        StatusInfo statusInfo = response.Status;
        HNDebug.Log("====OnAnotherAccountLoginSSOCompleted===status code=======" + statusInfo.status_code);

        if (statusInfo.status_code == (int)StatusCode.Success) {
            //facebook account登录了另一个账号，要求替换本地账号
            ServiceContext context = response.Context;
            HNDebug.Log("===another sessionid==" + (string.IsNullOrEmpty(context.session_id) ? "empty" : "set"));
            // The new session id is stored under its own key rather than ACCOUNT_SESSION_ID, and
            // the swap is left to the handler's ReplaceSSOAccount.
            PlayerPrefs.SetString("NEW_ACCOUNT_SESSION_ID", context.session_id);
            if (handler != null)
                handler.ReplaceSSOAccount();
        }
        else if (statusInfo.status_code == 355) {// email验证
            VerifyEmail();
        }
        else {
            if (handler != null)
                handler.FacebookLoginSSOFailed(statusInfo, true);
        }
    }
    
    protected void OnLoginSSOCompleted(UserInfoResponse response) {
        didFinishFacebookLogin = false;

        StatusInfo statusInfo = response.Status;
        HNDebug.Log("====OnLoginSSOCompleted===status code=======" + statusInfo.status_code);

        // During the practice tutorial step both outcomes are logged, as RETURN or RETURN_FAILED,
        // to pair with the REQUEST that LoginByFB logs.
        if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.PRACTICE) {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.SSO_LOGIN,statusInfo.status_code == (int)StatusCode.Success ? LogSystem.TUTORIAL_ACTION.RETURN :LogSystem.TUTORIAL_ACTION.RETURN_FAILED, LogSystem.TUTORIAL_CLICK_TYPE.NONE);
        }

        if (statusInfo.status_code == (int)StatusCode.Success) {
            OnLoginSSOSucceeded(response);
        }
        else if (statusInfo.status_code == 355) {// email验证
            VerifyEmail();
        }
        else {
            if (handler != null)
                handler.FacebookLoginSSOFailed(statusInfo, true);
        }
    }

    protected void OnLoginSSOSucceeded(UserInfoResponse response) {
        didFinishFacebookLogin = false;

        ServiceContext context = response.Context;
        // Stores the session returned by the server, then records the Facebook token and expiry
        // from its custom session data.
        PlayerPrefs.SetString("ACCOUNT_SESSION_ID", context.session_id);
        HNDebug.Log("===sessionid==" + (string.IsNullOrEmpty(context.session_id) ? "empty" : "set"));

        System.Collections.Hashtable sessionData = context.custom_session_data;
        UpdateFBInfo(sessionData);

        if (handler != null) {
            handler.LoginSSOSucceed();

        }
    }

    public void LinkFBToAnonymousSession() {
        HNDebug.Log("[HNFacebookConnectorBase] LinkFBToAnonymousSession");
        // Sends the current token with the stored session id; the response comes back through
        // OnLinkFBToAnonymousCompleted.
        HappyUserServiceController.instance.LinkFBToAnonymousSession(HNFacebookConnectorWrapper.GetAccessToken(), PlayerPrefs.GetString("ACCOUNT_SESSION_ID"),  OnLinkFBToAnonymousCompleted);
    }

    public void LinkFBToNormalSession() {
        HNDebug.Log("[HNFacebookConnectorBase] LinkFBToNormalSession");
        // Uses the same service call as the anonymous link but routes the response to
        // OnLinkNormalSessionCompleted.
        HappyUserServiceController.instance.LinkFBToAnonymousSession(HNFacebookConnectorWrapper.GetAccessToken(), PlayerPrefs.GetString("ACCOUNT_SESSION_ID"),  OnLinkNormalSessionCompleted);
    }
    
    private void LoginByFB() {
        HappyUserServiceController.instance.LoginByFB(HNFacebookConnectorWrapper.GetAccessToken(), OnLoginSSOCompleted);
        if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.PRACTICE) {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.SSO_LOGIN, LogSystem.TUTORIAL_ACTION.REQUEST, LogSystem.TUTORIAL_CLICK_TYPE.NONE);
        }
    }
    
    /// <summary>
    /// Clears the anonymous marker both in PlayerPrefs and in UserContext when that exists, then
    /// reports success with true.
    /// </summary>
    private void LinkFBToAnonymousSucceed() {
        PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
        PlayerPrefs.Save();

        if (UserContext.instance != null) {
            UserContext.instance.accountSessionIsAnonymous = false;
        }
        if (handler != null)
            handler.LinkSSOSucceed(true);
    }

    private void LinkFBToNormalSucceed() {
        if (handler != null)
            handler.LinkFBToNormalSucceed();
    }
    
    /// <summary>
    /// Logins to another ssoaccount using fb account.
    /// </summary>
    public void FBLoginToAnotherSSOAccount(){
        // Requests a server login with the current token; the result goes to
        // OnAnotherAccountLoginSSOCompleted instead of the regular login callback.
        HappyUserServiceController.instance.LoginByFB(HNFacebookConnectorWrapper.GetAccessToken(), OnAnotherAccountLoginSSOCompleted);
    }
    
    private void VerifyEmail() {
        ShowAskVerifyEmailAlert();
    }

    /// <summary>
    /// Updates the FB info.
    /// </summary>
    private void UpdateFBInfo(System.Collections.Hashtable sessionData) {
        // Session data must hold the token as a string and the expiry as a boxed double; other
        // types make these casts throw.
        string accessToken = (string)sessionData["facebook_access_token"];
        double expirationDate = (double)sessionData["facebook_expiration"];

        // The expiry is treated as server time. It is shifted to local time only when a socket
        // exists and is otherwise stored as is.
        if (SocketsManager.instance.curSocket != null)
            expirationDate = SocketsManager.instance.curSocket.ConvertToLocalTime(expirationDate);
        
        UserContext.SaveFBAccessInfo(accessToken, expirationDate);
        HNDebug.Log("===token==" + (string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken()) ? "empty" : "set"));
        HNDebug.Log("===expires==" + PlayerPrefs.GetString("FB_EXPIRE_DATE"));
        PlayerPrefs.Save();
    }

    private void ShowAskVerifyEmailAlert()
    {
        AlertDialogModule.Alert(HNStrings.Get(HNString.FAIL), HNStrings.Get(HNString.EMAIL_ALREADY_REGISTERED),
            HNStrings.Get(HNString.CANCEL),
            HNStrings.Get(HNString.OK),
            new AlertDialogModule.ClickButtonDelegate(AskVerifyEmailAlert),
            null);
    }

    /// <summary>
    /// The button is matched by comparing its id to the localized OK text. Any other button,
    /// including Cancel, ends the login as failed with false.
    /// </summary>
    private void AskVerifyEmailAlert(string buttonId, string inputText, object context)
    {
        if (handler == null)
        {
            return;
        }
        if (buttonId == HNStrings.Get(HNString.OK))
        {
            handler.VerifyFacebookEmail();
        }
        else
        {
            handler.FacebookLoginSSOFailed(null, false);
        }
    }
}
