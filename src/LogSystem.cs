/// <summary>
/// Analytics logger: tutorial progress, client start-up stages, notification clicks and purchase
/// events. Each event is printed through HNDebug.
/// </summary>
public static class LogSystem
{
	/// <summary>
	/// Members number from 0 in declaration order; Log prints the member name, so PRACTICE and
	/// Practice are separate members and appear with different spelling.
	/// </summary>
	public enum TUTORIAL_STAGE
	{
		TUTORIAL_COMMON_STAGE,
		INTRO,
		FAIR_PIC,
		PRACTICE,
		Practice,
		REVOLVER,
		ATTACK_START,
		DUEL,
		SHITLIST,
		STEAL_GOLD,
		TELEGRAM,
		TS07,
		SALOON,
		SIGN_UP,
		WILDCAT,
		WILDCAT_TUTORIAL,
		LEVEL_UP,
		ENERGY,
		ENERGY_B
	}

	/// <summary>
	/// Starts at 1, so 0 stands for "no substage".
	/// </summary>
	public enum TUTORIAL_SUBSTAGE
	{
		/// <summary>
		/// Only the first member is fixed at 1 and the rest count up from it, so the digits inside
		/// a name are not the value: _5_LOGIN_INFO is 2 and _6_READY_TO_LOGIN is 3.
		/// </summary>
		_1_GET_SESSION = 1,
		_5_LOGIN_INFO,
		_6_READY_TO_LOGIN,
		_10_UPDATE_CONTENT_FINISH,
		SSO_LOGIN,
		EMAIL_LOGIN,
		EMAIL_PASSWORD_CONFIRM,
		EMAIL_PASSWORD_CONFIRM_FB,
		FORGOT_PASSWORD,
		SELECT_GENDER,
		CREATE_FAKE_PLAYER_NAME,
		INTRO_GET_ON_BIKE,
		LEARN_TO_GUSTOM_INTRO,
		LEARN_TO_GUSTOM_NAV_BAR_EXPLAIN,
		LEARN_TO_GUSTOM_CONTINUE_POPUP,
		LEARN_TO_GUSTOM_GUSTOM_PRAC,
		FIRST_AIMING_PRACTICE,
		FIRST_AIMING_TARGET_PRACTICE,
		RELOAD_1_Bullet,
		DIALOG_ONE_MORE_ROUND,
		REVOLVER_RELOAD_1,
		REVOLVER_RELOAD_2,
		SELECT_WEAPON_ITEM,
		SHOW_COMICS,
		HOLSTER,
		DUEL,
		DYNAMITE,
		LOSE3_PLAY_WIN,
		WIN1_ADD_SHITLIST,
		POP_COMIC,
		GO_FEATURE,
		OPPONENT_DETAIL,
		LEVEL_UP_OK_CLICK,
		ENERGY_EXHAUSTED,
		ENERGY_UPGRADE,
		TSS11,
		TUTORIAL_COMMON_SUBSTAGE_TEN_FREE_WAMUM_SHOW
	}

	/// <summary>
	/// Numbered from 0 in declaration order; as with the stage enums, the digits in member names
	/// are not their numeric values.
	/// </summary>
	public enum TUTORIAL_ACTION
	{
		_2_NO_SSO_ACCOUNT,
		_13_FIRST_LOGIN,
		_14_LOGIN_SUCCEED,
		_15_LOGIN_FAILED,
		_17_UPDATE_CONTENT_SUCCEED,
		REQUEST,
		RETURN,
		RETURN_FAILED,
		LOGIN,
		SHOW,
		Show,
		SAY,
		CLICK,
		ButtonClick,
		PRESS_BUTTON,
		ACCEPT,
		FAILED,
		IN,
		SHOW_FEATURE,
		CREATE_NEW_PLAYER_NAME_SUCCESS,
		CREATE_NEW_PLAYER_NAME_FAIL,
		RELOAD_ONE_BULLET,
		KilledECola,
		APPEAR_HOLSTER,
		HOLSTER_INIT,
		HOLSTER_CANCEL,
		DUEL_START_FOR_TUTORIAL,
		TUTORIAL_COMMON_ACTION_SHOW_EVENT,
		STA02
	}

	/// <summary>
	/// NONE is 0, which is the default value of this enum.
	/// </summary>
	public enum TUTORIAL_CLICK_TYPE
	{
		NONE,
		_1_DOWN,
		_7_NONE,
		GO_NEXT,
		BACK,
		BACK_SALOON,
		SUBMIT,
		LOGIN,
		FORGOT_PASSWORD,
		CONFIRM_EMAIL,
		CONFIRM_FACEBOOK,
		CLICK_SELECT_GENDER_BOY,
		CLICK_SELECT_GENDER_GIRL,
		INPUT_NAME,
		CREATE_FAKE_PLAYER_BUTTON,
		ACCEPT,
		CONTINUE_POPUP,
		WILD_CAT_FOREST,
		GUSTOM_PRACTICE,
		COMIC,
		COMIC_CONTINUE,
		CLICK_SCREEN_TO_CONTINUE,
		ONE_MORE_ROUND,
		STOP_PRACTICING,
		CHOOSE_WEAPON,
		CHOOSE_ITEM,
		DYNAMITE_ITEM,
		BLOCK_BUTTON,
		SHITLIST_BUTTON,
		LEVEL_UP_LEVEL2_BUTTON,
		FEATURE_BUTTON,
		SEND_TELEGRAPH_BUTTON,
		STEAL_GOLD_BUTTON,
		ENERGY_DETAIL,
		SPEED_UP_CONFIRMED,
		TUTORIAL_CLICK_TYPE_PURCHASE_SHOW,
		TUTORIAL_CLICK_TYPE_PURCHASE_BUY,
		TUTORIAL_CLICK_TYPE_PURCHASE_CANCEL,
		STC01
	}

	/// <summary>
	/// BEGIN_ENTER_LOADING_SCENE exists here and in OPEN_CLIENT_SUB_STAGE as separate members of
	/// different types.
	/// </summary>
	public enum OPEN_CLIENT_STAGE
	{
		_0_UI,
		BEGIN_ENTER_LOADING_SCENE,
		SCENE
	}

	public enum OPEN_CLIENT_SUB_STAGE
	{
		_12_START,
		BEGIN_ENTER_LOADING_SCENE,
		SSOLOGIN
	}

	/// <summary>
	/// All tutorial overloads log under the same event name; only the number of values after it
	/// differs, so lines from different overloads have different numbers of values.
	/// </summary>
	public static void LogTutorialStage(TUTORIAL_SUBSTAGE subStage)
	{
		Log("TutorialStage", subStage);
	}

	public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE subStage)
	{
		Log("TutorialStage", stage, subStage);
	}

	public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE subStage, TUTORIAL_ACTION action)
	{
		Log("TutorialStage", stage, subStage, action);
	}

	/// <summary>
	/// Passing string.Empty when isFirstTime is false keeps the number of joined values the same
	/// whether or not the event is a first-time one.
	/// </summary>
	public static void LogTutorialStage(TUTORIAL_STAGE stage, TUTORIAL_SUBSTAGE subStage, TUTORIAL_ACTION action, TUTORIAL_CLICK_TYPE clickType, bool isFirstTime = false)
	{
		Log("TutorialStage", stage, subStage, action, clickType, isFirstTime ? "first" : string.Empty);
	}

	public static void LogTutorialStage(TUTORIAL_SUBSTAGE subStage, TUTORIAL_ACTION action, TUTORIAL_CLICK_TYPE clickType, bool isFirstTime = false)
	{
		Log("TutorialStage", subStage, action, clickType, isFirstTime ? "first" : string.Empty);
	}

	/// <summary>
	/// Takes a free-text click label in place of the enum; here isFirstTime has no default and must
	/// always be given.
	/// </summary>
	public static void LogTutorialStage(TUTORIAL_SUBSTAGE subStage, TUTORIAL_ACTION action, string clickType, bool isFirstTime)
	{
		Log("TutorialStage", subStage, action, clickType, isFirstTime ? "first" : string.Empty);
	}

	public static void LogOpenClientStage(OPEN_CLIENT_STAGE stage, OPEN_CLIENT_SUB_STAGE subStage)
	{
		Log("OpenClientStage", stage, subStage);
	}

	public static void LogClickedNotification(APNS_TYPE type)
	{
		Log("ClickedNotification", type);
	}

	/// <summary>
	/// The message is logged before the stack trace, the reverse of the parameter order.
	/// </summary>
	public static void LogDebugPurposes(string stackTrace, string message)
	{
		Log("DebugPurposes", message, stackTrace);
	}

	/// <summary>
	/// The bool is printed through its ToString, so the line reads True or False.
	/// </summary>
	public static void LogPurchaseSupported(bool supported, string detail)
	{
		Log("PurchaseSupported", supported, detail);
	}

	public static void LogPurchaseProductInfo(bool succeeded, string detail)
	{
		Log("PurchaseProductInfo", succeeded, detail);
	}

	public static void LogParseProductPriceInfo(bool succeeded, string detail)
	{
		Log("ParseProductPriceInfo", succeeded, detail);
	}

	/// <summary>
	/// string.Join calls ToString on each value and puts single spaces between them; for example
	/// LogOpenClientStage(SCENE, SSOLOGIN) produces "[LogSystem] OpenClientStage SCENE SSOLOGIN".
	/// </summary>
	private static void Log(string eventName, params object[] values)
	{
		HNDebug.Log("[LogSystem] " + eventName + " " + string.Join(" ", values));
	}
}
