// Stand-in for the game server: the player ladders (by bounty, money, stolen money or chips, computed from the players it
// keeps), a player's details by id, and the daily competition: players of a league's levels are ranked by the points of
// their duels in the current round; the leagues, points, round length and rewards come from competition.json beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		/// <summary>What the player stole from others, and the chips won at the casino: the ladders' crooked and high-roller values.</summary>
		public long MoneyStolen, ChipsWon;
		/// <summary>The player's duels in each competition round, by the round's start time.</summary>
		public readonly Dictionary<double, int[]> CompetitionDuels = new Dictionary<double, int[]>();
	}

	public class CompetitionConfig
	{
		public class League { public string Name; public int Min_level, Max_level; }
		public double Round_hours;
		public int Win_points, Lose_points;
		public List<League> Leagues;
		public Dictionary<int, TCompetitionReward> Rewards;
	}

	public partial class World
	{
		public readonly CompetitionConfig Competition = JsonConvert.DeserializeObject<CompetitionConfig>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "competition.json")));

		List<PlayerState> AllPlayers() { lock (bySession) return bySession.Values.ToList(); }


		/// <summary>A player's value on a ladder by its filter.</summary>
		public static long LadderValue(PlayerState p, LADDER_FILTER filter)
		{
			switch (filter)
			{
				case LADDER_FILTER.MOST_WEALTHY: return p.Player.Money;
				case LADDER_FILTER.MOST_CROOKED: return p.MoneyStolen;
				case LADDER_FILTER.HIGH_ROLLER: return p.ChipsWon;
				default: return p.Player.Bounty;
			}
		}

		/// <summary>The players ranked by value, highest first (the lower id first on a tie), each as a ladder row.</summary>
		public static List<TLadderInfo> Ranked(IEnumerable<PlayerState> players, Func<PlayerState, long> value)
		{
			List<PlayerState> sorted = players.OrderByDescending(value).ThenBy(p => p.Player.Id).ToList();
			return sorted.Select((p, i) => new TLadderInfo { Id = p.Player.Id, Name = LadderName(p.Player), Rank = i + 1, Value = value(p), Badge_info = p.Player.Badge_info }).ToList();
		}

		static string LadderName(TPlayer p) { return p.Gang_info != null && !string.IsNullOrEmpty(p.Gang_info.Tag) ? "[" + p.Gang_info.Tag + "] " + p.Name : p.Name; }

		/// <summary>
		/// A player ladder for the player asked for: the top ten and the twenty rows around that player. The world takes every
		/// player, the gang roster the player's gang; the server knows no one's place, so a nearby ladder can't be made.
		/// </summary>
		public LadderResponseMessage PlayerLadder(LadderMessage msg)
		{
			LadderResponseMessage answer = new LadderResponseMessage { Range = msg.Range, Filter = msg.Filter, Code = LADDER_CODE.SUCCESS };
			PlayerState who = PlayerById(msg.Request_id);
			if (who == null || msg.Range == LADDER_RANGE.NEARBY)
			{
				answer.Code = LADDER_CODE.LACK_OF_GEO_INFO;
				answer.Desc = who == null ? "No such player." : "Your place is not known: turn on location services to see who is nearby.";
				return answer;
			}
			IEnumerable<PlayerState> players = AllPlayers();
			if (msg.Range == LADDER_RANGE.GANG_ROSTER) players = players.Where(p => p.Player.Gang_info != null && who.Player.Gang_info != null && p.Player.Gang_info.Id == who.Player.Gang_info.Id);
			// No shitlist is kept here: the shitlist ladder holds the player alone.
			else if (msg.Range == LADDER_RANGE.SHITLIST) players = new[] { who };
			List<TLadderInfo> ladder = Ranked(players, p => LadderValue(p, msg.Filter));
			int mine = ladder.FindIndex(l => l.Id == who.Player.Id);
			answer.Top10 = ladder.Take(10).ToList();
			answer.Ladder = ladder.Skip(Math.Max(0, Math.Min(mine - 10, ladder.Count - 20))).Take(20).ToList();
			if (msg.Range == LADDER_RANGE.NATIONAL) answer.Country_name = "Frontier";
			return answer;
		}

		/// <summary>The start of the competition round that holds that time (rounds follow each other from 1970 on).</summary>
		public double RoundStart(double time) { double length = Competition.Round_hours * 3600; return Math.Floor(time / length) * length; }

		CompetitionConfig.League LeagueOf(TPlayer p) { return Competition.Leagues.FirstOrDefault(l => p.Level >= l.Min_level && p.Level <= l.Max_level); }

		int Score(PlayerState p, double round)
		{
			lock (p.CompetitionDuels) return p.CompetitionDuels.TryGetValue(round, out int[] d) ? d[0] * Competition.Win_points - d[1] * Competition.Lose_points : 0;
		}

		/// <summary>A duel's result counts for the player's current competition round.</summary>
		public void CompetitionDuel(PlayerState p, bool won)
		{
			double round = RoundStart(Now);
			lock (p.CompetitionDuels)
			{
				if (!p.CompetitionDuels.TryGetValue(round, out int[] d)) p.CompetitionDuels[round] = d = new int[2];
				d[won ? 0 : 1]++;
			}
		}

		/// <summary>The players of the player's league in a round (the previous round: those who dueled in it), ranked by score.</summary>
		List<TLadderInfo> Group(PlayerState me, double round, bool previous)
		{
			CompetitionConfig.League league = LeagueOf(me.Player);
			IEnumerable<PlayerState> members = AllPlayers().Where(p => LeagueOf(p.Player) == league);
			if (previous) members = members.Where(p => { lock (p.CompetitionDuels) return p.CompetitionDuels.ContainsKey(round); });
			return Ranked(members, p => Score(p, round));
		}

		/// <summary>
		/// The player's competition, the current round or the one before it: the league, the place and the score in it. Group -1:
		/// none (a level below every league, or no duel in the previous round).
		/// </summary>
		public GetCompetitionInfoResponseMessage CompetitionInfo(PlayerState me, bool previous)
		{
			double round = RoundStart(Now) - (previous ? Competition.Round_hours * 3600 : 0);
			CompetitionConfig.League league = LeagueOf(me.Player);
			GetCompetitionInfoResponseMessage info = new GetCompetitionInfoResponseMessage { Group_id = -1, Start_time = round, End_time = round + Competition.Round_hours * 3600, Win_points = Competition.Win_points, Lose_points = Competition.Lose_points };
			List<TLadderInfo> group = league == null ? null : Group(me, round, previous);
			TLadderInfo mine = group?.FirstOrDefault(l => l.Id == me.Player.Id);
			if (mine == null) return info;
			info.Group_id = (int)(round / 3600) * 10 + Competition.Leagues.IndexOf(league) + 1;
			info.League = league.Name; info.Min_level = league.Min_level; info.Max_level = league.Max_level;
			info.Group_size = group.Count; info.Rank = mine.Rank; info.Score = (int)mine.Value;
			return info;
		}

		public GetCompetitionLadderResponseMessage CompetitionLadder(PlayerState me)
		{
			GetCompetitionInfoResponseMessage info = CompetitionInfo(me, false);
			return new GetCompetitionLadderResponseMessage { Ladder = info.Group_id == -1 ? new List<TLadderInfo>() : Group(me, RoundStart(Now), false), Rewards = Competition.Rewards, Current_comp_info = info };
		}
	}

	public partial class Handlers
	{
		/// <summary>The gangs' ladder (AnswerGangLadder) or the players'.</summary>
		public void OnLadderMessage(LadderMessage msg)
		{
			if (!AnswerGangLadder(msg)) client.Send(world.PlayerLadder(msg));
		}

		public void OnGetCompetitionInfoMessage(GetCompetitionInfoMessage msg)
		{
			if (client.Player != null) client.Send(world.CompetitionInfo(client.Player, msg.Previous));
		}

		public void OnGetCompetitionLadderMessage(GetCompetitionLadderMessage msg)
		{
			if (client.Player != null) client.Send(world.CompetitionLadder(client.Player));
		}
	}
}
