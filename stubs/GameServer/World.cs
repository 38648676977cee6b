// Stand-in for the game server: its state, in memory. Players by account session with their online
// state, the server settings the game reads at connect (from settings.json beside the program) and
// the item catalog (items.json beside it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		public string SessionId;
		public TPlayer Player;
		public PLAYER_STATE State;
		/// <summary>The connection the player last signed in on: the server sends it what other players do.</summary>
		public Connection Connection;
	}

	public partial class World
	{
		readonly Dictionary<string, PlayerState> bySession = new Dictionary<string, PlayerState>();
		// Ids from the game's MIN_NPC_ID up are its robots and bosses: players' ids stay under it.
		long nextId = 1001;
		int stateVersion;

		/// <summary>How far the server's clock is ahead of this machine's, in seconds.</summary>
		public double ClockOffset;

		public double Now { get { return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + ClockOffset; } }

		public string ServerSettings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));
		readonly GetItemConfigResponseMessage catalog = JsonConvert.DeserializeObject<GetItemConfigResponseMessage>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "items.json")));

		/// <summary>A number from the server settings.</summary>
		public int Setting(string key)
		{
			return Convert.ToInt32(((Hashtable)MiniJSON.JsonDecode(ServerSettings))[key]);
		}

		public PlayerState FindBySession(string sessionId)
		{
			lock (bySession) return sessionId != null && bySession.TryGetValue(sessionId, out PlayerState p) ? p : null;
		}

		/// <summary>A new player for the session: level 1, starting money, the name asked for or a made-up one, a six-digit id to be found by.</summary>
		public PlayerState CreatePlayer(string sessionId, string name)
		{
			lock (bySession)
			{
				long id = nextId++;
				TPlayer player = new TPlayer { Id = id, Name = string.IsNullOrEmpty(name) ? "Stranger" + id : name, Level = 1, Money = 500, Wampum = 10, Energy = 5, Max_energy = 5, Life = 100, Mission_rank_info = FirstMissionRank(), Hn_id = (int)id + 100000 };
				PlayerState state = new PlayerState { SessionId = sessionId, Player = player, TutorialStep = NewPlayerTutorialStep };
				GiveStarterItems(state);
				bySession[sessionId] = state;
				return state;
			}
		}

		partial void GiveStarterItems(PlayerState state);

		/// <summary>A player's new state (online, away, in a duel, offline): each change gets the next version.</summary>
		public void SetState(PlayerState state, PLAYER_STATE value)
		{
			lock (bySession)
			{
				state.State = value;
				state.Player.Version = ++stateVersion;
			}
		}

		/// <summary>The other players whose state changed after that version, oldest change first.</summary>
		public List<PlayerState> ChangedSince(int version, PlayerState except)
		{
			lock (bySession) return bySession.Values.Where(p => p != except && p.Player.Version > version).OrderBy(p => p.Player.Version).ToList();
		}

		/// <summary>The player's place among all players by bounty (1 is the highest); 0 for an unknown id.</summary>
		public int Rank(long playerId)
		{
			lock (bySession)
			{
				PlayerState me = bySession.Values.FirstOrDefault(p => p.Player.Id == playerId);
				return me == null ? 0 : 1 + bySession.Values.Count(p => p.Player.Bounty > me.Player.Bounty || p.Player.Bounty == me.Player.Bounty && p.Player.Id < playerId);
			}
		}

		/// <summary>The item catalog for a client holding that version: the stand-in's catalog has one version, so all of it.</summary>
		public GetItemConfigResponseMessage ItemConfig(int clientVersion)
		{
			return new GetItemConfigResponseMessage
			{
				Latest_version = Setting("itemConfigVersion"), Prev_client_data_version = clientVersion, Settings = catalog.Settings,
				Energy_refill_items = catalog.Energy_refill_items, Change_attribute_items = catalog.Change_attribute_items,
				Dress_items = catalog.Dress_items, Safe_items = catalog.Safe_items, Secondary_items = catalog.Secondary_items,
				Indian_items = catalog.Indian_items, Weapon_items = catalog.Weapon_items, Dummy_items = catalog.Dummy_items
			};
		}
	}
}
