// Stand-in for the game server: the answers to one connection's requests, each computed from the
// request and the server's state. A request with no On<Message> here is logged and left unanswered.
using System;

namespace GameServerStandIn
{
	public class Handlers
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
				client.Send(new SSOSignInResponseMessage { Result_code = SIGN_IN_CODE.SC_SSO_SIGN_IN_NO_USER_FOUND, Desc = "No player for this session" });
				return;
			}
			client.Player = state;
			client.Send(new SSOSignInResponseMessage { Result_code = SIGN_IN_CODE.SC_SSO_SIGN_IN_SUCCESS, Get_my_info_resp = new GetMyInfoResponseMessage { Player = state.Player } });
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
			client.Send(new SSOSignUpResponseMessage { Result_code = SIGN_UP_CODE.SUCCESS, Get_my_info_resp = new GetMyInfoResponseMessage { Player = state.Player } });
		}
	}
}
