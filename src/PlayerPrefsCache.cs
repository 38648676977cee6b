/// <summary>
/// PlayerPrefs keys of the account session. The values are the literal keys other files use.
/// </summary>
public static class PlayerPrefsCache
{
	public const string ACCOUNT_SESSION_ID = "ACCOUNT_SESSION_ID";
	public const string ACCOUNT_SESSION_IS_ANON = "ACCOUNT_SESSION_IS_ANON";
	public const string FB_ACCESS_TOKEN = "FB_ACCESS_TOKEN";
	public const string SSO_LOGIN_AFTER_GENDER_PICKING = "SSO_LOGIN_AFTER_GENDER_PICKING";
}
