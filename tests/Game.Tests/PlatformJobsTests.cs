/*
 * Checks the platform services that run beside the game against a local server: push registration,
 * incoming and tapped notifications, ad and offer providers, and the debug build's testing tools.
 * Each test starts the server and drives the client through Program.Run commands such as click,
 * notify and notify-open. It stops the server in a finally block. Me finds the signed-in player on
 * the server by the session id the client saved in PlayerPrefs, and CaptureLog swaps Console.Out
 * to read what the client logs.
 */
using System;
using System.IO;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlatformJobsTests
{
	/// <summary>
	/// Console.Out is put back in finally, so a throwing action still leaves later output going to
	/// the original writer.
	/// </summary>
	static string CaptureLog(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	static PlayerState Me(GameServerHost server)
	{
		// Reads the session the client saved at sign-in, so it is only meaningful once the player
		// has signed up.
		return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
	}

	[Fact]
	public void TheDeviceRegistersForPushesAtSignUpAndDropsThemAtSignOut()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState me = Me(server);
			// Registration finishes some frames after sign-up; the server must then list exactly
			// that one id for the player.
			Assert.True(Engine.RunUntil(() => GCMController.instance.state == GCMController.Status.REGISTERED));
			string regId = GCMController.instance.GetRegistrationId();
			Assert.StartsWith("gcm-", regId);
			Assert.Equal(new[] { regId }, server.World.PushDevices(me));

			// What the settings' log-out does.
			AppController.instance.PlayerLogOut();
			// Log-out removes the device on the server, and the controller goes back to
			// NOT_REGISTERED.
			Assert.True(Engine.RunUntil(() => server.World.PushDevices(me).Count == 0));
			Assert.Equal(GCMController.Status.NOT_REGISTERED, GCMController.instance.state);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void APushShowsItsAlertAndATappedNotificationOpensItsPage()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			// A notification tapped on the login screen opens its page once signed in, and Back leaves it for the saloon.
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			// notify-open delivers a tapped notification before anyone is signed in; its page, the
			// journal, opens only after LoginLater signs in.
			Program.Run("notify-open {\"type\":11,\"aps\":{\"alert\":\"You were robbed\"}}");
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is JournalScene && HNSceneManager.instance.currentScene.Enable && SaloonScene.instance.IsUIReady()));
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
			// A chat push without the opponent's id is dropped.
			Program.Run("notify {\"type\":12,\"aps\":{\"alert\":{\"name\":\"Bob\",\"body\":\"Howdy\"}}}");
			// There is no event to wait for when a push is dropped, so five frames give it the
			// chance to show anything.
			Engine.Tick(5);
			Assert.DoesNotContain("Howdy", TypedInput.Show());
			// A shitlist push that only tells (with_back "0") shows OK, and OK adds no one; Yes on the asking form adds.
			PlayerState teller = server.World.CreatePlayer("s-Teller", "Teller"), asker = server.World.CreatePlayer("s-Asker", "Asker");
			Program.Run("notify {\"type\":21,\"opponent_id\":" + teller.Player.Id + ",\"with_back\":\"0\",\"aps\":{\"alert\":\"Teller shitlisted you\"}}");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("[click] Button_OK")));
			Program.Run("click Button_OK");
			Program.Run("notify {\"type\":21,\"opponent_id\":" + asker.Player.Id + ",\"aps\":{\"alert\":\"Asker shitlisted you\"}}");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("[click] Button_Yes")));
			Program.Run("click Button_Yes");
			// The server adds to the shitlist some frames later, so the test waits for a nonzero
			// count, then checks that only the asking player was added.
			Assert.True(Engine.RunUntil(() => server.World.ShitlistIds(Me(server)).Count > 0));
			Assert.Equal(new[] { asker.Player.Id }, server.World.ShitlistIds(Me(server)));

			// The push service's form: the nested data quoted, the numbers as text.
			Program.Run("notify {\"type\":\"12\",\"opponent_id\":\"1002\",\"aps\":\"{\\\"alert\\\":{\\\"name\\\":\\\"Bob\\\",\\\"body\\\":\\\"Howdy\\\"}}\"}");
			// The quoted aps and the numbers sent as text must decode like the plain form, giving
			// the alert its Reply button.
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("Howdy") && TypedInput.Show().Contains("[click] Button_Reply")));
			Program.Run("click Button_Reply");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is TelegramComposeScene));
			Assert.Contains("Bob", TypedInput.Show());

			// Tapped notifications go to the saloon's navigation: a numeric opponent id, as the push's own path takes it.
			Program.Run("notify-open {\"type\":12,\"opponent_id\":1003,\"aps\":{\"alert\":{\"name\":\"Ann\",\"body\":\"Draw\"}}}");
			// The compose screen opening for the new sender shows that a tapped push reaches the
			// same screen as a reply.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is TelegramComposeScene && TypedInput.Show().Contains("Ann")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ANotificationWithNoPageTappedOnTheLoginScreenOpensTheSaloon()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.Start(server);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			// A tapped notification with no type has no page to open, so after LoginLater the
			// saloon is shown.
			Program.Run("notify-open {\"aps\":{\"alert\":\"Hello\"}}");
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheAdServicesStartFromTheServerSettingsAndAnswerNoAdNoOffer()
	{
		GameServerHost server = PlayerStart.Server();
		// Google billing is a static setting, so it is turned on before the player starts and off
		// again in finally, keeping it from leaking into later tests.
		Settings.enableGoogleIAB = true;
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Assert.NotNull(HNTapjoyController.instance);
			// Exactly these two video providers are registered; a SortedSet makes the comparison
			// independent of dictionary order.
			Assert.Equal(new[] { "sponsorpay", "vungle" }, new System.Collections.Generic.SortedSet<string>(HNAdsManager.movieControllerMap.Keys));
			// No provider has a video: the theater's repair sign stays up.
			Engine.Tick(90);
			Assert.True(Movies.instance.repair.activeSelf);

			Program.Run("click GetMoreWampum");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is PurchaseScene && HNSceneManager.instance.currentScene.Enable));
			// The log from the free-offers click must name the player's server id and report no
			// offers, and no exception may be written.
			string log = CaptureLog(() => Program.Run("click GetFree"));
			Assert.Contains("[Tapjoy] offer wall for user " + Me(server).Player.Id + ": no offers", log);
			Assert.DoesNotContain("Exception", log);
		}
		finally
		{
			Settings.enableGoogleIAB = false;
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheDebugBuildsTestingToolsDoWhatTheirButtonsSay()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Assert.Contains("[gui] Server", TypedInput.Show());
			Program.Run("click Shitlist");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is ShitlistScene && TypedInput.Show().Contains("[gui] Remove All")));

			// Another server list: the prefs are wiped but for the choice, and the game quits to start on it.
			Program.Run("click Server");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("[gui] " + Settings.ServerListUrl)));
			Assert.DoesNotContain("[gui] Server", TypedInput.Show());
			Program.Run("click " + Settings.ServerListUrl);
			// Choosing a list asks the engine to quit; the saved session key is gone, and the
			// chosen URL is kept under TESTING_TOOLS_URLS.
			Assert.True(Engine.RunUntil(() => Engine.QuitRequested));
			Assert.False(PlayerPrefs.HasKey("ACCOUNT_SESSION_ID"));
			Assert.Equal(Settings.ServerListUrl, PlayerPrefs.GetString(GenericTestingTools.TESTING_TOOLS_URLS));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheGangChatToolSendsItsMockMessagesToTheGangsChat()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			// A player in a gang.
			UserContext.instance.me.Gang_info = new TPlayerGangBrief { Id = 7 };
			Program.Run("click GangChat");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is GangChatScene && TypedInput.Show().Contains("[gui] 10")));
			Program.Run("click 10");
			Engine.Tick(2);
			Program.Run("click 50");
			// Clicking 10 sends ten mock messages; the click on 50 two frames later lands while
			// that batch is still going out.
			Assert.True(Engine.RunUntil(() => GangChatManager.instance.History.Count == 10));
			// A batch runs alone: the click on 50 while 10 went out was dropped.
			Engine.Tick(60);
			// Sixty frames later the history still holds ten, so the second batch never started.
			Assert.Equal(10, GangChatManager.instance.History.Count);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
