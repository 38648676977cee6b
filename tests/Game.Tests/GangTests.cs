using System;
using System.Net.Sockets;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GangTests
{
	/// <summary>A second player: a plain TCP client on the server stand-in, signed in, sending the game's own messages.</summary>
	sealed class SecondPlayer : IDisposable
	{
		readonly TcpClient tcp;
		readonly NetworkStream stream;
		public readonly PlayerState State;

		public SecondPlayer(GameServerHost server, string name)
		{
			State = server.World.CreatePlayer(Guid.NewGuid().ToString("N"), name);
			tcp = new TcpClient("127.0.0.1", server.Port);
			stream = tcp.GetStream();
			stream.ReadTimeout = 10000;
			Send(new SSOSignInMessage { Session_id = State.SessionId });
			Receive<SSOSignInResponseMessage>();
		}

		public void Send(object msg)
		{
			byte[] body = ThriftUtils.ThriftData(ThriftUtils.EncodeMessage(msg));
			stream.Write(BitConverter.GetBytes(body.Length));
			stream.Write(body);
		}

		/// <summary>The next message of that type (and kind) the server sends; the others are passed over.</summary>
		public T Receive<T>(Func<T, bool> which = null) where T : class
		{
			while (true)
			{
				byte[] head = new byte[4];
				stream.ReadExactly(head);
				byte[] body = new byte[BitConverter.ToInt32(head)];
				stream.ReadExactly(body);
				if (ThriftUtils.DecodeMessage((TPacket)ThriftUtils.ObjectFromThriftData(typeof(TPacket), body)) is T found && (which == null || which(found))) return found;
			}
		}

		public void Dispose() { tcp.Close(); }
	}

	static void Until(Func<bool> condition) { Assert.True(Engine.RunUntil(condition)); }

	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	/// <summary>An alert's button, once the alert shows.</summary>
	static void Answer(string button)
	{
		Until(() => Shows("[click] Button_" + button));
		Program.Run("click Button_" + button);
	}

	static bool Current<T>() where T : HNScene { return HNSceneManager.instance.currentScene is T scene && scene.Enable; }

	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	/// <summary>A player of the server's own who joins the gang, or founds one of that type when there is none yet.</summary>
	static PlayerState Member(GameServerHost server, string name, int bounty, ref Gang gang, GANG_TYPE type = GANG_TYPE.OPEN)
	{
		PlayerState p = server.World.CreatePlayer(Guid.NewGuid().ToString("N"), name);
		p.Player.Bounty = bounty;
		if (gang == null) Assert.Equal(GANG_CREATION_CODE.SUCCESS, server.World.CreateGang(p, name + "'s Gang", name.Substring(0, 3), "", type, out gang));
		else Assert.Equal(GANG_APPLY_CODE.SUCCESS, server.World.Apply(p, gang.Id, out _));
		return p;
	}

	/// <summary>The detail tab's create button, then a name and a tag, confirmed.</summary>
	static void CreateGang(string name, string tag)
	{
		Program.Run("click PersonalDetail");
		Until(() => Current<PlayerDetailScene>());
		Program.Run("click CreateAGang");
		Until(() => Current<CreateGangScene>());
		TypeAndConfirm(name, tag);
	}

	static void TypeAndConfirm(string name, string tag)
	{
		Program.Run("type gangNameInput " + name);
		Program.Run("type gangTagInput " + tag);
		Program.Run("click CreateGang");
		Answer("Yes");
	}

	static void InHideout() { Until(() => Application.loadedLevelName == "HideoutScene" && HideoutScene.instance != null && HideoutScene.instance.Enable); }

	[Fact]
	public void APlayerCreatesAGangFromTheDetailTabAndItsHideoutOpensATakenNameOrTooLongTagRefused()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Gang taken = null;
			Member(server, "Ike", 0, ref taken);
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Until(() => Current<PlayerDetailScene>());
			Program.Run("click CreateAGang");
			Until(() => Current<CreateGangScene>());
			// The tag limit (4) came with the server's settings: a longer tag is refused before anything is sent.
			Program.Run("type gangNameInput James Gang");
			Program.Run("type gangTagInput JAMES");
			Program.Run("click CreateGang");
			Until(() => Shows("The gang name or tag is too long."));
			Answer("OK");
			Until(() => Current<CreateGangScene>());
			// The server refuses a name that another gang holds, in any case.
			TypeAndConfirm("ike's gang", "JG");
			Until(() => Shows("The gang can't be made: name already taken."));
			Answer("OK");
			Until(() => Current<CreateGangScene>());

			TypeAndConfirm("James Gang", "JG");
			InHideout();
			Assert.True(Shows("James Gang"));
			Assert.Equal(GANG_ROLE.LEADER, Me(server).Player.Gang_info.Gang_role);
			Assert.Equal("JG", Me(server).Player.Gang_info.Tag);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void BeforeGangsOpenTheCreateButtonReservesAGangNameAndTheDetailTabShowsTheReservation()
	{
		GameServerHost server = PlayerStart.Server();
		server.World.ServerSettings = server.World.ServerSettings.Replace("\"enableGang\": true", "\"enableGang\": false");
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Until(() => Current<PlayerDetailScene>());
			Program.Run("click CreateAGang");
			Until(() => Current<ReserveGangScene>());
			// No name, no reservation.
			Program.Run("type gangNameInput");
			Program.Run("type gangTagInput WB");
			Program.Run("click CreateGang");
			Until(() => Shows("Enter a gang name and a tag."));
			Answer("OK");
			Until(() => Current<ReserveGangScene>());
			TypeAndConfirm("The Wild Bunch", "WB");
			Until(() => Current<GangReservedScene>() && Shows("The Wild Bunch"));
			Assert.Equal(GANG_TYPE.GANG_TYPE_DYNAMICALLY_CREATED, Me(server).Player.Gang_info.Gang_type);

			// Back from the reservation goes to the saloon; the detail tab's hideout button shows the reservation again.
			Program.Run("click Back");
			Until(() => SaloonScene.instance != null && SaloonScene.instance.Enable);
			Program.Run("click PersonalDetail");
			Until(() => Current<PlayerDetailScene>());
			Program.Run("click GoToHideout");
			Until(() => Current<GangReservedScene>() && Shows("WB"));
			Program.Run("click GangReservedScene(Clone)/Back");
			Until(() => Current<PlayerDetailScene>());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void APlayerBrowsesTheGangsAppliesToASelectiveOneOnceAndJoinsAnOpenOne()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Gang selective = null, open = null;
			PlayerState cole = Member(server, "Cole", 300, ref selective, GANG_TYPE.SELECTIVE);
			Member(server, "Ike", 100, ref open);
			Member(server, "Emmett", 0, ref open);
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Until(() => Current<PlayerDetailScene>());
			Program.Run("click JoinAGang");
			// The gangs by their members' average bounty.
			Until(() => Current<SelectGangScene>() && Shows("Cole's Gang") && Shows("Ike's Gang"));
			Assert.Equal(new[] { "Cole's Gang", "300", "Ike's Gang", "50" }, TypedInput.Show().FindAll(l => l.Contains("'s Gang") || l == "300" || l == "50"));

			Program.Run("click GangInfoItem000");
			Until(() => Current<ListGangMembersScene>() && Shows("Cole"));
			Program.Run("click Join");
			Until(() => Shows("The gang leader will look at your application."));
			Assert.Contains(selective.Applications, a => a.Player_id == Me(server).Player.Id);
			Answer("OK");
			Until(() => Current<SelectGangScene>());
			// The gang is known now: it opens at once; a second application is refused.
			Program.Run("click GangInfoItem000");
			Until(() => Current<ListGangMembersScene>());
			Program.Run("click Join");
			Until(() => Shows("You can't join this gang: already applied."));
			Answer("OK");
			Program.Run("click ListGangMembersScene(Clone)/Back");
			Until(() => Current<SelectGangScene>());

			Program.Run("click GangInfoItem001");
			Until(() => Current<ListGangMembersScene>() && Shows("Emmett"));
			Program.Run("click Join");
			Until(() => Shows("You joined the gang."));
			Answer("OK");
			InHideout();
			Assert.Equal(open.Id, HideoutScene.gangId);
			Assert.Equal(open.Id, Me(server).Player.Gang_info.Id);
			Assert.Empty(selective.Applications);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AGangMemberRowOpensThatPlayersDetail()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Gang gang = null;
			Member(server, "Ike", 100, ref gang);
			PlayerState emmett = Member(server, "Emmett", 200, ref gang);
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Until(() => Current<PlayerDetailScene>());
			Program.Run("click JoinAGang");
			Until(() => Current<SelectGangScene>() && Shows("Ike's Gang"));
			Program.Run("click GangInfoItem000");
			// The members by bounty: Emmett first.
			Until(() => Current<ListGangMembersScene>() && Shows("Emmett"));
			Program.Run("click GangMemberItem000");
			Until(() => HNSceneManager.instance.currentScene is OpponentDetailScene detail && detail.playerInfo.Id == emmett.Player.Id);
			Assert.Contains(TypedInput.Show(), l => l.StartsWith("Emmett"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	static bool Taps(string name) { return TypedInput.Show().Exists(l => l.StartsWith("[tap ") && l.EndsWith("] " + name)); }

	[Fact]
	public void TheHideoutShowsTheGangsRankPollsTheGangAndItsPageAndBackButtonsTakeTouches()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Gang richer = null;
			Member(server, "Ike", 100, ref richer);
			Member(server, "Emmett", 100, ref richer);
			PlayerStart.NewPlayerInSaloon(server);
			CreateGang("James Gang", "JG");
			InHideout();
			// Two players have more bounty (the player's own rank is 3); their gang is first on the gang ladder.
			Until(() => Shows("Rank #2"));

			// Twenty join: the next poll brings them, and the members take two pages.
			Gang mine = server.World.GangById(HideoutScene.gangId);
			Assert.Equal(GANG_EDIT_CODE.SUCCESS, server.World.EditGangType(Me(server), GANG_TYPE.OPEN));
			for (int i = 0; i < 20; i++) Member(server, "Rider" + i, 0, ref mine);
			Until(() => HideoutContext.GetInstance().gangData.Members.Count == 21);
			// A page button takes no tap while the street slides or the gang's poll reloads it: the finger tries again.
			for (int i = 0; i < 20 && !Taps("previousPageButton"); i++)
			{
				Program.Run(Taps("nextPageButton") ? "click nextPageButton" : "drag 600 480 67 480");
				Engine.Tick(90);
			}
			Assert.True(Taps("previousPageButton"));
			for (int i = 0; i < 20 && Taps("previousPageButton"); i++)
			{
				Program.Run("click previousPageButton");
				Engine.Tick(90);
			}
			Assert.False(Taps("previousPageButton"));

			Program.Run("click Back");
			Until(() => SaloonScene.instance != null && SaloonScene.instance.Enable);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheLeaderOpensTheGangFromTheDoorPutsAMemberOutAndLeavesItToTheMemberWhoJoinedWhoHearOfIt()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			using SecondPlayer ike = new SecondPlayer(server, "Ike"), cole = new SecondPlayer(server, "Cole");
			CreateGang("James Gang", "JG");
			InHideout();
			long gangId = HideoutScene.gangId;
			Program.Run("click settingsButton");
			Until(() => Current<GangSettingsScene>());
			Program.Run("click Open");
			Until(() => Current<GangSettingsScene>() && server.World.GangById(gangId).Type == GANG_TYPE.OPEN);
			Assert.Equal(GANG_TYPE.OPEN, UserContext.instance.me.Gang_info.Gang_type);

			// Ike and Cole join the open gang at once; the leader's hideout hears of it and shows them.
			ike.Send(new GangApplyMessage { Gang_id = gangId });
			Assert.True(ike.Receive<GangApplyResponseMessage>().Auto_joined);
			cole.Send(new GangApplyMessage { Gang_id = gangId });
			Assert.True(cole.Receive<GangApplyResponseMessage>().Auto_joined);
			Program.Run("click GangSettingsScene(Clone)/Back");
			InHideout();
			Until(() => Shows("Ike") && Shows("Cole"));

			// The leader puts Cole out from his detail; Cole hears of it, and the hideout no longer shows him.
			Until(() => Taps("Opponent_" + cole.State.Player.Id + "/male"));
			Program.Run("click Opponent_" + cole.State.Player.Id + "/male");
			Until(() => HNSceneManager.instance.currentScene is OpponentDetailScene detail && detail.Enable);
			Program.Run("click Kick");
			Answer("Yes");
			Assert.Equal(GANG_PLAYER_STATUS_CHANGE_CODE.KICKED_OUT, cole.Receive<GangPlayerStatusChangedMessage>().Status_change);
			// The detail takes touches again once the kick's answer has come.
			Until(() => HNSceneManager.instance.currentScene is OpponentDetailScene detail && detail.Enable);
			Program.Run("click OpponentDetailScene(Clone)/Back");
			InHideout();
			Until(() => !Shows("Cole"));

			// Leaving asks first: No keeps the gang. Back from a member, the street shows the members: a drag brings the door in.
			for (int i = 0; i < 10 && !Taps("settingsButton"); i++)
			{
				Program.Run("drag 67 480 400 480");
				Engine.Tick(60);
			}
			Program.Run("click settingsButton");
			Until(() => Current<GangSettingsScene>());
			Program.Run("click QuitGang");
			Until(() => Shows("Leave your gang?"));
			Answer("No");
			Until(() => Current<GangSettingsScene>());
			Program.Run("click QuitGang");
			Answer("Yes");
			Until(() => SaloonScene.instance != null && SaloonScene.instance.Enable);
			Assert.Null(UserContext.instance.me.Gang_info);
			// Ike heard of Cole before; now the leader leaves and the gang is his.
			Assert.Equal(UserContext.instance.me.Id, ike.Receive<GangPlayerStatusChangedMessage>(m => m.Status_change == GANG_PLAYER_STATUS_CHANGE_CODE.LEFT_GANG).Player_id);
			GangPlayerStatusChangedMessage promoted = ike.Receive<GangPlayerStatusChangedMessage>();
			Assert.Equal(GANG_PLAYER_STATUS_CHANGE_CODE.PROMOTED, promoted.Status_change);
			Assert.Equal(ike.State.Player.Id, promoted.Player_id);
			Assert.Equal(GANG_ROLE.LEADER, promoted.Player_gang_info.Gang_role);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
