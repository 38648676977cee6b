// Stand-in for the game server: the player's own screens and an opponent's detail. Journals (what
// others did to a player), a player looked up by id, shitlist adds and removes, blocks, steals, gang invitations,
// the daily surprise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		public readonly List<TJournal> Journals = new List<TJournal>();
		public readonly HashSet<long> Blocked = new HashSet<long>();
		/// <summary>The kinds of push message the player turned off.</summary>
		public List<APNS_TYPE> OffApns = new List<APNS_TYPE>();
		/// <summary>The days in a row the player took the daily surprise, and the last day (days since 1970) taken.</summary>
		public int SurpriseDays;
		public long SurpriseTakenDay = -1;
	}

	public partial class World
	{
		/// <summary>A journal entry for the player about what another did: the other's name links to their detail.</summary>
		public void AddJournal(PlayerState to, PlayerState by, string what)
		{
			lock (to.Journals) to.Journals.Insert(0, new TJournal { Desc = "<a href=\"redirect://opp_detail/player_id=" + by.Player.Id + "\">" + by.Player.Name + "</a> " + what, Timestamp = Now });
		}

		/// <summary>The players each gang invited (by gang id).</summary>
		readonly Dictionary<long, HashSet<long>> invitations = new Dictionary<long, HashSet<long>>();

		/// <summary>A leader or veteran invites a player in no gang to theirs, once.</summary>
		public GANG_INVITE_CODE Invite(PlayerState player, long targetId)
		{
			TPlayerGangBrief info = player.Player.Gang_info;
			if (info == null) return GANG_INVITE_CODE.OPERATOR_NOT_MEMBER_OF_GANG;
			if (info.Gang_role == GANG_ROLE.REGULAR_MEMBER) return GANG_INVITE_CODE.OPERATOR_WITHOUT_PRIVILEGE;
			PlayerState target = PlayerById(targetId);
			if (target == null) return GANG_INVITE_CODE.TARGET_PLAYER_NOT_EXIST;
			if (target.Player.Gang_info != null)
				return target.Player.Gang_info.Id == info.Id ? GANG_INVITE_CODE.TARGET_PLAYER_ALREADY_MEMBER_OF_THIS_GANG : GANG_INVITE_CODE.TARGET_PLAYER_ALREADY_MEMBER_OF_ANOTHER_GANG;
			lock (invitations)
			{
				if (!invitations.TryGetValue(info.Id, out HashSet<long> invited)) invitations[info.Id] = invited = new HashSet<long>();
				return invited.Add(targetId) ? GANG_INVITE_CODE.SUCCESS : GANG_INVITE_CODE.ALREADY_SEND_INVITATION;
			}
		}

		long Today { get { return (long)(Now / 86400); } }

		/// <summary>The surprise's day (1 unless yesterday's was taken) and whether yesterday's was; none once today's is taken.</summary>
		public int SurpriseDay(PlayerState player, out bool lastTaken)
		{
			lastTaken = player.SurpriseTakenDay == Today - 1;
			return player.SurpriseTakenDay == Today ? 0 : lastTaken ? player.SurpriseDays + 1 : 1;
		}

		/// <summary>A day's rewards from the server settings' "dailySurprise" list, one after the other: two [slug, count] pairs.</summary>
		public ArrayList SurpriseRewards(int day)
		{
			ArrayList days = (ArrayList)((Hashtable)MiniJSON.JsonDecode(ServerSettings))["dailySurprise"];
			return (ArrayList)days[(day - 1) % days.Count];
		}

		/// <summary>Today's surprise is taken: its wampum and money go to the player.</summary>
		public bool TakeSurprise(PlayerState player)
		{
			int day = SurpriseDay(player, out bool lastTaken);
			if (day == 0) return false;
			lock (player)
			{
				foreach (ArrayList reward in SurpriseRewards(day))
				{
					if ((string)reward[0] == "wampum") player.Player.Wampum += Convert.ToInt32(reward[1]);
					if ((string)reward[0] == "money") player.Player.Money += Convert.ToInt32(reward[1]);
				}
				player.SurpriseDays = day;
				player.SurpriseTakenDay = Today;
			}
			return true;
		}
	}

	public partial class Handlers
	{
		/// <summary>At sign-in, the daily surprise not yet taken today: the next five days' rewards, as the client's screen lists them.</summary>
		void SendDailySurprise(PlayerState player)
		{
			int day = world.SurpriseDay(player, out bool lastTaken);
			if (day == 0) return;
			Hashtable items = new Hashtable();
			for (int i = 0; i < 5; i++) items[day.ToString() + i] = world.SurpriseRewards(day + i);
			string data = MiniJSON.JsonEncode(new Hashtable { { "days", day }, { "last_collected", lastTaken }, { "items", items } });
			client.Send(new DialogMessage { Dialog = new TDialog { Slug = "daily_surprise", Desc = data } });
		}

		public void OnDialogResultMessage(DialogResultMessage msg)
		{
			if (client.Player != null && msg.Slug == "daily_surprise" && msg.Button == "yes" && world.TakeSurprise(client.Player))
				client.Send(new GetMyInfoResponseMessage { Player = client.Player.Player, Hnu_tutorial_fixed_step = client.Player.TutorialStep });
		}

		public void OnGangInviteMessage(GangInviteMessage msg)
		{
			if (client.Player == null) return;
			GANG_INVITE_CODE code = world.Invite(client.Player, msg.Target_player_id);
			GangInviteResponseMessage answer = new GangInviteResponseMessage { Result_code = code };
			if (code != GANG_INVITE_CODE.SUCCESS && code != GANG_INVITE_CODE.ALREADY_SEND_INVITATION)
				answer.Dialog = new TDialog { Title = "Gang", Desc = "No invitation sent: " + code.ToString().ToLowerInvariant().Replace('_', ' ') + ".", Yes_btn = "OK" };
			client.Send(answer);
		}

		/// <summary>The kinds of push message, in one section (the client shows the ones it offers switches for), and the ones the player turned off.</summary>
		public void OnGetAPNSettingsInfoMessage(GetAPNSettingsInfoMessage msg)
		{
			if (client.Player == null) return;
			List<TAPN> kinds = Enum.GetValues(typeof(APNS_TYPE)).Cast<APNS_TYPE>().Distinct()
				.Select(t => new TAPN { Type = t, Title = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(t.ToString().Replace('_', ' ').ToLowerInvariant()) }).ToList();
			lock (client.Player.OffApns)
				client.Send(new GetAPNSettingsInfoResponseMessage { Apns_info = new List<TAPNsList> { new TAPNsList { Title = "Notifications", Apns = kinds } }, Off_apns = new List<APNS_TYPE>(client.Player.OffApns) });
		}

		public void OnChangeAPNSettingsMessage(ChangeAPNSettingsMessage msg)
		{
			if (client.Player != null && msg.Off_apns != null) lock (client.Player.OffApns) client.Player.OffApns = new List<APNS_TYPE>(msg.Off_apns.Distinct());
		}

		public void OnListJournalMessage(ListJournalMessage msg)
		{
			PlayerState state = world.PlayerById(msg.Player_id);
			List<TJournal> journals = new List<TJournal>();
			if (state != null && state == client.Player) lock (state.Journals) journals.AddRange(state.Journals);
			client.Send(new ListJournalResponseMessage { Player_id = msg.Player_id, Journals = journals });
		}

		public void OnBlockPlayerMessage(BlockPlayerMessage msg)
		{
			bool known = client.Player != null && world.PlayerById(msg.Player_id) != null;
			if (known) client.Player.Blocked.Add(msg.Player_id);
			client.Send(new BlockPlayerResponseMessage { Code = known ? GENERIC_CODE.SUCCESS : GENERIC_CODE.FAILED });
		}

		public void OnUnblockPlayerMessage(UnblockPlayerMessage msg)
		{
			bool removed = client.Player != null && client.Player.Blocked.Remove(msg.Player_id);
			client.Send(new UnblockPlayerResponseMessage { Code = removed ? GENERIC_CODE.SUCCESS : GENERIC_CODE.FAILED });
		}

		/// <summary>A steal takes a tenth of the opponent's silver for one energy and counts toward the thief's missions; with no
		/// energy left nothing moves and the server says why.</summary>
		public void OnStealMoneyMessage(StealMoneyMessage msg)
		{
			PlayerState me = client.Player, other = world.PlayerById(msg.Opponent_id);
			if (me == null || other == null || other == me) return;
			if (me.Player.Energy <= 0)
			{
				client.Send(new StealMoneyResponseMessage { Steal_money = 0, Opponent_money = 0, Is_cost_energy = false });
				client.Send(new DialogMessage { Dialog = new TDialog { Title = "Exhausted", Desc = "You need energy to steal. Wait for it to come back or get juiced.", No_btn = "OK" } });
				return;
			}
			int stolen;
			lock (world)
			{
				stolen = other.Player.Money / 10;
				other.Player.Money -= stolen;
				me.Player.Money += stolen;
				me.Player.Energy--;
			}
			world.AddJournal(other, me, "stole $" + stolen + " from you.");
			MissionProgressMessageList progress = world.MissionProgress(me, "steal", true, other.Player.Id, out MissionRankUpRewardMessage rankUp);
			client.Send(new StealMoneyResponseMessage { Steal_money = stolen, Opponent_money = other.Player.Money, Is_cost_energy = true, Mission_progress = progress, Mission_rankup_reward = rankUp });
		}
	}
}
