// Stand-in for the game server: the players' wanted missions. Each player has three slots; a mission waits until its
// activation time (or is bought with wampum), then counts the duels won (or the thefts) its goal asks for, then puts its
// boss in town; challenging him starts a duel against him (DuelHandlers.cs); beating him completes the mission, with its
// reward and rank points. The missions come from missions.json
// beside it, the rank titles and the day's limit from there and settings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace GameServerStandIn
{
	public class MissionTemplate
	{
		public int Type, Price, Goal_count, Boss_level, Boss_img_slug;
		public string Goal, Boss_name, Goal_desc;
		public Dictionary<string, string> Boss_dressing;
		public List<MissionDescription> Descriptions;
		public MissionRewardMessage Reward;
	}

	public class MissionCatalog
	{
		public List<string> Ranks;
		public int Rank_points, Wait_hours;
		public MissionRankUpRewardMessage Rankup_reward;
		public List<MissionTemplate> Missions;
	}

	public class MissionRecord
	{
		public int Id, Slot, Count;
		public MissionTemplate Template;
		public MissionState State;
		public double ActivateAt;
		public long BossId { get { return 1000000000L + Id; } }
	}

	public partial class PlayerState
	{
		public List<MissionRecord> Missions;
		public int MissionsStarted;
	}

	public partial class World
	{
		public readonly MissionCatalog MissionData = JsonConvert.DeserializeObject<MissionCatalog>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "missions.json")));
		int nextMissionId = 1;

		/// <summary>The rank a new player starts at: the first title, no points.</summary>
		public TMissionRankInfo FirstMissionRank()
		{
			return new TMissionRankInfo { Rank_level = 1, Rank_title = MissionData.Ranks[0], Current_points = 0, Max_points = MissionData.Rank_points };
		}

		MissionRecord NewMission(PlayerState p, int slot, MissionState state)
		{
			MissionTemplate t = MissionData.Missions[p.MissionsStarted++ % MissionData.Missions.Count];
			return new MissionRecord { Id = nextMissionId++, Slot = slot, Template = t, State = state, ActivateAt = Now + MissionData.Wait_hours * 3600 };
		}

		/// <summary>
		/// The player's missions as they stand now: the first time, a mission to start with and two that wait; a waiting one
		/// whose time has come is on; a completed or abandoned one has made room for the next, which waits.
		/// </summary>
		public List<MissionRecord> Missions(PlayerState p)
		{
			lock (p)
			{
				if (p.Missions == null)
				{
					if (p.Player.Mission_rank_info == null) p.Player.Mission_rank_info = FirstMissionRank();
					p.Missions = new List<MissionRecord> { NewMission(p, 0, MissionState.ACTIVATED), NewMission(p, 1, MissionState.WAITING), NewMission(p, 2, MissionState.WAITING) };
				}
				for (int i = 0; i < p.Missions.Count; i++)
				{
					if (p.Missions[i].State == MissionState.COMPLETED || p.Missions[i].State == MissionState.EXPIRED) p.Missions[i] = NewMission(p, p.Missions[i].Slot, MissionState.WAITING);
					if (p.Missions[i].State == MissionState.WAITING && p.Missions[i].ActivateAt <= Now) p.Missions[i].State = MissionState.ACTIVATED;
				}
				return p.Missions.ToList();
			}
		}

		public TMissionInfo MissionInfo(MissionRecord m)
		{
			MissionTemplate t = m.Template;
			bool boss = m.Count >= t.Goal_count;
			return new TMissionInfo
			{
				Mission_id = m.Id, Mission_slot = m.Slot, Boss_name = t.Boss_name, Mission_state = m.State, Type = (MISSION_TYPE)t.Type,
				Mission_step_type = boss ? MissionStepType.BOSS : MissionStepType.COMMON,
				Mission_step_desc = boss ? "Beat " + t.Boss_name + ": he is in town" : t.Goal_desc,
				Mission_step_progress_desc = Math.Min(m.Count, t.Goal_count) + "/" + t.Goal_count,
				Pre_mission_step_desc = t.Goal_desc, Mission_boss_img_slug = t.Boss_img_slug.ToString(),
				Mission_activate_count_time = (long)m.ActivateAt, Mission_expire_count_time = 0,
				Mission_boss_desc = new TMissionBossDesc { Mission_id = m.Id, Boss_id = m.BossId, Name = t.Boss_name, Boss_dress_desc = MiniJSON.JsonEncodeToBinary(new System.Collections.Hashtable(t.Boss_dressing)) },
				Mission_current_count = Math.Min(m.Count, t.Goal_count), Mission_total_count = t.Goal_count, Mission_last_count = Math.Min(m.Count, t.Goal_count),
				Mission_price = t.Price, Is_beginner = false, Descriptions = t.Descriptions
			};
		}

		MissionRewardMessage RewardOf(MissionRecord m)
		{
			MissionRewardMessage r = m.Template.Reward;
			return new MissionRewardMessage { Mission_id = m.Id, Mission_curstep_reward_bounty = r.Mission_curstep_reward_bounty, Mission_curstep_reward_money = r.Mission_curstep_reward_money, Mission_curstep_reward_wampum = r.Mission_curstep_reward_wampum, Mission_rankup_reward_wampum = r.Mission_rankup_reward_wampum, Mission_rankup_star = r.Mission_rankup_star };
		}

		public GetMissionInfoListResponseMessage MissionList(PlayerState p)
		{
			List<MissionRecord> missions = Missions(p);
			return new GetMissionInfoListResponseMessage { Mission_info_list = missions.Select(MissionInfo).ToList(), Mission_reward = missions.Select(RewardOf).ToList(), Max_daily_finished_mission_num = Setting("maxDailyFinishedMissions") };
		}

		/// <summary>Pays for waiting missions (the one asked for, or all of them at the day's price) and puts them on; false if none waits or the wampum falls short.</summary>
		public bool BuyMissions(PlayerState p, int missionId, bool all)
		{
			lock (p)
			{
				List<MissionRecord> waiting = Missions(p).Where(m => m.State == MissionState.WAITING && (all || m.Id == missionId)).ToList();
				int price = all ? waiting.Select(m => m.Template.Price).DefaultIfEmpty(0).Max() * Setting("maxDailyFinishedMissions") : waiting.Sum(m => m.Template.Price);
				if (waiting.Count == 0 || p.Player.Wampum < price) return false;
				p.Player.Wampum -= price;
				foreach (MissionRecord m in waiting) m.State = MissionState.ACTIVATED;
				return true;
			}
		}

		/// <summary>Drops the mission; the next one waits in its slot.</summary>
		public bool AbandonMission(PlayerState p, int missionId)
		{
			lock (p)
			{
				int i = Missions(p).FindIndex(m => m.Id == missionId && m.State == MissionState.ACTIVATED);
				if (i < 0) return false;
				p.Missions[i] = NewMission(p, p.Missions[i].Slot, MissionState.WAITING);
				return true;
			}
		}

		/// <summary>The boss of the player's mission, as the opponent of a duel; null unless the mission has reached its boss.</summary>
		public HNPlayer MissionBoss(PlayerState p, int missionId, long bossId)
		{
			MissionRecord m = Missions(p).FirstOrDefault(x => x.Id == missionId && x.BossId == bossId && x.State == MissionState.ACTIVATED && x.Count >= x.Template.Goal_count);
			if (m == null) return null;
			return new HNPlayer { Id = m.BossId, Name = m.Template.Boss_name, Level = m.Template.Boss_level, Life = 100 + 10 * m.Template.Boss_level, Bounty = 100 * m.Template.Boss_level, Dressing = MiniJSON.JsonEncodeToBinary(new System.Collections.Hashtable(m.Template.Boss_dressing)) };
		}

		/// <summary>
		/// What a duel (or a theft, goal "steal") does to the player's missions, for the duel's result message: a win counts
		/// toward each mission's goal, beating a mission's boss completes it and pays its reward and rank points (a full rank
		/// moves the player up, with the rank's reward). Null when no mission changed.
		/// </summary>
		public MissionProgressMessageList MissionProgress(PlayerState p, string goal, bool won, long opponentId, out MissionRankUpRewardMessage rankUp)
		{
			rankUp = null;
			if (!won) return null;
			lock (p)
			{
				MissionProgressMessageList progress = new MissionProgressMessageList { Mission_list = new List<TMissionInfo>() };
				foreach (MissionRecord m in Missions(p).Where(x => x.State == MissionState.ACTIVATED))
				{
					if (m.Count < m.Template.Goal_count && m.Template.Goal == goal) m.Count++;
					else if (m.Count >= m.Template.Goal_count && opponentId == m.BossId)
					{
						m.State = MissionState.COMPLETED;
						progress.Mission_reward = RewardOf(m);
						rankUp = Reward(p, progress.Mission_reward);
					}
					else continue;
					progress.Mission_list.Add(MissionInfo(m));
				}
				return progress.Mission_list.Count == 0 ? null : progress;
			}
		}

		MissionRankUpRewardMessage Reward(PlayerState p, MissionRewardMessage r)
		{
			TPlayer me = p.Player;
			me.Money += r.Mission_curstep_reward_money;
			me.Wampum += r.Mission_curstep_reward_wampum;
			me.Bounty += r.Mission_curstep_reward_bounty;
			TMissionRankInfo rank = me.Mission_rank_info ?? FirstMissionRank();
			me.Mission_rank_info = new TMissionRankInfo { Rank_level = rank.Rank_level, Rank_title = rank.Rank_title, Max_points = rank.Max_points, Current_points = rank.Current_points + r.Mission_rankup_star };
			if (me.Mission_rank_info.Current_points < me.Mission_rank_info.Max_points || rank.Rank_level >= MissionData.Ranks.Count) return null;
			int level = rank.Rank_level + 1;
			me.Mission_rank_info = new TMissionRankInfo { Rank_level = level, Rank_title = MissionData.Ranks[level - 1], Max_points = MissionData.Rank_points * level, Current_points = me.Mission_rank_info.Current_points - rank.Max_points };
			MissionRankUpRewardMessage up = MissionData.Rankup_reward;
			me.Money += up.Rankup_reward_money;
			me.Wampum += up.Rankup_reward_wampum;
			me.Bounty += up.Rankup_reward_bounty;
			return new MissionRankUpRewardMessage { Rank_info = me.Mission_rank_info, Rankup_reward_bounty = up.Rankup_reward_bounty, Rankup_reward_money = up.Rankup_reward_money, Rankup_reward_wampum = up.Rankup_reward_wampum };
		}
	}

	public partial class Handlers
	{
		public void OnGetMissionInfoListMessage(GetMissionInfoListMessage msg)
		{
			if (client.Player != null) client.Send(world.MissionList(client.Player));
		}

		/// <summary>A purchase sends the player's new balance first.</summary>
		public void OnBuyNewMissionMessage(BuyNewMissionMessage msg)
		{
			bool bought = client.Player != null && world.BuyMissions(client.Player, msg.NewMissionID, false);
			if (bought) client.Send(new GetMyInfoResponseMessage { Player = client.Player.Player, Hnu_tutorial_fixed_step = client.Player.TutorialStep });
			client.Send(new BuyNewMissionResponseMessage { Success_code = bought });
		}

		public void OnBuyAllNewMissionMessage(BuyAllNewMissionMessage msg)
		{
			bool bought = client.Player != null && world.BuyMissions(client.Player, 0, true);
			if (bought) client.Send(new GetMyInfoResponseMessage { Player = client.Player.Player, Hnu_tutorial_fixed_step = client.Player.TutorialStep });
			client.Send(new BuyAllNewMissionResponseMessage { Success_code = bought });
		}

		public void OnAbandonMissionMessage(AbandonMissionMessage msg)
		{
			client.Send(new AbandonMissionResponseMessage { MissionID = msg.MissionID, Success_code = client.Player != null && world.AbandonMission(client.Player, msg.MissionID) });
		}

		public void OnChallengeMissionBossMessage(ChallengeMissionBossMessage msg)
		{
			HNPlayer boss = client.Player == null ? null : world.MissionBoss(client.Player, msg.Mission_id, msg.Mission_boss_id);
			if (boss != null && client.Player.Player.Energy > 0)
			{
				lock (world)
				{
					client.Player.Duel = new Duel(client.Player, new PlayerState { Player = boss });
					world.SetState(client.Player, PLAYER_STATE.IN_DUEL);
				}
				client.Send(new ChallengedMessage { Opponent = boss, Challenge_reason = "mission_boss" });
			}
			else if (boss != null) client.Send(new ChallengeFailedMessage { Dialog = new TDialog { Slug = "challenge_failed_exhausted", Title = "Exhausted", Desc = "You have no energy left to duel. Rest a while, then come back." } });
			else client.Send(new ChallengeFailedMessage { Dialog = new TDialog { Slug = "challenge_failed_no_boss", Title = "Not in town", Desc = "This boss is not in town: finish the mission's goal first." } });
		}
	}
}
