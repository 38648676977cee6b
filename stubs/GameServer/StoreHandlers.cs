// Stand-in for the game server: the store. The items a player owns, bought, levelled up and mastered
// against the catalog (items.json), the player's dressing and name; the game's wampum purchases are
// started and, the billing stand-in answering unpaid, never completed here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		/// <summary>The items the player owns, by slug.</summary>
		public readonly Dictionary<string, TPlayerItem> Items = new Dictionary<string, TPlayerItem>();
		/// <summary>The wampum products whose purchase the player started, in order.</summary>
		public readonly List<string> Transactions = new List<string>();
	}

	public partial class World
	{
		/// <summary>A new player owns the starter weapon (settings.json "starterWeapon") and holds it.</summary>
		partial void GiveStarterItems(PlayerState state)
		{
			string weapon = (string)((System.Collections.Hashtable)MiniJSON.JsonDecode(ServerSettings))["starterWeapon"];
			state.Items[weapon] = new TPlayerItem { Slug = weapon, Level = 1, Owned_qty = 1, Mastery_point = 0 };
			SetDressing(state, MiniJSON.JsonEncodeToBinary(new System.Collections.Hashtable { { "weapon", weapon } }));
		}

		/// <summary>The dressing (elements and the held weapon); the held weapon is the player's current one.</summary>
		public void SetDressing(PlayerState state, byte[] dressing)
		{
			state.Player.Dressing = dressing;
			string weapon = (MiniJSON.JsonDecodeFromBinary(dressing) as System.Collections.Hashtable)?["weapon"] as string;
			if (weapon != null && state.Items.TryGetValue(weapon, out TPlayerItem item)) state.Player.Current_weapon = Copy(item);
		}

		public int ItemVersion { get { return Setting("itemConfigVersion"); } }

		public TItemBase ItemBase(string slug)
		{
			return catalog.Energy_refill_items.Select(i => i.Base_info).Concat(catalog.Change_attribute_items.Select(i => i.Base_info))
				.Concat(catalog.Dress_items.Select(i => i.Base_info)).Concat(catalog.Safe_items.Select(i => i.Base_info))
				.Concat(catalog.Secondary_items.Select(i => i.Base_info)).Concat(catalog.Indian_items.Select(i => i.Base_info))
				.Concat(catalog.Weapon_items.Select(i => i.Base_info)).Concat(catalog.Dummy_items.Select(i => i.Base_info))
				.FirstOrDefault(b => b.Slug == slug);
		}

		/// <summary>What levelling the item up from that level asks (null when it has no such level or can't be levelled up),
		/// and whether a next level exists.</summary>
		public TItemLevelUpConfig LevelUp(string slug, int level, out bool hasNext)
		{
			TWeaponItem weapon = catalog.Weapon_items.FirstOrDefault(w => w.Base_info.Slug == slug);
			TIndianItem indian = catalog.Indian_items.FirstOrDefault(w => w.Base_info.Slug == slug);
			List<int> levels = weapon != null ? weapon.Levels.Select(l => l.Level).ToList() : indian?.Levels.Select(l => l.Level).ToList() ?? new List<int>();
			hasNext = levels.Contains(level + 1);
			return weapon?.Levels.FirstOrDefault(l => l.Level == level)?.Levelup_cfg ?? indian?.Levels.FirstOrDefault(l => l.Level == level)?.Levelup_cfg;
		}

		public ItemSettings ItemSettings { get { return catalog.Settings; } }

		public static TPlayerItem Copy(TPlayerItem item)
		{
			return new TPlayerItem { Slug = item.Slug, Level = item.Level, Owned_qty = item.Owned_qty, Mastery_point = item.Mastery_point };
		}
	}

	public partial class Handlers
	{
		public void OnGetPlayerItemsMessage(GetPlayerItemsMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			lock (me) client.Send(new GetPlayerItemsResponseMessage { Player_items = me.Items.Values.Select(World.Copy).ToList(), Item_version = world.ItemVersion });
		}

		/// <summary>Buys qty of the item: checked against the catalog (in store, level, most owned, price in silver and
		/// wampum); an energy refill fills the energy up and is used at once, a name or gender change changes the player.</summary>
		public void OnItemTransactionMessage(ItemTransactionMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			ItemTransactionResponseMessage answer = new ItemTransactionResponseMessage { Slug = msg.Slug, Qty = msg.Qty, Is_streamline = msg.Is_streamline };
			lock (me)
			{
				TPlayer p = me.Player;
				TItemBase item = world.ItemBase(msg.Slug);
				int qty = Math.Max(1, msg.Qty);
				me.Items.TryGetValue(msg.Slug ?? string.Empty, out TPlayerItem owned);
				if (msg.Item_version != world.ItemVersion) answer.Result_code = ITEM_TRANSACTION_CODE.ITEM_VERSION_MISMATCH;
				else if (item == null || item.Disabled || !item.In_store) answer.Result_code = ITEM_TRANSACTION_CODE.ITEM_INACTIVE;
				else if (p.Level < item.Required_level) answer.Result_code = ITEM_TRANSACTION_CODE.NOT_REACH_REQUIRED_LEVEL;
				else if (item.Max_owned_qty > 0 && (owned?.Owned_qty ?? 0) + qty > item.Max_owned_qty) answer.Result_code = ITEM_TRANSACTION_CODE.EXCEED_MAX_OWNED_QTY;
				else if (item.Price * qty > p.Money) answer.Result_code = ITEM_TRANSACTION_CODE.NO_ENOUGH_BALANCE;
				else if (item.Wampum * qty > p.Wampum) answer.Result_code = ITEM_TRANSACTION_CODE.OUT_OF_WAMPUM;
				else
				{
					answer.Result_code = ITEM_TRANSACTION_CODE.SUCCESS;
					p.Money -= item.Price * qty;
					p.Wampum -= item.Wampum * qty;
					if (item.Item_type == ITEM_TYPE.ENERGY_REFILL_ITEM)
					{
						p.Energy = p.Max_energy;
						answer.Player_attributes = new TPlayerAttribute { Energy = p.Energy, Max_energy = p.Max_energy };
					}
					if (item.Slug == "change_gender") p.Is_female = !p.Is_female;
					if (item.Consume_type != ITEM_CONSUME_TYPE.IMMEDIATE_CONSUMABLE && item.Item_type != ITEM_TYPE.CHANGE_ATTRIBUTE_ITEM)
					{
						if (owned == null) me.Items[item.Slug] = owned = new TPlayerItem { Slug = item.Slug, Level = 1, Owned_qty = 0, Mastery_point = 0 };
						owned.Owned_qty += qty;
						answer.Item = World.Copy(owned);
					}
				}
				if (answer.Result_code == ITEM_TRANSACTION_CODE.ITEM_VERSION_MISMATCH) answer.Item_config_data = world.ItemConfig(msg.Item_version);
				else if (answer.Result_code != ITEM_TRANSACTION_CODE.SUCCESS) answer.Dialog = new TDialog { Button_layout = TDIALOG_STYLE.ONE_BUTTON, Desc = "You can't get " + msg.Slug + " now (" + answer.Result_code + ").", Yes_btn = "OK" };
				answer.Player_money = p.Money;
				answer.Player_wampum = p.Wampum;
			}
			client.Send(answer);
		}

		/// <summary>Takes an owned item to its next level when the level's conditions (player level, mastery points) are met,
		/// for the level's price.</summary>
		public void OnLevelUpItemMessage(LevelUpItemMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			LevelUpItemResponseMessage answer = new LevelUpItemResponseMessage { Item_slug = msg.Item_slug };
			lock (me)
			{
				TPlayer p = me.Player;
				me.Items.TryGetValue(msg.Item_slug ?? string.Empty, out TPlayerItem owned);
				bool hasNext = false;
				TItemLevelUpConfig cfg = owned == null ? null : world.LevelUp(owned.Slug, owned.Level, out hasNext);
				if (msg.Item_version != world.ItemVersion) answer.Result_code = LEVELUP_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH;
				else if (owned == null) answer.Result_code = LEVELUP_ITEM_RESULT_CODE.ITEM_NOT_FOUND;
				else if (!hasNext) answer.Result_code = LEVELUP_ITEM_RESULT_CODE.ITEM_ALREADY_HIGHEST_LEVEL;
				else if (cfg == null) answer.Result_code = LEVELUP_ITEM_RESULT_CODE.ITEM_CAN_NOT_LEVELUP;
				else if ((cfg.Conditions ?? new List<TItemLevelUpCondition>()).Any(k => k.Cond_type == ITEM_LEVELUP_CONDITION_TYPE.PLAYER_LEVEL ? p.Level < k.Value : owned.Mastery_point < k.Value))
					answer.Result_code = LEVELUP_ITEM_RESULT_CODE.LEVELUP_CONDITIONS_NOT_MEET;
				else if (cfg.Consume_money > p.Money || cfg.Consume_wampum > p.Wampum) answer.Result_code = LEVELUP_ITEM_RESULT_CODE.INSUFFICIENT_CURRENCY;
				else
				{
					answer.Result_code = LEVELUP_ITEM_RESULT_CODE.SUCCESS;
					p.Money -= cfg.Consume_money;
					p.Wampum -= cfg.Consume_wampum;
					owned.Level++;
					owned.Mastery_point = 0;
					answer.Item = World.Copy(owned);
				}
				if (answer.Result_code == LEVELUP_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH) answer.Item_config_data = world.ItemConfig(msg.Item_version);
				answer.Player_money = p.Money;
				answer.Player_wampum = p.Wampum;
			}
			client.Send(answer);
		}

		/// <summary>Buys the mastery points an owned item's level still asks for, at the catalog's price per point (wampum
		/// when it has one, else silver), rounded up.</summary>
		public void OnMasterItemMessage(MasterItemMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			MasterItemResponseMessage answer = new MasterItemResponseMessage { Item_slug = msg.Item_slug };
			lock (me)
			{
				TPlayer p = me.Player;
				me.Items.TryGetValue(msg.Item_slug ?? string.Empty, out TPlayerItem owned);
				TItemLevelUpCondition mastery = owned == null ? null : world.LevelUp(owned.Slug, owned.Level, out bool hasNext)?.Conditions?.FirstOrDefault(k => k.Cond_type == ITEM_LEVELUP_CONDITION_TYPE.ITEM_MASTERY_POINT);
				int missing = mastery == null ? 0 : (int)mastery.Value - owned.Mastery_point;
				ItemSettings prices = world.ItemSettings;
				int wampum = prices.Wampum_per_mastery_point > 0 ? (int)Math.Ceiling(prices.Wampum_per_mastery_point * missing) : 0;
				int money = wampum == 0 ? (int)Math.Ceiling(prices.Money_per_mastery_point * missing) : 0;
				if (msg.Item_version != world.ItemVersion) answer.Result_code = MASTER_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH;
				else if (owned == null) answer.Result_code = MASTER_ITEM_RESULT_CODE.ITEM_NOT_FOUND;
				else if (mastery == null) answer.Result_code = MASTER_ITEM_RESULT_CODE.ITEM_CAN_NOT_MASTER;
				else if (missing <= 0) answer.Result_code = MASTER_ITEM_RESULT_CODE.ITEM_ALREADY_MASTERED;
				else if (wampum > p.Wampum || money > p.Money) answer.Result_code = MASTER_ITEM_RESULT_CODE.INSUFFICIENT_CURRENCY;
				else
				{
					answer.Result_code = MASTER_ITEM_RESULT_CODE.SUCCESS;
					p.Wampum -= wampum;
					p.Money -= money;
					owned.Mastery_point = (int)mastery.Value;
					answer.Item = World.Copy(owned);
				}
				if (answer.Result_code == MASTER_ITEM_RESULT_CODE.ITEM_VERSION_MISMATCH) answer.Item_config_data = world.ItemConfig(msg.Item_version);
				answer.Player_money = p.Money;
				answer.Player_wampum = p.Wampum;
			}
			client.Send(answer);
		}

		/// <summary>Kept for the next sign-in; the weapon it holds becomes the player's current weapon.</summary>
		public void OnChangeDressingMessage(ChangeDressingMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null || msg.Dressing == null) return;
			lock (me) world.SetDressing(me, msg.Dressing);
		}

		/// <summary>Starts a wampum purchase of one of the products the settings list ("wampumProducts"): its payload names the
		/// transaction, which the store's paid purchase would complete; the billing stand-in never pays.</summary>
		public void OnIABv3StartTransactionMessage(IABv3StartTransactionMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			bool known = ((System.Collections.ArrayList)((System.Collections.Hashtable)MiniJSON.JsonDecode(world.ServerSettings))["wampumProducts"])
				.Cast<System.Collections.Hashtable>().Any(p => Convert.ToString(p["wid"]) == msg.Wid);
			IABv3StartTransactionResponseMessage answer = new IABv3StartTransactionResponseMessage { Result_code = IAB_START_TRANS_CODE.FAILURE, Desc = "No such product: " + msg.Wid };
			if (known)
			{
				lock (me) me.Transactions.Add(msg.Wid);
				answer = new IABv3StartTransactionResponseMessage { Result_code = IAB_START_TRANS_CODE.SUCCESS, Payload = me.Player.Id + "-" + me.Transactions.Count };
			}
			client.Send(answer);
		}

		/// <summary>A name no other player has, for the price of the "change_username" item; a taken name is told in a
		/// dialog and the old name stays.</summary>
		public void OnChangeUsernameMessage(ChangeUsernameMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			ChangeUsernameResponseMessage answer = new ChangeUsernameResponseMessage { Code = GENERIC_CODE.FAILED };
			string name = msg.Username?.Trim();
			lock (me)
			{
				TPlayer p = me.Player;
				TItemBase item = world.ItemBase("change_username");
				if (string.IsNullOrEmpty(name) || world.NameTaken(name, me))
					client.Send(new DialogMessage { Dialog = new TDialog { Button_layout = TDIALOG_STYLE.ONE_BUTTON, Desc = "The name \"" + name + "\" is taken.", Yes_btn = "OK" } });
				else if (item != null && item.Wampum <= p.Wampum && item.Price <= p.Money)
				{
					p.Wampum -= item.Wampum;
					p.Money -= item.Price;
					p.Name = name;
					answer.Code = GENERIC_CODE.SUCCESS;
				}
				answer.Username = p.Name;
				answer.Money = p.Money;
				answer.Wampum = p.Wampum;
			}
			client.Send(answer);
		}
	}
}
