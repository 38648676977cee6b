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
		return HNSceneManager.instance.currentScene is T scene && scene.Enable;
	}

	[Fact]
	public void APlayerOfTheLeaguesLevelsSeesTheCompetitionOnTheBarAndItsLadderWithRewardsAndThePreviousRound()
	{
		GameServerHost server = PlayerStart.Server();
		string prefs = Directory.CreateTempSubdirectory("prefs-").FullName;
		try
		{
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			// The player has reached the competition's level and won a duel in the previous round; a rival won one in this round.
			PlayerState me = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
			me.Player.Level = 6;
			me.CompetitionDuels[server.World.RoundStart(server.World.Now) - 24 * 3600] = new[] { 1, 0 };
			PlayerState rival = server.World.CreatePlayer("rival", "Rival");
			rival.Player.Level = 7;
			server.World.CompetitionDuel(rival, true);

			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable && TypedInput.Show().Contains("0 pts")));
			Assert.Contains("Rank #2", TypedInput.Show());
			Assert.Contains(TypedInput.Show(), l => l.EndsWith("minutes left"));

			Program.Run("click LadderBar");
			Assert.True(Engine.RunUntil(() => Showing<LadderCompetitionScene>() && TypedInput.Show().Contains("Position 1") && TypedInput.Show().Contains("Rival")));
			string[] shown = TypedInput.Show().ToArray();
			Assert.Contains("Greenhorns (levels 1-9)", shown);
			Assert.Equal(new[] { "Rival", "3", "1", me.Player.Name, "0", "2", "Rank #1: 10 Wampum, 5,000 Silver, 500 XP", "#2 - #3: 5 Wampum, 2,000 Silver" },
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
			PlayerStart.Stop(server);
		}
	}
}
