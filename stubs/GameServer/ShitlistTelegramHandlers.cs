// Stand-in for the game server: shitlists and telegrams. Each player keeps the ids of the players on
// their shitlist and the telegrams others sent them (with how far the reader has got: unfetched,
// fetched, read); the answers are computed from these, from the players' online states and, for the
// Facebook friends a client names, from the Facebook accounts linked to players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		/// <summary>The ids of the players on this player's shitlist, in the order they were added.</summary>
		public readonly List<long> Shitlist = new List<long>();
		/// <summary>The telegrams other players sent this player.</summary>
		public readonly List<StoredTelegram> Telegrams = new List<StoredTelegram>();
	}

	public class StoredTelegram
	{
		public TChat Chat;
		public CHAT_MESSAGE_STATE State;
	}

	public partial class World
	{
		readonly Dictionary<long, KeyValuePair<PlayerState, string>> byFacebookId = new Dictionary<long, KeyValuePair<PlayerState, string>>();
		int nextChatId = 1;

		/// <summary>How many players one page of a shitlist holds.</summary>
		public int ShitlistPageSize = 20;

		public PlayerState FindByHnId(int hnId)
		{
			lock (bySession) return bySession.Values.FirstOrDefault(p => p.Player.Hn_id == hnId);
		}

		public List<long> ShitlistIds(PlayerState me)
		{
			lock (bySession) return new List<long>(me.Shitlist);
		}

		/// <summary>The players on my shitlist, or (reverse) the players who have me on theirs.</summary>
		public List<PlayerState> Shitlist(PlayerState me, bool reverse)
		{
			lock (bySession)
			{
				if (reverse) return bySession.Values.Where(p => p.Shitlist.Contains(me.Player.Id)).OrderBy(p => p.Player.Id).ToList();
				return me.Shitlist.Select(id => bySession.Values.FirstOrDefault(p => p.Player.Id == id)).Where(p => p != null).ToList();
			}
		}

		/// <summary>The other players online, nearest first: the stand-in knows no places, so by id.</summary>
		public List<PlayerState> Nearby(PlayerState me)
		{
			lock (bySession) return bySession.Values.Where(p => p != me && p.State != PLAYER_STATE.OFFLINE).OrderBy(p => p.Player.Id).ToList();
		}

		/// <summary>False for oneself; a player already listed stays where they are.</summary>
		public bool AddToShitlist(PlayerState me, PlayerState other)
		{
			lock (bySession)
			{
				if (other == me) return false;
				if (!me.Shitlist.Contains(other.Player.Id)) me.Shitlist.Add(other.Player.Id);
				return true;
			}
		}

		public bool RemoveFromShitlist(PlayerState me, long id)
		{
			lock (bySession) return me.Shitlist.Remove(id);
		}

		public TPlayerInfo Info(PlayerState p)
		{
			return new TPlayerInfo { Id = p.Player.Id, Name = p.Player.Name, Level = p.Player.Level, Bounty = p.Player.Bounty, State = (GameEnums.TPlayerState)(int)p.State, Gang_info = p.Player.Gang_info };
		}

		/// <summary>A Facebook account (its id and name) belongs to the player.</summary>
		public void LinkFacebook(PlayerState p, long facebookId, string facebookName)
		{
			lock (bySession) byFacebookId[facebookId] = new KeyValuePair<PlayerState, string>(p, facebookName);
		}

		public KeyValuePair<PlayerState, string> FindByFacebookId(long facebookId)
		{
			lock (bySession) return byFacebookId.TryGetValue(facebookId, out KeyValuePair<PlayerState, string> found) ? found : default(KeyValuePair<PlayerState, string>);
		}

		/// <summary>Keeps the telegram for its reader, unfetched; gives the time it was sent.</summary>
		public double SendTelegram(PlayerState from, PlayerState to, string text)
		{
			double now = Now;
			lock (bySession)
			{
				TChat chat = new TChat { Chat_id = nextChatId++, Chat_type = TChatType.personal, Opponent_id = from.Player.Id, Opponent_name = from.Player.Name,
					Content = text, Timestamp = now, Is_read = false, Is_send_from_me = false };
				if (from.Player.Gang_info != null) chat.Opponent_gang_tag = from.Player.Gang_info.Tag;
				to.Telegrams.Add(new StoredTelegram { Chat = chat, State = CHAT_MESSAGE_STATE.UNFETCH });
			}
			return now;
		}

		/// <summary>The reader's telegrams not fetched yet, which are fetched from now on.</summary>
		public List<TChat> FetchTelegrams(PlayerState reader)
		{
			lock (bySession)
			{
				List<StoredTelegram> unfetched = reader.Telegrams.Where(t => t.State == CHAT_MESSAGE_STATE.UNFETCH).ToList();
				foreach (StoredTelegram t in unfetched) t.State = CHAT_MESSAGE_STATE.FETCHED_AND_UNREAD;
				return unfetched.Select(t => t.Chat).ToList();
			}
		}

		public void SetTelegramsState(PlayerState reader, List<int> chatIds, CHAT_MESSAGE_STATE state)
		{
			lock (bySession)
				foreach (StoredTelegram t in reader.Telegrams.Where(t => chatIds.Contains(t.Chat.Chat_id)))
				{
					t.State = state;
					t.Chat.Is_read = state == CHAT_MESSAGE_STATE.READ;
				}
		}
	}

	public partial class Handlers
	{
		/// <summary>A page of my shitlist (or of the players who have me on theirs) from the offset on.</summary>
		public void OnShitlistGetSomeMessage(ShitlistGetSomeMessage msg)
		{
			if (client.Player == null) return;
			List<PlayerState> all = world.Shitlist(client.Player, msg.Is_reverse);
			int offset = Math.Min(Math.Max(msg.Offset, 0), all.Count);
			List<PlayerState> page = all.Skip(offset).Take(world.ShitlistPageSize).ToList();
			client.Send(new ShitlistGetSomeResponseMessage { Players = page.Select(world.Info).ToList(), Number_left = all.Count - offset - page.Count, Is_reverse = msg.Is_reverse });
		}

		/// <summary>Page Index (from 1) of Count nearby players, and how many come after it.</summary>
		public void OnGetNearbyPlayersMessage(GetNearbyPlayersMessage msg)
		{
			if (client.Player == null) return;
			List<PlayerState> all = world.Nearby(client.Player);
			int count = msg.Count > 0 ? msg.Count : all.Count;
			int start = Math.Min((Math.Max(msg.Index, 1) - 1) * count, all.Count);
			List<PlayerState> page = all.Skip(start).Take(count).ToList();
			client.Send(new GetNearbyPlayersResponseMessage { Players = page.Select(world.Info).ToList(), Remain = all.Count - start - page.Count });
		}

		public void OnGetShitlistCountsMessage(GetShitlistCountsMessage msg)
		{
			if (client.Player == null) return;
			client.Send(new GetShitlistCountsResponseMessage { Shitlist_nearby = world.Nearby(client.Player).Count, Shitlist_back = world.Shitlist(client.Player, true).Count });
		}

		public void OnShitlistGetOnlinePlayersCountMessage(ShitlistGetOnlinePlayersCountMessage msg)
		{
			if (client.Player == null) return;
			client.Send(new ShitlistGetOnlinePlayersCountResponseMessage { Players_count = world.Shitlist(client.Player, false).Count(p => p.State != PLAYER_STATE.OFFLINE) });
		}

		/// <summary>Adds the player with that id (or that six-digit Hn_id); an unknown player or oneself fails.</summary>
		public void OnShitlistAddPlayerMessage(ShitlistAddPlayerMessage msg)
		{
			if (client.Player == null) return;
			PlayerState other = msg.__isset.hn_id ? world.FindByHnId(msg.Hn_id) : world.PlayerById(msg.Player_id);
			bool added = other != null && world.AddToShitlist(client.Player, other);
			if (added) world.AddJournal(other, client.Player, "put you on their shitlist.");
			ShitlistAddPlayerResponseMessage answer = new ShitlistAddPlayerResponseMessage { Code = added ? GENERIC_CODE.SUCCESS : GENERIC_CODE.FAILED, Player_id = other != null ? other.Player.Id : msg.Player_id };
			if (added) answer.Shitlist_player = world.Info(other);
			client.Send(answer);
		}

		public void OnShitlistRemovePlayerMessage(ShitlistRemovePlayerMessage msg)
		{
			if (client.Player == null) return;
			bool removed = world.RemoveFromShitlist(client.Player, msg.Player_id);
			client.Send(new ShitlistRemovePlayerResponseMessage { Code = removed ? GENERIC_CODE.SUCCESS : GENERIC_CODE.FAILED, Player_id = msg.Player_id });
		}

		/// <summary>A player's two lists as UTF-8 JSON: {"shitlist": [...], "shitlisted_by": [...]}, rows of id, name, level, bounty, state.</summary>
		public void OnPlayerGetAllShitlistsMessage(PlayerGetAllShitlistsMessage msg)
		{
			PlayerState p = world.PlayerById(msg.Player_id);
			Dictionary<string, List<Dictionary<string, object>>> lists = new Dictionary<string, List<Dictionary<string, object>>>();
			if (p != null)
			{
				Func<bool, List<Dictionary<string, object>>> rows = reverse => world.Shitlist(p, reverse).Select(o => new Dictionary<string, object> {
					{ "id", o.Player.Id }, { "name", o.Player.Name }, { "level", o.Player.Level }, { "bounty", o.Player.Bounty }, { "state", (int)o.State } }).ToList();
				lists["shitlist"] = rows(false);
				lists["shitlisted_by"] = rows(true);
			}
			client.Send(new PlayerGetAllShitlistsResponseMessage { Shitlists = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(lists)) });
		}

		/// <summary>The named Facebook friends who are players go on my shitlist, and are the answer.</summary>
		public void OnFBToShitlistMessage(FBToShitlistMessage msg)
		{
			if (client.Player == null) return;
			List<FBToShitlistResponseMessage.TFacebookFriend> friends = new List<FBToShitlistResponseMessage.TFacebookFriend>();
			foreach (long facebookId in msg.Facebook_friend_ids ?? new List<long>())
			{
				KeyValuePair<PlayerState, string> found = world.FindByFacebookId(facebookId);
				if (found.Key == null || !world.AddToShitlist(client.Player, found.Key)) continue;
				TPlayer p = found.Key.Player;
				friends.Add(new FBToShitlistResponseMessage.TFacebookFriend { PlayerID = p.Id, PlayerName = p.Name, FbName = found.Value, Level = p.Level, Bounty = p.Bounty });
			}
			client.Send(new FBToShitlistResponseMessage { Facebook_friends = friends });
		}

		public void OnGetPlayerMessage(GetPlayerMessage msg)
		{
			PlayerState p = world.PlayerById(msg.Player_id);
			if (p == null) { Console.WriteLine("[server] no player " + msg.Player_id); return; }
			client.Send(new GetPlayerResponseMessage { Player = p.Player, Is_in_shitlist = client.Player != null && world.ShitlistIds(client.Player).Contains(p.Player.Id) });
		}

		/// <summary>The telegrams sent to me that I haven't fetched yet.</summary>
		public void OnListChatMessage(ListChatMessage msg)
		{
			if (client.Player == null) return;
			client.Send(new ListChatResponseMessage { Chats = world.FetchTelegrams(client.Player) });
		}

		public void OnSetChatsStateMessage(SetChatsStateMessage msg)
		{
			if (client.Player == null || msg.Chat_ids == null) return;
			world.SetTelegramsState(client.Player, msg.Chat_ids, msg.State);
		}

		/// <summary>A telegram to the player with that id; to an unknown id the answer is a dialog saying so.</summary>
		public void OnChatMessage(ChatMessage msg)
		{
			if (client.Player == null) return;
			PlayerState to = world.PlayerById(msg.Opponent_id);
			if (to == null)
			{
				client.Send(new ChatResponseMessage { Dialog = new TDialog { Title = "Telegram", Desc = "No gunslinger goes by the id " + msg.Opponent_id + ".", No_btn = "OK" } });
				return;
			}
			client.Send(new ChatResponseMessage { Timestamp = world.SendTelegram(client.Player, to, msg.Desc) });
		}
	}
}
