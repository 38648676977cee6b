using System;
using System.Collections;
using System.Net.Http;
using System.Text;

/// <summary>
/// Client of the account service, which keeps sign-in accounts apart from the game server:
/// anonymous sessions, email accounts and their Facebook links. Each call posts its fields as JSON
/// to Settings.AccountServiceUrl + the call's name, and its callback runs on the main thread with
/// the answer. Status codes are the ones the callers read: 1 success, 301 the Facebook login is
/// linked to another account, 351 the email belongs to another account, 356 the email is already
/// registered; any other code is a failure whose message is shown.
/// </summary>
public class HappyUserServiceController
{
	public static readonly HappyUserServiceController instance = new HappyUserServiceController();

	private const int FAILED = 0;

	private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

	public void AnonymousSession(Action<UserInfoResponse> callback)
	{
		Call("anonymous_session", new Hashtable(), callback);
	}

	public void CheckEmailAvailable(string email, Action<BaseResponse> callback)
	{
		Call("check_email_available", new Hashtable { { "email", email } }, callback);
	}

	public void CreateAccount(string email, string password, Action<UserInfoResponse> callback)
	{
		Call("create_account", new Hashtable { { "email", email }, { "password", password } }, callback);
	}

	public void Login(string email, string password, Action<UserInfoResponse> callback)
	{
		Call("login", new Hashtable { { "email", email }, { "password", password } }, callback);
	}

	public void LoginByFB(string accessToken, Action<UserInfoResponse> callback)
	{
		Call("login_by_fb", new Hashtable { { "facebook_token", accessToken } }, callback);
	}

	public void LinkEmailToAnonymousSession(string email, string password, string sessionId, Action<BaseResponse> callback)
	{
		Call("link_email", new Hashtable { { "email", email }, { "password", password }, { "session_id", sessionId } }, callback);
	}

	public void LinkFBToAnonymousSession(string accessToken, string sessionId, Action<BaseResponse> callback)
	{
		Call("link_fb", new Hashtable { { "facebook_token", accessToken }, { "session_id", sessionId } }, callback);
	}

	/// <summary>
	/// Proves the email's owner by its password, then links the Facebook login to that account.
	/// </summary>
	public void VerifyEmailByPassword(string email, string password, string accessToken, Action<BaseResponse> callback)
	{
		Call("verify_email", new Hashtable { { "email", email }, { "password", password }, { "facebook_token", accessToken } }, callback);
	}

	public void ResetPassword(string email, Action<BaseResponse> callback)
	{
		Call("reset_password", new Hashtable { { "email", email } }, callback);
	}

	/// <summary>
	/// A one-time token for the account's web pages.
	/// </summary>
	public void GetSessionToken(string sessionId, Action<TokenResponse> callback)
	{
		Call("session_token", new Hashtable { { "session_id", sessionId } }, callback);
	}

	public void Logout(string sessionId, Action<BaseResponse> callback)
	{
		Call("logout", new Hashtable { { "session_id", sessionId } }, callback);
	}

	private void Call<T>(string name, Hashtable request, Action<T> callback) where T : BaseResponse, new()
	{
		StringContent body = new StringContent(MiniJSON.JsonEncode(request), Encoding.UTF8, "application/json");
		http.PostAsync(Settings.AccountServiceUrl + name, body).ContinueWith(task =>
		{
			Hashtable answer = null;
			if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && task.Result.IsSuccessStatusCode)
			{
				answer = MiniJSON.JsonDecode(task.Result.Content.ReadAsStringAsync().Result) as Hashtable;
			}
			ThreadScheduler.CallInMainThread(callback, "Invoke", Response<T>(answer));
		});
	}

	private static T Response<T>(Hashtable answer) where T : BaseResponse, new()
	{
		T response = new T();
		if (answer == null)
		{
			response.Status = new StatusInfo { status_code = FAILED, message = "The account service cannot be reached" };
			return response;
		}
		response.Status = new StatusInfo { status_code = Convert.ToInt32(answer["status_code"]), message = answer["message"] as string };
		UserInfoResponse userInfo = response as UserInfoResponse;
		if (userInfo != null && answer["session_id"] != null)
		{
			userInfo.Context = new ServiceContext { session_id = (string)answer["session_id"], custom_session_data = answer["custom_session_data"] as Hashtable ?? new Hashtable() };
		}
		TokenResponse token = response as TokenResponse;
		if (token != null && answer["token"] != null)
		{
			token.Token = new TokenInfo { token = (string)answer["token"] };
		}
		return response;
	}
}
