/*
 * Plays the signed-in player through the shitlist, telegram and gang chat screens against a local
 * game server. Other players are created directly in the server's world; where they must be online
 * or send messages, they sign in over a plain TCP connection. Restart brings the client back up on
 * the same prefs folder, so server-side changes made in between get loaded. Screens are driven by
 * the clickable names TypedInput shows, and every test stops the server in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ShitlistTelegramTests
{
	/// <summary>A second player online: made in the server's state and signed in by a plain TCP client.</summary>
	static Connection SecondPlayer(GameServerHost server, string name)
	{
		// The session id is "s-" plus the name, the same key Named uses to find the player. The
		// sign-in is sent without waiting for its answer.
		server.World.CreatePlayer("s-" + name, name);
		Connection c = new Connection(new TcpClient("127.0.0.1", server.Port));
		c.Send(new SSOSignInMessage { Session_id = "s-" + name });
		return c;
	}

	/// <summary>The next message of that type the TCP client gets.</summary>
	static T Next<T>(Connection c) where T : class
	{
		// Reads on a worker task and skips messages of other types. If Receive returns null, the
		// read ends with null. After ten seconds without a match the assert fails.
		Task<T> read = Task.Run(() => { object m; while ((m = c.Receive()) != null) if (m is T t) return t; return null; });
		Assert.True(read.Wait(10000));
		return read.Result;
	}

	/// <summary>
	/// Finds the signed-in client's server record by the session id the client saved in prefs.
	/// </summary>
	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	static PlayerState Named(GameServerHost server, string name) { return server.World.FindBySession("s-" + name); }

	/// <summary>The Player starts again on its prefs folder: the saved session signs in and the saloon begins.</summary>
	static void Restart(GameServerHost server)
	{
		// The wait needs the Practice object in the saloon as well as an enabled saloon. On
		// failure the message names whichever scene is current.
		string folder = PlayerPrefs.Folder;
		SocketsManager.instance.DisconnectFromServer();
		PlayerStart.Start(server, folder);
		bool ok = Engine.RunUntil(() => SaloonScene.instance != null && UnityEngine.Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable);
		Assert.True(ok, "no saloon after the restart: " + HNSceneManager.instance?.currentScene);
	}

	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	static bool SceneIs<T>() { return HNSceneManager.instance.currentScene is T; }

	/// <summary>Frames until that screen is on top and takes touches (its transition over; its list comes with the server's answer).</summary>
	static void WaitFor<T>()
	{
		Assert.True(Engine.RunUntil(() => SceneIs<T>() && HNSceneManager.instance.currentScene.Enable));
		// Thirty further frames let the screen settle after it first takes touches.
		Engine.Tick(30);
	}

	/// <summary>Taps the saloon character of the other player.</summary>
	static void TapOpponent()
	{
		string tap = null;
		// Takes the first tap line that names an Opponent_ object and clicks the text after "] ",
		// which is that object's name.
		Assert.True(Engine.RunUntil(() => (tap = TypedInput.Show().FirstOrDefault(l => l.Contains("] Opponent_"))) != null));
		Program.Run("click " + tap.Substring(tap.IndexOf("] ") + 2));
		WaitFor<OpponentDetailScene>();
	}

	[Fact]
	public void MyShitlistComesInPagesAndItsRowsOpenThePlayer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			SecondPlayer(server, "Bob");
			PlayerStart.NewPlayerInSaloon(server);
			// The online player is already made; the other two are created here if missing. With a
			// page size of 2, the first page leaves one of the three names off.
			foreach (string name in new[] { "Bob", "Carl", "Dan" })
				server.World.AddToShitlist(Me(server), Named(server, name) ?? server.World.CreatePlayer("s-" + name, name));
			server.World.ShitlistPageSize = 2;
			Restart(server);
			// Restart loaded the shitlist the server now holds, so the client has three ids.
			Assert.Equal(3, UserContext.instance.shitlistIdSet.Count);
			// With a shitlist the navigation bar asks how many of it are online: Bob.
			Assert.True(Engine.RunUntil(() => UserContext.instance.shitlistOnlineCount == 1));

			Program.Run("click Shitlist");
			// The first page shows two rows and a count of the one left over. View more brings in
			// the third row.
			Assert.True(Engine.RunUntil(() => Shows("Carl") && Shows("1 more on your shitlist")));
			Assert.False(Shows("Dan"));
			Program.Run("click ViewMorePeople(Clone)/ViewMorePeopleBtn");
			Assert.True(Engine.RunUntil(() => Shows("Dan") && Shows("Bob")));

			long bob = Named(server, "Bob").Player.Id;
			// The nearby tab lists the online player, with a checkbox and an item that opens the
			// player, and does not list the offline one.
			Program.Run("click NearbyShitlist");
			Assert.True(Engine.RunUntil(() => Shows("[click] " + bob + "-ShitlistCheckbox") && !Shows("Carl")));
			Program.Run("click " + bob + "-ShitlistItem");
			Assert.True(Engine.RunUntil(() => SceneIs<OpponentDetailScene>() && Shows("Bob")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AddingByIdPutsThePlayerOnTheShitlistAndBackLeavesTheListOpen()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// The new player starts with no shitlist. The id typed in is the player's own, which
			// the server refuses.
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState eve = server.World.CreatePlayer("s-Eve", "Eve");
			Program.Run("click Shitlist");
			WaitFor<ShitlistScene>();
			Program.Run("click Social");
			WaitFor<AddFriendScene>();
			Assert.True(Shows("VALDENIA " + Me(server).Player.Hn_id));

			// One's own id fails: nothing is added.
			Program.Run("type input " + Me(server).Player.Hn_id);
			Program.Run("click AddToShitlistBtn");
			// The scene takes touches again with the server's answer.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.Enable));
			Assert.Empty(UserContext.instance.shitlistIdSet);
			Assert.False(Shows("[click] Button_OK"));

			// A known id adds the player on both sides: the client's set and the server's list
			// each hold exactly that id.
			Program.Run("type input " + eve.Player.Hn_id);
			Program.Run("click AddToShitlistBtn");
			Assert.True(Engine.RunUntil(() => Shows("Eve is on your shitlist now.")));
			Assert.Equal(new[] { eve.Player.Id }, UserContext.instance.shitlistIdSet);
			Assert.Equal(new[] { eve.Player.Id }, Me(server).Shitlist);
			// Closing the dialog and going Back must land on the shitlist screen once the
			// transition frames have passed.
			Program.Run("click Button_OK");
			Program.Run("click Back");
			Engine.Tick(60);
			Assert.True(SceneIs<ShitlistScene>());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void RemoveTakesThePlayerOffTheShitlist()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState bob = server.World.CreatePlayer("s-Bob", "Bob"), carl = server.World.CreatePlayer("s-Carl", "Carl");
			server.World.AddToShitlist(Me(server), bob);
			server.World.AddToShitlist(Me(server), carl);
			Restart(server);
			Program.Run("click Shitlist");
			WaitFor<ShitlistScene>();
			// Rows carry a Remove button named after the player's id. Removing one updates the
			// client's set and the server's list straight away.
			Assert.True(Engine.RunUntil(() => Shows("[click] " + carl.Player.Id + "-Remove")));
			Program.Run("click " + carl.Player.Id + "-Remove");
			Assert.True(Engine.RunUntil(() => !Shows("[click] " + carl.Player.Id + "-Remove")));
			Assert.Equal(new[] { bob.Player.Id }, UserContext.instance.shitlistIdSet);
			Assert.Equal(new[] { bob.Player.Id }, Me(server).Shitlist);
			// The list as it loads again.
			Program.Run("click ReverseShitlist");
			// The tab takes touches again once its list has come.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.Enable));
			// Switching back to my list fetches it from the server again, which no longer holds
			// the removed player.
			Program.Run("click MyShitlist");
			Assert.True(Engine.RunUntil(() => Shows("Bob") && !Shows("Carl")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ARemoveFromThePlayerOverTheListLeavesTheListUnderneathAlone()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			SecondPlayer(server, "Bob");
			PlayerStart.NewPlayerInSaloon(server);
			// The online player is on the list, and the level is raised on the server so the
			// restart loads it.
			server.World.AddToShitlist(Me(server), Named(server, "Bob"));
			// The shitlist button unlocks at level 2.
			Me(server).Player.Level = 2;
			Restart(server);
			Program.Run("click Shitlist");
			long bob = Named(server, "Bob").Player.Id;
			Assert.True(Engine.RunUntil(() => Shows("[click] " + bob + "-ShitlistItem")));
			Program.Run("click " + bob + "-ShitlistItem");
			WaitFor<OpponentDetailScene>();
			// ShitlistButton on the detail screen takes that player off the list. The list screen
			// underneath must still be there after Back.
			Program.Run("click ShitlistButton");
			Assert.True(Engine.RunUntil(() => UserContext.instance.shitlistIdSet.Count == 0));
			Program.Run("click Back");
			Engine.Tick(60);
			Assert.True(SceneIs<ShitlistScene>());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnOpponentsShitlistsShowFromHisDetail()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			SecondPlayer(server, "Bob");
			PlayerState bob = Named(server, "Bob"), carl = server.World.CreatePlayer("s-Carl", "Carl"), dan = server.World.CreatePlayer("s-Dan", "Dan");
			// The opponent has put one player on his list and is on another player's list. His
			// shitlist screen shows both names.
			server.World.AddToShitlist(bob, carl);
			server.World.AddToShitlist(dan, bob);
			PlayerStart.NewPlayerInSaloon(server);
			// At level 1 the button is locked.
			TapOpponent();
			Assert.True(Shows("[click] SendTelegram"));
			Assert.False(Shows("[click] ViewShitlistButton"));

			// The level is raised on the server, and the restart loads it into the client, which
			// unlocks the view button.
			Me(server).Player.Level = 2;
			Restart(server);
			TapOpponent();
			Program.Run("click ViewShitlistButton");
			WaitFor<OpponentShitlistScene>();
			Assert.True(Engine.RunUntil(() => Shows("Bob's shitlist") && Shows("Carl") && Shows("Dan")));
			Program.Run("click OpponentShitlistItem");
			// The click takes the first row with that name, so the detail screen of either listed
			// player is accepted.
			Assert.True(Engine.RunUntil(() => SceneIs<OpponentDetailScene>() && (((PlayerDetailScene)HNSceneManager.instance.currentScene).playerInfo.Name == "Carl" || ((PlayerDetailScene)HNSceneManager.instance.currentScene).playerInfo.Name == "Dan")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void FacebookFriendsWhoPlayGoOnTheShitlist()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// With no saved session the client stops at the sign-in choice.
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			PlayerState bob = server.World.CreatePlayer("s-Bob", "Bob"), carl = server.World.CreatePlayer("s-Carl", "Carl");
			// Two server players are given Facebook ids. The friends file the client reads lists
			// both as installed, plus a third id that is not installed and has no player.
			server.World.LinkFacebook(bob, 5551, "Bob Fb");
			server.World.LinkFacebook(carl, 5552, "Carl Fb");
			File.WriteAllText(Path.Combine(PlayerPrefs.Folder, "facebook-friends.json"), "{\"data\": [{\"id\": \"5551\", \"name\": \"Bob Fb\", \"installed\": true}, "
				+ "{\"id\": \"5552\", \"name\": \"Carl Fb\", \"installed\": true}, {\"id\": \"5553\", \"name\": \"Dan Fb\", \"installed\": false}]}");

			// The Facebook login makes a new player, whose record shows first; its session's friends query finds Bob and Carl.
			Program.Run("click LoginFacebook");
			WaitFor<SSOSignUpRecordScene>();
			Program.Run("click Continue");
			Assert.True(Engine.RunUntil(() => Shows("[click] Continue") && Shows("Bob Fb") && Shows("Carl Fb")));
			// Both installed friends go on the shitlist in the server's order, and the client's
			// set holds the same two ids.
			Assert.Equal(new[] { bob.Player.Id, carl.Player.Id }, Me(server).Shitlist);
			Assert.Equal(new HashSet<long> { bob.Player.Id, carl.Player.Id }, UserContext.instance.shitlistIdSet);
			Program.Run("click Continue");
			// The last Continue closes the friends screen and lands in the saloon.
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<FBToShitlistScene>() == null && SaloonScene.instance.Enable));
		}
		finally
		{
			// Logging out in finally keeps this test's Facebook session from carrying over into
			// the tests after it.
			FacebookAndroid.logout();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ATelegramReachesItsReaderAndIsRead()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Connection bob = SecondPlayer(server, "Bob");
			PlayerStart.NewPlayerInSaloon(server);
			// The other player sends a telegram addressed to the signed-in player's id over its
			// TCP connection.
			bob.Send(new ChatMessage { Opponent_id = Me(server).Player.Id, Desc = "MEET ME AT NOON" });
			// The updater asks again within its interval; the answer opens no screen.
			Assert.True(Engine.RunUntil(() => TelegramUpdater.instance.currentUnread == 1, 1200));
			Assert.True(SceneIs<SaloonScene>());

			Program.Run("click Chat");
			WaitFor<TelegramListScene>();
			Assert.True(Engine.RunUntil(() => Shows("MEET ME AT NOON") && Shows("Bob")));
			Program.Run("click Back");
			// Leaving the list marks the telegram read on the server, and the unread count drops
			// to 0.
			Assert.True(Engine.RunUntil(() => SceneIs<SaloonScene>() && Me(server).Telegrams[0].State == CHAT_MESSAGE_STATE.READ));
			Assert.Equal(0, TelegramUpdater.instance.currentUnread);
			// Back in the saloon, its navigation bar takes touches again.
			Program.Run("click Chat");
			WaitFor<TelegramListScene>();
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AReplyReachesTheOtherPlayersList()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			Connection bob = SecondPlayer(server, "Bob");
			PlayerStart.NewPlayerInSaloon(server);
			bob.Send(new ChatMessage { Opponent_id = Me(server).Player.Id, Desc = "MEET ME AT NOON" });
			Assert.True(Engine.RunUntil(() => TelegramUpdater.instance.currentUnread == 1, 1200));
			Program.Run("click Chat");
			WaitFor<TelegramListScene>();
			Program.Run("click Button - Reply");
			WaitFor<TelegramComposeScene>();
			Program.Run("type input I will be there");
			// The reply is shown in upper case, and the other player's own list holds the same
			// upper-case text with the signed-in player as its opponent.
			Program.Run("click Button - Send");
			WaitFor<TelegramListScene>();
			Assert.True(Engine.RunUntil(() => Shows("I WILL BE THERE")));
			// The list request goes over the raw connection, and Next skips other traffic until it
			// reaches the answer, which must hold exactly one chat.
			bob.Send(new ListChatMessage());
			TChat got = Next<ListChatResponseMessage>(bob).Chats.Single();
			Assert.Equal("I WILL BE THERE", got.Content);
			Assert.Equal(Me(server).Player.Id, got.Opponent_id);

			// To an id the server doesn't know the answer is a dialog, and the telegram stays to be sent.
			TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.BOTTOM, 42, "Nobody");
			WaitFor<TelegramComposeScene>();
			Program.Run("type input hello");
			Program.Run("click Button - Send");
			Assert.True(Engine.RunUntil(() => Shows("No gunslinger goes by the id 42.")));
			// After the dialog, the compose screen is still on top, so the typed telegram stays
			// there to be sent.
			Assert.True(SceneIs<TelegramComposeScene>());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void GangChatShowsTheGangsMessagesOrAsksToJoinAGang()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			// Without a gang, GangChat asks the player to join one, and yes opens gang selection.
			Program.Run("click GangChat");
			Assert.True(Engine.RunUntil(() => Shows("[click] Button_Yes")));
			Program.Run("click Button_Yes");
			Assert.True(Engine.RunUntil(() => SceneIs<SelectGangScene>()));

			// A gang set on the server record is loaded by the restart, so GangChat now opens the
			// chat screen itself.
			Me(server).Player.Gang_info = new TPlayerGangBrief { Id = 7, Name = "Wild Bunch", Tag = "WB", Gang_role = GANG_ROLE.LEADER };
			Restart(server);
			// With no transport in the code, the testing tools' buttons (the debug build's) are what sends gang chat.
			Program.Run("click GangChat");
			Assert.True(Engine.RunUntil(() => SceneIs<GangChatScene>() && Shows("[gui] 10")));
			// After the tools' 10 button, entries 10 and 9 show and the unread count is 0 while
			// the chat is open.
			Program.Run("click 10");
			Assert.True(Engine.RunUntil(() => Shows("10") && Shows("9")));
			Assert.Equal(0, GangChatManager.instance.GetUnreadMessageNum());
			// Back from gang chat must return to the saloon.
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => SceneIs<SaloonScene>()));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
