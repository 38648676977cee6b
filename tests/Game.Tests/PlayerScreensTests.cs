using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlayerScreensTests
{
	static readonly System.Collections.Generic.List<Connection> others = new System.Collections.Generic.List<Connection>();

	/// <summary>Another player, signed up on a plain TCP client that sends the game's own messages, in the saloon.</summary>
	static PlayerState SecondPlayer(GameServerHost server, string name)
	{
		string session = (string)((Hashtable)MiniJSON.JsonDecode(server.Accounts.Answer("/account/anonymous_session", "{}")))["session_id"];
		Connection other = new Connection(new TcpClient("127.0.0.1", server.Port));
		other.Send(new SSOSignUpMessage { Session_id = session, Username = name });
		while (!(other.Receive() is SSOSignUpResponseMessage)) { }
		others.Add(other);
		return server.World.FindBySession(session);
	}

	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	static T Current<T>() where T : HNScene { return HNSceneManager.instance == null ? null : HNSceneManager.instance.currentScene as T; }

	static bool Shown<T>() where T : HNNGUIScene { return Current<T>() != null && Current<T>().Enable; }

	static bool Shows(string text) { return TypedInput.Show().Any(line => line.Contains(text)); }

	/// <summary>A new player in the saloon, who then plays at that level: the next start signs in with the saved session.</summary>
	static string PlayerAtLevel(GameServerHost server, int level)
	{
		string prefs = Directory.CreateTempSubdirectory("prefs-").FullName;
		PlayerStart.Start(server, prefs);
		Assert.True(Engine.RunUntil(() => Shown<SSOLoginSelectScene>()));
		Program.Run("click LoginLater");
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
		Me(server).Player.Level = level;
		SocketsManager.instance.DisconnectFromServer();
		PlayerStart.Start(server, prefs);
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && UnityEngine.Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable));
		return prefs;
	}

	static void TapCharacter(long playerId)
	{
		Assert.True(Engine.RunUntil(() => Shows("] Opponent_" + playerId + "/")), string.Join("\n", TypedInput.Show()));
		Program.Run("click Opponent_" + playerId + "/male");
	}

	[Fact]
	public void AnOpponentsDetailShitlistsBlocksAndStealsAndTheJournalTellsTheOpponent()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState bob = SecondPlayer(server, "Bob");
			PlayerAtLevel(server, 4);
			TapCharacter(bob.Player.Id);
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Shows("Bob")));

			Program.Run("click Shitlist");
			Assert.True(Engine.RunUntil(() => Current<OpponentDetailScene>().shitlisted && Current<OpponentDetailScene>().Enable));
			Assert.Contains(bob.Player.Id, Me(server).Shitlist);
			Program.Run("click Shitlist");
			Assert.True(Engine.RunUntil(() => !Current<OpponentDetailScene>().shitlisted && Current<OpponentDetailScene>().Enable));

			Program.Run("click Block");
			Assert.True(Engine.RunUntil(() => Current<OpponentDetailScene>().blocked && AlertDialogModule.CurrentAlerting && Shows("Blocked")));
			Assert.Contains(bob.Player.Id, Me(server).Blocked);

			Program.Run("click StealGold");
			Assert.True(Engine.RunUntil(() => UserContext.instance.me.Money == 550 && TypedInput.Show().Contains("450")));
			Assert.Equal(450, bob.Player.Money);
			Assert.Equal(4, Me(server).Player.Energy);
			Assert.Contains("stole $50 from you", bob.Journals[0].Desc);
			Assert.Contains("put you on their shitlist", bob.Journals[1].Desc);

			// With no energy left nothing is taken, and the server says why.
			Me(server).Player.Energy = 0;
			Program.Run("click Button_OK");
			Program.Run("click StealGold");
			Assert.True(Engine.RunUntil(() => Shows("You need energy to steal")));
			Assert.Equal(450, bob.Player.Money);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheJournalListsWhatOthersDidAndAnEntryOpensThatPlayer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState bob = SecondPlayer(server, "Bob");
			others.Last().Send(new StealMoneyMessage { Opponent_id = Me(server).Player.Id });
			others.Last().Send(new ShitlistAddPlayerMessage { Player_id = Me(server).Player.Id });
			Assert.True(Engine.RunUntil(() => Me(server).Journals.Count == 2));

			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene.GetType().Name == "MyDetailScene" && ((HNNGUIScene)HNSceneManager.instance.currentScene).Enable));
			Program.Run("click ViewJournal");
			Assert.True(Engine.RunUntil(() => Shown<JournalScene>() && Shows("Bob stole $50 from you.") && Shows("Bob put you on their shitlist.")), string.Join("\n", TypedInput.Show()));
			string entry = TypedInput.Show().First(line => line.StartsWith("[click] Content_001_"));
			Program.Run(entry.Replace("[click]", "click"));
			Assert.True(Engine.RunUntil(() => Shown<OpponentDetailScene>() && Current<OpponentDetailScene>().playerInfo.Id == bob.Player.Id));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
