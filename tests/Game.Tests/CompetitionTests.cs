/*
 * Plays a competition duel end to end against the in-process server, with a second client as the
 * rival. The prefs go to a new temporary directory, so the second PlayerStart.Start resumes the
 * account made by the first. Between the starts the server state changes: the player's level, a
 * win in the previous round, the rival and a shorter holster time. The test then checks the score
 * and rank on the duel's result, the saloon bar and the competition ladder, and that the previous
 * round's rank is kept apart.
 */
using System.IO;
using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CompetitionTests
{
	static bool Showing<T>() where T : HNScene
	{
		// True only when the current scene is of type T and enabled.
		return HNSceneManager.instance.currentScene is T scene && scene.Enable;
	}

	[Fact]
	public void ADuelFoughtInTheCompetitionCountsForBothOnTheResultTheBarAndTheLadderBesideThePreviousRound()
	{
		GameServerHost server = PlayerStart.Server();
		string prefs = Directory.CreateTempSubdirectory("prefs-").FullName;
		SecondPlayer rival = null;
		try
		{
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			// Logging in later creates the account and leaves the client in the saloon.
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			// The player has reached the competition's level and won a duel in the previous round; a rival of the league is online.
			PlayerState me = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
			me.Player.Level = 6;
			// Keyed by the previous round's start, one day before the current round's.
			me.CompetitionDuels[server.World.RoundStart(server.World.Now) - 24 * 3600] = new[] { 1, 0 };
			rival = new SecondPlayer(server, "Rival");
			server.World.FindById(rival.Me.Id).Player.Level = 7;
			server.World.HolsterSeconds = 1;

			// Restarting with the same prefs makes the client load the changed server state.
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && TypedInput.Show().Contains("0 pts") && me.State == PLAYER_STATE.FREE));
			Assert.Contains("Rank #1", TypedInput.Show());
			Assert.Contains(TypedInput.Show(), l => l.EndsWith("minutes left"));

			// The rival calls the player out and wins: 3 points for the win, 1 off for the loss.
			rival.Send(new ChallengeMessage { Opponent_id = me.Player.Id });
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && TypedInput.Show().Contains("[click] Button - Fight")));
			DuelTests.Fight(rival);
			for (int shot = 0; shot < 4; shot++) rival.Send(new ShootMessage { Hp = 25 });
			GetCompetitionInfoResponseMessage rivals = rival.Wait<DuelResult2Message>().Competition_info;
			// The rival's win gives 3 points and rank 1.
			Assert.Equal((3, 1), (rivals.Score, rivals.Rank));
			Assert.True(Engine.RunUntil(() => DuelResult.instance != null && DuelResult.instance.Enable && TypedInput.Show().Contains("Rank #2")));
			// The day's surprise comes after the result.
			Program.Run("click CollectRewardBtn");
			Assert.True(Engine.RunUntil(() => Showing<DailySurpriseScene>()));
			Program.Run("click CollectRewardBtn");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && DailySurpriseScene.instance == null && TypedInput.Show().Contains("Rank #2")));

			Program.Run("click LadderBar");
			Assert.True(Engine.RunUntil(() => Showing<LadderCompetitionScene>() && TypedInput.Show().Contains("Position 1") && TypedInput.Show().Contains("Rival")));
			string[] shown = TypedInput.Show().ToArray();
			Assert.Contains("Greenhorns (levels 1-9)", shown);
			// Rows read name, score, rank: the rival 3 and 1, the player -1 and 2, so the previous
			// round's win adds nothing to the current score.
			Assert.Equal(new[] { "Rival", "3", "1", me.Player.Name, "-1", "2", "Rank #1: 10 Wampum, 5,000 Silver, 500 XP", "#2 - #3: 5 Wampum, 2,000 Silver" },
				shown.SkipWhile(l => l != "Rival").Take(8));
			// The previous round is kept apart from the current one.
			Assert.Equal(2, UserContext.instance.currentCompetitionInfo.Rank);
			Assert.Equal(1, UserContext.instance.previousCompetitionInfo.Rank);

			Program.Run("click Menu");
			Assert.True(Engine.RunUntil(() => Showing<LadderHomePageScene>()));
			Program.Run("click WinsLosses");
			Assert.True(Engine.RunUntil(() => Showing<LadderCompetitionScene>()));
		}
		finally
		{
			// Null when the test failed before the rival was created; closed before the server
			// stops.
			rival?.Close();
			PlayerStart.Stop(server);
		}
	}
}
