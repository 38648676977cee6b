/*
 * Runs the email login screen. Start prefills the email from a stored Facebook email.
 * OnLoginOrRegister validates the typed address and password, blocks the scene and takes one of
 * three paths: link the email to an anonymous session, verify the Facebook email, or check
 * availability and then either log in or offer registration. Each button handler sets Enable
 * false. The server callbacks unblock, then either save the session to PlayerPrefs and notify
 * handler or show an alert whose callback sets Enable true again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Globalization;


public class SSOEmailLoginScene : HNNGUIScene
{
    /// <summary>
    /// Receives the outcome through LoginSSOSucceed, ReplaceSSOAccount or LinkSSOSucceed. When it
    /// is null the PlayerPrefs writes still happen, but nothing else follows.
    /// </summary>
    public IAccountEventHandler handler;
    /// <summary>
    /// Set by CreateAccountByEmail so that OnLoginCompleted, which serves both login and account
    /// creation, shows the registration success alert before finishing the login.
    /// </summary>
    public bool register;

    /// <summary>
    /// Set by DomainMapper, which runs inside Regex.Replace and cannot return a failure itself;
    /// IsValidEmail reads it right after the replacement.
    /// </summary>
    private bool invalidEmail;

    /// <summary>
    /// Filled from the view when login or reset starts. Later callbacks reuse it for follow-up
    /// requests and save it as NORMAL_EMAIL on success.
    /// </summary>
    public string email = string.Empty;
    public string password = string.Empty;

    public override void Start()
    {
        HNDebug.Log("[SSOEmailLoginScene Start]");
		
		// Most tutorial logs here follow this split: when TutorialUtils.IsWildcat holds they log
		// with their own stage and a trailing false, and otherwise they use the shorter overload.
		if(TutorialUtils.IsWildcat)
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
	            	 LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,
	            	 LogSystem.TUTORIAL_ACTION.SHOW,LogSystem.TUTORIAL_CLICK_TYPE.GO_NEXT,false);
		}
		else
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN);
		}		

        UpdateView();
    }


    /// <summary>
    /// Sets the "email" key only when a Facebook email is stored; with no key the view controller
    /// shows its placeholder instead.
    /// </summary>
    void UpdateView()
    {
        Hashtable data = new Hashtable();
      
        string fBEmail = AccountUtils.GetFacebookEmail();
        if (!string.IsNullOrEmpty(fBEmail))
        {
            HNDebug.Log("[SSOEmailLoginScene UpdateView] already has an FB email: " + fBEmail);
            data["email"] = fBEmail;
        }

        viewController.LoadData(data);
    }


    public void OnForgotPassword()
    {
        // Enable stays false until a reset-password alert callback sets it back: cancel,
        // completion or the email error alert.
        Enable = false;

		if(TutorialUtils.IsWildcat)
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
	            	 LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,
	            	 LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.FORGOT_PASSWORD,false);
		}
		else
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.FORGOT_PASSWORD);
		}

        ShowResetPasswordAlert();
    }


    public void OnBack()
    {
        Enable = false;

		if(TutorialUtils.IsWildcat)
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
	            	 LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,
	            	 LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.BACK,false);
		}
		else
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.BACK);
		}

        AccountUtils.ClearFacebookData();
        AccountManageScene.Open(AccountManageScene.situation);
    }

    public void OnLoginOrRegister()
    {
        Enable = false;

		if(TutorialUtils.IsWildcat)
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
	            	 LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,
	            	 LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.LOGIN,false);
		}
		else
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_LOGIN,LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.LOGIN);
		}

        // The inputs are copied into fields because the completion callbacks and PlayerPrefs
        // writes run later and read this.email and password.
        SSOEmailLoginViewController ssoEmailView = this.viewController as SSOEmailLoginViewController;
        email = ssoEmailView.GetEmail();
        password = ssoEmailView.GetPassword();

        // Both checks run before Block, so a failure only shows an alert, and its ErrorAlert
        // callback re-enables the scene.
        if (!this.IsValidEmail(email))
        {
            HNDebug.Log("[SSOEmailLoginScene OnLoginOrRegister] Invalid email");

            this.ShowEmailErrorAlert();

            return;
        }

        if (string.IsNullOrEmpty(password))
        {
            HNDebug.Log("[SSOEmailLoginScene OnLoginOrRegister] empty password");

            this.ShowPasswordErrorAlert();

            return;
        }

        this.Block();
        // Order matters here. An anonymous session is linked even when the email matches the
        // Facebook one, and the Facebook path needs an exact match. Otherwise the FB_EMAIL key is
        // dropped and the server is asked about the address.
        if (AccountUtils.HaveAnonymousSession())
        {
            this.LinkEmailToAnonymousSession();
        }
        else if (this.UseFBEmail())
        {
            this.VerifyFBEmail();
        }
        else
        {
            PlayerPrefs.DeleteKey("FB_EMAIL");
            PlayerPrefs.Save();
            this.CheckEmailAvailable();
        }
    }


    public bool IsValidEmail(string strIn)
    {
        if (string.IsNullOrEmpty(strIn))
        {
            return false;
        }

        // Use IdnMapping class to convert Unicode domain names.
        try
        {
            this.invalidEmail = false;
            // Group 1 is the first "@" that has text after it, and group 2 is that text.
            // DomainMapper swaps the tail for its ASCII form, leaving the local part unchanged.
            strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);
        }
        catch (Exception)
        {
            return false;
        }

        // invalidEmail is set inside DomainMapper and is cleared before each conversion, so it
        // reflects only the domain of the current input.
        if (this.invalidEmail)
        {
            return false;
        }

        // Return true if strIn is in valid e-mail format.
        try
        {
            // The pattern's letter classes are only a-z, so lowercasing first is what lets capital
            // letters pass.
            strIn = strIn.ToLower();
            return Regex.IsMatch(strIn, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$");
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns "@" plus the ASCII domain in place of the match. When GetAscii throws
    /// ArgumentException, the original domain is returned and invalidEmail is set. Other exceptions
    /// reach the catch in IsValidEmail.
    /// </summary>
    private string DomainMapper(Match match)
    {
        // IdnMapping class with default property values.
        IdnMapping idn = new IdnMapping();

        string domainName = match.Groups[2].Value;
        try
        {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException)
        {
            this.invalidEmail = true;
        }
        return match.Groups[1].Value + domainName;
    }

    /// <summary>
    /// Unblock runs before any branch. Status 1 leads to the register question, 356 starts a login
    /// with the typed password, and any other code shows the server message.
    /// </summary>
    public void OnCheckEmailAvailableCompleted(BaseResponse response)
    {
        this.Unblock(false);

        if (response.Status.status_code == 1)
        {
            this.ShowRegisterAlert();
        }
        else if (response.Status.status_code == 356)
        {
            this.LoginByEmail();
        }
        else
        {
            this.ShowErrorAlert(response.Status);
        }
    }


    /// <summary>
    /// Shared by LoginByEmail and CreateAccountByEmail. On status 1, a registration shows its
    /// success alert and carries the response along so RegsiterSuccessAlert can finish with
    /// OnLoginSucceed. A plain login finishes directly.
    /// </summary>
    public void OnLoginCompleted(UserInfoResponse response)
    {
        this.Unblock(false);

        StatusInfo statusInfo = response.Status;

        if(TutorialUtils.CurrentFixedStep == 2)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM,
                response.Status.status_code == 1 ? LogSystem.TUTORIAL_ACTION.ACCEPT: LogSystem.TUTORIAL_ACTION.FAILED,
                LogSystem.TUTORIAL_CLICK_TYPE.GO_NEXT);
        }

        if (statusInfo.status_code == 1)
        {
            if (this.register)
            {
                this.ShowRegisterSuccessAlert(response);

                return;
            }

            this.OnLoginSucceed(response);
        }
        else
        {
            this.ShowErrorAlert(statusInfo);
        }
    }

    public void OnLoginSucceed(UserInfoResponse response)
    {
        PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
        PlayerPrefs.SetString("NORMAL_EMAIL", this.email);
        PlayerPrefs.Save();

        if (this.handler != null)
        {
            this.handler.LoginSSOSucceed();
        }
    }

    /// <summary>
    /// Reached after linking returned 351 and the same credentials were used to log in. On success
    /// the new session is saved as NEW_ACCOUNT_SESSION_ID, leaving ACCOUNT_SESSION_ID as it was,
    /// and handler is asked to replace the account.
    /// </summary>
    public void OnAnotherAccountLoginCompleted(UserInfoResponse response)
    {
        this.Unblock(false);

        StatusInfo statusInfo = response.Status;

        if (statusInfo.status_code == 1)
        {
            PlayerPrefs.SetString("NORMAL_EMAIL", this.email);
            PlayerPrefs.SetString("NEW_ACCOUNT_SESSION_ID", response.Context.session_id);

            if (this.handler != null)
            {
                this.handler.ReplaceSSOAccount();
            }
        }
        else
        {
            this.ShowErrorAlert(statusInfo);
        }
    }

    public void OnVerifyEmailCompleted(BaseResponse response)
    {
        this.Unblock(false);

        StatusInfo statusInfo = response.Status;
        if (statusInfo.status_code != 1)
        {
            this.ShowErrorAlert(statusInfo);

            return;
        }

        SignInModule.Instance().CreatePendingMessage();
        HNFacebookConnectorWrapper.DidFinishLogin();
    }

    /// <summary>
    /// Only the error branch unblocks here. Status 1 unblocks in OnLinkEmailSucceed. On 351 the
    /// scene stays blocked while EmailLoginToAnotherSSOAccount logs in, until
    /// OnAnotherAccountLoginCompleted unblocks.
    /// </summary>
    public void OnLinkCompleted(BaseResponse response)
    {
        StatusInfo statusInfo = response.Status;
        if (response.Status.status_code == 1)
        {
            this.OnLinkEmailSucceed();
        }
        else if (statusInfo.status_code == 351)
        {
            this.EmailLoginToAnotherSSOAccount();
        }
        else
        {
            this.Unblock(false);
            this.ShowErrorAlert(statusInfo);
        }
    }

    /// <summary>
    /// Clears the anonymous flag both in PlayerPrefs and in the in-memory UserContext, so the two
    /// agree, before handler hears of the link.
    /// </summary>
    public void OnLinkEmailSucceed()
    {
        this.Unblock(false);

        PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
        PlayerPrefs.SetString("NORMAL_EMAIL", this.email);
        PlayerPrefs.Save();

        if (UserContext.instance != null)
        {
            UserContext.instance.accountSessionIsAnonymous = false;
        }

        if (this.handler != null)
        {
            this.handler.LinkSSOSucceed(false);
        }
    }

    /// <summary>
    /// Both outcomes end in an alert whose ResetPasswordCompletedAlert callback re-enables the
    /// scene; a failure shows the server's message.
    /// </summary>
    public void OnResetPasswordCompleted(BaseResponse response)
    {
        this.Unblock(false);

        string title, message;
        if (response.Status.status_code == 1)
        {
            title = HNStrings.Get(HNString.SUCCESS);
            message = HNStrings.Get(HNString.SSO_RESET_PASSWORD_SUCCESS);
        }
        else
        {
            title = HNStrings.Get(HNString.ERROR);
            message = response.Status.message;
        }

        AlertDialogModule.Alert(title, message, HNStrings.Get(HNString.OK), null, this.ResetPasswordCompletedAlert);
    }


    /// <summary>
    /// AskRegsiterAlert tells the buttons apart by comparing the id it receives with the localized
    /// OK text.
    /// </summary>
    private void ShowRegisterAlert()
    {
        AlertDialogModule.Alert(HNStrings.Get(HNString.SSO_REGISTER), HNStrings.Get(HNString.SSO_ASK_REGISTER), HNStrings.Get(HNString.REJECT), HNStrings.Get(HNString.OK), this.AskRegsiterAlert);
    }

    private void ShowRegisterSuccessAlert(UserInfoResponse response)
    {
        // The response is passed as the alert's context so RegsiterSuccessAlert can complete the
        // login when a button is pressed.
        AlertDialogModule.Alert(HNStrings.Get(HNString.SUCCESS), HNStrings.Get(HNString.SSO_REGISTER_SUCCESS), HNStrings.Get(HNString.OK), null, this.RegsiterSuccessAlert, response);
    }

    /// <summary>
    /// Opens an input dialog. The view's current email, which also overwrites this.email, is used
    /// only as the hint; the typed text reaches ResetPasswordAlert as inputText.
    /// </summary>
    private void ShowResetPasswordAlert()
    {
        AlertDialogData data = new AlertDialogData(null, this.ResetPasswordAlert);
        data.title = HNStrings.Get(HNString.SSO_RESET_TITILE);
        data.cancelButtonTitle = HNStrings.Get(HNString.REJECT);
        data.confirmButtonTitle = HNStrings.Get(HNString.SSO_RESET_SEND_MAIL);
        this.email = (this.viewController as SSOEmailLoginViewController).GetEmail();
        if (string.IsNullOrEmpty(email))
        {
            data.inputHint = HNStrings.Get(HNString.SSO_ENTER_YOUR_EMAIL);
        }
        else
        {
            data.inputHint = email;
        }
        data.keyboardType = UIInput.KeyboardType.EmailAddress;
        AlertDialogModule.Alert(data);
		
		if(TutorialUtils.IsWildcat)
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
	            	 LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD,
	            	 LogSystem.TUTORIAL_ACTION.SHOW,LogSystem.TUTORIAL_CLICK_TYPE.GO_NEXT,false);
		}
		else
		{
    		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD);
		}
    }

    private void ShowEmailErrorAlert()
    {
        AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), HNStrings.Get(HNString.SSO_EMAIL_FORMAT_ERROR), null, HNStrings.Get(HNString.OK), this.ErrorAlert);
    }

    private void ShowPasswordErrorAlert()
    {
        AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), HNStrings.Get(HNString.SSO_PASSWORD_ERROR), null, HNStrings.Get(HNString.OK), this.ErrorAlert);
    }

    private void ShowErrorAlert(StatusInfo status)
    {
        AlertDialogModule.Alert(HNStrings.Get(HNString.ERROR), status.message, null, HNStrings.Get(HNString.OK), this.ErrorAlert);
    }


    /// <summary>
    /// OK starts account creation and keeps the scene disabled; any other button re-enables it.
    /// </summary>
    public void AskRegsiterAlert(string buttonId, string inputText, object context)
    {
        if (buttonId == HNStrings.Get(HNString.OK))
        {
            this.CreateAccountByEmail();
        }
        else
        {
            this.Enable = true;
        }
    }

    /// <summary>
    /// Proceeds only when the alert carried a context, which ShowRegisterSuccessAlert sets to the
    /// login response.
    /// </summary>
    public void RegsiterSuccessAlert(string buttonId, string inputText, object context)
    {
        if (context == null)
        {
            return;
        }

        this.OnLoginSucceed(context as UserInfoResponse);
    }

    /// <summary>
    /// The send button, matched by its localized title, passes the typed text to
    /// ResetEmailPassword; any other button re-enables the scene. Either way the choice is logged
    /// as SUBMIT or BACK.
    /// </summary>
    public void ResetPasswordAlert(string buttonId, string inputText, object context)
    {
        if (buttonId == HNStrings.Get(HNString.SSO_RESET_SEND_MAIL))
        {
            this.ResetEmailPassword(inputText);
        }
        else
        {
            this.Enable = true;
        }

	    if(TutorialUtils.IsWildcat)
	    {
		    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
            	 LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD,
            	 LogSystem.TUTORIAL_ACTION.CLICK,
            	 (buttonId == HNStrings.Get(HNString.SSO_RESET_SEND_MAIL)? LogSystem.TUTORIAL_CLICK_TYPE.SUBMIT : LogSystem.TUTORIAL_CLICK_TYPE.BACK),false);
	    }
	    else
	    {
		    LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD,
            	 LogSystem.TUTORIAL_ACTION.CLICK,
            	 (buttonId == HNStrings.Get(HNString.SSO_RESET_SEND_MAIL)? LogSystem.TUTORIAL_CLICK_TYPE.SUBMIT : LogSystem.TUTORIAL_CLICK_TYPE.BACK));

		}
    }


    public void ResetPasswordCompletedAlert(string buttonId, string inputText, object context)
    {
        this.Enable = true;
    }


    public void ErrorAlert(string buttonId, string inputText, object context)
    {
        this.Enable = true;
    }


    /// <summary>
    /// Called when linking reports status 351. It logs in with the same email and password, and the
    /// result goes to OnAnotherAccountLoginCompleted rather than OnLoginCompleted.
    /// </summary>
    void EmailLoginToAnotherSSOAccount()
    {
        HappyUserServiceController.instance.Login(
            this.email,
            password,
            this.OnAnotherAccountLoginCompleted);
    }

    /// <summary>
    /// The stored ACCOUNT_SESSION_ID names the anonymous session the email is attached to.
    /// </summary>
    void LinkEmailToAnonymousSession()
    {
        HNDebug.Log("[SSOEmailLoginScene LinkEmailToAnonymousSession]");
        HappyUserServiceController.instance.LinkEmailToAnonymousSession(
            this.email, this.password,
            PlayerPrefs.GetString("ACCOUNT_SESSION_ID"),
            this.OnLinkCompleted);
    }

    bool UseFBEmail()
    {
        string fBEmail = AccountUtils.GetFacebookEmail();
        return !string.IsNullOrEmpty(fBEmail) && fBEmail == this.email;
    }

    /// <summary>
    /// The Facebook access token goes along with the email and password. FB_EMAIL is deleted as
    /// soon as the request is sent, whatever its result.
    /// </summary>
    void VerifyFBEmail()
    {
        HNDebug.Log("[SSOEmailLoginScene VerifyFBEmail]");
        HappyUserServiceController.instance.VerifyEmailByPassword(this.email, password, HNFacebookConnectorWrapper.GetAccessToken(), this.OnVerifyEmailCompleted);

        PlayerPrefs.DeleteKey("FB_EMAIL");
        PlayerPrefs.Save();
    }

    void CheckEmailAvailable()
    {
        HNDebug.Log("[SSOEmailLoginScene CheckEmailAvailable]");
        HappyUserServiceController.instance.CheckEmailAvailable(this.email, this.OnCheckEmailAvailableCompleted);
    }

    void LoginByEmail()
    {
        HappyUserServiceController.instance.Login(
            this.email,
            password,
            this.OnLoginCompleted);

        if(TutorialUtils.CurrentFixedStep == 2)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM,LogSystem.TUTORIAL_ACTION.LOGIN,
                LogSystem.TUTORIAL_CLICK_TYPE.GO_NEXT);
        }
    }

    /// <summary>
    /// register is set before the request because OnLoginCompleted checks it. Block is needed again
    /// because OnCheckEmailAvailableCompleted unblocked before the register question.
    /// </summary>
    void CreateAccountByEmail()
    {
        this.register = true;
        this.Block();

        HappyUserServiceController.instance.CreateAccount(
            this.email,
            password,
            this.OnLoginCompleted);

        if(TutorialUtils.CurrentFixedStep == 2)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.EMAIL_PASSWORD_CONFIRM,LogSystem.TUTORIAL_ACTION.LOGIN,
                LogSystem.TUTORIAL_CLICK_TYPE.GO_NEXT);
        }
    }

    private void ResetEmailPassword(string resetEmail)
    {
        this.Block();
		if(TutorialUtils.IsWildcat)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.WILDCAT_TUTORIAL,
            	 LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD,
            	 LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.SUBMIT,false);
		}
		else
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_SUBSTAGE.FORGOT_PASSWORD,
            	 LogSystem.TUTORIAL_ACTION.CLICK,LogSystem.TUTORIAL_CLICK_TYPE.SUBMIT);
		}
        if (!IsValidEmail(resetEmail))
        {
            ShowEmailErrorAlert();
            this.Unblock();
            return;
        }
        email = System.Uri.UnescapeDataString(resetEmail);
        if (!IsValidEmail(email))
        {
            ShowEmailErrorAlert();
            this.Unblock();
            return;
        }
        HappyUserServiceController.instance.ResetPassword(email, OnResetPasswordCompleted);
    }

    /// <summary>
    /// handler is assigned before the scene is pushed, so it is in place before Start or any button
    /// press.
    /// </summary>
    public static SSOEmailLoginScene Open(IAccountEventHandler handler)
    {
        GameObject gameObject = (GameObject)GameObject.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SSOGui", "SSOEmailLoginScene"));

        SSOEmailLoginScene emailLoginScene = gameObject.GetComponent<SSOEmailLoginScene>();

        emailLoginScene.handler = handler;

        HNSceneManager.instance.PushScene(emailLoginScene, HNSceneManager.SCENE_TRANSITION.SCENE_NGUI_FROM_HORIZONTAL);

        return emailLoginScene;
    }
}
