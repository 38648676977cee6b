/*
 * Checks the wildcat's search for an opponent from the saloon, first with no one else online and
 * then with a second client. With nobody free it shows an alert; OK dismisses it, and the wildcat
 * screen's Back returns to the saloon. Once Ann connects, the same click opens a challenge against
 * her. The server then sends Ann a ChallengedMessage and marks the player as in a duel.
 */
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WildcatTests
{
	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	[Fact]
	public void TheWildcatChallengesAnyoneFreeToDuelOrSaysNoOneIsAndItsBackButtonReturnsToTheSaloon()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer ann = null;
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			Program.Run("click WildcatCharacter/male");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "WildcatScene" && AlertDialogModule.CurrentAlerting && Shows("No one in town is free to duel. Come back later.")));
			Engine.Tick(30);
			Program.Run("click Button_OK");
			// Back is clicked only once the alert has both closed and finished its closing.
			Assert.True(Engine.RunUntil(() => !AlertDialogModule.CurrentAlerting && !AlertDialogModule.CurrentPopping));
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable), string.Join("\n", TypedInput.Show()));

			ann = new SecondPlayer(server, "Ann");
			// The wildcat is clicked again only once the saloon offers it for a tap.
			Assert.True(Engine.RunUntil(() => Shows("[tap 174 368] WildcatCharacter/male")));
			Program.Run("click WildcatCharacter/male");
			// The challenge opens over the wildcat, who fades out as Ann shows; Ann is challenged too.
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && Shows("Ann") && Shows("[click] Button - Fight") && !Shows("[click] Back")));
			// The duel context records a challenge from the wildcat, started by this player, while
			// the wildcat scene still exists.
			Assert.True(DuelContext.instance.fromWildcat && DuelContext.instance.initiatedByMe && WildcatScene.instance != null);
			Assert.Equal(Me(server).Player.Name + " calls you out!", ann.Wait<ChallengedMessage>().Challenge_reason);
			Assert.Equal(PLAYER_STATE.IN_DUEL, Me(server).State);
		}
		finally
		{
			ann?.Close();
			PlayerStart.Stop(server);
		}
	}
}
