/*
 * Defines the client's shared numeric vocabulary: result codes for server requests (gangs, items,
 * purchases, ladders, missions), state and type enums, an enum of named string entries, small data
 * structs, delegates, and callback interfaces. Many enums give one value several names by
 * assigning one member to another, so those names compare equal and are interchangeable in
 * comparisons and casts. A member with no explicit value takes the previous member's value plus
 * one, so inserting or reordering members changes the numbers that code stores or exchanges. Most
 * result-code enums start SUCCESS at 1, which leaves 0, the default of an enum field, with no
 * name.
 */
using System;

public enum GANG_HANDLE_APPLICATION_CODE
{
	SUCCESS = 1,
	INVALID_APPLICATION = 2,
	INVALID_APPLICANT = 3,
	TARGET_PLAYER_ALREADY_MEMBER_OF_THIS_GANG = 4,
	TARGET_PLAYER_ALREADY_MEMBER_OF_ANOTHER_GANG = 5,
	OPERATOR_WITHOUT_PRIVILEGE = 6,
	GANG_IS_FULL = 7,
	UNKNOWN = 8,
	// No older code names an emigrated player, so ERR_EMIGRATED is a code of its own.
	ERR_EMIGRATED,
	/// <summary>
	/// ERR_EMIGRATED takes 9, one past UNKNOWN = 8. The three aliases below add no values:
	/// ERR_ALREADY_IN_OTHER_GANG is 5, ERR_ALREADY_IN_THIS_GANG is 4 and ERR_GANG_FULL_SHARK is 7.
	/// When two names share a value, Enum.ToString on that value may return either name, so compare
	/// values rather than names.
	/// </summary>
	ERR_ALREADY_IN_OTHER_GANG = TARGET_PLAYER_ALREADY_MEMBER_OF_ANOTHER_GANG,
	ERR_ALREADY_IN_THIS_GANG = TARGET_PLAYER_ALREADY_MEMBER_OF_THIS_GANG,
	ERR_GANG_FULL_SHARK = GANG_IS_FULL
}

public enum GANG_HANDLE_INVITATION_CODE
{
	SUCCESS = 1,
	GANG_NOT_EXIST = 2,
	INVALID_INVITATION = 3,
	ALREADY_MEMBER_OF_GANG = 4,
	GANG_IS_FULL = 5,
	UNKNOWN = 6,
	// No older code names an emigrated player, so ERR_EMIGRATED is a code of its own.
	ERR_EMIGRATED,
	/// <summary>
	/// ERR_EMIGRATED here is 7, after UNKNOWN = 6. Unlike the application codes, both
	/// ERR_ALREADY_IN_ aliases equal ALREADY_MEMBER_OF_GANG (4), so a result of 4 does not tell the
	/// other gang from this one.
	/// </summary>
	ERR_ALREADY_IN_OTHER_GANG = ALREADY_MEMBER_OF_GANG,
	ERR_ALREADY_IN_THIS_GANG = ALREADY_MEMBER_OF_GANG,
	ERR_GANG_FULL_SHARK = GANG_IS_FULL
}

public enum GANG_INFO_CODE
{
	SUCCESS = 1,
	INVALID_GANG_ID = 2,
	UNKNOWN = 3,
	/// <summary>
	/// Three spellings of the missing-gang result all equal 2, so a check against any one of them
	/// matches the same responses.
	/// </summary>
	GANG_NON_EXIST = INVALID_GANG_ID,
	GANG_NO_EXIST = INVALID_GANG_ID,
	SUCCEED = SUCCESS
}

public enum GANG_INVITE_CODE
{
	SUCCESS = 1,
	OPERATOR_NOT_MEMBER_OF_GANG = 2,
	OPERATOR_WITHOUT_PRIVILEGE = 3,
	TARGET_PLAYER_NOT_EXIST = 4,
	TARGET_PLAYER_ALREADY_MEMBER_OF_THIS_GANG = 5,
	TARGET_PLAYER_ALREADY_MEMBER_OF_ANOTHER_GANG = 6,
	TARGET_PLAYER_RECEIVED_TOO_MANY_INVITATIONS = 7,
	ALREADY_SEND_INVITATION = 8,
	GANG_IS_FULL = 9,
	UNKNOWN = 10,
	/// <summary>
	/// GANG_WAITING_JOIN is the same 8 as ALREADY_SEND_INVITATION, so the two are one result.
	/// </summary>
	GANG_WAITING_JOIN = ALREADY_SEND_INVITATION
}

public enum GANG_JOIN_ROBBERY_CODE
{
	SUCCESS = 1,
	NO_TRAIN_TICKET = 2,
	ROBBERY_ALREADY_START = 3,
	UNKNOWN = 4
}

public enum GANG_LADDER_CODE
{
	SUCCESS = 1,
	UNKNOWN = 2
}

public enum GANG_LEAVE_CODE
{
	SUCCESS = 1,
	OPERATOR_NOT_MEMBER_OF_GANG = 2,
	UNKNOWN = 3,
	OK = SUCCESS
}

public enum GANG_LIST_APPLICATION_CODE
{
	SUCCESS = 1,
	OPERATOR_WITHOUT_PRIVILEGE = 2,
	UNKNOWN = 3
}

public enum GANG_LIST_INVITATION_CODE
{
	SUCCESS = 1,
	ALREADY_MEMBER_OF_GANG = 2,
	UNKNOWN = 3
}

public enum GANG_LIST_MEMBER_CODE
{
	SUCCESS = 1,
	INVALID_GANG_ID = 2,
	UNKNOWN = 3
}

public enum GANG_LIST_MEMBER_TYPE
{
	HIDEOUT,
	SHITLIST,
	JOIN_SUGGESTION,
	// TOP (the members shown for a gang picked from the gang ladder) matches no older list.
	TOP,
	/// <summary>
	/// With no explicit values, HIDEOUT is 0, SHITLIST 1, JOIN_SUGGESTION 2 and TOP 3. ALL is
	/// HIDEOUT, so both select list 0, which is also what an unassigned field of this type holds.
	/// </summary>
	ALL = HIDEOUT
}

public enum GANG_OPERATE_CODE
{
	SUCCESS = 1,
	OPERATOR_NOT_MEMBER_OF_GANG = 2,
	OPERATOR_WITHOUT_PRIVILEGE = 3,
	TARGET_PLAYER_NOT_MEMBER_OF_GANG = 4,
	TARGET_PLAYER_ALREADY_MEMBER_OF_ANOTHER_GANG = 5,
	TARGET_PLAYER_UNOPERABLE = 6,
	UNKNOWN = 7
}

public enum GANG_PLAYER_STATUS_CHANGE_CODE
{
	JOINED_GANG = 1,
	LEFT_GANG = 2,
	PROMOTED = 3,
	DEMOTED = 4,
	BECOME_ONLINE = 5,
	BECOME_OFFLINE = 6,
	KICKED_OUT = 7,
	/// <summary>
	/// The five aliases add no values. APPROVEANDLEAVE is KICKED_OUT (7), so any comparison against
	/// KICKED_OUT also matches it, and JOIN, LEAVE, PROMOTE and DEMOTE are 1, 2, 3 and 4.
	/// </summary>
	APPROVEANDLEAVE = KICKED_OUT,
	DEMOTE = DEMOTED,
	JOIN = JOINED_GANG,
	LEAVE = LEFT_GANG,
	PROMOTE = PROMOTED
}

public enum GANG_ROBBERY_CODE
{
	SUCCESS = 1,
	INVALID_GANG_ID = 2,
	INVALID_TRAIN_ID = 3,
	UNKNOWN = 4
}

public enum GANG_ROBBERY_SCHEDULE_TYPE
{
	/// <summary>
	/// UPCOMMING is 0, PLANNED 1 and PAST 2, so an unassigned schedule type reads as UPCOMMING.
	/// </summary>
	UPCOMMING,
	PLANNED,
	PAST
}

public enum GANG_ROLE
{
	LEADER,
	VETERAN,
	REGULAR_MEMBER,
	/// <summary>
	/// LEADER is 0, VETERAN 1 and REGULAR_MEMBER 2, so a default GANG_ROLE is LEADER. CO_LEADER and
	/// ELITE are 1, and MEMBER and REGULAR are 2. A C# switch may list only one name for each
	/// value, because two case labels with the same constant do not compile.
	/// </summary>
	CO_LEADER = VETERAN,
	ELITE = VETERAN,
	MEMBER = REGULAR_MEMBER,
	REGULAR = REGULAR_MEMBER
}

public enum GANG_START_ROBBERY_CODE
{
	SUCCESS = 1,
	NO_ENERGY = 2,
	UNKNOWN = 3
}

public enum GANG_TITLE
{
	NONE,
	LOAFER,
	BANKER,
	CHAMPION,
	DUELIST,
	BANDIT,
	KILLER
}

public enum GANG_TRAIN_TYPE
{
	/// <summary>
	/// The numbering starts at 1, so a default GANG_TRAIN_TYPE of 0 names no train type.
	/// </summary>
	FIRST_CLASS = 1,
	SPECIAL = 2,
	NORMAL = 3
}

public enum GANG_TYPE
{
	OPEN,
	SELECTIVE,
	CLOSED,
	GANG_TYPE_DYNAMICALLY_CREATED,
	// OpponentDetailSceneViewController offers Join for INVITATION_ONLY, OpponentDetailScene.OnJoinGang
	// refuses it: the callers disagree on what it is, so it keeps a value of its own.
	INVITATION_ONLY,
	/// <summary>
	/// INVITATION_ONLY takes 4, after GANG_TYPE_DYNAMICALLY_CREATED = 3. INVITE_ONLY is CLOSED (2)
	/// and SOLICIT_REQUIRED is SELECTIVE (1). INVITE_ONLY and INVITATION_ONLY are therefore
	/// different values despite their names.
	/// </summary>
	INVITE_ONLY = CLOSED,
	SOLICIT_REQUIRED = SELECTIVE
}

public enum GENERIC_CODE
{
	SUCCESS = 1,
	FAILED = 2,
	/// <summary>
	/// OK, OPERATION_RESULT_SUCCESS and SUCCEED are all 1, so only SUCCESS and FAILED are distinct
	/// results. Any other value, including the default 0, names neither.
	/// </summary>
	OK = SUCCESS,
	OPERATION_RESULT_SUCCESS = SUCCESS,
	SUCCEED = SUCCESS
}

public enum GET_PRODUCTS_CODE
{
	SUCCESS = 1,
	NOT_SUPPORTED_DEVICE = 2,
	UNKNOWN = 3
}

/// <summary>
/// Receives connection events, each passing the BaseSocketGameManager it concerns: a connect
/// (flagged when it is a reconnect), a failed connect with its exception, and a disconnect with an
/// exception and whether an alert is wanted. IsLoggedIn is a query the implementer answers, not an
/// event.
/// </summary>
public interface GameManagerDelegate
{
	void OnConnected (BaseSocketGameManager server, bool isReconnect);
	void OnConnectedFailed (BaseSocketGameManager server, Exception ex);
	void OnDisconnected (BaseSocketGameManager server, Exception ex, bool needAlert);
	bool IsLoggedIn ();
}

/// <summary>
/// No member has an explicit value, so each one's number is its position: OK = 0, CANCEL = 1, and
/// so on. Inserting or reordering a member shifts every later value. C# treats names that differ
/// only by case, such as CANCEL and Cancel, as separate members with separate values.
/// </summary>
public enum HNString
{
	OK,
	CANCEL,
	CLOSE,
	YES,
	NO,
	RENAME,
	LOGIN,
	LOGOUT,
	LOGOUT_MESSAGE,
	SUCCESS,
	FAIL,
	REGISTER,
	CONFIRM_CANCEL,
	RETRY_NOW,
	RETRY_NOW_MESSAGE,
	UPDATE_TITLE,
	UPDATE_BUTTON,
	INVALID_SESSION,
	REPLACE_SSO_ACCOUNT,
	DELETE_MESSAGE,
	REMAINING_TIME_OPP_FORMAT,
	DAY,
	DAYS,
	SECOND,
	SECONDS,
	WEAPON,
	ITEM,
	SUPPORT_EMAIL_TITLE_FORMAT,
	SUPPORT_EMAIL_BODY_FORMAT,
	L_FORMAT,
	S_FORMAT,
	REWARD,
	SILVER,
	REWARD_FORMAT,
	REWARD_LONGER_FORMAT,
	IOS_SETTINGS_ERROR_TITLE,
	IOS_SETTINGS_ERROR_MESSAGE,
	DOLLAR_NUM_FORMAT,
	EXTRA_FREE_FORMAT,
	NEARBY,
	NOT_AVAILABLE,
	TEMP_LOCKED_PROMPT_FORMAT,
	INVITE_FRIEND,
	INVALID_USERNAME,
	WRONG_HNID,
	SHITLIST_ADDED_FORMAT,
	RESET,
	RESET_PASSWORD_TITLE,
	RESET_PASSWORD_FEEDBACK,
	INPUT_EMAIL_HINT,
	REGISTER_MESSAGE,
	REGISTER_SUCCESS,
	EMAIL_ERROR,
	PASSWORD_ERROR,
	TIME_LEFT_FORMAT,
	TIME_LEFT_BELOW_DAY_FORMAT,
	TELEGRAM_HINT,
	CHAR_LEFT_FORMAT,
	BLOCK_STORE,
	INVALID_ITEM,
	CHANGE_NAME_TITLE,
	CHANGE_NAME,
	LAUNCHING_MSG,
	UPDATING_MSG,
	UNLOCKED_FUNCTIONS_TITLE,
	UNLOCKED_ITEMS_TITLE,
	UNLOCKED_DRESSES_TITLE,
	OF_FORMAT,
	NEED_MORE_WAMPUM,
	UNLOCK_AT_LEVEL_FORMAT,
	TITLE_NO_CONNECTION,
	MESSAGE_NO_CONNECTION,
	TITLE_CONNECTION_REFUSED,
	MESSAGE_CONNECTION_REFUSED,
	TITLE_OTHER,
	MESSAGE_OTHER,
	BTN_TEXT_OTHER,
	CRASH_TITLE,
	CRASH_CONTENT,
	CRASH_CANCEL_BUTTON,
	CRASH_YES_BUTTON,
	COMING_SOON_PROMPT,
	LEVEL_LOCKED_PROMPT_FORMAT,
	LOCKED_BUTTONS_STORE,
	LOCKED_BUTTONS_BLOCK_OPP,
	LOCKED_BUTTONS_STEAL_GOLD,
	LOCKED_BUTTONS_SEND_TELEGRAM,
	LOCKED_BUTTONS_VIEW_OPP_SHITLIST,
	LOCKED_BUTTONS_VIEW_OPP_RANK,
	LOCKED_BUTTONS_SHITLIST,
	LOCKED_BUTTONS_GUN_SHOP,
	LOCKED_BUTTONS_INDIAN_TRADING,
	LOCKED_BUTTONS_VIEW_LADDER,
	LOCKED_BUTTONS_CASINO,
	LOCKED_BUTTONS_MOVIE,
	LOCKED_BUTTONS_DESC_SHITLIST,
	LOCKED_BUTTONS_DESC_STEAL_GOLD,
	LOCKED_BUTTONS_DESC_SEND_TELEGRAM,
	LOCKED_BUTTONS_DESC_SEND_GIFT,
	LOCKED_BUTTONS_DESC_VIEW_OPP_SHITLIST,
	LOCKED_BUTTONS_DESC_GUN_SHOP,
	LOCKED_BUTTONS_DESC_BLOCK_OPP,
	LOCKED_BUTTONS_DESC_VIEW_LADDER,
	LOCKED_BUTTONS_DESC_VIEW_OPP_RANK,
	LOCKED_BUTTONS_DESC_INDIAN_TRADING,
	LOCKED_BUTTONS_DESC_GANGS,
	LOCKED_BUTTONS_DESC_WILDCAT,
	LOCKED_BUTTONS_DESC_GENERAL_STORE,
	LOCKED_BUTTONS_DESC_CASINO,
	LOCKED_BUTTONS_DESC_MOVIE,
	TUT_CHALLENGE_REASON_3,
	EMAIL_ALREADY_REGISTERED,
	GET_MORE,
	LOCATION_OFF_TITLE,
	LOCATION_OFF_DESC,
	PLEASE_UPDATE,
	PLEASE_UPDATE_DESC,
	NO_IAB_SUPPORT,
	EMPTY_SHITLIST,
	LEVEL_UP_CONTINUE,
	TOP_SPENDER,
	TOP_KILLER,
	TOP_ROBBER,
	TUTORIAL_BEFORE_PRACTICE,
	TUTORIAL_GUY_AIM_1,
	TUTORIAL_GUY_AIM_2,
	TUTORIAL_GUY_SETTINGS_1,
	TUTORIAL_GUY_SETTINGS_2,
	TUTORIAL_GUY_RELOAD_1,
	TUTORIAL_GUY_SIGN_UP,
	TUTORIAL_GUY_WILDCAT,
	TUTORIAL_GUY_MESSAGE_1,
	TUTORIAL_GUY_MESSAGE_2,
	TUTORIAL_GUY_MESSAGE_3,
	TUTORIAL_WIN_DUEL_TITLE,
	TUTORIAL_WIN_DUEL_BUTTON,
	PRACTICE_OK,
	PRACTICE_CONTINUE,
	COMIC_AIMING_TITLE,
	COMIC_AIMING_DESC,
	COMIC_HOLSTER_TITLE,
	COMIC_HOLSTER_DESC,
	COMIC_RELOAD_TITLE,
	COMIC_RELOAD_DESC,
	COMIC_SHITLIST_TITLE,
	COMIC_SHITLIST_DESC,
	COMIC_STEAL_TITLE,
	COMIC_STEAL_DESC,
	COMIC_TELEGRAPH_TITLE,
	COMIC_TELEGRAPH_DESC,
	COMIC_REVIEW_TITLE,
	COMIC_REVIEW_DESC,
	COMIC_EXHAUSTED_TITLE,
	COMIC_EXHAUSTED_DESC,
	REPLY,
	Run_image,
	RunEnergy_image,
	FuncVIEW_LADDER_image,
	FuncSHITLIST_image,
	SECOND_AGO,
	SECONDS_AGO,
	MINUTE_AGO,
	MINUTES_AGO,
	HOUR_AGO,
	HOURS_AGO,
	DAY_AGO,
	DAYS_AGO,
	MONTH_AGO,
	MONTHS_AGO,
	YEAR_AGO,
	YEARS_AGO,
	RANK_ORDINAL,
	OPPONENT_BLOCKED_TITLE,
	OPPONENT_BLOCKED_DESC,
	UNEXPECTED_ERROR,
	SESSION_INVALID_OR_EXPIRED,
	TOKEN_INVALID_OR_EXPIRED,
	NOT_SUPPORTED_LANGUAGE,
	IP_INVALID_ERROR,
	UNABLE_TO_GENERATE_NAME,
	FACEBOOK_UNEXPECTED_ERROR,
	FACEBOOK_ALREADY_LINKED,
	FACEBOOK_INVALID_APP_ID,
	FACEBOOK_UNKNOWN_APP_ID,
	FACEBOOK_USER_INFO_MISSING_FIELD,
	FACEBOOK_NOT_LINKED,
	FACEBOOK_REFRESH_TOKEN_WRONG_ACCOUNT,
	FACEBOOK_VERIFICATION_NOT_MATCHED_EMAIL,
	FACEBOOK_REFRESH_TOKEN_NOT_LINKED,
	FACEBOOK_TOKEN_NOT_MATCH_SESSION,
	BROWSERID_INVALID_ASSERTION,
	BROWSERID_INVALID_AUDIENCE,
	EMAIL_ADDRESS_INVALID,
	EMAIL_ALREADY_EXISTS,
	EMAIL_ALREADY_LINKED,
	EMAIL_VERIFY_CODE_INVALID,
	EMAIL_ALREADY_VERIFIED,
	EMAIL_NOT_VERIFIED,
	EMAIL_NEEDS_PASSWORD_TO_LINK,
	EMAIL_NEEDS_VERIFICATION,
	PASSWORD_INVALID_LENGTH,
	PASSWORD_SAME_WITH_EMAIL,
	PASSWORD_INVALID_EMAIL,
	PASSWORD_INVALID,
	PASSWORD_AUTH_CODE_INVALID,
	PASSWORD_LOGIN_NOT_ENABLED,
	ANONYMOUS_USER_PERMISSION_ERROR,
	ACCOUNT_CLOSED,
	LOCKOUT,
	SSO_NOT_REACHABLE,
	HTTP_ERROR,
	MISSING_EMAIL_IN_SESSION_ERROR,
	PASSWORD_INVALID_FORMAT,
	CHANGE_LANGUAGE_CONFIRM,
	IAB_ERROR_PREFIX,
	UNSUPPORTED_DEVICE_TITLE,
	UNSUPPORTED_DEVICE_DESC,
	BOUNTY_HUNTER_LICENSE_ITEM_TITLE,
	BOUNTY_HUNTER_LICENSE_ITEM_DESC,
	BOUNTY_HUNTER_LICENSE_ITEM_EFFECTDESC,
	AF_ADD_PLAYER_SUCCESS_FORMAT,
	AF_INVALID_INPUT,
	ALERT_ERROR_TITLE,
	ALERT_NEED_UPGRADE_BUTTON,
	ALERT_NEED_UPGRADE_TITLE,
	APP_BANNED_TITLE,
	BILLING_IS_NOT_SUPPORTED,
	BLOCK_DESC,
	BOOST_REMAIN_TIME_DAY_FORMAT,
	BOOST_REMAIN_TIME_FORMAT,
	CAPTION_STARTUP_CONNECTED_TO_FACEBOOK,
	CHAO_PAO,
	CHAR_COUNTER,
	CHUAN_TAO_LIMIT,
	COMMON_CLOSE,
	COMMON_OK,
	CONFIRM,
	CONFIRM_DELETE_MESSAGE,
	CONTINUE,
	Cancel,
	DAY_PLURAL,
	DAY_SINGULAR,
	Delete,
	DeleteMessageConfirm,
	ERROR,
	FAIL_CONNECT_TITLE,
	GENERAL_ERROR_FROM_SERVER,
	GENERAL_OK,
	IAB_SUGGEST_UPDATE_GOOGLE_PLAY,
	IAB_WARNING,
	INPUT_PLAYER_NAME,
	INVITE_FRIENDS_DESC,
	ITEM_UNAVAILABLE,
	LANGUAGE_CHANGE_TIP,
	LEVEL,
	LEVEL_FORMAT,
	LEVEL_REWARD_FORMAT,
	LOGOUT_ACCOUNT,
	NAME_NULLITEM,
	NAME_TEXT_FIELD_TIPS,
	NTF_ITEM_PLURAL,
	NTF_ITEM_SINGULAR,
	NTF_NONE,
	NTF_NONE_ITEM,
	NTF_TIME_REMAINING,
	ONE_MORE_ROUND,
	OPPONENT_SHITLIST,
	OPPONENT_SHITLIST_LEVEL,
	OPTION_DETAIL_LEVEL_AND_BOUNTY,
	OPTION_OK,
	PERSONALIZED_EMAIL_BODY,
	PERSONALIZED_EMAIL_SUBJECT,
	PRODUCT_PRICE,
	PRODUCT_SAVING_FORMAT,
	REJECT,
	REPLACE_DATE_ASK,
	RETRY,
	RUN_AWAY,
	RUN_AWAY_LOST_ENERGY,
	SHITLIST,
	SSO_ASK_REGISTER,
	SSO_EMAIL_FORMAT_ERROR,
	SSO_ENTER_YOUR_EMAIL,
	SSO_PASSWORD_ERROR,
	SSO_REGISTER,
	SSO_REGISTER_SUCCESS,
	SSO_RESET_PASSWORD_SUCCESS,
	SSO_RESET_SEND_MAIL,
	SSO_RESET_TITILE,
	STOP_PRACTICING,
	SUPPORT_BODY,
	SUPPORT_SUBJECT,
	TEXT_SCM_BASIC_COSTUME,
	TEXT_SCM_BASIC_PROP,
	TITLE_BLOCKED,
	TelegramPlaceholder,
	UNLOCK_FEATURES,
	UNSUPPORTED_DEVICE_DIALOG_BODY_TEXT,
	WARNING,
	WHERES_YOUR_WAMPUM,
	bountyItemDesc,
	bountyItemEffectDest,
	bountyItemTitle,
	kAccountLinked,
	kCancelButtonTitle,
	kDefaultConfirmButtonTitle,
	kRewardFormat
}

public enum IAB_FINISH_TRANS_CODE
{
	/// <summary>
	/// Starts at 1, like the other IAB result codes, so 0 names no outcome.
	/// </summary>
	SUCCESS = 1,
	CHEATER = 2,
	FAILURE = 3,
	UNKNOWN = 4
}

public enum IAB_GET_NONCE_CODE
{
	SUCCESS = 1,
	FAILURE = 2
}

public enum IAB_START_TRANS_CODE
{
	SUCCESS = 1,
	FAILURE = 2,
	OK = SUCCESS
}

public enum IAB_STATUS
{
	/// <summary>
	/// PURCHASED is 0, so a field of this type that was never assigned reads as PURCHASED.
	/// </summary>
	PURCHASED,
	CANCELED,
	REFUNDED,
	STARTED,
	OVERTIME,
	EXCEPTION
}

public enum IAB_TRANS_HANDLER_CODE
{
	SUCCESS = 1,
	INVALID_PAYLOAD = 2,
	ALREADY_HANDLED = 3,
	INVISIBLE_STATUS = 4,
	SIGNATURE_VERIFY_ERR = 5,
	NONCE_VERIFY_ERR = 6,
	PLAYER_NOT_CONSISTENCY = 7,
	SERVER_ERR = 8,
	UNKNOWN = 9
}

public enum IAB_VERSIONS
{
	/// <summary>
	/// The values equal the version numbers in the names, so casting the int 3 gives VER3, and any
	/// other int gives an unnamed value.
	/// </summary>
	VER2 = 2,
	VER3 = 3
}

/// <summary>
/// Callbacks for account outcomes: the Facebook launch, SSO login and linking, failures carrying a
/// StatusInfo, and an already-linked Facebook account. A call through this interface that omits
/// show passes true, whatever default an implementation declares.
/// </summary>
public interface IAccountEventHandler
{
	void FinishedLaunchFacebook ();
	void LoginSSOSucceed ();
	void LinkSSOSucceed (bool isFacebookAccount);
	void LinkFBToNormalSucceed ();
	void FacebookLoginSSOFailed (StatusInfo status, bool show = true);
	void VerifyFacebookEmail ();
	void ReplaceSSOAccount ();
	void LoginSSOLater ();
	void SSOSignUPRecordDone ();
	void HandleFaceBookAlreadyLinked (StatusInfo status);
	void HandleLinkFBToNormalSession ();
}

public interface IAssetInfo
{
	BaseAsset.Type type{ get; }
	string name{ get; }
	string meshName{ get; }
}

/// <summary>
/// Platform queries for device ids, OS version, paths, notification data, ad-tracking flags and
/// bundle info. The interface has no access modifier, so it is internal and reachable only inside
/// its own assembly.
/// </summary>
interface IHNTools
{
	OS_TYPE OsType ();
	string DeviceId ();
	string AndroidId ();
	string AndroidTelephonyId ();
	string OsVersion ();
	bool CanReceivePushNotification ();
	string ResourceUpdaterUrlFormatPlatform ();
	string PersistentDataPath ();
	string GetNotificationData ();
	string Odin ();
	string MacAddress ();
	string OpenUdid ();
	string AppleAdsId ();
	bool IsAppleAdsTrackEnabled ();
	string AndroidAdsId ();
	bool IsAndroidLimitAdTrackingEnabled ();
	string BundleIdentifier ();
	string BundleVersion ();
	bool HasVibrator ();
}

/// <summary>
/// Account service calls that return nothing directly and report through a callback with a
/// BaseResponse, UserInfoResponse or TokenResponse. Calls that work on an existing session take its
/// sessionId. This interface is also internal.
/// </summary>
interface IHappyUserServiceConnector
{
	void CheckEmailAvailable (string email, System.Action<BaseResponse> callback);
	void Login (string email, string password, System.Action<UserInfoResponse> callback);
	void CreateAccount (string email, string password, System.Action<UserInfoResponse> callback);
	void LinkEmailToAnonymousSession (string email, string password, string sessionId, System.Action<BaseResponse> callback);
	void ResetPassword (string email, System.Action<BaseResponse> callback);
	void LoginOrCreate (string email, string password, bool createAccount, System.Action<UserInfoResponse> callback);
	void LoginByFB (string accessToken, System.Action<UserInfoResponse> callback);
	void LinkFBToAnonymousSession (string accessToken, string sessionId, System.Action<BaseResponse> callback);
	void VerifyEmailByPassword (string email, string password, string accessToken, System.Action<BaseResponse> callback);
	void CreateAnonymousSession (System.Action<UserInfoResponse> callback);
	void GetSessionToken (string sessionId, System.Action<TokenResponse> callback);
	void Logout (string sessionId, System.Action<BaseResponse> callback);
}

/// <summary>
/// Processtext returns the text to put on a UILabel, given the text passed in. ReadDirection
/// exposes an EReadDirection, and NumberToOrdinal takes an unsigned 64-bit number and returns its
/// ordinal string.
/// </summary>
public interface ILanguageStrategy
{
	bool IsDefaultLanguage ();
	string GetBaseFontName ();
	string Processtext (UILabel label, string orginaltexts);
	EReadDirection ReadDirection{ get; }
	string NumberToOrdinal (ulong num);
	bool NeedAutomaticallyShrinkToFit ();
}

public interface ILocationManager
{
	void StartUpdatingLocation ();
	void StopUpdatingLocation ();
	/// <summary>
	/// Receives both the previous and the new LocationData, so an implementer can compare the two.
	/// </summary>
	void OnLocationUpdated (LocationData oldLocation, LocationData newLocation);
	bool IsServiceEnabled ();
}

public interface IMissionListListener
{
	void NotifyGetMissionList ();
}

public interface IMissionUIListener
{
	/// <summary>
	/// Identifies the changed mission by both its id and its slot.
	/// </summary>
	void NotifyMissionInfoChanged (int missionId, int missionSlot);
}

public interface IResourceManager
{
	bool IsAppUpdated{ get; }
	void AppUpdateDone ();
	void BundleUpdated (string name);
	void BundleAlreadyLoaded (string name);
	/// <summary>
	/// RemotePath and PersistentPath resolve a name, while AppPath also takes a relative path.
	/// FilesExemptFromUpdate lists names as a string array.
	/// </summary>
	string RemotePath (string name);
	string PersistentPath (string name);
	string AppPath (string relativePath, string name);
	string[] FilesExemptFromUpdate{ get; }
	void LogString (string toLog);
}

public enum ITEM_CONSUME_TYPE
{
	PERSISTENCE = 1,
	CONSUMABLE = 2,
	IMMEDIATE_CONSUMABLE = 3,
	/// <summary>
	/// IMMEDIATELY is IMMEDIATE_CONSUMABLE (3), and no member is 0.
	/// </summary>
	IMMEDIATELY = IMMEDIATE_CONSUMABLE
}

public enum ITEM_EFFECT_TYPE
{
	NONE = 0,
	HEAL = 2,
	BLIND = 3,
	FLIP = 4,
	SHOCK = 5,
	GRANT_HP = 6,
	DAMAGE_MULTIPLIER = 7,
	QUICK_RELOAD = 8,
	/// <summary>
	/// HEAD_METAL_PLATE is given 8 explicitly, the same as QUICK_RELOAD, so the two compare equal
	/// and one switch cannot hold a case for each.
	/// </summary>
	HEAD_METAL_PLATE = 8,
	ARMOR = 9,
	HURT = 10,
	DYNAMITE = 11,
	VOODOO = 13,
	SHAKE_CAMERA = 14,
	LIGHTNING = 15,
	ADD_HP = 20,
	ADD_DODGE = 21,
	ADD_ENERGY_SLOTS = 22,
	HP_LUCK = 23,
	DAMAGE_LUCK = 24,
	STEAL_LUCK = 25,
	// The callers don't show which older effect (DAMAGE_MULTIPLIER, HP_LUCK, DAMAGE_LUCK...) these
	// four are, so they keep values of their own.
	DAMAGE_DOWN,
	/// <summary>
	/// DAMAGE_DOWN follows STEAL_LUCK = 25 and so is 26, ITEM_EFFECT_TYPE_DAMAGE_EFFECT is 27,
	/// LUCKY_BAND is 28 and RABBITS_FOOT is 29. The values 1, 12 and 16 to 19 name no member, so
	/// casting one of them yields an unnamed value.
	/// </summary>
	ITEM_EFFECT_TYPE_DAMAGE_EFFECT,
	LUCKY_BAND,
	RABBITS_FOOT,
	INVALID = NONE
}

public enum ITEM_GENDER_TYPE
{
	/// <summary>
	/// BOTH is 0, so an unassigned gender type reads as BOTH.
	/// </summary>
	BOTH = 0,
	MALE = 1,
	FEMALE = 2
}

public enum ITEM_LEVELUP_CONDITION_TYPE
{
	PLAYER_LEVEL = 1,
	ITEM_MASTERY_POINT = 2,
	ITLUC_MasteryPoint = ITEM_MASTERY_POINT,
	LEVELUP_COND_PLAYER_LEVEL = PLAYER_LEVEL
}

public enum ITEM_TRANSACTION_CODE
{
	/// <summary>
	/// The codes run without gaps from 1 to 16.
	/// </summary>
	SUCCESS = 1,
	ITEM_INACTIVE = 2,
	NO_ENOUGH_RESERVE = 3,
	NO_ENOUGH_BALANCE = 4,
	EXCEED_MAX_OWNED_QTY = 5,
	NOT_REACH_REQUIRED_LEVEL = 6,
	NEED_CONFIRM = 7,
	NO_ENOUGH_SKILL = 8,
	INVALID_RECEIPT = 9,
	LOW_CLIENT_VERSION = 10,
	NOT_MET_ITEM_PREREQUISITE = 11,
	OUT_OF_WAMPUM = 12,
	OUT_OF_WAMPUM_FIRST_TIME = 13,
	NOT_ENOUGH_BALANCE_OR_WAMPUM = 14,
	STREAMLINE_NOT_ENABLED = 15,
	ITEM_VERSION_MISMATCH = 16
}

public enum ITEM_TYPE
{
	UNKNOWN = 0,
	ENERGY_REFILL_ITEM = 1,
	CHANGE_ATTRIBUTE_ITEM = 2,
	DRESS_ITEM = 3,
	SAFE_ITEM = 4,
	SECONDARY_ITEM = 5,
	INDIAN_ITEM = 6,
	WEAPON_ITEM = 7,
	DUMMY_ITEM = 8,
	// ITEM_TYPE_JUN, MASTERY and POTION have no older name: types of their own.
	ITEM_TYPE_JUN,
	/// <summary>
	/// ITEM_TYPE_JUN follows DUMMY_ITEM = 8 and is 9, MASTERY is 10 and POTION is 11. ENERGY,
	/// INDIAN and WEAPON are 1, 6 and 7.
	/// </summary>
	MASTERY,
	POTION,
	ENERGY = ENERGY_REFILL_ITEM,
	INDIAN = INDIAN_ITEM,
	WEAPON = WEAPON_ITEM
}

/// <summary>
/// Each callback receives the TapjoyEvent it concerns. Success reports whether content is
/// available, failure carries an error string, readiness carries an int status, and a requested
/// action carries a TapjoyEventRequest.
/// </summary>
public interface ITapjoyEvent
{
	void SendEventSucceeded (TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed (TapjoyEvent tapjoyEvent, string error);
	void ContentIsReady (TapjoyEvent tapjoyEvent, int status);
	void ContentDidAppear (TapjoyEvent tapjoyEvent);
	void ContentDidDisappear (TapjoyEvent tapjoyEvent);
	void DidRequestAction (TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest);
}

public enum ItemStatus
{
	AVAILABLE,
	CASTING,
	TO_DESTROY
}

public enum JOURNAL_TYPE
{
	/// <summary>
	/// The values run without gaps from 1 to 19.
	/// </summary>
	DUEL = 1,
	STEAL = 2,
	PURCHASES = 3,
	SURVEY_BONUS = 4,
	SHITLIST = 5,
	DAILY_SURPRISE = 6,
	TAPJOY_BONUS = 7,
	APPCIRCLE_BONUS = 8,
	ADS_VIDEO_BONUS = 9,
	PUNISH_REWARD = 10,
	WAMPUM_REFUND = 11,
	SLOT_MACHINE = 12,
	GANG_CREATION = 13,
	GANG_EDIT_NAME = 14,
	GANG_EDIT_TAG = 15,
	GANG_EDIT_MOTTO = 16,
	GANG_EDIT_SETTINGS = 17,
	GANG_JOIN = 18,
	GANG_LEAVE = 19
}

public enum LADDER_CODE
{
	SUCCESS = 1,
	LACK_OF_GEO_INFO = 2,
	SUCCEED = SUCCESS
}

public enum LADDER_FILTER
{
	TOTAL_REWARD_BOUNTY = 1,
	TOTAL_MONEY = 2,
	TOTAL_MONEY_STOLEN = 3,
	TOTAL_POKER_WINNINGS = 4,
	RELEVANT = 5,
	// ALL (the saloon's world rank) and GANG (gang ladders) match no older filter.
	ALL,
	GANG,
	/// <summary>
	/// ALL takes 6 and GANG 7, after RELEVANT = 5. The five aliases map back to 1 to 4, and both
	/// HIGH_ROLLER and HIGH_ROLLERS are 4.
	/// </summary>
	HIGH_ROLLER = TOTAL_POKER_WINNINGS,
	HIGH_ROLLERS = TOTAL_POKER_WINNINGS,
	MOST_CROOKED = TOTAL_MONEY_STOLEN,
	MOST_WANTED = TOTAL_REWARD_BOUNTY,
	MOST_WEALTHY = TOTAL_MONEY
}

public enum LADDER_RANGE
{
	WORLD_WIDE = 1,
	NEARBY = 2,
	SHITLIST = 3,
	NATIONAL = 4,
	GANG = 5,
	GANG_ROSTER = 6,
	GANG_AVERAGE = 7,
	// NPC_COMMON (a state of the saloon's ladder bar) and WEEK (the gang list to join) match no
	// older range.
	NPC_COMMON,
	WEEK,
	/// <summary>
	/// NPC_COMMON is 8 and WEEK is 9, after GANG_AVERAGE = 7. FRIEND is NEARBY (2), MY_GANG is GANG
	/// (5), and GANGMATES and MIXED are both GANG_ROSTER (6). LADDER_RANGE.GANG (5) differs from
	/// LADDER_FILTER.GANG (7), and the two enums convert only by explicit cast.
	/// </summary>
	COUNTRY = NATIONAL,
	FRIEND = NEARBY,
	GANGMATES = GANG_ROSTER,
	MIXED = GANG_ROSTER,
	MY_GANG = GANG,
	SHAME = SHITLIST,
	WORLD = WORLD_WIDE
}

public enum LAUNCH_APP_STAGE
{
	LAUNCH_APP_OPENED = 1,
	LAUNCH_APP_START_UPDATE = 2,
	LAUNCH_APP_FINISHED_UPDATE = 3,
	LAUNCH_APP_UPDATE_FAILED = 4,
	LAUNCH_APP_START_SIGNUP = 5,
	LAUNCH_APP_FINISHED_SIGNUP = 6,
	LAUNCH_APP_CLOSED = 7
}

public enum LAUNCH_SOURCE
{
	/// <summary>
	/// UNKNOWN is 0, so an unassigned launch source reads as UNKNOWN.
	/// </summary>
	UNKNOWN,
	DIRECT
}

public enum LEVELUP_ITEM_RESULT_CODE
{
	/// <summary>
	/// Unlike most result codes here, SUCCESS is 0, so a default-initialized value reads as
	/// success. Shared names carry different numbers across enums: ITEM_VERSION_MISMATCH is 2 here,
	/// 5 in MASTER_ITEM_RESULT_CODE and 16 in ITEM_TRANSACTION_CODE. Converting between these codes
	/// therefore needs a mapping by name, not a cast.
	/// </summary>
	SUCCESS = 0,
	UNKNOWN = 1,
	ITEM_VERSION_MISMATCH = 2,
	ITEM_NOT_FOUND = 3,
	ITEM_CAN_NOT_LEVELUP = 4,
	ITEM_ALREADY_HIGHEST_LEVEL = 5,
	LEVELUP_CONDITIONS_NOT_MEET = 6,
	INSUFFICIENT_CURRENCY = 7,
	STREAMLINE_NOT_ENABLED = 8,
	SUCCEED = SUCCESS
}

public enum LINK_AGC_CODE
{
	SUCCESS = 1,
	ERROR_AGC_ACCOUNT_EXIST = 2,
	ERROR_ACCOUNT_ALREADY_LINKED = 3
}

public enum LOG_FLAGS
{
	/// <summary>
	/// The values are explicit and run from 0 to 5.
	/// </summary>
	ENTER_PRACTICE = 0,
	DUEL_START = 1,
	DUEL_RESULT = 2,
	ADS_POPUP = 3,
	ADS_DUEL_RESULT = 4,
	LAST_ONE = 5
}

public struct LadderRank
{
	/// <summary>
	/// A default LadderRank holds 0 in all four ranks.
	/// </summary>
	public int worldRank;
	public int areaRank;
	public int shitlistRank;
	public int nationalRank;
}

public delegate void ListPlayersHandledDelegate ();

/// <summary>
/// Takes an int error code and returns a string.
/// </summary>
public delegate string LocalizedError (int errorCode);

public struct LocationData
{
	/// <summary>
	/// A default LocationData has every field at 0, and a latitude and longitude of 0 is itself a
	/// valid position, so zeros alone do not show that no fix was stored.
	/// </summary>
	public float latitude;
	public float longitude;
	public float altitude;
	public float horizontalAccuracy;
	public float verticalAccuracy;
	public double timestamp;
}

public enum MASTER_ITEM_RESULT_CODE
{
	/// <summary>
	/// SUCCESS is 0 here as well, with SUCCEED an alias of it. STREAMLINE_NOT_ENABLED is 7 here but
	/// 8 in LEVELUP_ITEM_RESULT_CODE.
	/// </summary>
	SUCCESS = 0,
	UNKNOWN = 1,
	ITEM_NOT_FOUND = 2,
	ITEM_CAN_NOT_MASTER = 3,
	ITEM_ALREADY_MASTERED = 4,
	ITEM_VERSION_MISMATCH = 5,
	INSUFFICIENT_CURRENCY = 6,
	STREAMLINE_NOT_ENABLED = 7,
	SUCCEED = SUCCESS
}

public enum MISSION_CONDITION
{
	/// <summary>
	/// Each value is a distinct power of two (bits 0, 3, 6, 9 and 12), so ORing any set of them
	/// gives a unique number. The enum has no Flags attribute, so ToString on a combination prints
	/// the number.
	/// </summary>
	USING_DUEL_ITEM = 1,
	USING_WEAPON_TYPE = 8,
	WEARING_CLOTH = 64,
	WITH_HEAD_SHOT_ONLY = 512,
	WITH_NO_MISS = 4096
}

public enum MISSION_GOAL
{
	COLLECT_REWARD = 1,
	STEAL_SILVER = 2,
	WIN = 3,
	HEAD_SHOT = 4,
	CAUSE_DAMAGE = 5
}

public enum MISSION_TYPE
{
	/// <summary>
	/// NORMAL is 0, so an unassigned mission type is NORMAL, and Normal and NormalMission are the
	/// same 0.
	/// </summary>
	NORMAL = 0,
	GOODIE = 1,
	GoodieMission = GOODIE,
	Normal = NORMAL,
	NormalMission = NORMAL
}

public enum MdotMAdLocation
{
	/// <summary>
	/// Same names in the same order as MdotMAdPosition, 0 to 6, so a cast between the two keeps
	/// each name.
	/// </summary>
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum MdotMAdPosition
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}

public enum MdotMBanner
{
	/// <summary>
	/// From index 5 on, this enum no longer matches MdotMBannerType: 5 is Size_468x60 here but
	/// Size_1024x768 there, and Size_728x90 is 6 here but 7 there. A cast between the two keeps the
	/// number, not the size.
	/// </summary>
	Size_300x50,
	Size_320x50,
	Size_300x250,
	Size_320x480,
	Size_480x320,
	Size_468x60,
	Size_728x90
}

public enum MdotMBannerType
{
	Size_300x50,
	Size_320x50,
	Size_300x250,
	Size_320x480,
	Size_480x320,
	Size_1024x768,
	Size_768x1024,
	Size_728x90
}

public enum MissionState
{
	WAITING,
	ACTIVATED,
	COMPLETED,
	EXPIRED,
	/// <summary>
	/// WAITING is 0 and the default. NOTSTARTED, NOT_ACTIVATED and NotYet all equal it, and CAUGHT
	/// equals COMPLETED (2).
	/// </summary>
	CAUGHT = COMPLETED,
	NOTSTARTED = WAITING,
	NOT_ACTIVATED = WAITING,
	NotYet = WAITING
}

public enum MissionStepType
{
	COMMON,
	BOSS,
	Boss = BOSS,
	/// <summary>
	/// FOUND_BOSS is COMMON (0), not BOSS. Boss and KILLBOSS are BOSS (1), so only two values
	/// exist.
	/// </summary>
	FOUND_BOSS = COMMON,
	KILLBOSS = BOSS,
	NORMAL = COMMON
}

public enum OS_TYPE
{
	/// <summary>
	/// Starts at 1, so 0 names no OS.
	/// </summary>
	ANDROID = 1,
	IOS = 2
}

public enum PAGE_LIST
{
	AIMING,
	HOLSTER,
	RELOAD,
	NONE,
	/// <summary>
	/// AIMING is 0, HOLSTER 1, RELOAD 2 and NONE 3, so NONE is last here but 0 in PAGE_TYPE.
	/// TUTORIAL_1_JIMMIE_MISS equals RELOAD (2), and WILDCAT1_P18 equals HOLSTER (1).
	/// </summary>
	AIMING_PAGE = AIMING,
	TUTORIAL_1_JIMMIE_MISS = RELOAD,
	WILDCAT1_P18 = HOLSTER
}

public enum PAGE_TYPE
{
	NONE,
	INTRO,
	SHITLIST,
	STEAL,
	TELEGRAPH,
	REVIEW,
	EXHAUSTED,
	// ACTION and FEATURES have no older name: pages of their own.
	ACTION,
	FEATURES,
	/// <summary>
	/// ACTION takes 7 and FEATURES 8, after EXHAUSTED = 6. The four aliases reuse 6, 5, 2 and 4.
	/// </summary>
	COMIC_ENERGY_EXHAUSTED = EXHAUSTED,
	REVIEW_IN_ITUNE_FIRST_TIME = REVIEW,
	SHIT_LIST = SHITLIST,
	TELEGRAM = TELEGRAPH
}

public enum PING_FLAG
{
	DEFAULT = 1,
	SYNC_TIME = 2,
	CHECK_EXEC = 3,
	CHECK_ASSETS = 4,
	CHECK_HACK_MOD = 5,
	REPORT_CHEATER = 6,
	DISABLE_REVERT_HACK = 7,
	CHECK_PLIST = 8,
	/// <summary>
	/// HACK_DETECTED equals REPORT_CHEATER (6).
	/// </summary>
	HACK_DETECTED = REPORT_CHEATER
}

public enum PLAYER_DEVICE_TYPE
{
	NORMAL_DEVICE = 1,
	/// <summary>
	/// OUYA2, declared next without a value, takes 3.
	/// </summary>
	IPHONE_3G = 2,
	// A device of its own.
	OUYA2
}

public enum PLAYER_DUEL_STATE
{
	STAND = 1,
	RUN = 2
}

public enum PLAYER_PART_COLOR
{
	/// <summary>
	/// Each of the ten parts has an explicit int value, and all ten differ, so each value maps back
	/// to one part except through the aliases below.
	/// </summary>
	HEAD = 16708608,
	BODY = 9969251,
	LEFT_ARM = 3159438,
	RIGHT_ARM = 9422654,
	LEFT_LEG = 4105695,
	RIGHT_LEG = 15831589,
	LEFT_FOOT = 1993017,
	RIGHT_FOOT = 14951819,
	CHEST = 14952619,
	STOMACH = 15020333,
	// Two chest colours the hit clips name; the callers don't show which of BODY and CHEST each is.
	CHEST_LAVA,
	CHEST_YELLOWNESS,
	/// <summary>
	/// CHEST_LAVA and CHEST_YELLOWNESS have no explicit value, so they take STOMACH + 1 = 15020334
	/// and STOMACH + 2 = 15020335, distinct from the other ten. ABDOMEN and the four upper-limb
	/// names reuse the STOMACH, arm and leg values.
	/// </summary>
	ABDOMEN = STOMACH,
	LEFT_UPPER_ARM = LEFT_ARM,
	LEFT_UPPER_LEG = LEFT_LEG,
	RIGHT_UPPER_ARM = RIGHT_ARM,
	RIGHT_UPPER_LEG = RIGHT_LEG
}

public enum PLAYER_STATE
{
	OFFLINE = 0,
	FREE = 1,
	IN_DUEL = 2,
	AWAY = 3,
	READY = 4,
	// ARRESTED, DIED and JAILED have no older name: states of their own.
	ARRESTED,
	DIED,
	JAILED,
	/// <summary>
	/// ARRESTED, DIED and JAILED take 5, 6 and 7, after READY = 4. IDLE is FREE (1) and OFF_LINE is
	/// OFFLINE (0), so OFFLINE is also the default.
	/// </summary>
	IDLE = FREE,
	OFF_LINE = OFFLINE
}

public enum PLAYER_STATUS
{
	NORMAL = 1,
	WON_DUEL = 2,
	/// <summary>
	/// IDLE and WINNER equal NORMAL (1) and WON_DUEL (2), and 0 names no status.
	/// </summary>
	IDLE = NORMAL,
	WINNER = WON_DUEL
}

public enum PLAYER_TYPE
{
	/// <summary>
	/// REAL_PLAYER is 0, so an unassigned player type reads as REAL_PLAYER.
	/// </summary>
	REAL_PLAYER = 0,
	BOT = 1,
	MISSION_BOSS = 2
}
