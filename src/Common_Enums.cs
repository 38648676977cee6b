/// <summary>
/// Numeric codes shared across the game: read direction, notification kinds, card-game actions,
/// errors, cards, suits and outcomes, screen locations, and challenge, duel and gang result codes.
/// Many members are aliases that share a value with an earlier member, so comparisons treat them as
/// equal and a switch cannot have separate case labels for two names of one value.
/// </summary>
public enum EReadDirection
{
    ELeftToRight,
    ERightToLeft,
    ENone,
    Left = ELeftToRight
}

public enum APNS_TYPE
{
    /// <summary>
    /// Values start at 5 and skip 8, so default(APNS_TYPE), which is 0, and casts of 1–4 or 8 give
    /// values with no name.
    /// </summary>
    SHITLIST_ONLINE = 5,
    ENERGY_FULL = 6,
    LEVEL_UP = 7,
    NEW_GUN = 9,
    SHITLIST_MODIFIED = 10,
    BE_STOLEN_MONEY = 11,
    CHAT = 12,
    SURVEY = 13,
    SAFE_WILL_EXPIRE = 14,
    FB_TO_SHITLIST = 15,
    FB_INVITE_REWARD = 16,
    FB_SIGN_UP_REWARD = 17,
    NORMAL_ALERT = 18,
    BADGE_UPDATE = 19,
    BHL_EXPIRED = 20,
    BE_ADDED_TO_SHITLIST = 21,
    DAILY_RANK = 22,
    GUN_EXPIRE = 23,
    LADDER_DROP = 24,
    /// <summary>
    /// Unnumbered members continue from LADDER_DROP = 24: FRIEND_INVITATION is 25 and
    /// REMATCH_TOURNAMENT_NEW_MATCH_READY is 39, so inserting a member here shifts every later
    /// value.
    /// </summary>
    FRIEND_INVITATION,
    FRIEND_REQUEST,
    GETTING_STARTED_FACEBOOK_PROFILE_RENEWL,
    GETTING_STARTED_FACEBOOK_REWARD_CLAIM_REMINDER,
    MONDAY_EVENING_SUNDAY_SITNGO_HAS_ENDED,
    MONDAY_EVENING_SUNDAY_SITNGO_IS_STARTING,
    MONDAY_EVENING_SUNDAY_SITNGO_NEW_MATCH_READY,
    MONDAY_EVENING_SUNDAY_SITNGO_RANK_DROPPED_OUT_OF_TOP_X,
    MONDAY_EVENING_SUNDAY_SITNGO_RANK_WAS_CHANGED,
    PLAY_ABOUT_TO_BEAT_MY_HIGH_SCORE,
    PLAY_CARDS_PLAYED_BY_FRIEND,
    PLAY_FRIEND_ASK_FOR_PLAY,
    PLAY_HIGH_SCORE_HAS_BEEN_BEATEN,
    RECONNECT,
    REMATCH_TOURNAMENT_NEW_MATCH_READY,
    SHITTALK_BACK = BE_ADDED_TO_SHITLIST,
    WHIMSY_ENERGY_FULL = ENERGY_FULL
}

public enum ASYNC_SOCKET_TAG
{
    KLENGTH = 1,
    KCONTENT = 2,
}

public enum AGC_CHALLENGE_CODE
{
    NEED_GOTO_WILD_CAT = 1,
    CHALLENG_FAILED = 2,
}

public enum AIMING_CONTROL
{
    GUN_MODE = 0,
    ACC_MODE = 1,
}

public enum ATTRIBUTE_TYPE
{
    PLAYER_NAME = 1,
    PLAYER_GENDER = 2,
    GANG_NAME = 3,
    GANG_TAG = 4,
    GANG_MOTTO = 5,
}

public enum BJAction
{
    NONE = 0,
    ANTE = 1,
    HIT_OR_STAND = 2,
    BET_OR_FOLD = 3,
    BET_OR_CHECK_OR_SURRENDER = 4,
    /// <summary>
    /// The aliases fold onto four values: Bet, CheckCallBet, OfferBet and Start are 4; Call and
    /// CallRaiseFold are 3; Hit, HitStay and Stand are all 2, so Hit and Stand cannot be told apart
    /// by value.
    /// </summary>
    Bet = BET_OR_CHECK_OR_SURRENDER,
    Call = BET_OR_FOLD,
    CallRaiseFold = Call,
    CheckCallBet = Bet,
    Hit = HIT_OR_STAND,
    HitStay = Hit,
    None = NONE,
    OfferBet = Bet,
    Stand = Hit,
    Start = Bet
}

public enum BJError
{
    /// <summary>
    /// Numbering starts at 1 and jumps from 21 to 30, so 0 and 22–29 have no name.
    /// </summary>
    CANT_CHALLENGE_YOURSELF = 1,
    PLAYER_NOT_AVAILABLE = 2,
    OUT_OF_TURN = 3,
    PLAYER_NOT_IN_GAME = 4,
    BAD_GAME = 5,
    BAD_HAND = 6,
    HAND_NOT_IN_PLAY = 7,
    NOT_ENOUGH_CHIPS = 8,
    ACTION_NOT_AVAILABLE = 9,
    CANT_LEAVE_IF_IN_GAME = 10,
    BAD_GAME_TYPE = 11,
    BAD_ANTE = 12,
    BET_OUT_OF_LIMIT_RANGE = 13,
    OPPONENT_NOT_ENOUGH_CHIPS = 14,
    INVALID_TABLE = 15,
    INVALID_ROOM = 16,
    TOO_MANY_CHIPS = 17,
    NOT_ENOUGH_WAMPUM = 18,
    NO_AVAILABLE_TABLES = 19,
    BAD_CHIP_PACK = 20,
    BAD_TUTORIAL_LEVEL = 21,

    WRONG_CHIPS = 30,
    WRONG_INPUT = 31,
    ALREADY_HAD_ONE = 32,
    UNKNOWN_ERROR = 33,
    HACK = 34,
    /// <summary>
    /// These continue from HACK = 34, giving 35, 36 and 37.
    /// </summary>
    BUY_UNDEFINED_DURATION_SHOP_ITEM,
    GIVE_GIFT_CAN_NOT_BUY_ITEM_BY_SELF,
    GIVE_GIFT_FAIL_WHEN_ALREADY_GIVEN,
    // Adding chips fails with NoMoreChipsToAdd; the callers don't show whether that is
    // TOO_MANY_CHIPS or NOT_ENOUGH_CHIPS, so it keeps a value of its own.
    NoMoreChipsToAdd,
    /// <summary>
    /// Each alias takes an earlier error's value: the purchase alias is 18, both room aliases are
    /// 16, the quick-match alias is 19, and both chip aliases are 8.
    /// </summary>
    BJ_PURCHASE_NOT_ENOUGH_CURRENCY = NOT_ENOUGH_WAMPUM,
    INVALID_ROOM_ID = INVALID_ROOM,
    NO_QUICK_MATCHABLE_TABLE = NO_AVAILABLE_TABLES,
    NotEnoughChips = NOT_ENOUGH_CHIPS,
    PLAYER_HAS_NO_ENOUGH_CHIPS = NOT_ENOUGH_CHIPS,
    RoomNotAvailable = INVALID_ROOM
}

public enum BJFromWhere
{
    Saloon = 0,
    ReSignIn = 1,
    GamePlay = 2,
    FAQ = 3,
    FIRST_TIME = Saloon,
    FROM_ACCOUNT = ReSignIn,
    FROM_GAME = GamePlay,
    FROM_RULE = FAQ
}

public enum BJGameType
{
    INVALID = 0,
    BLACKJACK = 1,
    BLACKJACK_POKER_SAME_PLAYER_UNTIL_STAND = 2,
    BLACKJACK_POKER = 3,
    TEXAS_HOLD_EM = 4,
    /// <summary>
    /// NORMAL is BLACKJACK_POKER (3), not BLACKJACK.
    /// </summary>
    NORMAL = BLACKJACK_POKER
}

public enum BJNumber
{
    /// <summary>
    /// Only the ace and face cards are named; a card from 2 to 10 is that number cast to BJNumber,
    /// and FACEDOWN (14) sits just above KING.
    /// </summary>
    ACE = 1,
    JACK = 11,
    QUEEN = 12,
    KING = 13,
    FACEDOWN = 14,
}

public enum BJPLAYER_STATE
{
    OFFLINE = 0,
    FREE = 1,
    IN_MATCH = 2,
}

public enum BJPlayerAction
{
    NONE = 0,
    HIT = 1,
    STAND = 2,
}

public enum BJSuit
{
    DIAMONDS = 0,
    CLUBS = 1,
    HEARTS = 2,
    SPADES = 3,
    FACEDOWN = 4,
}

public enum BJTutorialLevel
{
    INITIAL_LEVEL = 0,
    LEVEL1 = 1,
    LEVEL2 = 2,
    LEVEL3 = 3,
    LEVEL4 = 4,
    /// <summary>
    /// LAST_LEVEL is a literal 4 rather than a reference, so adding a level means updating it by
    /// hand; GAME and WinningOrTie refer to Level4, which C# permits before Level4 is declared.
    /// </summary>
    LAST_LEVEL = 4,
    GAME = Level4,
    Level1 = LEVEL1,
    Level2 = LEVEL2,
    Level3 = LEVEL3,
    Level4 = LEVEL4,
    None = INITIAL_LEVEL,
    Step3 = LEVEL3,
    Step4 = LEVEL4,
    WinningOrTie = Level4
}

public enum BJWhy
{
    GAME_ABORTED = 1,
    PUSH = 2,
    OPPONENT_BLACKJACK = 3,
    PLAYER_BLACKJACK = 4,
    OPPONENT_BUSTED = 5,
    PLAYER_BUSTED = 6,
    OPPONENT_HAS_BETTER_HAND = 7,
    PLAYER_HAS_BETTER_HAND = 8,
    OPPONENT_FOLDED = 9,
    PLAYER_FOLDED = 10,
    OPPONENT_INSTA_BUSTED = 11,
    PLAYER_INSTA_BUSTED = 12,
}

public enum CBLocation
{
    /// <summary>
    /// None is -1 and numbering resumes at 1, so default(CBLocation), which is 0, is not a named
    /// location.
    /// </summary>
    None = -1,
    Startup = 1,
    HomeScreen = 2,
    MainMenu = 3,
    GameScreen = 4,
    Achievements = 5,
    Quests = 6,
    Pause = 7,
    LevelStart = 8,
    LevelComplete = 9,
    TurnComplete = 10,
    IAPStore = 11,
    ItemStore = 12,
    GameOver = 13,
    LeaderBoard = 14,
    Settings = 15,
    Quit = 16,
}

public enum CHALLENGE_CODE
{
    /// <summary>
    /// Unlike the neighbouring enums these start at 0, so the default value is CHALLENGER_NOT_FREE.
    /// </summary>
    CHALLENGER_NOT_FREE = 0,
    CHALLENGER_NO_ENERGY = 1,
    OPPONENT_OFFLINE = 2,
    OPPONENT_NOT_FREE = 3,
    OPPONENT_NO_ENERGY = 4,
    OPPONENT_LOW_LEVEL = 5,
    OPPONENT_HIGH_REWARD = 6,
    OPPONENT_LOW_LEVEL_FROM_PLAYER = 7,
    CHALLENGER_WAIT = 8,
    CHALLENGER_FORBID_CHALLENGE_SUPER_NPC = 9,
}

public enum CHALLENGE_REASON_CODE
{
    CHALLENGER_NORMAL_CHALLENGE = 1,
    CHALLENGER_CAUGHT_THIEF = 2,
}

public enum DUEL_RESULT_CODE
{
    DUEL_FINISHED = 1,
    ESCAPE_BEFORE_DUEL = 2,
    ESCAPE_IN_DUEL = 3,
    HOLSTER_FAULT = 4,
    CHALLENGE_TIMEOUT = 5,
    DUEL_TIMEOUT = 6,
    CANNOT_CHALLENGE = 7,
    // The draws and the no-card forfeit match no older result: results of their own.
    DRAW_GUN_BROKE,
    DRAW_NO_CARD_FORFEIT,
    DRAW_SAME_CARD,
    /// <summary>
    /// NORMAL_END and NORMAL_KILL both equal DUEL_FINISHED (1), and TIMEOUT equals DUEL_TIMEOUT
    /// (6), not CHALLENGE_TIMEOUT.
    /// </summary>
    NORMAL_END = DUEL_FINISHED,
    NORMAL_KILL = DUEL_FINISHED,
    TIMEOUT = DUEL_TIMEOUT
}

public enum GANG_APPLY_CODE
{
    SUCCESS = 1,
    INVALID_GANG_ID = 2,
    ALREADY_MEMBER_OF_GANG = 3,
    ALREADY_APPLIED = 4,
    APPLIED_TOO_MANY_GANGS = 5,
    GANG_IS_FULL = 6,
    GANG_APPLY_FORBIDDEN = 7,
    TOO_MANY_PENDING_APPLICATIONS = 8,
    UNKNOWN = 9,
    ALREADY_SENT_INVITATION = ALREADY_APPLIED,
    TARGET_GANG_NOT_FOUND = INVALID_GANG_ID,
    SUCCEED = SUCCESS
}

public enum GANG_CANCEL_JOIN_ROBBERY_CODE
{
    SUCCESS = 1,
    NOT_JOIN_ROBBERY = 2,
    ROBBERY_ALREADY_START = 3,
    UNKNOWN = 4,
}

public enum GANG_CATEGORY
{
    REAL_PLAYER_GANG = 0,
    NPC_GANG = 1,
    GAME_GANG = REAL_PLAYER_GANG
}

public enum GANG_CREATION_CODE
{
    SUCCESS = 1,
    NAME_TOO_LONG = 2,
    INVALID_GANG_NAME = 3,
    NAME_ALREADY_TAKEN = 4,
    TAG_TOO_LONG = 5,
    INVALID_GANG_TAG = 6,
    TAG_ALREADY_TAKEN = 7,
    MOTTO_TOO_LONG = 8,
    INVALID_GANG_MOTTO = 9,
    INVALID_GANG_TYPE = 10,
    NOT_ENOUGH_WAMPUM = 11,
    NOT_REACH_REQUIRED_LEVEL = 12,
    ALREADY_MEMBER_OF_GANG = 13,
    UNKNOWN = 14,
    OK = SUCCESS,
    SC_GANG_CREATION_OK = SUCCESS
}

public enum GANG_EDIT_CODE
{
    /// <summary>
    /// The same names carry different numbers than in GANG_CREATION_CODE (NAME_ALREADY_TAKEN is 2
    /// here and 4 there, NOT_ENOUGH_WAMPUM is 8 here and 11 there), so converting between the two
    /// must go by name, not by value.
    /// </summary>
    SUCCESS = 1,
    NAME_ALREADY_TAKEN = 2,
    INVALID_GANG_NAME = 3,
    TAG_ALREADY_TAKEN = 4,
    INVALID_GANG_TAG = 5,
    INVALID_GANG_MOTTO = 6,
    INVALID_GANG_TYPE = 7,
    NOT_ENOUGH_WAMPUM = 8,
    OPERATOR_WITHOUT_PRIVILEGE = 9,
    OPERATOR_NOT_MEMBER_OF_GANG = 10,
    UNKNOWN = 11,
    OK = SUCCESS
}
