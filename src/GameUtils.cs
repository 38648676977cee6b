using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shared constants (level names, bundle paths, avatar placement) and helpers for dressings, label
/// sizes and offline mock data.
/// A dressing is a table from category ("bodybase", "head", "top"...) to element name, an element
/// name being "gender_category_model_material"; a player's stored dressing may also carry the held
/// weapon under "weapon".
/// </summary>
public static class GameUtils
{
	public const string SALOON_LEVEL_NAME = "SaloonScene";
	public const string STORE_LEVEL_NAME = "StoreScene";
	public const string CASLOBBY_LEVEL_NAME = "CASLobbyScene";

	public const string ASSETBUNDLE_SUFFIX = "assetbundle";
	public const string NGUI_MD5_FILE = "md5.txt";
	public static readonly string NGUI_BUNDLES_SOURCE_PATH = Application.streamingAssetsPath + "/NGUI";
	public static readonly string NGUI_BUNDLES_DECOMPRESS_PATH = Application.persistentDataPath + "/NGUI";

	public const float GUI_VIEW_PORT_HEIGHT = 640f;
	public static readonly Vector2 SCREEN_SCALE = new Vector2(Screen.width / 960f, Screen.height / GUI_VIEW_PORT_HEIGHT);

	public const int LOAD_OPPONENT_COUNT_BEFORE_SHOW = 5;

	/// <summary>
	/// Shadow offset along x and shadow alpha.
	/// </summary>
	public static readonly Vector3 SALOON_AVATAR_SHADOW_PARAMS = new Vector3(0f, 0.5f, 0f);
	public static readonly Vector3 AVATAR_LOCALBOUNDS_CENTER = new Vector3(0f, 0.9f, 0f);
	public static readonly Vector3 AVATAR_LOCALBOUNDS_SIZE = new Vector3(0.8f, 1.8f, 0.5f);
	public static readonly Vector3 AVATAR_POSITION_ON_CHALLENGE = new Vector3(0f, -0.9f, 3f);

	/// <summary>
	/// Where the duel camera was, for displaying duel items the same way elsewhere.
	/// </summary>
	public static Matrix4x4 duelWorldToCameraMatrix = Matrix4x4.identity;

	/// <summary>
	/// The starter weapons, which have no store model.
	/// </summary>
	public static readonly string[] DEFAULT_WEAPON_SLUGS = { "rusty-revolver" };

	/// <summary>
	/// Categories left off the characters of the duel result.
	/// </summary>
	public static readonly List<string> DEFAULT_IGNORED_CATEGORIES = new List<string> { "hat" };

	private const string WEAPON_KEY = "weapon";
	private const int SILVER_PER_WAMPUM = 100;

	private static readonly string[] DRESSING_CATEGORIES = { "bodybase", "head", "hair", "top", "bottom", "boots", "beard", "hat" };

	/// <summary>
	/// The dressing elements to pick from, by gender and category; the first is the default.
	/// </summary>
	private static readonly Dictionary<string, string[]>[] DRESSING_ELEMENTS =
	{
		new Dictionary<string, string[]>
		{
			{ "bodybase", new[] { "male_bodybase_001_007", "male_bodybase_001_004" } },
			{ "head", new[] { "male_head_narrow_default", "male_head_wide_default" } },
			{ "hair", new[] { "male_hair_short01_black", "male_hair_short02_brown" } },
			{ "top", new[] { "male_top_shirt01_clothwhite", "male_top_jacketwithbulletbelt01_mexicanleather" } },
			{ "bottom", new[] { "male_bottom_jeans04_clothcyan", "male_bottom_pants01_clothbrown" } },
			{ "boots", new[] { "male_boots_westernboots01_mexicanleather", "male_boots_westernboots02_leatherblack" } },
			{ "beard", new[] { "male_beard_goatee03_black", "male_beard_full01_brown" } },
			{ "hat", new[] { "male_hat_cowboy08_leatherblack", "male_hat_cowboy01_leatherbrown" } },
		},
		new Dictionary<string, string[]>
		{
			{ "bodybase", new[] { "female_bodybase_001_007", "female_bodybase_001_004" } },
			{ "head", new[] { "female_head_narrow_default", "female_head_wide_default" } },
			{ "hair", new[] { "female_hair_long01_brown", "female_hair_bob01_black" } },
			{ "top", new[] { "female_top_blouse01_clothwhite", "female_top_corset01_leatherred" } },
			{ "bottom", new[] { "female_bottom_skirt01_clothblue", "female_bottom_jeans01_clothcyan" } },
			{ "boots", new[] { "female_boots_westernboots01_mexicanleather", "female_boots_westernboots02_leatherblack" } },
			{ "hat", new[] { "female_hat_cowboy01_leatherbrown", "female_hat_cowboy02_leatherblack" } },
		},
	};

	private static readonly string[] DEFAULT_CATEGORIES = { "bodybase", "head", "hair", "top", "bottom", "boots" };

	#region dressing

	public static Hashtable GetDefaultDressing()
	{
		return GetDefaultDressing(false);
	}

	public static Hashtable GetDefaultDressing(bool isFemale)
	{
		Hashtable dressing = new Hashtable();
		foreach (string category in DEFAULT_CATEGORIES)
		{
			dressing[category] = GetDefaultElementNameForCategory(category, isFemale);
		}
		return dressing;
	}

	/// <summary>
	/// The top and bottom every female character may wear without buying them.
	/// </summary>
	public static Hashtable GetFreeFemaleDressing()
	{
		Hashtable dressing = new Hashtable();
		dressing["top"] = GetDefaultElementNameForCategory("top", true);
		dressing["bottom"] = GetDefaultElementNameForCategory("bottom", true);
		return dressing;
	}

	public static Hashtable GetWildcatDressing()
	{
		Hashtable dressing = new Hashtable();
		dressing["bodybase"] = "male_bodybase_001_004";
		dressing["head"] = "male_head_wide_default";
		dressing["top"] = "male_top_poncho01_clothbrown";
		dressing["bottom"] = "male_bottom_pants01_clothbrown";
		dressing["boots"] = "male_boots_westernboots02_leatherblack";
		dressing["beard"] = "male_beard_full01_brown";
		dressing["hat"] = "male_hat_sombrero01_strawyellow";
		return dressing;
	}

	public static Hashtable GetRandomDressing()
	{
		Dictionary<string, string[]> elements = DRESSING_ELEMENTS[UnityEngine.Random.Range(0, DRESSING_ELEMENTS.Length)];
		Hashtable dressing = new Hashtable();
		foreach (KeyValuePair<string, string[]> category in elements)
		{
			dressing[category.Key] = category.Value[UnityEngine.Random.Range(0, category.Value.Length)];
		}
		return dressing;
	}

	public static Hashtable[] MockDiffDressings(int count)
	{
		Hashtable[] dressings = new Hashtable[count];
		for (int i = 0; i < count; i++)
		{
			dressings[i] = GetRandomDressing();
		}
		return dressings;
	}

	/// <summary>
	/// Null when the category has no default.
	/// </summary>
	public static string GetDefaultElementNameForCategory(string category, bool isFemale)
	{
		string[] elements;
		return DRESSING_ELEMENTS[isFemale ? 1 : 0].TryGetValue(category, out elements) ? elements[0] : null;
	}

	/// <summary>
	/// The category part of an element name ("male_hair_short01_black" gives "hair"), "weapon" for a
	/// weapon's slug, empty for another item (general store), or null.
	/// </summary>
	public static string GetDressingCategory(string elementName)
	{
		if (string.IsNullOrEmpty(elementName))
		{
			return null;
		}
		string[] parts = elementName.Split('_');
		if (parts.Length > 1 && (parts[0] == "male" || parts[0] == "female"))
		{
			return parts[1];
		}
		return ItemConfigManager.GetItemConfig(elementName) is TWeaponItem ? WEAPON_KEY : string.Empty;
	}

	/// <summary>
	/// Default elements count as owned, so the store never sells them.
	/// </summary>
	public static bool IsDefaultDressingItem(string slug)
	{
		return GetDefaultDressing(false).ContainsValue(slug) || GetDefaultDressing(true).ContainsValue(slug);
	}

	/// <summary>
	/// Splits a stored dressing into avatar type ("male" or "female", from its element names), held
	/// weapon and the dressing itself. False when it is not a dressing table.
	/// </summary>
	public static bool RetrieveAvatarInfo(byte[] storedDressing, out string avatarType, out string weaponSlug, out Hashtable dressing)
	{
		avatarType = null;
		weaponSlug = null;
		dressing = null;
		Hashtable table = storedDressing == null ? null : MiniJSON.JsonDecodeFromBinary(storedDressing) as Hashtable;
		if (table == null)
		{
			return false;
		}
		dressing = new Hashtable();
		foreach (DictionaryEntry entry in table)
		{
			if (entry.Key as string == WEAPON_KEY)
			{
				weaponSlug = entry.Value as string;
			}
			else if (entry.Value is string)
			{
				dressing[entry.Key] = entry.Value;
				if (avatarType == null)
				{
					avatarType = ((string)entry.Value).StartsWith("female_") ? "female" : "male";
				}
			}
		}
		return avatarType != null;
	}

	/// <summary>
	/// The same for a player the context knows.
	/// </summary>
	public static bool RetrieveAvatarInfo(long playerId, out string avatarType, out string weaponSlug, out Hashtable dressing)
	{
		HNPlayer player = UserContext.instance == null ? null : UserContext.instance.GetPlayer(playerId);
		return RetrieveAvatarInfo(player == null ? null : player.Dressing, out avatarType, out weaponSlug, out dressing);
	}

	public static AvatarComponents CreateWildcatAvatar()
	{
		return AvatarAssetManager.Instance.CreateAvatar(-1L, "male", DEFAULT_WEAPON_SLUGS[0], GetWildcatDressing(),
		                                                SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] { "Shared", "Saloon" });
	}

	/// <summary>
	/// Where an avatar stands in front of the avatar camera; female avatars stand a little closer.
	/// </summary>
	public static Vector3 GetAvatarLocalPositionToAvatarCamera(bool isFemale)
	{
		return isFemale ? new Vector3(0f, -0.85f, 2.4f) : new Vector3(0f, -0.9f, 2.6f);
	}

	#endregion

	#region items

	public static bool IsBulletsItem(string slug)
	{
		return !string.IsNullOrEmpty(slug) && slug.Contains("bullets");
	}

	/// <summary>
	/// The wampum that buys that much silver, rounded up.
	/// </summary>
	public static int GetSilverToWampumExchangeRate(int silver)
	{
		return Mathf.CeilToInt(silver / (float)SILVER_PER_WAMPUM);
	}

	#endregion

	#region labels and text

	/// <summary>
	/// The label's printed size (wrapped at its line width) in its parent's units.
	/// </summary>
	public static Vector2 GetTextSize(UILabel label)
	{
		Vector2 size = label.relativeSize;
		return new Vector2(size.x * label.transform.localScale.x, size.y * label.transform.localScale.y);
	}

	public static Vector2 GetLabelPrintedSize(UILabel label)
	{
		return GetTextSize(label);
	}

	/// <summary>
	/// "0.5, 0.5, 0.5, 1" gives { 0.5, 0.5, 0.5, 1 }.
	/// </summary>
	public static float[] ExtractFloatsFromString(string text)
	{
		MatchCollection matches = Regex.Matches(text ?? string.Empty, @"-?\d+(\.\d+)?");
		float[] values = new float[matches.Count];
		for (int i = 0; i < matches.Count; i++)
		{
			values[i] = float.Parse(matches[i].Value, CultureInfo.InvariantCulture);
		}
		return values;
	}

	/// <summary>
	/// A ladder name may carry the gang tag in brackets, as "[TAG] Name"; without one gangTag is
	/// null.
	/// </summary>
	public static void ExtractPlayerNameAndGangTag(string name, out string playerName, out string gangTag)
	{
		gangTag = null;
		playerName = name ?? string.Empty;
		Match match = Regex.Match(playerName, @"\[([^\]]*)\]");
		if (match.Success)
		{
			gangTag = match.Groups[1].Value;
			playerName = playerName.Remove(match.Index, match.Length).Trim();
		}
	}

	#endregion

	#region resources

	public static void CleanCache()
	{
		Caching.CleanCache();
	}

	public static void ForceUnloadResource(Type type, string[] names)
	{
		foreach (UnityEngine.Object asset in UnityEngine.Object.FindObjectsOfType(type))
		{
			if (Array.IndexOf(names, asset.name) >= 0)
			{
				Resources.UnloadAsset(asset);
			}
		}
	}

	#endregion

	#region offline mocks

	/// <summary>
	/// The secondary items the player owns, for the duel's debug item buttons.
	/// </summary>
	public static List<ItemDescription> MockItems()
	{
		List<ItemDescription> items = new List<ItemDescription>();
		foreach (string slug in UserContext.mySecondaryItems.Keys)
		{
			ItemDescription description = ItemConfigManager.GetItemDescription(slug);
			if (description != null)
			{
				items.Add(description);
			}
		}
		return items;
	}

	/// <summary>
	/// Without a server, a duel gets a local player and the tutorial's mock opponent.
	/// </summary>
	public static void MockEnvironment()
	{
		if (UserContext.instance == null)
		{
			HNPlayer player = new HNPlayer();
			player.Id = 1;
			player.Name = "Player";
			player.Level = 1;
			Hashtable dressing = GetDefaultDressing(false);
			dressing[WEAPON_KEY] = DEFAULT_WEAPON_SLUGS[0];
			player.Dressing = MiniJSON.JsonEncodeToBinary(dressing);
			new UserContext(player);
		}
		if (DuelContext.instance == null)
		{
			DuelContext.instance = new DuelContext();
			DuelContext.instance.opponent = TutorialUtils.MockChallengedMessage().Opponent;
			DuelContext.instance.myData = TutorialUtils.MockPlayerData();
			DuelContext.instance.opponentData = TutorialUtils.MockPlayerData();
		}
	}

	#endregion
}
