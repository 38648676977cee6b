// Stand-in for the game server: the casino. Each player has chips (a new one gets StartingChips),
// the tutorial level reached and at most one store item; chip packs, tables, store items and the
// server's own player come from casino.json beside the program. Quick match seats the player at the
// dearest table the chips cover, against the server's player (CasinoRoom).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public class CasinoData
	{
		public long StartingChips;
		public JObject ServerSettings;
		public List<BJChipPackInfo> ChipPacks;
		public List<BJTableInfo> Tables;
		public List<BJDurationItem> StoreItems;
		public BJPlayerInfo House;
		public int HouseStandsOn, HouseBetsOn, TimeoutSecs;
	}

	public partial class PlayerState
	{
		public long Chips = -1;
		public BJTutorialLevel TutorialLevel;
		public CasinoRoom Room;
		public string Item;
		public double ItemEnds;
	}

	public partial class World
	{
		public readonly CasinoData Casino = JsonConvert.DeserializeObject<CasinoData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "casino.json")));
		long nextRoomId = 1;

		public CasinoRoom NewRoom(BJTableInfo table, PlayerState player)
		{
			lock (bySession) player.Room = new CasinoRoom(nextRoomId++, table, player, Casino);
			return player.Room;
		}
	}

	public partial class Handlers
	{
		CasinoData Casino { get { return world.Casino; } }

		/// <summary>The player's table, when a hand may be played there; else the player hears why not.</summary>
		CasinoRoom Room(long roomId = 0)
		{
			CasinoRoom room = client.Player?.Room;
			if (room != null && !room.Closed && (roomId == 0 || room.Id == roomId)) return room;
			client.Send(new BJErrorMessage { Error = BJError.INVALID_ROOM });
			return null;
		}

		int SecondsLeft(double ends) { return Math.Max(0, (int)(ends - world.Now)); }

		public void OnBJJoinMessage(BJJoinMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			if (me.Chips < 0) me.Chips = Casino.StartingChips;
			me.Room?.Leave();
			me.Room = null;
			client.Send(new BJJoinResponseMessage { Chips = me.Chips, TutorialLevel = me.TutorialLevel,
				ServerSettings = Encoding.UTF8.GetBytes(Casino.ServerSettings.ToString(Formatting.None)) });
		}

		public void OnBJLeaveMessage(BJLeaveMessage msg)
		{
			if (client.Player?.Room == null) return;
			client.Player.Room.Leave();
			client.Player.Room = null;
		}

		public void OnBJListChipPacksMessage(BJListChipPacksMessage msg)
		{
			client.Send(new BJListChipPacksResponseMessage { Packs = Casino.ChipPacks });
		}

		public void OnBJBuyChipsMessage(BJBuyChipsMessage msg)
		{
			PlayerState me = client.Player;
			BJChipPackInfo pack = Casino.ChipPacks.FirstOrDefault(p => p.Chips == msg.Chips);
			if (me == null || pack == null) client.Send(new BJErrorMessage { Error = BJError.BAD_CHIP_PACK });
			else if (me.Player.Wampum < pack.Wampum) client.Send(new BJErrorMessage { Error = BJError.BJ_PURCHASE_NOT_ENOUGH_CURRENCY });
			else
			{
				me.Player.Wampum -= pack.Wampum;
				me.Chips += pack.Chips;
				client.Send(new BJBuyChipsSuccessResponseMessage { NewChipsAmount = me.Chips, NewWampumAmount = me.Player.Wampum });
			}
		}

		/// <summary>The tutorial level the player reached; finishing the last level in turn brings the tutorial bonus.</summary>
		public void OnBJFinishTutorialLevelMessage(BJFinishTutorialLevelMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null || msg.Level <= me.TutorialLevel) return;
			if (msg.Level == BJTutorialLevel.LAST_LEVEL && me.TutorialLevel == BJTutorialLevel.LEVEL3)
				me.Chips += Casino.ServerSettings.Value<int>("tutorialBonus");
			me.TutorialLevel = msg.Level;
		}

		public void OnBJQuickMatchMessage(BJQuickMatchMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null || !msg.Match) return;
			BJTableInfo table = Casino.Tables.Where(t => t.BuyIn <= me.Chips).OrderBy(t => t.BuyIn).LastOrDefault();
			if (table == null)
			{
				client.Send(new BJErrorMessage { Error = BJError.NO_QUICK_MATCHABLE_TABLE });
				return;
			}
			me.Room?.Leave();
			CasinoRoom room = world.NewRoom(table, me);
			client.Send(new BJChallengeTableResponseMessage { RoomId = room.Id, Table = table, Opponent = Casino.House });
		}

		public void OnBJReadyForRoomMessage(BJReadyForRoomMessage msg)
		{
			CasinoRoom room = Room(msg.RoomId);
			if (room != null && !room.Started) room.Start();
		}

		public void OnBJBetMessage(BJBetMessage msg) { Room()?.Bet(msg.Bet); }

		public void OnBJBetResponseMessage(BJBetResponseMessage msg) { Room()?.Call(msg.DidCall); }

		public void OnBJFoldMessage(BJFoldMessage msg) { Room()?.Fold(); }

		public void OnBJHitMessage(BJHitMessage msg) { Room()?.Hit(); }

		public void OnBJStandMessage(BJStandMessage msg) { Room()?.Stand(); }

		public void OnBJNextGameMessage(BJNextGameMessage msg) { Room()?.NextGame(msg.WantAnotherGame); }

		/// <summary>A rematch at the same table, against the server's player, who always wants one.</summary>
		public void OnBJRematchRequestMessage(BJRematchRequestMessage msg)
		{
			PlayerState me = client.Player;
			CasinoRoom old = me?.Room;
			if (old == null || old.Id != msg.RoomId || !old.Closed) client.Send(new BJErrorMessage { Error = BJError.INVALID_ROOM });
			else if (!msg.WantRematch) me.Room = null;
			else if (me.Chips < old.Table.BuyIn) client.Send(new BJErrorMessage { Error = BJError.NOT_ENOUGH_CHIPS });
			else client.Send(new BJRematchResponseMessage { RoomId = world.NewRoom(old.Table, me).Id });
		}

		public void OnBJListStoreMessage(BJListStoreMessage msg)
		{
			client.Send(new BJListStoreResponseMessage { Duration_items = Casino.StoreItems });
		}

		/// <summary>The items of the asked players that still run: the player's own, and the one given to the server's player.</summary>
		public void OnBJGetPlayersItemMessage(BJGetPlayersItemMessage msg)
		{
			PlayerState me = client.Player;
			List<BJPlayerItem> items = new List<BJPlayerItem>();
			if (me != null && msg.Player_list.Contains(me.Player.Id) && SecondsLeft(me.ItemEnds) > 0)
				items.Add(new BJPlayerItem { Player_id = me.Player.Id, Slug = me.Item, Left_time = SecondsLeft(me.ItemEnds) });
			CasinoRoom room = me?.Room;
			if (room != null && msg.Player_list.Contains(Casino.House.Id) && SecondsLeft(room.HouseItemEnds) > 0)
				items.Add(new BJPlayerItem { Player_id = Casino.House.Id, Slug = room.HouseItem, Left_time = SecondsLeft(room.HouseItemEnds) });
			client.Send(new BJGetPlayersItemResponseMessage { Players_item_list = items });
		}

		/// <summary>An item bought with bank chips, for the player or as a gift to the server's player (one at a time).</summary>
		public void OnBJBuyItemMessage(BJBuyItemMessage msg)
		{
			PlayerState me = client.Player;
			BJDurationItem item = Casino.StoreItems.FirstOrDefault(i => i.Slug == msg.Slug);
			CasinoRoom room = me?.Room;
			bool gift = msg.Owner_id != me?.Player.Id;
			BJError? error = null;
			if (me == null || item == null) error = BJError.BUY_UNDEFINED_DURATION_SHOP_ITEM;
			else if (gift && (room == null || msg.Owner_id != Casino.House.Id)) error = BJError.PLAYER_NOT_IN_GAME;
			else if (gift && SecondsLeft(room.HouseItemEnds) > 0) error = BJError.GIVE_GIFT_FAIL_WHEN_ALREADY_GIVEN;
			else if (me.Chips < item.Chips) error = BJError.PLAYER_HAS_NO_ENOUGH_CHIPS;
			if (error != null)
			{
				client.Send(new BJErrorMessage { Error = error.Value });
				return;
			}
			me.Chips -= item.Chips;
			if (gift)
			{
				room.HouseItem = item.Slug;
				room.HouseItemEnds = world.Now + item.Expire_time;
			}
			else
			{
				me.Item = item.Slug;
				me.ItemEnds = world.Now + item.Expire_time;
			}
			client.Send(new BJBuyItemResponseMessage { Buyer_id = me.Player.Id, Owner_id = msg.Owner_id, Slug = item.Slug, Buyer_left_chips = me.Chips });
		}

		/// <summary>The time the player's item has left, as the table counted it.</summary>
		public void OnBJUpdateDurationItemMessage(BJUpdateDurationItemMessage msg)
		{
			PlayerState me = client.Player;
			if (me != null && msg.Player_id == me.Player.Id && msg.Slug == me.Item) me.ItemEnds = world.Now + msg.Left_time;
		}
	}
}
