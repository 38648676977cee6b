/*
 * Drives the ladder screens end to end against a local game server. Each test starts the server
 * and puts a new player in the saloon. It then clicks through by object name with Program.Run and
 * waits with Engine.RunUntil for the expected scene and labels. The finally block stops the server
 * whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LadderTests
{
	/// <summary>
	/// True only when the current scene is of type T and enabled, so a scene still on its way in
	/// does not count.
	/// </summary>
	static bool Showing<T>() where T : HNScene
	{
		return HNSceneManager.instance.currentScene is T scene && scene.Enable;
	}

	static void OpenLadderHome()
	{
		Program.Run("click LadderBar");
		Assert.True(Engine.RunUntil(Showing<LadderHomePageScene>));
	}

	[Fact]
	public void TheWorldLadderRanksThePlayersByEachFilterAndARowOpensThatPlayer()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			TPlayer bob = server.World.CreatePlayer("bob-session", "Bob").Player;
			// A second player with bounty 300 and money 120 gives each filter something to rank
			// against the new player.
			bob.Bounty = 300;
			bob.Money = 120;
			PlayerStart.NewPlayerInSaloon(server);
			OpenLadderHome();
			Program.Run("click WorldwideLadder");
			Assert.True(Engine.RunUntil(() => Showing<LadderDetailScene>() && TypedInput.Show().Contains("Bob")));
			List<string> shown = TypedInput.Show();
			// Top ten first: Bob leads with his bounty, the new player (no bounty) is second.
			Assert.Equal(new[] { "Bob", "300", "1", UserContext.instance.me.Name, "0", "2" }, shown.SkipWhile(l => l != "Bob").Take(6));

			Program.Run("click MostWealthy");
			Assert.True(Engine.RunUntil(() => Showing<LadderDetailScene>() && TypedInput.Show().Contains("120")));
			shown = TypedInput.Show();
			// The wealth filter reverses the order: the new player's 500 beats 120. Rows are read
			// from just after the list's heading.
			Assert.Equal(new[] { UserContext.instance.me.Name, "500", "1", "Bob", "120", "2" }, shown.SkipWhile(l => l != "Top gunslingers").Skip(1).Take(6));

			// Clicking a row opens that player's detail; each Back then returns exactly one
			// screen.
			Program.Run("click 003 LadderItem");
			Assert.True(Engine.RunUntil(() => Showing<OpponentDetailScene>() && TypedInput.Show().Contains("Bob")));
			Program.Run("click OpponentDetailScene(Clone)/Back");
			Assert.True(Engine.RunUntil(Showing<LadderDetailScene>));
			Program.Run("click LadderDetailScene(Clone)/Back");
			Assert.True(Engine.RunUntil(Showing<LadderHomePageScene>));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ANearbyLadderForAPlayerWithNoPlaceShowsTheServersReasonAndTheScreenStaysUsable()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			OpenLadderHome();
			Program.Run("click NearbyLadder");
			// The server turns down a nearby ladder for a player with no location; its reason
			// appears as text, and the ladder detail scene stays current.
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Any(l => l.Contains("turn on location services"))));
			Assert.True(Showing<LadderDetailScene>());
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
