using UnityEngine;

/// <summary>
/// Generic no-return callbacks with up to three arguments.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T,U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public enum CharacterPhysicalCondition
{
    DEAD_BEAT = 0,
    EXHAUSTED = 1,
    SPIRITED = 2,
    // The looks the avatar code asks for; no caller reads the three older names, and the callers
    // don't show which of them each new one is, so they keep values of their own.
    BE_INJURED,
    DEAD,
    HEALTHY,
    LIE_ON_FLOOR,
    NORMAL
}

/// <summary>
/// Reply codes for a username change; anything other than SUCCESS leaves the old name in place.
/// </summary>
public enum CHANGE_USERNAME_CODE
{
    SUCCESS = 1,
    NAME_EXISTED = 2,
    NAME_INVALID = 3,
    FAILED = 4,
    USERNAME_OCCUPIED_BUT_GENDER_DIFF,
    SC_CHANGE_USERNAME_SUCCESS = SUCCESS
}

public enum CHAT_MESSAGE_STATE
{
    /// <summary>
    /// Chat message progress runs UNFETCH, then FETCHED_AND_UNREAD, then READ.
    /// </summary>
    UNFETCH = 0,
    FETCHED_AND_UNREAD = 1,
    READ = 2,
    CHAT_MESSAGE_READ = READ
}

public enum COMPARISON_OPERATOR_TYPE
{
    EQUAL_TO						= 1,
    NOT_EQUAL_TO					= 2,
    GREATER_THAN					= 3,
    GREATER_THAN_OR_EQUAL_TO		= 4,
    LESS_THAN						= 5,
    LESS_THAN_OR_EQUAL_TO			= 6
}

public enum COMPETITION_LEAGUE
{
    LEAGUE_1 = 1,
    LEAGUE_2 = 2,
    LEAGUE_3 = 3,
    LEAGUE_4 = 4,
    // League 4's first place piles gold bars (CharacterBaseController), so it is GOLD; the metals
    // go down from there.
    BRONZE = LEAGUE_2,
    GOLD = LEAGUE_4,
    IRON = LEAGUE_1,
    SILVER = LEAGUE_3
}

public enum COMPETITION_TYPE
{
    WIN_LOSS = 1,
}

/// <summary>
/// No explicit values, so reordering members changes their numbers.
/// </summary>
public enum ConnectionState
{
    Disconnected, Connected, Connecting
}
public enum DEBUG_SET_ITEMS_CODE
{
    NO_CHANGE = 1,
    GIVE_ALL = 2,
    REMOVE_ALL = 3,
}

public enum ElementPrimitiveType
{
    TITLE = 0,
    MESSAGE = 1,
    BUTTON = 2,
    WAMPUM_BUTTON = 3,
    INPUT = 4,
    IMAGE = 5,
    TUTORIAL_GUY_MESSAGE = 6,
}

public enum FacebookSessionDefaultAudience
{
    None = 0,
    OnlyMe = 1,
    Friends = 2,
    Everyone = 3,
}

public enum FacebookSessionLoginBehavior
{
	SSO_ONLY = 0,
	SSO_WITH_FALLBACK = 1,
	SUPPRESS_SSO = 2,
}

public enum FB_LINKED_RESULT_CODE
{
    /// <summary>
    /// Zero means success here, unlike the other reply enums, which start at 1.
    /// </summary>
    SUCCESS = 0,
    UNKNOWN_ERROR = 1,
    ALREADY_REWARDED = 2,
    NOT_LINKED_TO_FB = 3,
    FB_LINKED_SUCCESS = SUCCESS
}

/// <summary>
/// Order gives the values 0 to 2; append new placements at the end.
/// </summary>
public enum FlurryAdPlacement
{
    BannerBottom,
    BannerTop,
    FullScreen,
}
