/*
 * Plays a signed-in new player through the saloon against a local game server. It covers the
 * navigation bar and street, a screen opened over the saloon and closed with Back, and a tap
 * handler that throws. Every test stops the server in a finally block, even when an assertion
 * fails.
 */
using System;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SaloonTests
{
	[Fact]
	public void TheSaloonBeginsAndItsNavigationBarOpensTheShitlistEnabled()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			PlayerState me = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
			// The server must list the player as free before the bar is checked. Subset allows
			// other clickable names on screen besides the bar's buttons.
			Assert.True(Engine.RunUntil(() => me.State == PLAYER_STATE.FREE));
			Assert.Subset(new System.Collections.Generic.HashSet<string>(TypedInput.Show()), new System.Collections.Generic.HashSet<string> {
				"[click] Shitlist", "[click] Chat", "[click] GangChat", "[click] LadderBar", "[click] Store", "[click] GetMoreWampum" });
			// The doors stand at the right end of the street: a drag brings them in.
			Program.Run("drag 67 480 400 480");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Exists(line => line.StartsWith("[tap ") && line.EndsWith("] CasinoEntrance"))));

			Program.Run("click Shitlist");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is ShitlistScene shitlist && shitlist.Enable));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheDetailTabAnswersAgainAfterAScreenOverTheSaloonIsClosedWithBack()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click PersonalDetail");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is PlayerDetailScene detail && detail.Enable));
			Program.Run("click Back");
			// Going back must leave the saloon enabled, and Store must still open a screen, so the
			// bar takes touches again once the detail screen is closed.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is SaloonScene && SaloonScene.instance.Enable));
			Program.Run("click Store");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is StoreScene));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AFaultInATouchIsLoggedAndThePlayerGoesOn()
	{
		GameServerHost server = PlayerStart.Server();
		// This tap handler always throws. It is removed in finally so it cannot reach later tests.
		// Its fault must not stop the following drag and click from loading the casino lobby.
		Action<int, Vector2, int> faulty = (finger, position, count) => throw new NullReferenceException("a tap handler's fault");
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			FingerGestures.OnTap += faulty;
			Program.Run("tap 320 667");
			Program.Run("drag 67 480 400 480");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Exists(line => line.EndsWith("] CasinoEntrance"))));
			Program.Run("click CasinoEntrance");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASLobbyScene"));
		}
		finally
		{
			FingerGestures.OnTap -= faulty;
			PlayerStart.Stop(server);
		}
	}
}
