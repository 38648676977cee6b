/*
 * Reads, classifies and clears the account and session state kept in PlayerPrefs and in the shared
 * UserContext singleton. GetSSOSessionStatus derives the session kind from the stored session id,
 * anonymous flag and email, and HaveNormalSession builds on it. SignOut tells the account service
 * and socket server about the logout, drops local notifications and push registration, broadcasts
 * a sign-out event, and then calls ResetAccount. ResetAccount wipes the local keys and in-memory
 * user data without any server call, so it can also be used on its own. The account service's
 * logout reply arrives later in SSOLogoutCallback.
 */
using UnityEngine;

public class AccountUtils {		
	public enum SITUATION
	{
		JUST_OPEN_APP = 0,
		AFTER_GENDER_PICKING,
		FORCE_SSO_LOGIN,
		SSO_RE_LOGIN,
		RE_SIGNIN,
		SIGN_IN_SUCCESS,
		SIGN_UP_SUCCESS,
		REPLACE_SSO_SUCCESS,
		SSO_RECORD_AFTER_REPLACE_SSO_SUCCESS,
		SSO_RECORD_AFTER_SIGNUP_SUCCESS,
		PRE_PLAY, POST_PLAY, DO_LOGIN_IN, PLAYLOGOUT, LOGIN_FIRST, LOGIN_SCENE, FIRST_SINGUP_CHOOSE_GENDER, MYDETAIL_SAVE_CHARACTER, SHOW_SSO_FROM_SALOON,
		DEVELOPING_ANONYMOUS_SESSION, DEVELOPING_APP_SWITCH_PLAYER, DEVELOPING_REPLACE_SESSION_ID_RECONNECT_TO_NETWORK, DEVELOPING_REPLACE_SESSION_ID_SSO_SIGNIN,
		/// <summary>
		/// Startup is an alias with the same value as PRE_PLAY, so the two compare equal and cannot
		/// both be separate cases in one switch.
		/// </summary>
		POST_REPLACE_ACCOUNT, POST_REPLACE_ACCOUNT_REPLACE_ACCOUNT_FIRST_SSO_RECORD, Startup = PRE_PLAY,
	}

	public enum SSO_SCENE
	{
		WELCOME = 0,
		SAVE_CHARACTER,
		LOGIN_IN,
		/// <summary>
		/// The aliases share values with the earlier members, so WELCOME_BACK equals WELCOME, LOGIN
		/// equals LOGIN_IN and SAVECHARACTER equals SAVE_CHARACTER.
		/// </summary>
		CHOOSE_YOUR_ADVENTURE, WELCOME_BACK = WELCOME, LOGIN = LOGIN_IN, SAVECHARACTER = SAVE_CHARACTER,
	}
	
	// NONE = Black Hairy
	// ANONYMOUS = Sign in for 1st time and not create character = Show SSO Menu
	// Normal = Normal SSO login = Go straight to game without asking
	// normal email
	public enum SSO_SESSION_STATUS
	{
		NONE,
		ANONYMOUS,
		NORMAL,
		HANDLED_BY_FB, // FB connect window while email empty
		/// <summary>
		/// Because these aliases share values, a status of SSO_LOGIN_FAIL is indistinguishable from
		/// ANONYMOUS or REGISTRATION_INCOMPLETE, and SESSION_VALID from NORMAL.
		/// </summary>
		ANONY = ANONYMOUS, FACEBOOK = HANDLED_BY_FB, SESSION_VALID = NORMAL, REGISTRATION_INCOMPLETE = ANONYMOUS, SSO_LOGIN_SUCCESS = NORMAL, SSO_LOGIN_FAIL = ANONYMOUS
	}

	/// <summary>
	/// The Facebook check runs first, so a Facebook launch with no NORMAL_EMAIL yields
	/// HANDLED_BY_FB even when a session id is stored. Otherwise an empty id gives NONE, an
	/// anonymous flag of 1 gives ANONYMOUS, and anything else gives NORMAL; a missing flag reads as
	/// 0, so id "x" with no flag is NORMAL.
	/// </summary>
	public static SSO_SESSION_STATUS GetSSOSessionStatus()
	{
		// if we opened the app from facebook and we don't have an email address
		if (HNFacebookConnectorWrapper.OpenedFromFacebook())
		{
			string email_stored = PlayerPrefs.GetString("NORMAL_EMAIL", string.Empty);

			if (email_stored == string.Empty)
			{
				return SSO_SESSION_STATUS.HANDLED_BY_FB;
			}
		}
		

		string session_id = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
		if (session_id == string.Empty)
		{
			return SSO_SESSION_STATUS.NONE;
		}
		else if (PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON") == 1 )
		{
			return SSO_SESSION_STATUS.ANONYMOUS;
		}
		else
		{
			return SSO_SESSION_STATUS.NORMAL;
		}
	}
	
	public static bool IsAccountBoundWithFacebook()
	{
		// ResetAccount sets facebookId to 0, so this is false after a reset until a positive id is
		// stored again.
		return UserContext.instance.facebookId > 0;
	}

	public static bool IsAccountFirstLogin157Version()
	{
		// True when the key is missing or empty; nothing in this class writes it.
		string firstLogin157Version = PlayerPrefs.GetString("AccountFirstLogin157Version", string.Empty);
		if (string.IsNullOrEmpty(firstLogin157Version))
		{
			return true;
		}
		return false;
	}

    public static long GetAccountFacebookId()
    {
        return UserContext.instance.facebookId;
    }
	
	public static bool HaveAnonymousSession()
	{
		// Only the anonymous flag is checked, not the session id or the Facebook case, so this can
		// disagree with GetSSOSessionStatus.
		HNDebug.Log("HaveAnonymousSession " + (PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON") == 1));
		return PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON") == 1;
	}
	
	public static bool HaveNormalSession()
	{
		// True only for NORMAL, so the Facebook-handled case and anonymous sessions both return
		// false.
		HNDebug.Log("HaveNormalSession " + (GetSSOSessionStatus()==SSO_SESSION_STATUS.NORMAL));
		return GetSSOSessionStatus()==SSO_SESSION_STATUS.NORMAL;
	}

    public static string GetFacebookEmail()
    {
        return PlayerPrefs.GetString("FB_EMAIL", string.Empty);
    }
	
	public static string GetCurrentAddress()
	{
		// The Facebook email wins over the normal email; an empty string is returned when neither
		// key is set.
		string result = PlayerPrefs.GetString("FB_EMAIL", string.Empty);
		if (string.IsNullOrEmpty(result))
		{
			result = PlayerPrefs.GetString("NORMAL_EMAIL", string.Empty);
		}

		return result;
	}

    public static FBLinkedMessage CreateFBLinkedMessage()
    {
		FBLinkedMessage msg = new FBLinkedMessage();
		// When there is no UserContext the message is still returned, only without a session id.
		if (UserContext.instance == null)
		{
			HNDebug.LogError ("[AccountUtils] UserContext is null when trying to create FBLinkedMessage!");
		}else{
        	msg.Session_id = UserContext.instance.accountSessionId;
		}
        return msg;
    }

    /// <summary>
    /// Sign out Account System and Facebook
    /// </summary>
	public static void SignOut(bool clearFBData = true)
	{
        // The session id must be read here, before ResetAccount deletes the key at the end of this
        // method.
        string accountPlayerId = PlayerPrefs.GetString ("ACCOUNT_SESSION_ID", string.Empty);

        // The logout reply is handled asynchronously by SSOLogoutCallback; the local reset below
        // does not wait for it.
        HappyUserServiceController.instance.Logout(accountPlayerId, SSOLogoutCallback);

        // Clear notification
        NotificationHandler.CancelAllLocalNotification();

		SignOutMessage msg = new SignOutMessage();
		string gcmRegId = GCMController.instance.GetRegistrationId();
		// The push registration id is attached and unregistered only when one exists.
		if (!string.IsNullOrEmpty(gcmRegId))
		{
			msg.Gcm_reg_id = gcmRegId;
			GCMController.instance.UnRegisterGCM();
		}
        
        // Client tell server log out
		SocketsManager.instance.Send(msg);

        // Clear Flurry cookie
		if(HNFlurryController.instance){
			HNFlurryController.instance.clearUserCookie();
		}

		Messenger.Broadcast(MessengerEventType.PLAYER_SIGN_OUT_MESSAGE);

		// The reset comes last so that the sign-out message and the broadcast above still run
		// while the account data is present.
		ResetAccount(clearFBData);
	}

	/// <summary>
	/// With clearFBData false the Facebook email, token, expiry and Facebook login are kept, and
	/// only the account session, email, avatar and in-memory user data are cleared.
	/// </summary>
	public static void ResetAccount(bool clearFBData = true)
	{
		StoreCommon.selectedDressing.Clear();
        PlayerPrefs.DeleteKey("ACCOUNT_SESSION_ID");
        PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
        PlayerPrefs.DeleteKey("NORMAL_EMAIL");

		AppController.ClearCurrentAvatarInPlayerPrefs();

        PlayerPrefs.Save();

		if (UserContext.instance != null)
		{
            UserContext.instance.facebookId = 0;
			UserContext.instance.accountEmails = new System.Collections.Generic.List<string>();
			// Clear Avatar
			UserContext.instance.ClearPlayerItems();
			UserContext.instance.ResetCompetitionInfo();
		}
        
		if (clearFBData)
		{
            PlayerPrefs.DeleteKey("FB_EMAIL");
            PlayerPrefs.DeleteKey("FB_ACCESS_TOKEN");
            PlayerPrefs.DeleteKey("FB_EXPIRE_DATE");

			// This also empties the friend id list collected by the Facebook listener attached to
			// the AppController object.
			HNFacebookConnectorWrapper.StartLogout();
			HNFacebookEventListener HNFaceBookComp = AppController.instance.gameObject.GetComponent<HNFacebookEventListener>();
			if(HNFaceBookComp != null && HNFaceBookComp.appUsers !=null)
			{
				HNFaceBookComp.appUsers.Clear();
			}
		}
    }

    /// <summary>
    /// Unlike ResetAccount, this leaves the account session keys and UserContext untouched; the
    /// token and expiry are kept as empty strings rather than deleted.
    /// </summary>
    public static void ClearFacebookData()
    {
		HNDebug.Log ("[AccountUtils] ClearFacebookData");
        // Clear Facebook logout flag
        HNFacebookConnectorWrapper.StartLogout();
        PlayerPrefs.SetString("FB_ACCESS_TOKEN", string.Empty);
        PlayerPrefs.SetString("FB_EXPIRE_DATE", string.Empty);
        PlayerPrefs.DeleteKey("FB_EMAIL");

        PlayerPrefs.Save();
    }

    private static void SSOLogoutCallback(BaseResponse resp)
    {
        if (resp == null)
        {
            HNDebug.LogWarning("[AccountUtils SSOLogoutCallback] resp is null");
            return;
        }

        StatusInfo statusInfo = resp.Status;
        // Alert data is cleared only on a successful logout, while the status code and message are
        // logged in either case.
        if (statusInfo.status_code == (int)StatusCode.Success)
        {
            AlertDialogModule.ClearAllData();
        }
    
        HNDebug.Log("[AccountUtils SSOLogoutCallback] resp: " + statusInfo.status_code + ", " + statusInfo.message);
    }
}
