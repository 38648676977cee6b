/*
 * An invite menu scene that offers Facebook friend invites, a reward-details screen and adding
 * friends by id. Start marks the player busy, registers the page with SocketsManager and publishes
 * the static instance; OnDestroy undoes all three. The first reward-details request goes to the
 * server, and the reply is cached so later openings reuse it. The IAccountEventHandler callbacks
 * react to the Facebook and SSO account flow, mostly by calling Unblock and showing result alerts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InviteMenuPage : HNNGUIScene , IAccountEventHandler
{
	public static InviteMenuPage instance;

	/// <summary>
	/// The Facebook connector is initialized with this page as handler only when linking is enabled
	/// by config, SSO login has succeeded and no Facebook access token exists yet.
	/// </summary>
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();

		if(AppController.instance.GetBoolConfig("enableLinkFBToExistAccount") &&
		    AccountUtils.GetSSOSessionStatus() == AccountUtils.SSO_SESSION_STATUS.SSO_LOGIN_SUCCESS &&
		    string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken()))
		{
			HNFacebookConnectorWrapper.Init(this);
		}
	}

	public void OnBack()
	{
		Enable = false;

		HNSceneManager.instance.PopScene(this);
	}

	/// <summary>
	/// Stays null until the first reward response arrives; it is only ever assigned in
	/// OnFBInviteRewardResponseMessage.
	/// </summary>
	private FBInviteRewardResponseMessage cachedFBRewardRespMsg = null;

    /// <summary>
    /// With a Facebook token, the app-request dialog opens. When IsAccountFirstLogin157Version
    /// holds, the logout alert is shown first and the dialog still opens afterwards. Without a
    /// token, a failed SSO login asks the user to register, and every other SSO status asks them to
    /// connect Facebook.
    /// </summary>
    public void OnInviteFacebook()
    {
		HNDebug.Log(" UserContext.StoredAppVersion = " + UserContext.StoredAppVersion);
		HNDebug.Log(" UserContext.AppVersion = " + Settings.AppVersion);
		if (!string.IsNullOrEmpty(HNFacebookConnectorWrapper.GetAccessToken())) {

			if (AccountUtils.IsAccountFirstLogin157Version()) {
				
				ShowLogoutAlert();
			}

            // "apprequests" is Facebook's dialog for sending app requests; message and title come
            // from localized strings.
            string dialogType = "apprequests";
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("message", HNStrings.Get("AppRequestMessage"));
            parameters.Add("title", HNStrings.Get("AppRequestTitle"));
            parameters.Add("data", "Elletro_HN2");
            FacebookAndroid.showDialog(dialogType, parameters);
        }
        else
        {
            AccountUtils.SSO_SESSION_STATUS ssoStatus = AccountUtils.GetSSOSessionStatus();
            if (ssoStatus == AccountUtils.SSO_SESSION_STATUS.SSO_LOGIN_FAIL) {
                ShowRegisterFirstAlert();
            } else {
                ShowAskConnectFacebookAlert();
            }
        }
    }

	/// <summary>
	/// Input is disabled first. A cached response opens the reward scene at once, and otherwise a
	/// request is sent and the scene opens when the reply reaches OnFBInviteRewardResponseMessage.
	/// </summary>
	public void OnRewardsDetails()
	{
		Enable = false;
		if(cachedFBRewardRespMsg == null)
		{
			FBInviteRewardMessage msg = new FBInviteRewardMessage();
			SocketsManager.instance.Send(msg);
		}
		else
		{
			OnFBInviteRewardResponseMessage(cachedFBRewardRespMsg);
		}
	}

    public void OnFBInviteRewardResponseMessage(FBInviteRewardResponseMessage msg)
    {
		// The message is cached before the scene opens, so later calls to OnRewardsDetails skip
		// the network.
		cachedFBRewardRespMsg = msg;
		FacebookRewardScene.Open(msg.Level_to_reward);
    }

	public void OnInviteHNID()
	{
		Enable = false;

		AddFriendScene.Open();
	}

	/// <summary>
	/// The view data is loaded last, so the connect button's visibility follows the config flag
	/// read at that moment.
	/// </summary>
	public override void Start()
	{
		base.Start ();

		HNPlayerStateManager.MarkBusy ();

		RegisterIntoSocketsManager();

		Enable = true;

		instance = this;

		Hashtable data = new Hashtable();
		data.Add ("showConnectFacebook", ShowConnectFacebook());
		viewController.LoadData(data);
	}
	
	protected void RegisterIntoSocketsManager()
	{
		// With no SocketsManager, the page is not registered and will not receive socket replies
		// such as the reward response.
		if(SocketsManager.instance == null)
		{
			return;
		}

		SocketsManager.instance.RegisterMessageHandler(this);
	}

	/// <summary>
	/// Reverses Start: clears the busy mark, unregisters the message handler and drops the static
	/// instance.
	/// </summary>
	void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy ();

		SocketsManager.instance.UnregisterMessageHandler(this);	
	
		instance = null;
	}
	
	void ShowAskConnectFacebookAlert()
	{
		AlertDialogModule.Alert (new AlertDialogData
		                         (null, ConnectFBAlertDialogCallback){ title = HNStrings.Get("ConnectToYourFacebookText"), 
			message = HNStrings.Get("FBBindToHN2Text"), 
			cancelButtonTitle =	HNStrings.Get(HNString.kCancelButtonTitle), 
			confirmButtonTitle = HNStrings.Get(HNString.kDefaultConfirmButtonTitle), 
			buttonLayout = TDIALOG_STYLE.TDS_2_BUTTON});
	}
	
	void ShowRegisterFirstAlert()
	{
		AlertDialogModule.Alert (new AlertDialogData
		                         (null, null){ message = HNStrings.Get("RegisterFirst"), 
			confirmButtonTitle = HNStrings.Get(HNString.kDefaultConfirmButtonTitle)});
	}

	void ShowLogoutAlert()
	{
		HNDebug.Log("FBLoginKeyExpired");
		AlertDialogModule.Alert (new AlertDialogData
		                         (null, LogoutAlertDialogCallback){ message = HNStrings.Get("FBLoginKeyExpired"), 
			cancelButtonTitle = HNStrings.Get(HNString.kCancelButtonTitle), 
			confirmButtonTitle = HNStrings.Get(HNString.kDefaultConfirmButtonTitle)});
	}

	/// <summary>
	/// The tapped button is identified by comparing against the same localized titles used to build
	/// the dialog; only the confirm button starts Facebook login.
	/// </summary>
	void ConnectFBAlertDialogCallback (string identifier, string inputText, object context)
	{
		if(identifier == HNStrings.Get(HNString.kDefaultConfirmButtonTitle))
		{
			HNFacebookConnectorWrapper.StartLogin();

			HNDebug.LogError("[InviteMenuPage] OnConnectFacebook");
		}
		else if(identifier == HNStrings.Get(HNString.kCancelButtonTitle))
		{
			// Close
		}
	}

	void LogoutAlertDialogCallback (string identifier, string inputText, object context)
	{
		if (identifier == HNStrings.Get (HNString.kDefaultConfirmButtonTitle)) {
			// PlayerPrefs.Save writes the key to disk immediately, before the logout and the
			// account screen run.
			PlayerPrefs.SetString ("AccountFirstLogin157Version", "157");
			PlayerPrefs.Save ();
			AppController.instance.PlayerLogOut ();
			AccountManageScene.Open (AccountUtils.SITUATION.LOGIN_FIRST);
			HNDebug.LogError ("[InviteMenuPage] LogoutAlertDialogCallback");
		} else if (identifier == HNStrings.Get (HNString.kCancelButtonTitle)) {
			// Close
		}
	}

	/// <summary>
	/// Equivalent to returning the "enableLinkFBToExistAccount" config flag; Start passes it to the
	/// view as "showConnectFacebook".
	/// </summary>
	public bool ShowConnectFacebook()
	{
		if(AppController.instance.GetBoolConfig("enableLinkFBToExistAccount"))
		{
			return true;
		}	
		return false;
	}

	/// <summary>
	/// Opens the add-friend scene and gives callers null, not a page instance.
	/// </summary>
	public static InviteMenuPage Open()
	{
		AddFriendScene.Open();
		return null;
	}

	#region IAccountEventHandler implementation

	/// <summary>
	/// Unblocks only when no Facebook email is stored; otherwise the page stays blocked.
	/// </summary>
	public void FinishedLaunchFacebook()
	{
		HNDebug.Log("[InviteMenuPage FinishedLaunchFacebook]");
		if(string.IsNullOrEmpty(AccountUtils.GetFacebookEmail())){
			Unblock();
		}
	}

	public void LoginSSOSucceed()
	{
		Unblock(true);
		ShowLinkSSOSucceedAlert();

		HNDebug.Log("[InviteMenuPage] LoginSSOSucceed");
	}

	/// <summary>
	/// A success alert is shown for every account type, but FBLinkedMessage is sent only when the
	/// linked account is Facebook.
	/// </summary>
	public void LinkSSOSucceed(bool isFacebookAccount)
	{
		Unblock(true);
		ShowLinkSSOSucceedAlert();

		if (isFacebookAccount) {
			FBLinkedMessage msg = AccountUtils.CreateFBLinkedMessage();
			SocketsManager.instance.Send(msg);
		}
		HNDebug.Log("[InviteMenuPage] LinkSSOSucceed. Is facebook account? " + isFacebookAccount);
	}

	/// <summary>
	/// Unlike LinkSSOSucceed, this path always sends FBLinkedMessage.
	/// </summary>
	public void LinkFBToNormalSucceed()
	{
		Unblock(true);
		ShowLinkSSOSucceedAlert();

		FBLinkedMessage msg = AccountUtils.CreateFBLinkedMessage();
		SocketsManager.instance.Send(msg);
		HNDebug.Log("[InviteMenuPage] LinkFBToNormalSucceed");
	}


	public void VerifyFacebookEmail()
	{
		Unblock(true);
		HNDebug.Log("[InviteMenuPage] VerifyFacebookEmail");
	}

	public void ReplaceSSOAccount()
	{
		HNDebug.Log("[InviteMenuPage] ReplaceSSOAccount");
	}

	public void LoginSSOLater()
	{
		Unblock(true);
		HNDebug.Log("[InviteMenuPage] LoginSSOLater");
	}

	/// <summary>
	/// A null info is replaced with a default FACEBOOK_NOT_LINKED status so the error alert always
	/// has content. Facebook data is cleared after unblocking.
	/// </summary>
	public void FacebookLoginSSOFailed(StatusInfo info, bool show = true)
	{
		if (info == null) {
			info = new StatusInfo() {
				status_code = 306, // FACEBOOK_NOT_LINKED
				message = HNStrings.Get("FACEBOOK_NOT_LINKED")
			};
		}

		AlertUtility.ShowErrorImmediateAlert(info);
		HNDebug.Log("[InviteMenuPage] FacebookLoginSSOFailed");
		Unblock(true);
		AccountUtils.ClearFacebookData();
	}

	public void SSOSignUPRecordDone()
	{
		Unblock(true);
		HNDebug.Log("[InviteMenuPage] SSOSignUPRecordDone");
	}

	/// <summary>
	/// Shows the server status, logs out of Facebook and removes the stored "FB_EMAIL" preference
	/// before unblocking.
	/// </summary>
	public void HandleFaceBookAlreadyLinked(StatusInfo status)
	{
		AlertUtility.ShowErrorImmediateAlert(status);
		HNFacebookConnectorWrapper.StartLogout();
		PlayerPrefs.DeleteKey("FB_EMAIL");
		Unblock(true);
		HNDebug.Log("[InviteMenuPage] HandleFaceBookAlreadyLinked");
	}

	public void HandleLinkFBToNormalSession() {
		HNDebug.Log("[InviteMenuPage] HandleLinkFBToNormalSession");
		HNFacebookConnectorWrapper.HandleLinkFBToNormalSession();
	}

	/// <summary>
	/// A dialog with the account-linked title and only a confirm button, with no callback.
	/// </summary>
	void ShowLinkSSOSucceedAlert()
	{
		HNDebug.Log("[InviteMenuPage] ShowLinkSSOSucceedAlert");
		AlertDialogModule.Alert(HNStrings.Get(HNString.kAccountLinked),
		                        HNStrings.Get(""),
		                        null,
		                        HNStrings.Get(HNString.kDefaultConfirmButtonTitle),
		                        null,
                                null);
	}
	#endregion
}
