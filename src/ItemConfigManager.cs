/*
 * Keeps one static item catalogue in step with the server by version number. RefreshVersion
 * compares the server's version with the local one. When they differ, it may load a cached
 * snapshot from disk, then either applies that snapshot or asks the server for a full (version 0)
 * or incremental config. The server's reply goes through OnGetItemConfigResponseMessage, which
 * merges it into the catalogue, saves the combined snapshot and then requests the player's items.
 * Lookup methods search the eight category dictionaries of itemConfig by slug in one fixed order.
 * They depend on itemConfig having been created by Init or filled by an update first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Loads configs from server, and stores it in this class.
/// </summary>
public class ItemConfigManager
{
	/// <summary>
	/// Merged in-memory catalogue, created lazily by Init and filled by UpdateItemConfig; lookups
	/// read only this.
	/// </summary>
	private static ItemConfig itemConfig = null;
	/// <summary>
	/// Full snapshot that is written to and read from ItemConfig.txt, and rebuilt from itemConfig
	/// after each incremental merge.
	/// </summary>
	private static GetItemConfigResponseMessage localData;
	/// <summary>
	/// Version of localData; 0 means no usable snapshot, which makes RefreshVersion request the
	/// full config.
	/// </summary>
	private static int localVersion;
	
	/// <summary>
	/// Indicate the version stored on the server. 
	/// It is needed to compare with local version saved on client, when receiving the response of GetPlayerItemsMessage.
	/// </summary>
	public static int cachedServerVersion;
	
	public static int Version
	{
		get
		{
			// Reports the version of the local snapshot, not itemConfig.version; the two can
			// differ until a snapshot is applied.
			return localVersion;
		}
	}
	
	public static ItemSettings itemSettings
	{
		get
		{
			// Before Init has run there is no catalogue, so callers must handle null here.
			if(itemConfig == null)
			{
				return null; 
			}
			return itemConfig.itemSettings;
		}
	}
	
	/// <summary>
	/// Gets the description of item.
	/// </summary>
	/// <returns>The item description.</returns>
	/// <param name="slug">Slug.</param>
	public static ItemDescription GetItemDescription(string slug)
	{
		// Both lookups search the same dictionaries in the same order, so item and itemType
		// describe the same entry.
		object item = GetItemConfig(slug);
		ITEM_TYPE itemType = GetItemType(slug);
		
		switch(itemType)
		{
		case ITEM_TYPE.ENERGY_REFILL_ITEM:
		case ITEM_TYPE.CHANGE_ATTRIBUTE_ITEM:
		case ITEM_TYPE.DRESS_ITEM:
		case ITEM_TYPE.SAFE_ITEM:
		case ITEM_TYPE.WEAPON_ITEM:
		case ITEM_TYPE.DUMMY_ITEM:
			// Only secondary items can be described; every other known category logs and yields
			// null.
			HNDebug.LogError("not supported!");
			return null;
		case ITEM_TYPE.SECONDARY_ITEM:
		{
			TSecondaryItem SecondaryItem = item as TSecondaryItem;
			Hashtable effect_params = new Hashtable();
			
			// Effect parameters are stored as JSON bytes; the first effect supplies this item's
			// own parameters, and an item with no effects keeps an empty table.
			if(SecondaryItem.Effects.Count > 0)
			{
				TItemEffect firstEffect = SecondaryItem.Effects[0];
				Hashtable table = MiniJSON.JsonDecodeFromBinary(firstEffect.Effect_params) as Hashtable;
				if(table == null)
				{
					// A first effect whose bytes do not decode to a JSON object makes the whole
					// description fail.
					return null;
				}
				effect_params = table;
			}
			
			string type = ITEM_TYPE.SECONDARY_ITEM.ToString();
			bool is_passive = SecondaryItem.Is_passive;
			double interval = SecondaryItem.Apply_interval;
			
			// Hashtable's indexer gives null for a missing key, so an absent "atlas_slug" ends up
			// as an empty string rather than throwing.
			string atlasSlug = (string)effect_params["atlas_slug"];
			if(atlasSlug == null)
			{
				atlasSlug = string.Empty;
			}
			
			Hashtable effect_params_opp = new Hashtable();
			// A second effect, when present, is decoded as the opponent-side parameters; if it
			// does not decode to an object, effect_params_opp becomes null, and with no second
			// effect it stays an empty table.
			if(SecondaryItem.Effects.Count > 1)
			{
				TItemEffect secondEffect = SecondaryItem.Effects[1];
				effect_params_opp = MiniJSON.JsonDecodeFromBinary(secondEffect.Effect_params) as Hashtable;
			}
			
			ItemDescription description = new ItemDescription(type, slug, atlasSlug, is_passive, interval, effect_params, effect_params_opp);
			
			return description;
		}
		case ITEM_TYPE.INDIAN_ITEM:
			return null;
		default:
			return null;
		}
	}
	
	public static TIndianItemLevel GetIndianItemMaxLevelConfig(string slug)
	{
		// Takes the last entry of Levels as the maximum, so this relies on the list order, not on
		// comparing Level values.
		TIndianItem item = GetItemConfig(slug) as TIndianItem;
		if (item != null && item.Levels != null && item.Levels.Count > 0)
		{
			return item.Levels[item.Levels.Count - 1];
		}
		return null;
	}
	
	public static TIndianItemLevel GetIndianItemLevelConfig(string slug, int level)
	{
		TIndianItem item = GetItemConfig(slug) as TIndianItem;
		if (item != null && item.Levels != null && item.Levels.Count > 0)
		{
			// Linear scan for the first entry whose Level equals the requested one; null when no
			// entry matches or the item is not an indian item.
			for (int i = 0, count = item.Levels.Count; i < count; i++)
			{
				if (item.Levels[i].Level == level)
				{
					return item.Levels[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the attributes of indian item's upgrade effect.
	/// </summary>
	/// <returns>The indian item effect value.</returns>
	/// <param name="slug">Slug.</param>
	/// <param name="level">Level.</param>
	public static Dictionary<string, float> GetIndianItemEffectValue(string slug, int level)
	{
		// Looks up the exact level entry first; an unknown slug or level gives null before any
		// decoding.
		TIndianItemLevel indianItem = GetIndianItemLevelConfig(slug, level);
		if (indianItem == null)
		{
			return null;
		}
		
		TItemEffect effect = indianItem.Effect;
		var effect_params = MiniJSON.JsonDecodeFromBinary(effect.Effect_params) as Hashtable;

		// Returns only the first parameter with a positive value, as a one-entry dictionary, in
		// the Hashtable's enumeration order, which is not insertion order. For example, {"hp": 0,
		// "attack": 5} gives {"attack": 5}, and all-zero parameters give null.
		foreach (DictionaryEntry entry in effect_params)
		{
			float value = Convert.ToSingle(entry.Value);
			if (value > 0)
			{
				Dictionary<string, float> result = new Dictionary<string, float>() {{(string)entry.Key, value}};
				return result;
			}
		}
		
		return null;
	}
	
	public static WEAPON_TYPE GetWeaponType(string slug)
	{
		// Direct cast, unlike the other weapon lookups: a slug that belongs to another category
		// throws InvalidCastException, and an unknown slug leaves item null.
		TWeaponItem item = (TWeaponItem)GetItemConfig(slug);
		return item.Weapon_type;
	}
	
	public static TWeaponLevel GetWeaponMinLevelConfig(string slug)
	{
		TWeaponItem item = GetItemConfig(slug) as TWeaponItem;
		if (item != null && item.Levels != null && item.Levels.Count > 0)
		{
			// Takes the first list entry as the minimum level, again relying on list order.
			return item.Levels[0];
		}
		return null;
	}
	
	public static TWeaponLevel GetWeaponMaxLevelConfig(string slug)
	{
		TWeaponItem item = GetItemConfig(slug) as TWeaponItem;
		if (item != null && item.Levels != null && item.Levels.Count > 0)
		{
			return item.Levels[item.Levels.Count - 1];
		}
		return null;
	}
	
	public static TWeaponLevel GetWeaponLevelConfig(string slug, int level)
	{
		TWeaponItem item = GetItemConfig(slug) as TWeaponItem;
		if (item != null && item.Levels != null && item.Levels.Count > 0)
		{
			for (int i = 0, count = item.Levels.Count; i < count; i++)
			{
				if (item.Levels[i].Level == level)
				{
					return item.Levels[i];
				}
			}
		}
		return null;
	}
	
	public static int GetWeaponShootDamage(TPlayerItem weaponItem)
	{
		// Damage comes from the level entry matching the player's owned level. With the mock
		// revolver, level 2 gives 28, and a level missing from the config gives 0.
		TWeaponLevel levelConfig = GetWeaponLevelConfig(weaponItem.Slug, weaponItem.Level);
		if (levelConfig != null)
		{
			return levelConfig.Damage;
		}
		return 0;
	}
	
	public static int GetWeaponHeadShotDamage(TPlayerItem weaponItem)
	{
		// Same lookup as GetWeaponShootDamage, but reads the head-shot damage, for example 52 at
		// mock level 2.
		TWeaponLevel levelConfig = GetWeaponLevelConfig(weaponItem.Slug, weaponItem.Level);
		if (levelConfig != null)
		{
			return levelConfig.Damage_head_shoot;
		}
		return 0;
	}
	
	public static Hashtable ShowWeaponEffect(TPlayerItem item)
	{
		if (item == null || String.IsNullOrEmpty(item.Slug))
		{
			return null;
		}
	
		// Scans every weapon entry instead of indexing by key. The result is the parameters of the
		// first LIGHTNING effect at the matching level, or null if there is none.
		foreach (KeyValuePair<string, TWeaponItem> pair in itemConfig.weapon_items)
		{
			TWeaponItem weaponItem = pair.Value;
			if (pair.Key == item.Slug)
			{
				foreach (TWeaponLevel eachLevel in weaponItem.Levels)
				{
					if (eachLevel.Level == item.Level)
					{
						if (eachLevel.Effects != null)
						{
							foreach (TItemEffect effect in eachLevel.Effects)
							{
								if (effect.Effect_type == ITEM_EFFECT_TYPE.LIGHTNING)
								{
									Hashtable effectParams = MiniJSON.JsonDecodeFromBinary(effect.Effect_params) as Hashtable;						
									return effectParams;
								}
							}
						}
					}
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// For CHANGE_ATTRIBUTE_ITEM item.
	/// </summary>
	public static bool IsConditionRight(int leftValue, COMPARISON_OPERATOR_TYPE op, int rightValue)
	{
		// Compares leftValue to rightValue with the given operator, for example (5, GREATER_THAN,
		// 3) gives true; any operator not listed gives false.
		if(op == COMPARISON_OPERATOR_TYPE.EQUAL_TO) 
		{
			return leftValue == rightValue;
		}
		else if(op == COMPARISON_OPERATOR_TYPE.NOT_EQUAL_TO) 
		{
			return leftValue != rightValue;
		}
		else if(op == COMPARISON_OPERATOR_TYPE.GREATER_THAN) 
		{
			return leftValue > rightValue;
		}
		else if(op == COMPARISON_OPERATOR_TYPE.GREATER_THAN_OR_EQUAL_TO) 
		{
			return leftValue >= rightValue;
		}
		else if(op == COMPARISON_OPERATOR_TYPE.LESS_THAN) 
		{
			return leftValue < rightValue;
		}
		else if(op == COMPARISON_OPERATOR_TYPE.LESS_THAN_OR_EQUAL_TO) 
		{
			return leftValue <= rightValue;
		}
		else 
		{
			return false;
		}
	}	
	
	/// <summary>
	/// Gets the type of the item.
	/// </summary>
	/// <returns>The item type.</returns>
	/// <param name="slug">Slug.</param>
	public static ITEM_TYPE GetItemType(string slug)
	{
		// Categories are checked in a fixed order, so a slug present in two dictionaries reports
		// the earlier category. GetItemBaseConfig and GetItemConfig use the same order, and this
		// method does not check for a null catalogue.
		if(itemConfig.energy_refill_items.ContainsKey(slug))
		{
			return ITEM_TYPE.ENERGY_REFILL_ITEM;
		}
		
		if(itemConfig.change_attribute_items.ContainsKey(slug))
		{
			return ITEM_TYPE.CHANGE_ATTRIBUTE_ITEM;
		}

		if(itemConfig.dress_items.ContainsKey(slug))
		{
			return ITEM_TYPE.DRESS_ITEM;
		}

		if(itemConfig.safe_items.ContainsKey(slug))
		{
			return ITEM_TYPE.SAFE_ITEM;
		}
		
		if(itemConfig.secondary_items.ContainsKey(slug))
		{
			return ITEM_TYPE.SECONDARY_ITEM;
		}
		
		if(itemConfig.indian_items.ContainsKey(slug))
		{
			return ITEM_TYPE.INDIAN_ITEM;
		}
		
		if(itemConfig.weapon_items.ContainsKey(slug))
		{
			return ITEM_TYPE.WEAPON_ITEM;
		}
		
		if(itemConfig.dummy_items.ContainsKey(slug))
		{
			return ITEM_TYPE.DUMMY_ITEM;
		}
		
		// UNKNOWN means the slug is in none of the eight dictionaries.
		return ITEM_TYPE.UNKNOWN;
	}
	
	public static TItemBase GetItemBaseConfig(string slug)
	{
		// Returns only the shared base info (price, level requirements and so on) of whichever
		// category holds the slug, or null when none does.
		if(itemConfig.energy_refill_items.ContainsKey(slug))
		{
			return itemConfig.energy_refill_items[slug].Base_info;
		}
		
		if(itemConfig.change_attribute_items.ContainsKey(slug))
		{
			return itemConfig.change_attribute_items[slug].Base_info;
		}
		
		if(itemConfig.dress_items.ContainsKey(slug))
		{
			return itemConfig.dress_items[slug].Base_info;
		}
		
		if(itemConfig.safe_items.ContainsKey(slug))
		{
			return itemConfig.safe_items[slug].Base_info;
		}
		
		if(itemConfig.secondary_items.ContainsKey(slug))
		{
			return itemConfig.secondary_items[slug].Base_info;
		}
		
		if(itemConfig.indian_items.ContainsKey(slug))
		{
			return itemConfig.indian_items[slug].Base_info;
		}
		
		if(itemConfig.weapon_items.ContainsKey(slug))
		{
			return itemConfig.weapon_items[slug].Base_info;
		}
		
		if(itemConfig.dummy_items.ContainsKey(slug))
		{
			return itemConfig.dummy_items[slug].Base_info;
		}
		
		return null;
	}	
	
	/// <summary>
	/// Gets the item config.
	/// Feel free to cast it into TEnergyRefillItem or TChangeAttributeItem or TDressItem or TSafeItem or TSecondaryItem or TIndianItem or TWeaponItem or TDummyItem.
	/// after using GetItemType() to get the exact type.
	/// </summary>
	/// <returns>The item config.</returns>
	/// <param name="slug">Slug.</param>
	public static object GetItemConfig(string slug)
	{
		// Empty or null slugs and a missing catalogue both give null, so callers using "as" casts
		// get null rather than an exception.
		if (string.IsNullOrEmpty(slug))
		{
			return null;
		}
		
		if(itemConfig == null)
		{
			HNDebug.LogError("item config is null!!!");
			return null;
		}
		
		if(itemConfig.energy_refill_items.ContainsKey(slug))
		{
			return itemConfig.energy_refill_items[slug];
		}
		
		if(itemConfig.change_attribute_items.ContainsKey(slug))
		{
			return itemConfig.change_attribute_items[slug];
		}
		
		if(itemConfig.dress_items.ContainsKey(slug))
		{
			return itemConfig.dress_items[slug];
		}
		
		if(itemConfig.safe_items.ContainsKey(slug))
		{
			return itemConfig.safe_items[slug];
		}
		
		if(itemConfig.secondary_items.ContainsKey(slug))
		{
			return itemConfig.secondary_items[slug];
		}
		
		if(itemConfig.indian_items.ContainsKey(slug))
		{
			return itemConfig.indian_items[slug];
		}
		
		if(itemConfig.weapon_items.ContainsKey(slug))
		{
			return itemConfig.weapon_items[slug];
		}
		
		if(itemConfig.dummy_items.ContainsKey(slug))
		{
			return itemConfig.dummy_items[slug];
		}
		
		// The returned object is the stored instance itself, so changes made through it affect the
		// catalogue.
		return null;
	}

	/// <summary>
	/// Refreshs the version, 
	/// and sends GetItemConfigMessage to server.
	/// </summary>
	/// <param name="serverVersion">Server version.</param>
	public static void RefreshVersion(int serverVersion)
	{
		GetItemConfigMessage msg;
		
		// When the versions match, no config is fetched and the player's items are requested
		// straight away. This path does not load the cache, so it depends on a catalogue already
		// being in memory.
		if(localVersion == serverVersion)
		{
			// No needs to get new item config from server
			SendGetItemMessage();
			return;
		}
		else
		{
			// Init must run before the version comparison below, because itemConfig is read there.
			ItemConfigManager.Init();
			// On first use itemConfig.version is -1 and localVersion is 0, so the cache file is
			// loaded. Load then sets localVersion from the file, or back to 0 if reading fails.
			if(itemConfig.version < localVersion)
			{
				Load();
			}
			
			// Nothing cached: ask for the full config by sending version 0.
			if(localVersion == 0)
			{
				msg = new GetItemConfigMessage();
				msg.Version = 0;
				SocketsManager.instance.Send(msg);
			}
			else if(localVersion < serverVersion)
			{
				HNDebug.Log("needsUpdateVersion");
				msg = new GetItemConfigMessage();
				msg.Version = localVersion;
				SocketsManager.instance.Send(msg);
			}
			else
			{
				HNDebug.Log("do not needsUpdateVersion");
				// The cache is at least as new as the server's version, so it is applied directly
				// and no config request is sent.
				UpdateItemConfig(localData);
				SendGetItemMessage();
			}
		}
	}
	
	private static void Init()
	{
		// Creates the catalogue only once; later calls keep the existing data.
		if(itemConfig == null)
		{
			itemConfig = new ItemConfig();
		}
	}
	
	private static void MockItemConfigData()
	{
		TWeaponItem revolver = MockRevolverItem();
		// Adds a hand-built revolver under its slug, overwriting any entry with the same slug.
		itemConfig.weapon_items[revolver.Base_info.Slug] = revolver;
	}
	
	private static TWeaponItem MockRevolverItem()
	{
		TWeaponItem weaponItem = new TWeaponItem();
		weaponItem.Weapon_type = WEAPON_TYPE.REVOLVER;
		weaponItem.Base_info = MockWeaponBaseInfo();
		// Sets the slug after the base info is built, because MockWeaponBaseInfo leaves it unset.
		weaponItem.Base_info.Slug = "rusty-revolver";
		weaponItem.Bullet_count = 6;
		weaponItem.Bullets_per_shoot = 1;
		weaponItem.Pellets_per_bullet = 1;
		weaponItem.Pellet_spread_radius = 0;
		weaponItem.Shoot_interval = 0.4f;

		// Two camera-shake effects: a normal hit, and a stronger, longer head-shot variant flagged
		// with "isHeadShot".
		TItemEffect effectNormal = new TItemEffect();
		TItemEffect effectHead = new TItemEffect();
		effectNormal.Effect_type = ITEM_EFFECT_TYPE.SHAKE_CAMERA;

		Hashtable hash = new Hashtable();
		hash.Add("effect", "ShakeCameraEffect");
		hash.Add("intensity", 3f);
		hash.Add("duration", 0.3f);
		hash.Add("speed", 560f);
		hash.Add("decay", 0.025f);
		// Parameters are stored as JSON-encoded bytes, the same form GetItemDescription and
		// ShowWeaponEffect decode.
		effectNormal.Effect_params = MiniJSON.JsonEncodeToBinary(hash);

		effectHead.Effect_type = ITEM_EFFECT_TYPE.SHAKE_CAMERA;
		hash = new Hashtable();
		hash.Add("effect", "ShakeCameraEffect");
		hash.Add("intensity", 3.7f);
		hash.Add("duration", 0.5f);
		hash.Add("speed", 870f);
		hash.Add("decay", 0.025f);
		hash.Add("isHeadShot", true);
		effectHead.Effect_params = MiniJSON.JsonEncodeToBinary(hash);
		
		weaponItem.Effects = new List<TItemEffect>();
		weaponItem.Effects.Add(effectNormal);
		weaponItem.Effects.Add(effectHead);
		
		weaponItem.Levels = new List<TWeaponLevel>();
		// Levels are added in ascending order, which is what GetWeaponMinLevelConfig and
		// GetWeaponMaxLevelConfig depend on.
		TWeaponLevel level1 = new TWeaponLevel();
		TWeaponLevel level2 = new TWeaponLevel();
		level1.Level = 1;
		level1.Damage = 21;
		level1.Damage_head_shoot = 39;
		level2.Level = 2;
		level2.Damage = 28;
		level2.Damage_head_shoot = 52;
		weaponItem.Levels.Add(level1);
		weaponItem.Levels.Add(level2);
		
		return weaponItem;
	}
	
	private static TItemBase MockWeaponBaseInfo()
	{
		TItemBase itembase = new TItemBase();
		
		itembase.Item_type = ITEM_TYPE.WEAPON_ITEM;
		itembase.Consume_type = ITEM_CONSUME_TYPE.PERSISTENCE;
		itembase.Disabled = false;
		itembase.Gender = ITEM_GENDER_TYPE.BOTH;
		itembase.In_store = true;
		itembase.Max_owned_qty = 1;
		itembase.Price = 200;
		itembase.Required_level = 1;
		itembase.Time_limit = 10000;
		itembase.Wampum = 10;
		
		return itembase;
	}
	
	/// <summary>
	/// Only lets the cached config file resolve types of this assembly and the basic value and collection types of mscorlib.
	/// </summary>
	private sealed class LocalDataBinder : System.Runtime.Serialization.SerializationBinder
	{
		/// <summary>
		/// Types from this assembly return null, which lets the serializer's default binding
		/// proceed. Any assembly other than mscorlib throws. An mscorlib type must both resolve and
		/// pass IsPermitted, or it throws.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			string requested = new System.Reflection.AssemblyName(assemblyName).Name;
			string own = typeof(ItemConfigManager).Assembly.GetName().Name;
			if(requested == own)
			{
				return null;
			}
			if(requested != "mscorlib")
			{
				throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
			}
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if(type == null || !IsPermitted(type))
			{
				throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
			}
			return type;
		}
		
		/// <summary>
		/// Recursive whitelist. Arrays are judged by their element type, this assembly's types
		/// pass, and anything outside mscorlib or any delegate fails. Simple value types pass.
		/// Generic types need every type argument to pass; Nullable&lt;&gt; then passes outright,
		/// and other types must sit in System.Collections or System.Collections.Generic. For
		/// example, List&lt;int&gt; passes, Dictionary&lt;string, Action&gt; fails on Action, and
		/// Dictionary&lt;string, TWeaponItem&gt; passes.
		/// </summary>
		private static bool IsPermitted(Type type)
		{
			if(type.IsArray)
			{
				return IsPermitted(type.GetElementType());
			}
			if(type.Assembly == typeof(ItemConfigManager).Assembly)
			{
				return true;
			}
			if(type.Assembly != typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
			   || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
			{
				return true;
			}
			if(type.IsGenericType)
			{
				foreach(Type arg in type.GetGenericArguments())
				{
					if(!IsPermitted(arg))
					{
						return false;
					}
				}
				if(type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					return true;
				}
			}
			return type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic";
		}
	}
	
	private static void Load()
	{
		System.IO.Stream stream = null;
		
		string filePath = Application.persistentDataPath + "/ItemConfig.txt";
		try
		{
			// Opens read-only with shared read access, so a missing file throws and lands in the
			// catch below.
			stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			// Reads the whole file in one go, sized by the stream length cast to int, and parses
			// it as a Thrift-encoded GetItemConfigResponseMessage.
			object tmp = ThriftUtils.ObjectFromThriftData(typeof(GetItemConfigResponseMessage), new System.IO.BinaryReader(stream).ReadBytes((int)stream.Length));
			
			localData = (GetItemConfigResponseMessage)tmp;
		}
		catch(Exception e)
		{
			HNDebug.LogError("ItemConfigManager Load error " + e);
			// Any read or parse failure resets the version to 0 and deletes the file, so the next
			// step asks the server for the full config.
			localVersion = 0;
			
			if(stream != null)
			{
				try
				{
					stream.Close();	
					System.IO.File.Delete(filePath);
				}
				catch(Exception ex)
				{
					HNDebug.LogError("Unable to close file." + ex.Message);
				}
			}
			// Returns before localVersion is read from localData, so a failed load never takes the
			// version of older in-memory data.
			return;
		}
		finally
		{
			if(stream != null)
			{
				try
				{
					stream.Close();	
				}
				catch(System.IO.IOException ex)
				{
					HNDebug.LogError("Unable to close file." + ex.Message);
				}
			}
		}
		
		// localVersion follows the loaded snapshot's Latest_version only when parsing produced
		// data.
		if(localData != null)
		{
			HNDebug.Log(string.Format("version: {0}", localData.Latest_version));
			localVersion = localData.Latest_version;
		}
	}
	
	private static void Save()
	{
		System.IO.Stream stream = null;
		
		try
		{
			string filePath = Application.persistentDataPath + "/ItemConfig.txt";
			// FileMode.Create replaces any existing cache file with the current localData. Errors
			// are only logged, so the in-memory state stays in use even if saving fails.
			stream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
			new System.IO.BinaryWriter(stream).Write(ThriftUtils.ThriftData(localData));
		}
		catch(Exception e)
		{
			HNDebug.LogError("ItemConfigManager Save error " + e);
		}
		finally
		{
			if(stream != null)
			{
				try
				{
					stream.Close();	
				}
				catch(System.IO.IOException ex)
				{
					HNDebug.LogError("Unable to close file." + ex.Message);
				}
			}
		}
	}
	
	/// <summary>
	/// Delete current ItemConfig.txt.
	/// </summary>
	public static void Delete()
	{
		// Removes only the cache file; localVersion, localData and the catalogue in memory are
		// left as they are.
		HNDebug.LogError("[ItemConfigManager] Delete");
		try
		{
			System.IO.File.Delete(Application.persistentDataPath + "/ItemConfig.txt");
		}
		catch(Exception e)
		{
			HNDebug.LogError("no ItemConfig file delete failed!" + e.Message);
		}
	}
	
	/// <summary>
	/// Raises the get item config response message event.
	/// </summary>
	/// <param name="msg">Message.</param>
	public static void OnGetItemConfigResponseMessage(GetItemConfigResponseMessage msg)
	{
		// The order matters: merge first, so that Save writes the updated localData, then request
		// the player's items against the new catalogue.
		BuildClientDataAndConfig(msg);
		Save();
		
		SendGetItemMessage();
	}

	private static void SendGetItemMessage()
	{
		// get player's items
		GetPlayerItemsMessage GetItemsMessage = new GetPlayerItemsMessage();
		// Asks the server for the current user's items; every path that ends with a usable
		// catalogue finishes here.
		GetItemsMessage.Player_id = UserContext.instance.me.Id;
		SocketsManager.instance.Send(GetItemsMessage);
	}
	
	private static void BuildClientDataAndConfig(GetItemConfigResponseMessage msg)
	{
		// An update is accepted only if it builds on exactly the local version and does not go
		// backwards. For example, with local 5, a message with previous version 5 and latest 7 is
		// applied, while one with previous version 4 is rejected with no change.
		if(msg.Latest_version < localVersion || msg.Prev_client_data_version != localVersion)
		{
			HNDebug.LogError("Item version is lower than local version! Local: " + localVersion 
			                 + " Prev_client_version: " + msg.Prev_client_data_version 
			                 + " Updated version: "+ msg.Latest_version);
			
			return;
		}
		
		if(localVersion == 0)
		{
			// With no prior snapshot, the message itself becomes the snapshot kept for saving.
			localData = msg;
			UpdateItemConfig(msg);
		}
		else
		{
			// Applies the cached snapshot first (a no-op if the catalogue is already that new),
			// then the delta on top. The merged dictionaries are then copied back into localData
			// so the saved file holds the full set.
			UpdateItemConfig(localData);
			UpdateItemConfig(msg);
			
			UpdateLocalData();
		}
		
		localVersion = msg.Latest_version;
	}

	private static void UpdateItemConfig(GetItemConfigResponseMessage newData)
	{
		// Only strictly newer data is merged. Entries are overwritten by slug and never removed,
		// so items missing from a delta keep their earlier config.
		if(itemConfig.version < newData.Latest_version)
		{
			//modify item
			foreach(TEnergyRefillItem item in newData.Energy_refill_items)
			{
				itemConfig.energy_refill_items[item.Base_info.Slug] = item;
			}
			foreach(TChangeAttributeItem item in newData.Change_attribute_items)
			{
				itemConfig.change_attribute_items[item.Base_info.Slug] = item;
			}
			foreach(TDressItem item in newData.Dress_items)
			{
				itemConfig.dress_items[item.Base_info.Slug] = item;
			}
			foreach(TSafeItem item in newData.Safe_items)
			{
				itemConfig.safe_items[item.Base_info.Slug] = item;
			}
			foreach(TSecondaryItem item in newData.Secondary_items)
			{
				itemConfig.secondary_items[item.Base_info.Slug] = item;
			}
			foreach(TIndianItem item in newData.Indian_items)
			{
				itemConfig.indian_items[item.Base_info.Slug] = item;
			}
			foreach(TWeaponItem item in newData.Weapon_items)
			{
				itemConfig.weapon_items[item.Base_info.Slug] = item;
			}
			foreach(TDummyItem item in newData.Dummy_items)
			{
				itemConfig.dummy_items[item.Base_info.Slug] = item;
			}
			
			itemConfig.itemSettings = newData.Settings;
			itemConfig.version = newData.Latest_version;
			// Settings, version and the store info are replaced together, so the store always
			// reflects the catalogue just merged.
			UserContext.storeInfo = new UserContext.StoreInfo(itemConfig);
		}
	}
		
	private static void UpdateLocalData()
	{
		// The lists are emptied and refilled from the merged dictionaries, so localData ends with
		// one entry per slug and the catalogue's settings and version.
		ClearData(localData);
		
		foreach (KeyValuePair<string, TEnergyRefillItem> pair in itemConfig.energy_refill_items)
		{
			localData.Energy_refill_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TChangeAttributeItem> pair in itemConfig.change_attribute_items)
		{
			localData.Change_attribute_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TDressItem> pair in itemConfig.dress_items)
		{
			localData.Dress_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TSafeItem> pair in itemConfig.safe_items)
		{
			localData.Safe_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TSecondaryItem> pair in itemConfig.secondary_items)
		{
			localData.Secondary_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TIndianItem> pair in itemConfig.indian_items)
		{
			localData.Indian_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TWeaponItem> pair in itemConfig.weapon_items)
		{
			localData.Weapon_items.Add(pair.Value);
		}
		
		foreach (KeyValuePair<string, TDummyItem> pair in itemConfig.dummy_items)
		{
			localData.Dummy_items.Add(pair.Value);
		}
		
		localData.Settings = itemConfig.itemSettings;
		localData.Latest_version = itemConfig.version;
	}
	
	private static void ClearData(GetItemConfigResponseMessage data)
	{
		// Empties the eight item lists only; settings and version are left for the caller to set.
		data.Energy_refill_items.Clear();
		data.Change_attribute_items.Clear();
		data.Dress_items.Clear();
		data.Safe_items.Clear();
		data.Secondary_items.Clear();
		data.Indian_items.Clear();
		data.Weapon_items.Clear();
		data.Dummy_items.Clear();
	}
	
	/// <summary>
	/// Dumps every category to the Unity log. For weapons it also lists each level's LIGHTNING
	/// flash and freeze durations, which show as 0 when a key is missing.
	/// </summary>
	private static void PrintItemConfig()
	{
		Debug.LogError("energy_refill_items");
		foreach (KeyValuePair<string, TEnergyRefillItem> pair in itemConfig.energy_refill_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}

		Debug.LogError("change_attribute_items");
		foreach (KeyValuePair<string, TChangeAttributeItem> pair in itemConfig.change_attribute_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}

		Debug.LogError("dress_items");
		foreach (KeyValuePair<string, TDressItem> pair in itemConfig.dress_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}

		Debug.LogError("safe_items");
		foreach (KeyValuePair<string, TSafeItem> pair in itemConfig.safe_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}
		
		Debug.LogError("secondary_items");
		foreach (KeyValuePair<string, TSecondaryItem> pair in itemConfig.secondary_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}
		
		Debug.LogError("indian_items");
		foreach (KeyValuePair<string, TIndianItem> pair in itemConfig.indian_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}
		
		Debug.LogError("weapon_items");
		foreach (KeyValuePair<string, TWeaponItem> pair in itemConfig.weapon_items)
		{
			Debug.LogError("key: " + pair.Key + " value:" + pair.Value);
			TWeaponItem weaponItem = pair.Value;
			foreach(TWeaponLevel eachLevel in weaponItem.Levels)
			{
				if(eachLevel.Effects != null)
				{
					foreach(TItemEffect eachEffect in eachLevel.Effects)
					{
						if(eachEffect != null)
						{
							if(eachEffect.Effect_type == ITEM_EFFECT_TYPE.LIGHTNING)
							{
								Debug.Log("level = " + eachLevel.Level);
								Debug.Log("grade = " + eachLevel.Grade);
								
								Hashtable effect_params = MiniJSON.JsonDecodeFromBinary(eachEffect.Effect_params) as Hashtable ;
								Debug.Log("flash_duration" + Convert.ToSingle(effect_params["flash_duration"]));
								Debug.Log("freeze_duration" + Convert.ToSingle(effect_params["freeze_duration"]));
							}
						}
					}
				}
			}
		}
		
		Debug.LogError("dummy_items");
		foreach (KeyValuePair<string, TDummyItem> pair in itemConfig.dummy_items)
		{
			Debug.Log("key: " + pair.Key + " value:" + pair.Value);
		}		
	}
}
