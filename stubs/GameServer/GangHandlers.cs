// Stand-in for the game server: the answers to the gang screens (create or reserve a gang, the gang
// ladder, a gang's members, apply, the players' briefs and details, the gang's settings, kick, leave). A
// change of membership goes out to the gang's other members as a GangPlayerStatusChangedMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public partial class Handlers
	{
		/// <summary>The dialog the client shows for a refused request.</summary>
		static TDialog Refusal(string text)
		{
			return new TDialog { Title = "Gang", Desc = text, Yes_btn = "OK" };
		}

		/// <summary>A member's change goes to the gang's members, but for the one who made it.</summary>
		void TellMembers(Gang gang, long playerId, GANG_PLAYER_STATUS_CHANGE_CODE change, TPlayerGangBrief info, long except)
		{
			foreach (PlayerState m in gang.Members.ToList())
				if (m.Player.Id != except) m.Connection?.Send(new GangPlayerStatusChangedMessage { Player_id = playerId, Status_change = change, Player_gang_info = info });
		}

		public void OnGangCreationMessage(GangCreationMessage msg)
		{
			if (client.Player == null) return;
			GANG_CREATION_CODE code = world.CreateGang(client.Player, msg.Gang_name, msg.Gang_tag, msg.Gang_motto, msg.Gang_type, out Gang gang);
			GangCreationResponseMessage answer = new GangCreationResponseMessage { Result_code = code };
			if (code == GANG_CREATION_CODE.SUCCESS) answer.Gang_data = world.GangData(gang, GANG_LIST_MEMBER_TYPE.ALL);
			else answer.Dialog = Refusal("The gang can't be made: " + code.ToString().ToLowerInvariant().Replace('_', ' ') + ".");
			client.Send(answer);
		}

		/// <summary>An unknown gang is answered with its id alone, so the screen that asked knows which gang is gone.</summary>
		public void OnGangInfoMessage(GangInfoMessage msg)
		{
			Gang gang = world.GangById(msg.Gang_id);
			if (gang == null) client.Send(new GangInfoResponseMessage { Result_code = GANG_INFO_CODE.INVALID_GANG_ID, Gang_data = new TGang { Id = msg.Gang_id } });
			else client.Send(new GangInfoResponseMessage { Result_code = GANG_INFO_CODE.SUCCESS, Gang_data = world.GangData(gang, msg.List_type) });
		}

		/// <summary>
		/// The gangs to join (LadderMessage WEEK, GANG): each row the gang's id, its name as {"name": ...} and its
		/// average bounty. False for another ladder, which this part leaves to the ladders' answer.
		/// </summary>
		public bool AnswerGangLadder(LadderMessage msg)
		{
			if (msg.Range != LADDER_RANGE.WEEK || msg.Filter != LADDER_FILTER.GANG) return false;
			List<Gang> ladder = world.GangLadder();
			client.Send(new LadderResponseMessage
			{
				Code = LADDER_CODE.SUCCESS, Range = msg.Range, Filter = msg.Filter,
				Ladder = ladder.Select((g, i) => new TLadderInfo { Id = g.Id, Name = MiniJSON.JsonEncode(new Hashtable { { "name", g.Name } }), Rank = i + 1, Value = g.AverageBounty }).ToList()
			});
			return true;
		}

		public void OnGangApplyMessage(GangApplyMessage msg)
		{
			if (client.Player == null) return;
			GANG_APPLY_CODE code = world.Apply(client.Player, msg.Gang_id, out bool joined);
			GangApplyResponseMessage answer = new GangApplyResponseMessage { Result_code = code, Gang_id = msg.Gang_id, Auto_joined = joined };
			if (joined)
			{
				answer.Player_gang_info = client.Player.Player.Gang_info;
				TellMembers(world.GangById(msg.Gang_id), client.Player.Player.Id, GANG_PLAYER_STATUS_CHANGE_CODE.JOINED_GANG, client.Player.Player.Gang_info, client.Player.Player.Id);
			}
			if (code != GANG_APPLY_CODE.SUCCESS) answer.Dialog = Refusal("You can't join this gang: " + code.ToString().ToLowerInvariant().Replace('_', ' ') + ".");
			client.Send(answer);
		}

		/// <summary>A player's details; the stand-in keeps no shitlist here, so no one is on the asker's.</summary>
		/// <summary>Each known player's brief: the id and the gang, none for a player in no gang.</summary>
		public void OnGetPlayersBriefMessage(GetPlayersBriefMessage msg)
		{
			List<TPlayerBrief> briefs = new List<TPlayerBrief>();
			foreach (long id in msg.Player_ids ?? new List<long>())
			{
				PlayerState p = world.PlayerById(id);
				if (p == null) continue;
				TPlayerBrief brief = new TPlayerBrief { Id = id };
				if (p.Player.Gang_info != null) brief.Gang_info = p.Player.Gang_info;
				briefs.Add(brief);
			}
			client.Send(new GetPlayersBriefResponseMessage { Players = briefs });
		}

		public void OnGangEditSettingsMessage(GangEditSettingsMessage msg)
		{
			if (client.Player == null) return;
			GANG_EDIT_CODE code = world.EditGangType(client.Player, msg.New_type);
			GangEditSettingsResponseMessage answer = new GangEditSettingsResponseMessage { Result_code = code, New_type = msg.New_type };
			if (code != GANG_EDIT_CODE.SUCCESS) answer.Dialog = Refusal("The gang's settings stay: " + code.ToString().ToLowerInvariant().Replace('_', ' ') + ".");
			client.Send(answer);
		}

		/// <summary>The one put out hears of it as the members do.</summary>
		public void OnGangKickMessage(GangKickMessage msg)
		{
			if (client.Player == null) return;
			GANG_OPERATE_CODE code = world.Kick(client.Player, msg.Target_player_id, out Gang gang);
			GangKickResponseMessage answer = new GangKickResponseMessage { Result_code = code };
			if (code != GANG_OPERATE_CODE.SUCCESS) answer.Dialog = Refusal("The member stays: " + code.ToString().ToLowerInvariant().Replace('_', ' ') + ".");
			client.Send(answer);
			if (code != GANG_OPERATE_CODE.SUCCESS) return;
			TellMembers(gang, msg.Target_player_id, GANG_PLAYER_STATUS_CHANGE_CODE.KICKED_OUT, null, client.Player.Player.Id);
			world.PlayerById(msg.Target_player_id)?.Connection?.Send(new GangPlayerStatusChangedMessage { Player_id = msg.Target_player_id, Status_change = GANG_PLAYER_STATUS_CHANGE_CODE.KICKED_OUT });
		}

		public void OnGangLeaveMessage(GangLeaveMessage msg)
		{
			if (client.Player == null) return;
			long id = client.Player.Player.Id;
			GANG_LEAVE_CODE code = world.Leave(client.Player, out Gang gang, out PlayerState newLeader);
			GangLeaveResponseMessage answer = new GangLeaveResponseMessage { Result_code = code };
			if (code != GANG_LEAVE_CODE.SUCCESS) answer.Dialog = Refusal("You are in no gang.");
			client.Send(answer);
			if (code != GANG_LEAVE_CODE.SUCCESS) return;
			TellMembers(gang, id, GANG_PLAYER_STATUS_CHANGE_CODE.LEFT_GANG, null, id);
			if (newLeader != null) TellMembers(gang, newLeader.Player.Id, GANG_PLAYER_STATUS_CHANGE_CODE.PROMOTED, newLeader.Player.Gang_info, id);
		}
	}
}
