/*
 * Defines the string names for events, each kept as a public static readonly field of one class.
 * The static constructor runs once, on first use of any of these fields, after the field
 * initializers have set their values. Through reflection, it reads every public static field
 * declared here and adds each value to a set. It logs an error for any value it has already seen.
 * A clash is only reported, never resolved, so two fields sharing one string stay equal at run
 * time.
 */
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// To add an event, add one more public static string field; the duplicate check picks it up with
/// no other change.
/// </summary>
public class MessengerEventType
{
	/// <summary>
	/// These are readonly fields rather than const, so they cannot serve as switch case labels.
	/// </summary>
	public static readonly string UI_EVENT = "UIEvent";

	public static readonly string UI_PRESS_EVENT = "UIPressEvent";

	public static readonly string UI_INPUT_EVENT = "UIInputEvent";

	public static readonly string UI_EVENT_WITH_OBJECT = "UIEventWithObject";

	public static readonly string SERVER_CONNECTED_EVENT_TYPE = "ServerConnected";

	public static readonly string CHANGE_DRESS_EVENT = "ChangeDressEvent";

	public static readonly string SELECT_EVENT = "SelectEvent";

	public static readonly string STORE_3D_ITEM_LOADED = "Store3DItemLoaded";

	public static readonly string UPGRADE_INDIAN_ITEM_EVENT = "UpgradeIndianItem";

	public static readonly string TELEGRAM_COMPOSE_SEND = "TelegramComposeSend";

	public static readonly string TELEGRAM_COMPOSE_BACK = "TelegramComposeBack";

	public static readonly string TELEGRAM_LIST_BACK_EVENT = "TelegramListBackEvent";

	public static readonly string TELEGRAM_VIEW_OPP_EVENT = "TelegramViewOpponentEvent";

	public static readonly string TELEGRAM_REPLY_EVENT = "TelegramReplyEvent";

	public static readonly string TELEGRAM_DELETE_EVENT = "TelegramDeleteEvent";

	public static readonly string TELEGRAM_URL_NAV_EVENT = "TelegramUrlNavEvent";

	public static readonly string TELEGRAM_ACCEPT_GANG_INVITATION = "TelegramAcceptGangInvitationEvent";

	public static readonly string TELEGRAM_REJECT_GANG_INVITATION = "TelegramRejectGangInvitationEvent";

	public static readonly string TELEGRAM_ACCEPT_GANG_APPLICATION = "TelegramAcceptGangApplicationEvent";

	public static readonly string TELEGRAM_REJECT_GANG_APPLICATION = "TelegramRejectGangApplicationEvent";

	public static readonly string DUEL_RESULT_DID_APPEAR = "DuelResultSceneDidAppear";

	public static readonly string PRODUCTS_EVENT = "ProductsEvent";

	public static readonly string TUTORIAL_COMPLETE_EVENT = "TutorialComplete";

	public static readonly string DYNAMITE_BEGIN_ON_PLAYER = "DynamiteBeginOnPlayer";

	public static readonly string DYNAMITE_END_ON_PLAYER = "DynamiteEndOnPlayer";

	public static readonly string DYNAMITE_BEGIN_ON_OPPONENT = "DynamiteBeginOnOpponent";

	public static readonly string DYNAMITE_END_ON_OPPONENT = "DynamiteEndOnOpponent";

	public static readonly string TOGGLE_WEAPON_COMPLETE_EVENT = "ToggleWeaponCompleteEvent";

	public static readonly string CLOSE_VIDEO_EVENT = "CloseVideoEvent";

	public static readonly string GANGCHAT_PUSH_MESSAGE = "GangChatNewMessage";

	public static readonly string GANG_QUIT_MESSAGE = "QuitGangMessage";

	public static readonly string GANG_STATE_CHANGE_MESSAGE = "GangStateChangeMessage";

	public static readonly string PLAYER_BECOME_GANG_MEMBER_EVENT = "PlayerBecomeGangMember";

	public static readonly string COMPETITION_INFO_MESSAGE = "CompetitionInfoMessage";

	public static readonly string ENTER_COMPETITION_EVENT = "EnterCompetitionEvent";

	public static readonly string QUIT_COMPETITION_EVENT = "QuitCompetitionEvent";

	public static readonly string PLAYER_SIGN_OUT_MESSAGE = "PlayerSignOutMessage";

	public static readonly string CURRENT_USER_TUTORIAL_STEP = "CurrentUserTutorialStep";

	public static readonly string CURRENT_CASINO_TUTORIAL_LEVEL_MESSAGE = "CurrentCasinoTutorialLevelMessage";

	public static readonly string SKIP_CASINO_TUTORIAL_MESSAGE = "SkipCasinoTutorialMessage";

	public static readonly string MOCK_GANG_CHAT_MESSAGE = "MockGangChatMessage";

	public static readonly string REMOVE_ALL_SHITLIST_PEOPLE_MESSAGE = "RemoveAllShitlistPeopleMessage";

	public static readonly string ALERT_DIALOG_POP_OUT_START = "AlertDialogPopOutStart";

	public static readonly string ALERT_DIALOG_POP_OFF_END = "AlertDialogPopOffEnd";

	/// <summary>
	/// Example: if a new field were also set to "SelectEvent", whichever of the two is enumerated
	/// later fails the set insertion, and the log reads "Warning, duplicate event: SelectEvent".
	/// </summary>
	static MessengerEventType()
	{
		HashSet<string> hashSet = new HashSet<string>();
		// DeclaredOnly limits the scan to this class's own fields, so fields from a base type are
		// skipped; private and instance fields are never checked.
		FieldInfo[] fields = typeof(MessengerEventType).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public);
		foreach (FieldInfo fieldInfo in fields)
		{
			// Each matched field is cast to string, so a public static field of another type added
			// here would make this cast throw and the type initializer fail.
			if (!hashSet.Add((string)fieldInfo.GetValue(null)))
			{
				// Only logs; the loop continues, so later duplicates are reported too.
				HNDebug.LogError("Warning, duplicate event: " + (string)fieldInfo.GetValue(null));
			}
		}
	}
}
