// Stand-in for the game server: the account side of the game's connection. A player's character moved to the
// account an email login belongs to, a Facebook link's reward, the name and gender picked at sign-up, and a sign-out.
using System;
using System.Linq;

namespace GameServerStandIn
{
	public partial class PlayerState
	{
		public bool FacebookRewarded;
	}

	public partial class World
	{
		/// <summary>The player of one session goes with another session (the account the player saved the character to).</summary>
		public void MoveSession(PlayerState state, string sessionId)
		{
			lock (bySession)
			{
				bySession.Remove(state.SessionId);
				state.SessionId = sessionId;
				bySession[sessionId] = state;
			}
		}

		/// <summary>Whether another player goes by that name (in any case).</summary>
		public bool NameTaken(string name, PlayerState except)
		{
			lock (bySession) return bySession.Values.Any(p => p != except && string.Equals(p.Player.Name, name, StringComparison.OrdinalIgnoreCase));
		}
	}

	public partial class Handlers
	{
		/// <summary>The player takes the name and gender picked at sign-up, unless the name is blank or another player's.</summary>
		public void OnSSOChangeNameMessage(SSOChangeNameMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null) return;
			string name = msg.Username == null ? "" : msg.Username.Trim();
			if (name.Length == 0)
				client.Send(new SSOChangeNameResponseMessage { Result_code = CHANGE_USERNAME_CODE.NAME_INVALID, Desc = "Please give your character a name." });
			else if (world.NameTaken(name, me))
				client.Send(new SSOChangeNameResponseMessage { Result_code = CHANGE_USERNAME_CODE.NAME_EXISTED, Desc = "The name " + name + " is taken. Please pick another." });
			else
			{
				me.Player.Name = name;
				me.Player.Is_female = msg.Is_female;
				client.Send(new SSOChangeNameResponseMessage { Result_code = CHANGE_USERNAME_CODE.SUCCESS, Get_my_info_resp = new GetMyInfoResponseMessage { Player = me.Player, Hnu_tutorial_fixed_step = me.TutorialStep } });
			}
		}

		/// <summary>The character of the old session is saved to the new session's account when that account has none;
		/// when it has one, the player is asked whether to switch to it.</summary>
		public void OnReplaceSSOAccountMessage(ReplaceSSOAccountMessage msg)
		{
			PlayerState old = world.FindBySession(msg.Old_session_id);
			if (old == null || !accounts.Knows(msg.New_session_id))
				client.Send(new ReplaceSSOAccountResponseMessage { Result_code = (REPLACE_SSOACCOUNT_CODE)0, Desc = "Unknown account" });
			else if (world.FindBySession(msg.New_session_id) != null)
				client.Send(new ReplaceSSOAccountResponseMessage { Result_code = REPLACE_SSOACCOUNT_CODE.ASK_REPLACE_SESSION_ID_INFO });
			else
			{
				world.MoveSession(old, msg.New_session_id);
				client.Send(new ReplaceSSOAccountResponseMessage { Result_code = REPLACE_SSOACCOUNT_CODE.SUCCESS });
			}
		}

		/// <summary>A player whose account has a Facebook login linked gets the link's reward in wampum once; the answer
		/// carries the player's money and wampum.</summary>
		public void OnFBLinkedMessage(FBLinkedMessage msg)
		{
			PlayerState me = client.Player;
			if (me == null || !accounts.LinkedToFacebook(msg.Session_id ?? me.SessionId))
			{
				client.Send(new FBLinkedResponseMessage { Result_code = FB_LINKED_RESULT_CODE.NOT_LINKED_TO_FB });
				return;
			}
			FB_LINKED_RESULT_CODE code = FB_LINKED_RESULT_CODE.ALREADY_REWARDED;
			lock (world)
				if (!me.FacebookRewarded)
				{
					me.FacebookRewarded = true;
					me.Player.Wampum += world.Setting("facebookLinkedReward");
					code = FB_LINKED_RESULT_CODE.SUCCESS;
				}
			client.Send(new FBLinkedResponseMessage { Result_code = code, Money = me.Player.Money, Wampum = me.Player.Wampum });
		}

		/// <summary>Signing out takes the player offline and, with a device's id, stops the player's pushes to it; no answer is sent.</summary>
		public void OnSignOutMessage(SignOutMessage msg)
		{
			if (client.Player == null) return;
			if (msg.Gcm_reg_id != null) world.UnregisterPushDevice(msg.Gcm_reg_id, client.Player);
			world.SetState(client.Player, PLAYER_STATE.OFFLINE);
			client.Player.Connection = null;
			client.Player = null;
		}
	}
}
