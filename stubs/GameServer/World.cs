// Stand-in for the game server: its state, in memory. Players by account session, and the server
// settings the game reads at connect (from settings.json beside the program).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServerStandIn
{
	public class PlayerState
	{
		public string SessionId;
		public TPlayer Player;
	}

	public class World
	{
		readonly Dictionary<string, PlayerState> bySession = new Dictionary<string, PlayerState>();
		long nextId = 1001;

		/// <summary>How far the server's clock is ahead of this machine's, in seconds.</summary>
		public double ClockOffset;

		public double Now { get { return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + ClockOffset; } }

		public readonly string ServerSettings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));

		public PlayerState FindBySession(string sessionId)
		{
			lock (bySession) return sessionId != null && bySession.TryGetValue(sessionId, out PlayerState p) ? p : null;
		}

		/// <summary>A new player for the session: level 1, starting money, the name asked for or a made-up one.</summary>
		public PlayerState CreatePlayer(string sessionId, string name)
		{
			lock (bySession)
			{
				long id = nextId++;
				TPlayer player = new TPlayer { Id = id, Name = string.IsNullOrEmpty(name) ? "Stranger" + id : name, Level = 1, Money = 500, Wampum = 10, Energy = 5, Max_energy = 5, Life = 100 };
				PlayerState state = new PlayerState { SessionId = sessionId, Player = player };
				bySession[sessionId] = state;
				return state;
			}
		}
	}
}
