using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Client of the account service, which keeps sign-in accounts apart from the game server:
/// anonymous sessions, email accounts and their Facebook links. No account service can be reached
/// from this build, so its bookkeeping is done here and kept in PlayerPrefs, and every call
/// answers through its callback before it returns. Status codes are the ones the callers read: 1
/// success, 301 the Facebook login is linked to another account, 351 the email belongs to another
/// account, 356 the email is already registered; any other code is a failure whose message is
/// shown.
/// </summary>
public class HappyUserServiceController
{
	public static readonly HappyUserServiceController instance = new HappyUserServiceController();

	private const int SUCCESS = 1;
	private const int FAILED = 0;
	private const int FACEBOOK_LINKED_ELSEWHERE = 301;
	private const int EMAIL_OF_ANOTHER_ACCOUNT = 351;
	private const int EMAIL_REGISTERED = 356;

	private const string ACCOUNTS_PREFS_KEY = "HAPPY_USER_SERVICE_ACCOUNTS";
	private const string SESSION_ID = "session_id";
	private const string EMAIL = "email";
	private const string PASSWORD = "password";
	private const string FACEBOOK_TOKEN = "facebook_token";
	private const double FACEBOOK_TOKEN_LIFETIME = 60 * 24 * 3600;

	/// <summary>
	/// One Hashtable per account: its session id and, once set, its email, password hash and
	/// Facebook token.
	/// </summary>
	private ArrayList accounts;

	private ArrayList Accounts
	{
		get
		{
			if (accounts == null)
				accounts = MiniJSON.JsonDecode(PlayerPrefs.GetString(ACCOUNTS_PREFS_KEY, string.Empty)) as ArrayList ?? new ArrayList();
			return accounts;
		}
	}

	public void AnonymousSession(Action<UserInfoResponse> callback)
	{
		callback(UserInfo(NewAccount()));
	}

	public void CheckEmailAvailable(string email, Action<BaseResponse> callback)
	{
		if (FindAccount(EMAIL, email) != null)
		{
			callback(Answer(new BaseResponse(), EMAIL_REGISTERED, "This email is already registered"));
			return;
		}
		callback(Answer(new BaseResponse(), SUCCESS, null));
	}

	public void CreateAccount(string email, string password, Action<UserInfoResponse> callback)
	{
		if (FindAccount(EMAIL, email) != null)
		{
			callback(Answer(new UserInfoResponse(), EMAIL_REGISTERED, "This email is already registered"));
			return;
		}
		Hashtable account = NewAccount();
		SetEmail(account, email, password);
		callback(UserInfo(account));
	}

	public void Login(string email, string password, Action<UserInfoResponse> callback)
	{
		Hashtable account = FindAccount(EMAIL, email);
		if (account == null || (string)account[PASSWORD] != Hash(password))
		{
			callback(Answer(new UserInfoResponse(), FAILED, "Wrong email or password"));
			return;
		}
		callback(UserInfo(account));
	}

	public void LoginByFB(string accessToken, Action<UserInfoResponse> callback)
	{
		if (string.IsNullOrEmpty(accessToken))
		{
			callback(Answer(new UserInfoResponse(), FAILED, "No Facebook login"));
			return;
		}
		// A Facebook login not linked yet gets an account of its own.
		Hashtable account = FindAccount(FACEBOOK_TOKEN, accessToken);
		if (account == null)
		{
			account = NewAccount();
			SetFacebookToken(account, accessToken);
		}
		callback(UserInfo(account));
	}

	public void LinkEmailToAnonymousSession(string email, string password, string sessionId, Action<BaseResponse> callback)
	{
		Hashtable account = FindAccount(SESSION_ID, sessionId);
		Hashtable owner = FindAccount(EMAIL, email);
		if (account == null)
		{
			callback(Answer(new BaseResponse(), FAILED, "Unknown session"));
		}
		else if (owner != null && owner != account)
		{
			callback(Answer(new BaseResponse(), EMAIL_OF_ANOTHER_ACCOUNT, "This email belongs to another account"));
		}
		else
		{
			SetEmail(account, email, password);
			callback(Answer(new BaseResponse(), SUCCESS, null));
		}
	}

	public void LinkFBToAnonymousSession(string accessToken, string sessionId, Action<BaseResponse> callback)
	{
		Hashtable account = FindAccount(SESSION_ID, sessionId);
		Hashtable owner = FindAccount(FACEBOOK_TOKEN, accessToken);
		if (account == null || string.IsNullOrEmpty(accessToken))
		{
			callback(Answer(new BaseResponse(), FAILED, "Unknown session or no Facebook login"));
		}
		else if (owner != null && owner != account)
		{
			callback(Answer(new BaseResponse(), FACEBOOK_LINKED_ELSEWHERE, "This Facebook login is linked to another account"));
		}
		else
		{
			SetFacebookToken(account, accessToken);
			callback(Answer(new BaseResponse(), SUCCESS, null));
		}
	}

	/// <summary>
	/// Proves the email's owner by its password, then links the Facebook login to that account.
	/// </summary>
	public void VerifyEmailByPassword(string email, string password, string accessToken, Action<BaseResponse> callback)
	{
		Hashtable account = FindAccount(EMAIL, email);
		if (account == null || (string)account[PASSWORD] != Hash(password))
		{
			callback(Answer(new BaseResponse(), FAILED, "Wrong email or password"));
			return;
		}
		Hashtable owner = FindAccount(FACEBOOK_TOKEN, accessToken);
		if (owner != null && owner != account)
		{
			callback(Answer(new BaseResponse(), FACEBOOK_LINKED_ELSEWHERE, "This Facebook login is linked to another account"));
			return;
		}
		if (!string.IsNullOrEmpty(accessToken))
			SetFacebookToken(account, accessToken);
		callback(Answer(new BaseResponse(), SUCCESS, null));
	}

	/// <summary>
	/// No mail can be sent from here, so a known email is only acknowledged.
	/// </summary>
	public void ResetPassword(string email, Action<BaseResponse> callback)
	{
		if (FindAccount(EMAIL, email) == null)
		{
			callback(Answer(new BaseResponse(), FAILED, "No account uses this email"));
			return;
		}
		callback(Answer(new BaseResponse(), SUCCESS, null));
	}

	/// <summary>
	/// A one-time token for the account's web pages.
	/// </summary>
	public void GetSessionToken(string sessionId, Action<TokenResponse> callback)
	{
		if (FindAccount(SESSION_ID, sessionId) == null)
		{
			callback(Answer(new TokenResponse(), FAILED, "Unknown session"));
			return;
		}
		TokenResponse response = Answer(new TokenResponse(), SUCCESS, null);
		response.Token = new TokenInfo { token = Guid.NewGuid().ToString("N") };
		callback(response);
	}

	/// <summary>
	/// The account keeps its session id, so a later login gives it back.
	/// </summary>
	public void Logout(string sessionId, Action<BaseResponse> callback)
	{
		callback(Answer(new BaseResponse(), SUCCESS, null));
	}

	private static T Answer<T>(T response, int statusCode, string message) where T : BaseResponse
	{
		response.Status = new StatusInfo { status_code = statusCode, message = message };
		return response;
	}

	private static UserInfoResponse UserInfo(Hashtable account)
	{
		UserInfoResponse response = Answer(new UserInfoResponse(), SUCCESS, null);
		Hashtable sessionData = new Hashtable();
		if (account.ContainsKey(FACEBOOK_TOKEN))
		{
			sessionData["facebook_access_token"] = account[FACEBOOK_TOKEN];
			sessionData["facebook_expiration"] = Misc.UnixEpoch(DateTime.Now) + FACEBOOK_TOKEN_LIFETIME;
		}
		response.Context = new ServiceContext { session_id = (string)account[SESSION_ID], custom_session_data = sessionData };
		return response;
	}

	private Hashtable FindAccount(string key, string value)
	{
		if (string.IsNullOrEmpty(value))
			return null;
		if (key == EMAIL)
			value = value.ToLowerInvariant();
		foreach (Hashtable account in Accounts)
		{
			if (value == account[key] as string)
				return account;
		}
		return null;
	}

	private Hashtable NewAccount()
	{
		Hashtable account = new Hashtable();
		account[SESSION_ID] = Guid.NewGuid().ToString("N");
		Accounts.Add(account);
		Save();
		return account;
	}

	private void SetEmail(Hashtable account, string email, string password)
	{
		account[EMAIL] = email.ToLowerInvariant();
		account[PASSWORD] = Hash(password);
		Save();
	}

	private void SetFacebookToken(Hashtable account, string accessToken)
	{
		account[FACEBOOK_TOKEN] = accessToken;
		Save();
	}

	private void Save()
	{
		PlayerPrefs.SetString(ACCOUNTS_PREFS_KEY, MiniJSON.JsonEncode(accounts));
		PlayerPrefs.Save();
	}

	private static string Hash(string password)
	{
		return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
	}
}
