// Stand-in for the game server: the answers to one connection's requests, each computed from the
// request and the server's state. A request with no On<Message> here (or in another part of this
// partial class) is logged and left unanswered.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class Handlers
	{
		readonly World world;
		readonly AccountService accounts;
		readonly Connection client;

		public Handlers(World world, AccountService accounts, Connection client)
		{
			this.world = world;
			this.accounts = accounts;
			this.client = client;
		}

		/// <summary>What the server sends as soon as a client connects: its settings.</summary>
		public void OnConnected()
		{
			client.Send(new GetServerSettingsResponseMessage { Server_settings = world.ServerSettings });
		}

		public void OnPingMessage(PingMessage msg)
		{
			client.Send(new PongMessage { Flag = msg.Flag, Ping_time = msg.Ping_time, Pong_time = world.Now });
		}

		public void OnPongMessage(PongMessage msg)
		{
		}

		public void OnSSOSignInMessage(SSOSignInMessage msg)
		{
			PlayerState state = world.FindBySession(msg.Session_id);
			if (state == null)
			{
				// An account with no player yet goes on to sign-up.
				if (accounts.Knows(msg.Session_id)) client.Send(new SSOSignInResponseMessage { Result_code = SIGN_IN_CODE.ACCOUNT_SIGN_UP, Desc = "No player for this account yet" });
				else client.Send(new SSOSignInResponseMessage { Result_code = SIGN_IN_CODE.SC_SSO_SIGN_IN_NO_USER_FOUND, Desc = "No player for this session" });
				return;
			}
			client.Player = state;
			state.Connection = client;
			world.SetState(state, PLAYER_STATE.FREE);
			client.Send(new SSOSignInResponseMessage { Result_code = SIGN_IN_CODE.SC_SSO_SIGN_IN_SUCCESS, Get_my_info_resp = new GetMyInfoResponseMessage { Player = state.Player, Shitlist_ids = world.ShitlistIds(state), Hnu_tutorial_fixed_step = state.TutorialStep } });
			SendDailySurprise(state);
		}

		public void OnSSOSignUpMessage(SSOSignUpMessage msg)
		{
			if (!accounts.Knows(msg.Session_id))
			{
				client.Send(new SSOSignUpResponseMessage { Result_code = SIGN_UP_CODE.NO_INVENTORY_DATA, Desc = "Unknown session" });
				return;
			}
			PlayerState state = world.FindBySession(msg.Session_id) ?? world.CreatePlayer(msg.Session_id, msg.Username);
			client.Player = state;
			state.Connection = client;
			world.SetState(state, PLAYER_STATE.FREE);
			client.Send(new SSOSignUpResponseMessage { Result_code = SIGN_UP_CODE.SUCCESS, Get_my_info_resp = new GetMyInfoResponseMessage { Player = state.Player, Shitlist_ids = world.ShitlistIds(state), Hnu_tutorial_fixed_step = state.TutorialStep } });
		}

		public void OnGetItemConfigMessage(GetItemConfigMessage msg)
		{
			client.Send(world.ItemConfig(msg.Version));
		}

		public void OnSetPlayerStateMessage(SetPlayerStateMessage msg)
		{
			if (client.Player != null) world.SetState(client.Player, (PLAYER_STATE)msg.State);
		}

		/// <summary>The saloon's list of players: the state changes of the others since the version the client has.</summary>
		public void OnListPlayersMessage(ListPlayersMessage msg)
		{
			foreach (PlayerState other in world.ChangedSince(msg.Version, client.Player))
				client.Send(new PlayerStateChangeMessage { Player_id = other.Player.Id, State = other.State, Version = other.Player.Version, Player = other.Player });
		}

		public void OnRankMessage(RankMessage msg)
		{
			int rank = msg.Range == LADDER_RANGE.MY_GANG ? world.GangRank(msg.Request_id) : world.Rank(msg.Request_id);
			RankResponseMessage answer = new RankResponseMessage { Request_id = msg.Request_id, Range = msg.Range, Filter = msg.Filter, Rank = rank };
			if (rank > 0) answer.Result_code = RANK_RESULT_CODE.OK;
			client.Send(answer);
		}
	}
}
