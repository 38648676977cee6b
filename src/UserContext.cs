using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The signed-in player's session: the player, the items owned, gang requests, chats, competition
/// and saloon state, and the player's settings kept in PlayerPrefs. A new context is made at each
/// sign-in and installs itself as instance.
/// </summary>
public class UserContext
{
	public enum SHITLIST_MODE
	{
	}

	/// <summary>
	/// Ordering and titles of the store's pages and items.
	/// </summary>
	public class StoreInfo
	{
		private readonly Dictionary<string, StorePageInfo> pages;
		private readonly List<string> gunSlugs;
		private readonly List<string> duelItemSlugs;
		private readonly Dictionary<string, string> itemTitles;

		public StoreInfo(Dictionary<string, StorePageInfo> pages, List<string> gunSlugs, List<string> duelItemSlugs, Dictionary<string, string> itemTitles)
		{
			this.pages = pages;
			this.gunSlugs = gunSlugs;
			this.duelItemSlugs = duelItemSlugs;
			this.itemTitles = itemTitles;
		}

		/// <summary>
		/// The store's pages as the catalogue fills them: weapons in the gun shop by weapon type, the
		/// other items in the general store (duel items apart), clothes by category in western wear
		/// and hair and beards in the barber shop for each gender, Indian items one to a group in the
		/// trading post. An item's title is its text in the strings table, else its slug.
		/// </summary>
		public StoreInfo(ItemConfig config)
		{
			pages = new Dictionary<string, StorePageInfo>();
			gunSlugs = new List<string>(config.weapon_items.Keys);
			duelItemSlugs = new List<string>(config.secondary_items.Keys);
			itemTitles = new Dictionary<string, string>();

			StoreGenderFreePageInfo guns = new StoreGenderFreePageInfo("gun-shop", string.Empty, false, false);
			foreach (WEAPON_TYPE type in Enum.GetValues(typeof(WEAPON_TYPE)))
			{
				AddGroup(guns, string.Empty, false, gunSlugs.FindAll(slug => config.weapon_items[slug].Weapon_type == type));
			}
			// Weapons and clothes show their model in the detail popup.
			foreach (StoreItemInfo item in guns.categories.SelectMany(category => category.items).SelectMany(group => group))
			{
				item.popupModelAttrs = new StoreItemInfo.PopupModelAttrs { modelScaleFactor = 1f };
			}
			AddPage(guns, guns);

			StoreGenderFreePageInfo general = new StoreGenderFreePageInfo("general-store", string.Empty, true, false);
			List<string> others = new List<string>(config.energy_refill_items.Keys);
			others.AddRange(config.change_attribute_items.Keys);
			AddGroup(general, "non-duel", false, others);
			AddGroup(general, "non-duel", false, new List<string>(config.safe_items.Keys));
			AddGroup(general, "duel", false, duelItemSlugs);
			AddPage(general, general);

			AddPage(DressPage("western-wear", "male", config, false), DressPage("western-wear", "female", config, false));
			AddPage(DressPage("barber-shop", "male", config, true), DressPage("barber-shop", "female", config, true));

			StoreGenderFreePageInfo indian = new StoreGenderFreePageInfo("indian-trading-post", string.Empty, false, false);
			foreach (string slug in config.indian_items.Keys)
			{
				AddGroup(indian, string.Empty, false, new List<string> { slug });
			}
			AddPage(indian, indian);
		}

		private StoreGenderFreePageInfo DressPage(string name, string gender, ItemConfig config, bool hairAndBeards)
		{
			StoreGenderFreePageInfo page = new StoreGenderFreePageInfo(name, gender, true, hairAndBeards);
			foreach (string slug in config.dress_items.Keys)
			{
				string category = GameUtils.GetDressingCategory(slug);
				if (slug.StartsWith(gender + "_") && (category == "hair" || category == "beard") == hairAndBeards)
				{
					AddGroup(page, category, true, new List<string> { slug });
					page.GetCategoryInfo(category).GetItemInfo(slug).popupModelAttrs = new StoreItemInfo.PopupModelAttrs { modelScaleFactor = 1f, needHairStand = category == "hair" };
				}
			}
			return page;
		}

		/// <summary>
		/// Adds the items to the page's category (made at its first item) as a group of their own,
		/// or to the category's one group when it has one already and oneGroup is set. A page left
		/// without categories shows one unnamed, empty category.
		/// </summary>
		private void AddGroup(StoreGenderFreePageInfo page, string categoryName, bool oneGroup, List<string> slugs)
		{
			if (slugs.Count == 0)
			{
				return;
			}
			StoreCategoryInfo category = page.GetCategoryInfo(categoryName);
			if (category == null)
			{
				category = new StoreCategoryInfo(categoryName, page.needColors);
				page.categories.Add(category);
			}
			if (!oneGroup || category.items.Count == 0)
			{
				category.items.Add(new List<StoreItemInfo>());
			}
			foreach (string slug in slugs)
			{
				itemTitles[slug] = HNStrings.Get(slug);
				category.items[category.items.Count - 1].Add(new StoreItemInfo(slug, itemTitles[slug], string.Empty, string.Empty));
			}
		}

		private void AddPage(StoreGenderFreePageInfo malePage, StoreGenderFreePageInfo femalePage)
		{
			foreach (StoreGenderFreePageInfo page in new[] { malePage, femalePage })
			{
				if (page.categories.Count == 0)
				{
					page.needCategories = false;
					page.categories.Add(new StoreCategoryInfo(string.Empty, false));
				}
			}
			pages[malePage.name] = new StorePageInfo(malePage, femalePage);
		}

		public StorePageInfo GetPageInfo(string pageName)
		{
			StorePageInfo page;
			return pageName != null && pages.TryGetValue(pageName, out page) ? page : null;
		}

		public List<string> GetGunSlugs()
		{
			return gunSlugs;
		}

		public List<string> GetDuelItemSlugs()
		{
			return duelItemSlugs;
		}

		/// <summary>
		/// An item without a title reads as its slug.
		/// </summary>
		public string GetItemTitleBySlug(string slug)
		{
			string title;
			return slug != null && itemTitles.TryGetValue(slug, out title) ? title : slug;
		}
	}

	public class RankInfo
	{
		public int worldRank;
	}

	/// <summary>
	/// What the saloon asks of a player who has not saved the character to an account yet: whether
	/// to bring up the account screens, and the dialog that explains it.
	/// </summary>
	public class SaveCharacterInfo
	{
		public bool Pop_up_ui;
		public TDialog Dialog;
	}

	private const string USER_LANGUAGE_KEY = "USER_LANGUAGE";
	private const string APP_VERSION_KEY = "APP_VERSION";
	private const string SERVER_LIST_KEY = "SERVER_LIST";
	private const string SERVER_LIST_EXPIRES_KEY = "SERVER_LIST_EXPIRES";
	private const string SOUND_EFFECTS_KEY = "SOUND_EFFECTS_VALUE_SETTING";
	private const string AMBIENT_SOUNDS_KEY = "SOUND_AMBIENT_SOUNDS_VALUE_SETTING";
	private const string AIMING_METHOD_KEY = "AIMING_METHOD";
	private const string FLIP_HORIZONTAL_KEY = "FLIP_HORIZONTAL_CONTROL";
	private const string FLIP_VERTICAL_KEY = "FLIP_VERTICAL_CONTROL";
	private const string LATEST_USED_SECONDARY_KEY = "LATEST_USED_SECONDARY_";

	public static UserContext instance;
	public static StoreInfo storeInfo;
	public static bool isFirstTimeMute = true;
	public static bool isFirstTimeOutOfWampum = true;

	public static float screenWidth
	{
		get { return Screen.width; }
	}

	public static float screenHeight
	{
		get { return Screen.height; }
	}

	public static string StoredAppVersion
	{
		get { return PlayerPrefs.GetString(APP_VERSION_KEY, string.Empty); }
		set
		{
			PlayerPrefs.SetString(APP_VERSION_KEY, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The weapons the player owns, by slug.
	/// </summary>
	public static Dictionary<string, TPlayerItem> myWeapons
	{
		get { return OwnedItems(typeof(TWeaponItem)); }
	}

	/// <summary>
	/// The secondary (duel) items the player owns, by slug.
	/// </summary>
	public static Dictionary<string, TPlayerItem> mySecondaryItems
	{
		get { return OwnedItems(typeof(TSecondaryItem)); }
	}

	public HNPlayer me;
	public MissionManager missionManager;
	public readonly string KEY_WORD_NO_COLOR = "nocolor";
	public readonly string KEY_WORD_NO_MESH = "nomesh";

	public string accountSessionId;
	public bool accountSessionIsAnonymous;
	public List<string> accountEmails = new List<string>();
	public long facebookId;
	public bool isLoginFinished;

	public float soundEffectsSetting;
	public float ambientSoundsSetting;
	public int aimingMethodSetting;
	public int flipHorizontalControlSetting;
	public int flipVerticalControlSetting;
	public Quaternion gyroInitRotation = Quaternion.identity;

	public int winCount;
	public int loseCount;
	public int levelUpTo;
	public bool afterOnePlay;
	public bool needsUpdate;
	public bool needToPlayRewardAnim;
	public bool isTryingStore;
	public long challengedOpponentId = -1;
	public string latestUsedSecondary;
	public long casinoChips;
	public RankInfo rank = new RankInfo();
	public DuelResult2Message cachedDuelResultMessage;
	public TDialog dialogToShowInSaloon;
	public SaveCharacterInfo saveCharacterInfo;

	public int dailySurpriseDays;
	public bool lastCollected;
	public Dictionary<string, List<KeyValuePair<string, int>>> dailySurpriseItem;

	public GetCompetitionInfoResponseMessage currentCompetitionInfo;
	public GetCompetitionInfoResponseMessage previousCompetitionInfo;

	public HashSet<long> shitlistIdSet = new HashSet<long>();
	public int shitlistOnlineCount;
	public Dictionary<long, HNPlayer> onlinePlayers = new Dictionary<long, HNPlayer>();
	public List<long> playersNeedAddInSaloon = new List<long>();
	public List<long> playersNeedRemoveInSaloon = new List<long>();
	public List<long> playersNeedUpdateInSaloon = new List<long>();
	public int lastVersion;
	public int boardVersion;

	public List<TChat> chatLog = new List<TChat>();
	public int localUnreadChatMsgCount;
	public int unhandledHeadhunterMessageCount;

	private readonly Dictionary<string, TPlayerItem> playerItems = new Dictionary<string, TPlayerItem>();
	private readonly List<TGangInvitation> receivedGangInvitations = new List<TGangInvitation>();
	private readonly List<TGangApplication> receivedGangApplications = new List<TGangApplication>();
	private readonly HashSet<long> appliedGangIds = new HashSet<long>();
	private readonly HashSet<long> invitedPlayerIds = new HashSet<long>();
	private int lastLocalChatId;

	public UserContext(HNPlayer player)
	{
		me = player;
		instance = this;
		accountSessionId = PlayerPrefs.GetString(PlayerPrefsCache.ACCOUNT_SESSION_ID, string.Empty);
		accountSessionIsAnonymous = PlayerPrefs.GetInt(PlayerPrefsCache.ACCOUNT_SESSION_IS_ANON, 0) == 1;
		soundEffectsSetting = PlayerPrefs.GetFloat(SOUND_EFFECTS_KEY, 1.0f);
		ambientSoundsSetting = PlayerPrefs.GetFloat(AMBIENT_SOUNDS_KEY, 1.0f);
		aimingMethodSetting = PlayerPrefs.GetInt(AIMING_METHOD_KEY, 0);
		flipHorizontalControlSetting = PlayerPrefs.GetInt(FLIP_HORIZONTAL_KEY, 1);
		flipVerticalControlSetting = PlayerPrefs.GetInt(FLIP_VERTICAL_KEY, 1);
		latestUsedSecondary = PlayerPrefs.GetString(LATEST_USED_SECONDARY_KEY + player.Id, null);

		// The missions belong to the signed-in player, so a manager left from an earlier
		// sign-in is emptied. It lives on the app's object, beside the sockets it listens to.
		missionManager = MissionManager.instance;
		if (missionManager == null)
		{
			missionManager = AppController.instance.gameObject.AddComponent<MissionManager>();
		}
		else
		{
			missionManager.Clear();
		}
	}

	#region settings and stored data

	/// <summary>
	/// The language code the player chose ("en", "ar"); English until one is chosen.
	/// </summary>
	public static string GetUserLanguage()
	{
		return PlayerPrefs.GetString(USER_LANGUAGE_KEY, "en");
	}

	public static void SetUserLanguage(string languageCode)
	{
		PlayerPrefs.SetString(USER_LANGUAGE_KEY, languageCode);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved server list, address to weight; empty when none is saved.
	/// </summary>
	public static Hashtable GetServerList()
	{
		Hashtable list = MiniJSON.JsonDecode(PlayerPrefs.GetString(SERVER_LIST_KEY, string.Empty)) as Hashtable;
		return list ?? new Hashtable();
	}

	/// <summary>
	/// The time, in DateTime ticks, after which the saved list must be fetched again.
	/// </summary>
	public static long GetServerListExpires()
	{
		long expires;
		return long.TryParse(PlayerPrefs.GetString(SERVER_LIST_EXPIRES_KEY, string.Empty), out expires) ? expires : 0;
	}

	public static void SaveServerListData(Hashtable serverList)
	{
		PlayerPrefs.SetString(SERVER_LIST_KEY, MiniJSON.JsonEncode(serverList));
		PlayerPrefs.Save();
	}

	public static void SaveServerListDataAndExpires(Hashtable serverList, long expires)
	{
		PlayerPrefs.SetString(SERVER_LIST_EXPIRES_KEY, expires.ToString());
		SaveServerListData(serverList);
	}

	public static void DeleteServerListData()
	{
		PlayerPrefs.DeleteKey(SERVER_LIST_KEY);
		PlayerPrefs.DeleteKey(SERVER_LIST_EXPIRES_KEY);
		PlayerPrefs.Save();
	}

	public static void SaveFBAccessInfo(string accessToken, double expirationDate)
	{
		PlayerPrefs.SetString(PlayerPrefsCache.FB_ACCESS_TOKEN, accessToken);
		PlayerPrefs.SetString("FB_EXPIRE_DATE", expirationDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A stored 0 flips the axis.
	/// </summary>
	public void SetFlipHorizontalControl(int value)
	{
		flipHorizontalControlSetting = value;
		PlayerPrefs.SetInt(FLIP_HORIZONTAL_KEY, value);
		PlayerPrefs.Save();
	}

	public void SetFlipVerticalControl(int value)
	{
		flipVerticalControlSetting = value;
		PlayerPrefs.SetInt(FLIP_VERTICAL_KEY, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps the player's last used secondary item for the next start.
	/// </summary>
	public void Save()
	{
		PlayerPrefs.SetString(LATEST_USED_SECONDARY_KEY + me.Id, latestUsedSecondary ?? string.Empty);
		PlayerPrefs.Save();
	}

	#endregion

	#region players

	/// <summary>
	/// The signed-in player or an online player known to the saloon; null otherwise.
	/// </summary>
	public HNPlayer GetPlayer(long id)
	{
		if (me != null && me.Id == id)
		{
			return me;
		}
		HNPlayer player;
		return onlinePlayers.TryGetValue(id, out player) ? player : null;
	}

	#endregion

	#region items

	private static Dictionary<string, TPlayerItem> OwnedItems(Type configType)
	{
		Dictionary<string, TPlayerItem> items = new Dictionary<string, TPlayerItem>();
		if (instance == null)
		{
			return items;
		}
		foreach (KeyValuePair<string, TPlayerItem> pair in instance.playerItems)
		{
			object config = ItemConfigManager.GetItemConfig(pair.Key);
			if (config != null && configType.IsInstanceOfType(config) && pair.Value.Owned_qty > 0)
			{
				items[pair.Key] = pair.Value;
			}
		}
		return items;
	}

	public TPlayerItem GetPlayerItem(string slug)
	{
		TPlayerItem item;
		return slug != null && playerItems.TryGetValue(slug, out item) ? item : null;
	}

	public TPlayerItem GetWeapon(string slug)
	{
		TPlayerItem item = GetPlayerItem(slug);
		return item != null && ItemConfigManager.GetItemConfig(slug) is TWeaponItem ? item : null;
	}

	/// <summary>
	/// Adds or replaces the player's record of that item.
	/// </summary>
	public void UpdatePlayerItem(TPlayerItem item)
	{
		if (item == null || item.Slug == null)
		{
			return;
		}
		playerItems[item.Slug] = item;
	}

	/// <summary>
	/// Returns the new quantity; an item not owned yet starts at level 1.
	/// </summary>
	public int IncreasePlayerItemQty(string slug, int qty)
	{
		TPlayerItem item = GetPlayerItem(slug);
		if (item == null)
		{
			item = new TPlayerItem();
			item.Slug = slug;
			item.Level = 1;
			item.Owned_qty = 0;
			playerItems[slug] = item;
		}
		item.Owned_qty += qty;
		return item.Owned_qty;
	}

	public void ClearPlayerItems()
	{
		playerItems.Clear();
	}

	public int GetPlayerCurrentWeaponMasteryPoint()
	{
		TPlayerItem weapon = me == null ? null : GetPlayerItem(me.HoldingWeaponSlug);
		return weapon == null ? 0 : weapon.Mastery_point;
	}

	/// <summary>
	/// The mastery points the item's current level asks for before it can be upgraded; -1 when the
	/// item is not owned or its level asks for none.
	/// </summary>
	public int GetPlayerRequiredMasteryPoint(string slug)
	{
		TItemLevelUpCondition condition = FindLevelUpCondition(slug, ITEM_LEVELUP_CONDITION_TYPE.ITEM_MASTERY_POINT, ITEM_LEVELUP_CONDITION_TYPE.ITLUC_MasteryPoint);
		return condition == null ? -1 : (int)condition.Value;
	}

	/// <summary>
	/// True when the owned item has a next level and the player meets its mastery and level
	/// conditions.
	/// </summary>
	public bool IsItemUpgradable(string slug)
	{
		TPlayerItem item = GetPlayerItem(slug);
		if (item == null || LevelUpConfig(slug, item) == null || IsMaxLevel(slug, item))
		{
			return false;
		}
		int requiredMasteryPoint = GetPlayerRequiredMasteryPoint(slug);
		if (requiredMasteryPoint > item.Mastery_point)
		{
			return false;
		}
		TItemLevelUpCondition levelCondition = FindLevelUpCondition(slug, ITEM_LEVELUP_CONDITION_TYPE.PLAYER_LEVEL, ITEM_LEVELUP_CONDITION_TYPE.LEVELUP_COND_PLAYER_LEVEL);
		return levelCondition == null || me.Level >= levelCondition.Value;
	}

	private TItemLevelUpCondition FindLevelUpCondition(string slug, ITEM_LEVELUP_CONDITION_TYPE type, ITEM_LEVELUP_CONDITION_TYPE sameType)
	{
		TPlayerItem item = GetPlayerItem(slug);
		TItemLevelUpConfig config = item == null ? null : LevelUpConfig(slug, item);
		if (config == null || config.Conditions == null)
		{
			return null;
		}
		foreach (TItemLevelUpCondition condition in config.Conditions)
		{
			if (condition.Cond_type == type || condition.Cond_type == sameType)
			{
				return condition;
			}
		}
		return null;
	}

	private static TItemLevelUpConfig LevelUpConfig(string slug, TPlayerItem item)
	{
		object config = ItemConfigManager.GetItemConfig(slug);
		if (config is TWeaponItem)
		{
			TWeaponLevel level = ItemConfigManager.GetWeaponLevelConfig(slug, item.Level);
			return level == null ? null : level.Levelup_cfg;
		}
		if (config is TIndianItem)
		{
			TIndianItemLevel level = ItemConfigManager.GetIndianItemLevelConfig(slug, item.Level);
			return level == null ? null : level.Levelup_cfg;
		}
		return null;
	}

	private static bool IsMaxLevel(string slug, TPlayerItem item)
	{
		object config = ItemConfigManager.GetItemConfig(slug);
		if (config is TWeaponItem)
		{
			TWeaponLevel max = ItemConfigManager.GetWeaponMaxLevelConfig(slug);
			return max == null || item.Level >= max.Level;
		}
		TIndianItemLevel maxIndian = ItemConfigManager.GetIndianItemMaxLevelConfig(slug);
		return maxIndian == null || item.Level >= maxIndian.Level;
	}

	#endregion

	#region gang

	/// <summary>
	/// A player outside a gang receives invitations; a gang member receives applications.
	/// </summary>
	public bool canReceiveGangInvitations
	{
		get { return me != null && !me.IsInAGang; }
	}

	public bool canReceiveGangApplications
	{
		get { return me != null && me.IsInAGang; }
	}

	public List<TGangInvitation> GetReceivedGangInvitations()
	{
		return receivedGangInvitations;
	}

	public List<TGangApplication> GetReceivedGangApplications()
	{
		return receivedGangApplications;
	}

	public void RemoveReceivedGangInvitation(long gangId)
	{
		receivedGangInvitations.RemoveAll(invitation => invitation.Gang_id == gangId);
	}

	public void RemoveAllReceivedGangInvitations()
	{
		receivedGangInvitations.Clear();
	}

	public void RemoveReceivedGangApplication(long playerId)
	{
		receivedGangApplications.RemoveAll(application => application.Player_id == playerId);
	}

	public bool DidIApplyToJoinGang(long gangId)
	{
		return appliedGangIds.Contains(gangId);
	}

	public bool IsPlayerInvitedToMyGang(long playerId)
	{
		return invitedPlayerIds.Contains(playerId);
	}

	/// <summary>
	/// Joining a gang ends the player's pending applications and invitations.
	/// </summary>
	public void BecomeGangMember(TPlayerGangBrief gangInfo)
	{
		me.Gang_info = gangInfo;
		appliedGangIds.Clear();
		receivedGangInvitations.Clear();
		Messenger.Broadcast(MessengerEventType.PLAYER_BECOME_GANG_MEMBER_EVENT);
	}

	public void ClearAllGangInfo()
	{
		me.Gang_info = null;
		appliedGangIds.Clear();
		invitedPlayerIds.Clear();
		receivedGangInvitations.Clear();
		receivedGangApplications.Clear();
	}

	#endregion

	#region chat

	public void AddChatMessage(TChat chat)
	{
		chatLog.Add(chat);
		UpdateLocalUnreadMsgCount();
	}

	/// <summary>
	/// Ids made here are negative, so they never meet the server's ids.
	/// </summary>
	public int GenerateChatId()
	{
		return --lastLocalChatId;
	}

	public void UpdateLocalUnreadMsgCount()
	{
		localUnreadChatMsgCount = chatLog.FindAll(chat => !chat.Is_read && !chat.Is_send_from_me).Count;
	}

	#endregion

	#region competition

	/// <summary>
	/// Info of another competition moves the current one to previousCompetitionInfo.
	/// </summary>
	public void UpdateCurrentCompetitionInfo(GetCompetitionInfoResponseMessage info)
	{
		if (info == null)
		{
			return;
		}
		if (currentCompetitionInfo != null &&
		    (currentCompetitionInfo.Group_id != info.Group_id || currentCompetitionInfo.Start_time != info.Start_time))
		{
			previousCompetitionInfo = currentCompetitionInfo;
		}
		currentCompetitionInfo = info;
	}

	public void ResetCompetitionInfo()
	{
		currentCompetitionInfo = null;
		previousCompetitionInfo = null;
	}

	#endregion
}
