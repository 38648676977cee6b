// Stand-in for the game server: the gangs, in memory. A gang keeps its members in the order they
// joined (the leader first) and the applications waiting for its leader; a member's role and join
// time are in the player's own gang brief (TPlayer.Gang_info), as the client reads them. The limits
// come from the "gangServerSettings" object of settings.json, the same the client reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public class Gang
	{
		public long Id;
		public string Name, Tag, Motto;
		public GANG_TYPE Type;
		public double CreateTime;
		public readonly List<PlayerState> Members = new List<PlayerState>();
		public readonly List<TGangApplication> Applications = new List<TGangApplication>();

		/// <summary>The average bounty of the members: the gang ladder's value.</summary>
		public long AverageBounty { get { return Members.Count == 0 ? 0 : (long)Members.Average(m => m.Player.Bounty); } }
	}

	public partial class World
	{
		readonly List<Gang> gangs = new List<Gang>();
		long nextGangId = 1;

		/// <summary>A number from the gang settings.</summary>
		public int GangSetting(string key)
		{
			return Convert.ToInt32(((Hashtable)((Hashtable)MiniJSON.JsonDecode(ServerSettings))["gangServerSettings"])[key]);
		}

		public PlayerState PlayerById(long id)
		{
			lock (bySession) return bySession.Values.FirstOrDefault(p => p.Player.Id == id);
		}

		public Gang GangById(long id)
		{
			lock (gangs) return gangs.FirstOrDefault(g => g.Id == id);
		}

		/// <summary>
		/// A new gang led by the player, or why not: the name and tag (trimmed) must be given, fit the settings'
		/// lengths and be nobody else's (in any case); the player must be in no gang, have the level and the wampum
		/// it costs, which is paid.
		/// </summary>
		public GANG_CREATION_CODE CreateGang(PlayerState founder, string name, string tag, string motto, GANG_TYPE type, out Gang gang)
		{
			gang = null;
			name = (name ?? string.Empty).Trim();
			tag = (tag ?? string.Empty).Trim();
			TPlayer p = founder.Player;
			if (name.Length == 0) return GANG_CREATION_CODE.INVALID_GANG_NAME;
			if (name.Length > GangSetting("gang_name_max_length")) return GANG_CREATION_CODE.NAME_TOO_LONG;
			if (tag.Length == 0) return GANG_CREATION_CODE.INVALID_GANG_TAG;
			if (tag.Length > GangSetting("gang_tag_max_length")) return GANG_CREATION_CODE.TAG_TOO_LONG;
			if ((motto ?? string.Empty).Length > GangSetting("gang_motto_max_length")) return GANG_CREATION_CODE.MOTTO_TOO_LONG;
			if (type != GANG_TYPE.OPEN && type != GANG_TYPE.SELECTIVE && type != GANG_TYPE.CLOSED && type != GANG_TYPE.GANG_TYPE_DYNAMICALLY_CREATED) return GANG_CREATION_CODE.INVALID_GANG_TYPE;
			if (p.Gang_info != null) return GANG_CREATION_CODE.ALREADY_MEMBER_OF_GANG;
			if (p.Level < GangSetting("create_gang_required_level")) return GANG_CREATION_CODE.NOT_REACH_REQUIRED_LEVEL;
			int price = GangSetting("create_gang_needed_wampum");
			if (p.Wampum < price) return GANG_CREATION_CODE.NOT_ENOUGH_WAMPUM;
			lock (gangs)
			{
				if (gangs.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase))) return GANG_CREATION_CODE.NAME_ALREADY_TAKEN;
				if (gangs.Any(g => string.Equals(g.Tag, tag, StringComparison.OrdinalIgnoreCase))) return GANG_CREATION_CODE.TAG_ALREADY_TAKEN;
				gang = new Gang { Id = nextGangId++, Name = name, Tag = tag, Motto = motto, Type = type, CreateTime = Now };
				gangs.Add(gang);
				p.Wampum -= price;
				Join(gang, founder, GANG_ROLE.LEADER);
			}
			return GANG_CREATION_CODE.SUCCESS;
		}

		void Join(Gang gang, PlayerState player, GANG_ROLE role)
		{
			gang.Members.Add(player);
			gang.Applications.RemoveAll(a => a.Player_id == player.Player.Id);
			foreach (Gang other in gangs) other.Applications.RemoveAll(a => a.Player_id == player.Player.Id);
			player.Player.Gang_info = new TPlayerGangBrief { Id = gang.Id, Name = gang.Name, Tag = gang.Tag, Gang_type = gang.Type, Gang_role = role, Join_time = Now };
		}

		/// <summary>
		/// The player asks to join: an open gang takes the player at once (true), a selective one keeps the
		/// application for its leader; a closed or reserved gang takes no applications.
		/// </summary>
		public GANG_APPLY_CODE Apply(PlayerState player, long gangId, out bool joined)
		{
			joined = false;
			lock (gangs)
			{
				Gang gang = gangs.FirstOrDefault(g => g.Id == gangId);
				if (gang == null) return GANG_APPLY_CODE.INVALID_GANG_ID;
				if (player.Player.Gang_info != null) return GANG_APPLY_CODE.ALREADY_MEMBER_OF_GANG;
				if (gang.Type != GANG_TYPE.OPEN && gang.Type != GANG_TYPE.SELECTIVE) return GANG_APPLY_CODE.GANG_APPLY_FORBIDDEN;
				if (gang.Applications.Any(a => a.Player_id == player.Player.Id)) return GANG_APPLY_CODE.ALREADY_APPLIED;
				if (gang.Type == GANG_TYPE.OPEN)
				{
					Join(gang, player, GANG_ROLE.REGULAR_MEMBER);
					joined = true;
				}
				else gang.Applications.Add(new TGangApplication { Player_id = player.Player.Id, Player_name = player.Player.Name, Apply_time = Now });
			}
			return GANG_APPLY_CODE.SUCCESS;
		}

		/// <summary>The leader or a veteran sets who may join; the members' gang briefs follow.</summary>
		public GANG_EDIT_CODE EditGangType(PlayerState player, GANG_TYPE type)
		{
			TPlayerGangBrief info = player.Player.Gang_info;
			if (info == null) return GANG_EDIT_CODE.OPERATOR_NOT_MEMBER_OF_GANG;
			if (info.Gang_role == GANG_ROLE.REGULAR_MEMBER) return GANG_EDIT_CODE.OPERATOR_WITHOUT_PRIVILEGE;
			if (type != GANG_TYPE.OPEN && type != GANG_TYPE.SELECTIVE && type != GANG_TYPE.CLOSED) return GANG_EDIT_CODE.INVALID_GANG_TYPE;
			lock (gangs)
			{
				Gang gang = gangs.First(g => g.Id == info.Id);
				gang.Type = type;
				foreach (PlayerState m in gang.Members) m.Player.Gang_info.Gang_type = type;
			}
			return GANG_EDIT_CODE.SUCCESS;
		}

		/// <summary>
		/// The player leaves the gang; the last one to leave breaks it up. A leader who leaves hands the gang
		/// to the member who joined first after them (the new leader, or null).
		/// </summary>
		public GANG_LEAVE_CODE Leave(PlayerState player, out Gang gang, out PlayerState newLeader)
		{
			gang = null;
			newLeader = null;
			TPlayerGangBrief info = player.Player.Gang_info;
			if (info == null) return GANG_LEAVE_CODE.OPERATOR_NOT_MEMBER_OF_GANG;
			lock (gangs)
			{
				gang = gangs.First(g => g.Id == info.Id);
				gang.Members.Remove(player);
				player.Player.Gang_info = null;
				if (gang.Members.Count == 0) gangs.Remove(gang);
				else if (info.Gang_role == GANG_ROLE.LEADER)
				{
					newLeader = gang.Members[0];
					newLeader.Player.Gang_info.Gang_role = GANG_ROLE.LEADER;
				}
			}
			return GANG_LEAVE_CODE.SUCCESS;
		}

		/// <summary>A leader or veteran puts a member of a lower role out of the gang.</summary>
		public GANG_OPERATE_CODE Kick(PlayerState player, long targetId, out Gang gang)
		{
			gang = null;
			TPlayerGangBrief info = player.Player.Gang_info;
			if (info == null) return GANG_OPERATE_CODE.OPERATOR_NOT_MEMBER_OF_GANG;
			if (info.Gang_role == GANG_ROLE.REGULAR_MEMBER) return GANG_OPERATE_CODE.OPERATOR_WITHOUT_PRIVILEGE;
			lock (gangs)
			{
				gang = gangs.First(g => g.Id == info.Id);
				PlayerState target = gang.Members.FirstOrDefault(m => m.Player.Id == targetId);
				if (target == null) return GANG_OPERATE_CODE.TARGET_PLAYER_NOT_MEMBER_OF_GANG;
				if (target.Player.Gang_info.Gang_role <= info.Gang_role) return GANG_OPERATE_CODE.TARGET_PLAYER_UNOPERABLE;
				gang.Members.Remove(target);
				target.Player.Gang_info = null;
			}
			return GANG_OPERATE_CODE.SUCCESS;
		}

		/// <summary>The gang as the client shows it; the top list has the members by bounty, the others in joining order.</summary>
		public TGang GangData(Gang gang, GANG_LIST_MEMBER_TYPE listType)
		{
			lock (gangs)
			{
				IEnumerable<PlayerState> members = listType == GANG_LIST_MEMBER_TYPE.TOP ? gang.Members.OrderByDescending(m => m.Player.Bounty) : gang.Members;
				return new TGang
				{
					Id = gang.Id, Name = gang.Name, Tag = gang.Tag, Motto = gang.Motto ?? string.Empty, Gang_type = gang.Type,
					Gang_category = GANG_CATEGORY.REAL_PLAYER_GANG, Create_time = gang.CreateTime, Member_count = (byte)gang.Members.Count,
					Members = members.Select(m => new TGangPlayerBrief
					{
						Id = m.Player.Id, Name = m.Player.Name, Level = m.Player.Level, Bounty = m.Player.Bounty, Is_female = m.Player.Is_female,
						Dressing = m.Player.Dressing, State = m.State, Gang_role = m.Player.Gang_info.Gang_role, Join_time = m.Player.Gang_info.Join_time
					}).ToList()
				};
			}
		}

		/// <summary>The gangs by average bounty, highest first (the older gang first on a tie).</summary>
		public List<Gang> GangLadder()
		{
			lock (gangs) return gangs.OrderByDescending(g => g.AverageBounty).ThenBy(g => g.Id).ToList();
		}

		/// <summary>The gang's place on the gang ladder (1 is the top); 0 for an unknown gang.</summary>
		public int GangRank(long gangId)
		{
			return GangLadder().FindIndex(g => g.Id == gangId) + 1;
		}
	}
}
