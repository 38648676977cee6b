// Stand-in for the game server: duels between two online players. A challenge (of a player, or the wildcat's of anyone
// free to duel) puts both in a duel and sends each the other's player; when both are ready each gets its start (the
// holster's stop time and both sides' duel data, the weapon's damage from the catalog's levels); shots are relayed and
// counted against the target's hit points; at 0 hp, or when one runs, both get the finish and the result (bounty, money,
// level, the winner's mission progress, the competition of each player in one; a player's first win over another player
// asks for a review, the dialog whose slug the game shows as a comic). A mission's boss is a side the server holds: it is
// ready when the player is, stands and doesn't shoot. Rules of the stand-in, not the real server's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		public Duel Duel;
	}

	/// <summary>One duel: side 0 challenged side 1.</summary>
	public class Duel
	{
		public readonly PlayerState[] Sides;
		public readonly TPlayerData[] Data = new TPlayerData[2];
		public readonly TWeaponItem[] Weapons = new TWeaponItem[2];
		public readonly int[] Bullets = new int[2];
		public bool Started, Finished;

		public Duel(PlayerState challenger, PlayerState challenged) { Sides = new[] { challenger, challenged }; }

		public int SideOf(PlayerState p) { return Sides[0] == p ? 0 : 1; }

		/// <summary>A side the server holds (a mission's boss): no session, no connection.</summary>
		public bool Held(int side) { return Sides[side].SessionId == null; }
	}

	public partial class World
	{
		/// <summary>Seconds from the duel start message to the holster's end.</summary>
		public double HolsterSeconds = 3;

		public PlayerState FindById(long id)
		{
			lock (bySession) return bySession.Values.FirstOrDefault(p => p.Player.Id == id);
		}

		/// <summary>The wildcat's pick: any other player online and free, at random; null when there is none.</summary>
		public PlayerState AnyFreePlayer(PlayerState except)
		{
			lock (bySession)
			{
				PlayerState[] free = bySession.Values.Where(p => p != except && p.Connection != null && p.State == PLAYER_STATE.FREE && p.Duel == null).ToArray();
				return free.Length == 0 ? null : free[Random.Shared.Next(free.Length)];
			}
		}

		/// <summary>The catalog's weapon of that slug; an unknown slug takes the catalog's first weapon, the starter.</summary>
		public TWeaponItem Weapon(string slug)
		{
			return catalog.Weapon_items.FirstOrDefault(w => w.Base_info.Slug == slug) ?? catalog.Weapon_items[0];
		}

		/// <summary>The bounty a level takes to pass: 200 a level.</summary>
		public static int LevelBounty(int level) { return 200 * level; }
	}

	public partial class Handlers
	{
		/// <summary>A challenge of one player, or with no opponent named (the wildcat) of any player free to duel.</summary>
		public void OnChallengeMessage(ChallengeMessage msg)
		{
			PlayerState me = client.Player, opponent = msg.__isset.opponent_id ? world.FindById(msg.Opponent_id) : world.AnyFreePlayer(me);
			string why = null;
			lock (world)
			{
				if (!msg.__isset.opponent_id && opponent == null) why = "No one in town is free to duel. Come back later.";
				else if (me == null || opponent == null || opponent == me || opponent.Connection == null) why = "There is no such player here.";
				else if (opponent.State != PLAYER_STATE.FREE || opponent.Duel != null) why = opponent.Player.Name + " can't duel right now.";
				else if (me.Duel != null) why = "You are in a duel already.";
				else
				{
					me.Duel = opponent.Duel = new Duel(me, opponent);
					world.SetState(me, PLAYER_STATE.IN_DUEL);
					world.SetState(opponent, PLAYER_STATE.IN_DUEL);
				}
			}
			if (why != null)
			{
				client.Send(new ChallengeFailedMessage { Dialog = new TDialog { Title = "Challenge", Desc = why, No_btn = "OK" } });
				return;
			}
			me.Connection.Send(new ChallengedMessage { Opponent = new HNPlayer(opponent.Player), Challenge_reason = "You called out " + opponent.Player.Name + "!" });
			opponent.Connection.Send(new ChallengedMessage { Opponent = new HNPlayer(me.Player), Challenge_reason = me.Player.Name + " calls you out!" });
		}

		/// <summary>A side is ready with its weapon; once both are, each gets the duel's start.</summary>
		public void OnDuelReadyMessage(DuelReadyMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel == null) return;
			lock (duel)
			{
				int side = duel.SideOf(client.Player);
				if (duel.Started || duel.Data[side] != null) return;
				Ready(duel, side, msg.Weapon_slug, msg.Secondary_item_slug);
				if (duel.Held(1 - side)) Ready(duel, 1 - side, ((HNPlayer)duel.Sides[1 - side].Player).HoldingWeaponSlug, null);
				if (duel.Data[1 - side] == null) return;
				duel.Started = true;
			}
			TDuelConf conf = new TDuelConf { Holster_scene_stop_time = world.Now + world.HolsterSeconds };
			for (int s = 0; s < 2; s++)
				duel.Sides[s].Connection?.Send(new DuelStartMessage { Conf = conf, My_data = duel.Data[s], Opponent_data = duel.Data[1 - s] });
		}

		/// <summary>A side's duel data: its hit points, the weapon it brings (at its first level) loaded.</summary>
		void Ready(Duel duel, int side, string weaponSlug, string secondarySlug)
		{
			TPlayer player = duel.Sides[side].Player;
			TWeaponItem weapon = duel.Weapons[side] = world.Weapon(weaponSlug);
			int hp = Math.Max(1, player.Life);
			duel.Data[side] = new TPlayerData
			{
				Player_id = player.Id, Hp = hp, Max_hp = hp, Base_hp = hp, State = 1, Protection = 0, Mv = 0,
				Stand_state_duration_min = 1.5, Stand_state_duration_max = 5.5,
				Duel_weapon_item = new TPlayerItem { Slug = weapon.Base_info.Slug, Level = weapon.Levels[0].Level, Owned_qty = 1 },
				Duel_secondary_item = string.IsNullOrEmpty(secondarySlug) ? null : new TPlayerItem { Slug = secondarySlug, Level = 1, Owned_qty = 1 }
			};
			duel.Bullets[side] = weapon.Bullet_count;
		}

		/// <summary>Running away: before the start the runner just loses the duel, once it began the other wins it.</summary>
		public void OnEscapeMessage(EscapeMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel == null) return;
			int runner = duel.SideOf(client.Player);
			Finish(duel, 1 - runner, duel.Started ? DUEL_RESULT_CODE.ESCAPE_IN_DUEL : DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL);
		}

		/// <summary>Drawing before the bell costs a fifth of the hit points; both sides hear of it.</summary>
		public void OnHolsterFaultMessage(HolsterFaultMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel == null || !duel.Started) return;
			TPlayerData data = duel.Data[duel.SideOf(client.Player)];
			lock (duel) data.Hp = Math.Max(1, data.Hp - data.Max_hp / 5);
			foreach (PlayerState side in duel.Sides)
				side.Connection?.Send(new HolsterFaultResponseMessage { Fault_player_id = client.Player.Player.Id, Hp = data.Hp });
		}

		/// <summary>
		/// A shot: the damage the shooter counted, at most what its weapon's level does with all pellets to the head, and
		/// nothing when its gun is empty (a reload sent with the shot fills it first). The target gets the shot, both the hit points.
		/// </summary>
		public void OnShootMessage(ShootMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel == null || !duel.Started) return;
			int side = duel.SideOf(client.Player), target = 1 - side;
			double damage;
			bool dead;
			lock (duel)
			{
				if (duel.Finished) return;
				TWeaponItem weapon = duel.Weapons[side];
				TWeaponLevel level = weapon.Levels.FirstOrDefault(l => l.Level == duel.Data[side].Duel_weapon_item.Level) ?? weapon.Levels[0];
				if (msg.Reload_msg != null) duel.Bullets[side] = Math.Min(weapon.Bullet_count, (int)msg.Reload_msg.Bullets_count);
				damage = duel.Bullets[side] <= 0 ? 0 : Math.Clamp(msg.Hp, 0, level.Damage_head_shoot * Math.Max(1, weapon.Pellets_per_bullet) * Math.Max(1, weapon.Bullets_per_shoot));
				duel.Bullets[side] = Math.Max(0, duel.Bullets[side] - Math.Max(1, weapon.Bullets_per_shoot));
				duel.Data[target].Hp = Math.Max(0, duel.Data[target].Hp - (int)Math.Ceiling(damage));
				dead = duel.Data[target].Hp == 0;
			}
			duel.Sides[target].Connection?.Send(new ShootMessage { Hp = damage, Hit_part_color = msg.Hit_part_color });
			for (int s = 0; s < 2; s++)
				duel.Sides[s].Connection?.Send(new UpdateTPlayerHpMessage { My_hp = duel.Data[s].Hp, Opponent_hp = duel.Data[1 - s].Hp });
			if (dead) Finish(duel, side, DUEL_RESULT_CODE.DUEL_FINISHED);
		}

		/// <summary>The shooter's side saw the target's item work: the target's client plays it too.</summary>
		public void OnItemBeAppliedMessage(ItemBeAppliedMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel != null) duel.Sides[1 - duel.SideOf(client.Player)].Connection?.Send(new ItemBeAppliedMessage { Item_slug = msg.Item_slug });
		}

		public void OnApplyItemMessage(ApplyItemMessage msg)
		{
			Duel duel = client.Player?.Duel;
			if (duel != null) duel.Sides[1 - duel.SideOf(client.Player)].Connection?.Send(new ApplyItemMessage { Item_slug = msg.Item_slug });
		}

		/// <summary>
		/// The end of a duel. A fought duel (to the end or run from) gives the winner a bounty of 100 a level of the loser's
		/// and a tenth of the loser's money; a bounty that passes the level's bounty raises the winner a level (more hit
		/// points, money and energy back). Running before the start moves nothing, and costs the runner an energy from the
		/// server's punishRunLevel on. Both players are free again.
		/// </summary>
		void Finish(Duel duel, int winnerSide, DUEL_RESULT_CODE result)
		{
			lock (duel)
			{
				if (duel.Finished) return;
				duel.Finished = true;
			}
			TPlayer winner = duel.Sides[winnerSide].Player, loser = duel.Sides[1 - winnerSide].Player;
			int bounty = 0, money = 0;
			LevelUpMessage newLevel = null;
			lock (world)
			{
				if (result == DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL)
				{
					if (loser.Level >= world.Setting("punishRunLevel")) loser.Energy = Math.Max(0, loser.Energy - 1);
				}
				else
				{
					bounty = 100 * Math.Max(1, loser.Level);
					money = loser.Money / 10;
					loser.Money -= money;
					winner.Money += money;
					winner.Bounty += bounty;
					winner.Win_count++;
					loser.Lose_count++;
					winner.Collected_level_bounty += bounty;
					if (winner.Collected_level_bounty >= World.LevelBounty(winner.Level) && winner.Level < world.Setting("maxLevel"))
					{
						winner.Collected_level_bounty -= World.LevelBounty(winner.Level);
						winner.Level++;
						winner.Life += 10;
						winner.Money += 100;
						winner.Energy = winner.Max_energy;
						newLevel = new LevelUpMessage { Level = (short)winner.Level, Hp_increase = 10, Money_increase = 100, Wampum_increase = 0, Collected_bounty = winner.Collected_level_bounty, Current_energy = winner.Energy };
					}
					winner.Level_bounty = World.LevelBounty(winner.Level);
					loser.Level_bounty = World.LevelBounty(loser.Level);
				}
				foreach (PlayerState side in duel.Sides)
				{
					side.Duel = null;
					world.SetState(side, PLAYER_STATE.FREE);
				}
			}
			string desc = result == DUEL_RESULT_CODE.DUEL_FINISHED ? winner.Name + " outdrew " + loser.Name + "."
				: loser.Name + " ran from " + winner.Name + ".";
			// A fought duel counts toward the winner's missions (or completes the boss's). The result shows the winner as
			// before the mission's reward, which the mission scene collects, with the new mission rank.
			TPlayer shown = new HNPlayer(winner);
			MissionRankUpRewardMessage rankUp = null;
			MissionProgressMessageList progress = result == DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL || duel.Held(winnerSide) ? null
				: world.MissionProgress(duel.Sides[winnerSide], "duel", true, loser.Id, out rankUp);
			shown.Mission_rank_info = winner.Mission_rank_info;
			// A fought duel between players counts for each one in a competition (of a league's levels, from the level
			// the game shows it at), whose result carries the competition as it stands after it.
			bool[] counted = new bool[2];
			for (int s = 0; s < 2; s++)
			{
				counted[s] = result != DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL && !duel.Held(0) && !duel.Held(1)
					&& duel.Sides[s].Player.Level >= world.Setting("competitionMinLevel") && world.CompetitionInfo(duel.Sides[s], false).Group_id != -1;
				if (counted[s]) world.CompetitionDuel(duel.Sides[s], s == winnerSide);
			}
			TDialog review = result == DUEL_RESULT_CODE.DUEL_FINISHED && winner.Win_count == 1 && !duel.Held(1 - winnerSide)
				? new TDialog { Slug = "review-in-itune-first-time", Title = "Your first win", Desc = "Tell other gunslingers how you like the game.", Yes_btn = "OK" } : null;
			for (int s = 0; s < 2; s++)
			{
				if (result == DUEL_RESULT_CODE.DUEL_FINISHED)
					duel.Sides[s].Connection?.Send(new DuelFinishMessage { Result = result, Winner_id = winner.Id });
				duel.Sides[s].Connection?.Send(new DuelResult2Message
				{
					Winner = shown, Loser = loser, Result = result, Desc = desc, Desc1 = string.Empty, Desc2 = string.Empty,
					Winner_collected_bounty = bounty, Winner_collected_money = money, NewLevel = s == winnerSide ? newLevel : null,
					Mission_progress = s == winnerSide ? progress : null, Mission_rankup_reward = s == winnerSide ? rankUp : null,
					Dialog = s == winnerSide ? review : null,
					Competition_info = counted[s] ? world.CompetitionInfo(duel.Sides[s], false) : null, Show_competition_info = counted[s]
				});
			}
		}
	}
}
