using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The saloon's mission boards (taps as `show` lists them: slot 0 at 427 630, slot 1 at 320 630, slot 2 at 213 630,
/// the board that buys the day's missions at 320 630), their dialogs, the boss and the mission scene.</summary>
public class MissionTests
{
	const string Slot0 = "tap 427 630", Slot1 = "tap 320 630", BatchBoard = "tap 320 630";

	static PlayerState SaloonWithMissions(GameServerHost server)
	{
		PlayerStart.NewPlayerInSaloon(server);
		Until(() => UserContext.instance.missionManager.Missions.Count == 3 && TypedInput.Show().Contains("Black Bart"));
		return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
	}

	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	/// <summary>Runs frames until the condition holds; else fails with what the screen shows.</summary>
	static void Until(System.Func<bool> condition)
	{
		if (!Engine.RunUntil(condition)) Assert.Fail(string.Join("\n", TypedInput.Show()));
	}

	/// <summary>Counts the mission lists the client takes in.</summary>
	sealed class ListsCome : IMissionListListener
	{
		public int Count;
		public void NotifyGetMissionList() { Count++; }
	}

	/// <summary>The first mission has reached its boss: the next list puts him in town.</summary>
	static MissionRecord BossInTown(PlayerState me)
	{
		MissionRecord first = me.Missions[0];
		first.Count = first.Template.Goal_count;
		UserContext.instance.missionManager.SendGetMissionInfoListMessage();
		Until(() => Shows("Beat Black Bart: he is in town") && GameObject.Find("Boss_" + first.Id) != null);
		return first;
	}

	[Fact]
	public void TheBoardsShowTheListAndABossStandsOnceHoweverManyListsCome()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			// Slot 0 is on, the two others wait for their time.
			Assert.Contains("Win 3 duels in the saloon", TypedInput.Show());
			Assert.Equal(2, TypedInput.Show().Count(l => l == "1h 59min"));
			// They count down by the clock: 100 s of frames take nothing off while the clock hardly moves.
			Engine.Tick(3000);
			Assert.Equal(2, TypedInput.Show().Count(l => l == "1h 59min"));
			Assert.Equal(3, TypedInput.Show().Count(l => l.StartsWith("[tap ") && l.EndsWith("MissionBoard")));

			MissionRecord first = BossInTown(me);
			ListsCome lists = new ListsCome();
			UserContext.instance.missionManager.RegisterMissionListListener(lists);
			UserContext.instance.missionManager.SendGetMissionInfoListMessage();
			Until(() => lists.Count > 0);
			Engine.Tick(60);
			Assert.Single(Object.FindObjectsOfType(typeof(SaloonMissionBossCharacter)));
			Assert.Single(TypedInput.Show(), l => l.EndsWith("] Boss_" + first.Id + "/male"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnActiveMissionsBoardOpensItsDetailAndClosingItLeavesThePlayerFree()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			Program.Run(Slot0);
			Until(() => MissionPopUpDialog.instance is MissionDetailDialog && Shows("[click] abandonButton"));
			Assert.Equal(new[] { "1", "300", "50", "Carry a bandage", "Win 3 duels in the saloon", "Beat Black Bart" }, TypedInput.Show().Take(6));
			Assert.Equal(PLAYER_STATE.AWAY, HNPlayerStateManager.playerState);

			Program.Run("click closeButton");
			Until(() => MissionPopUpDialog.instance == null && SaloonScene.instance.Enable && HNPlayerStateManager.playerState == PLAYER_STATE.FREE && me.State == PLAYER_STATE.FREE);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void BuyingAWaitingMissionTakesItsPriceAndPutsItOn()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			Program.Run(Slot1);
			Until(() => MissionPopUpDialog.instance is MissionBuyDialog && Shows("3"));
			Program.Run("click buyButton");
			Until(() => MissionPopUpDialog.instance == null && Shows("Rattlesnake Sue"));
			Assert.Equal(MissionState.ACTIVATED, me.Missions[1].State);
			Assert.Equal(7, me.Player.Wampum);
			Assert.Equal(7, UserContext.instance.me.Wampum);
			Until(() => Shows("7") && !Shows("10"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnAbandonedMissionGoesAndTheDaysMissionsAreBoughtTogetherOnceTheWampumIsThere()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			int abandoned = me.Missions[0].Id;
			Program.Run(Slot0);
			Until(() => Shows("[click] abandonButton"));
			Program.Run("click abandonButton");
			Until(() => Shows("Give up this mission?"));
			Engine.Tick(30);
			// The alert's OK gives the mission up.
			Program.Run("click Button_OK");
			Until(() => MissionPopUpDialog.instance == null && !Shows("Black Bart"));
			Assert.DoesNotContain(me.Missions, m => m.Id == abandoned);
			Assert.Null(UserContext.instance.missionManager.GetMissionByID(abandoned));

			// Every mission left waits: the one board left buys them all, at the day's price (5 x 5, the price of the last mission listed) that 10 wampum don't pay.
			Assert.Single(TypedInput.Show(), l => l.StartsWith("[tap ") && l.EndsWith("MissionBoard"));
			Program.Run(BatchBoard);
			Until(() => MissionPopUpDialog.instance is MissionBuyDialog && Shows("25"));
			Program.Run("click buyButton");
			Until(() => Shows("You don't have enough wampum.") && AlertDialogModule.CurrentAlerting);
			Assert.All(me.Missions, m => Assert.Equal(MissionState.WAITING, m.State));
			Program.Run("click Button_Cancel");
			Until(() => !AlertDialogModule.Alerting);
			Program.Run("click closeButton");
			Until(() => MissionPopUpDialog.instance == null && me.State == PLAYER_STATE.FREE);

			// The server's word on the balance reaches the player (as after a purchase elsewhere).
			me.Player.Wampum = 40;
			me.Connection.Send(new GetMyInfoResponseMessage { Player = me.Player });
			Until(() => UserContext.instance.me.Wampum == 40);
			Program.Run(BatchBoard);
			Until(() => MissionPopUpDialog.instance is MissionBuyDialog);
			Program.Run("click buyButton");
			Until(() => MissionPopUpDialog.instance == null && UserContext.instance.me.Wampum == 15);
			Assert.All(me.Missions, m => Assert.Equal(MissionState.ACTIVATED, m.State));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AMissionTheWampumDoesntPayOffersTheShopWhoseGetWampumOpensThePurchaseScreen()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			me.Player.Wampum = 2;
			me.Connection.Send(new GetMyInfoResponseMessage { Player = me.Player });
			Until(() => UserContext.instance.me.Wampum == 2);
			Program.Run(Slot1);
			Until(() => MissionPopUpDialog.instance is MissionBuyDialog && Shows("[click] buyButton"));
			Program.Run("click buyButton");

			// The offer's buttons, sides swapped: Cancel on the left, Get wampum on the right.
			Until(() => AlertDialogModule.CurrentAlerting && Shows("[click] Button_Get wampum"));
			Assert.True(GameObject.Find("Button_Cancel").transform.position.x < GameObject.Find("Button_Get wampum").transform.position.x);
			Program.Run("click Button_Get wampum");
			Until(() => HNSceneManager.instance.currentScene is PurchaseScene purchase && purchase.Enable && Shows("Where's your wampum?"));
			Assert.Equal(MissionState.WAITING, me.Missions[1].State);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ABossChallengedBeforeHeIsInTownOrWithoutEnergyIsRefusedWithTheServersDialog()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = SaloonWithMissions(server);
			Program.Run(Slot0);
			Until(() => Shows("[click] bossImage"));
			Program.Run("click bossImage");
			Until(() => Shows("This boss is not in town: finish the mission's goal first."));
			Engine.Tick(30);
			Program.Run("click Button_OK");
			Program.Run("click closeButton");
			Until(() => MissionPopUpDialog.instance == null);

			MissionRecord first = BossInTown(me);
			me.Player.Energy = 0;
			Program.Run("click Boss_" + first.Id + "/male");
			Until(() => HNSceneManager.instance.currentScene is BossDetailScene scene && scene.Enable);
			Program.Run("click Challenge");
			Until(() => Shows("You have no energy left to duel. Rest a while, then come back."));
			Assert.True(HNSceneManager.instance.currentScene.Enable);
			Assert.Equal("SaloonScene", Application.loadedLevelName);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	/// <summary>
	/// The boss is fought as a player fights him: from his figure, through the challenge, the holster and the duel, where he
	/// stands and the player's taps bring him down. The duel's result carries the server's mission progress and rank-up; the
	/// mission scene that follows collects the mission's reward, then the rank the mission's star completes.
	/// </summary>
	[Fact]
	public void ABeatenBossCompletesTheMissionAndTheMissionSceneCollectsItsRewardAndTheRankUp()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			server.World.HolsterSeconds = 1;
			PlayerState me = SaloonWithMissions(server);
			MissionRecord first = BossInTown(me);
			// One star short of the next rank.
			me.Player.Mission_rank_info.Current_points = 2;
			Program.Run("click Boss_" + first.Id + "/male");
			Until(() => HNSceneManager.instance.currentScene is BossDetailScene scene && scene.Enable && Shows("[click] Challenge"));
			Program.Run("click Challenge");
			Until(() => Application.loadedLevelName == "ChallengeScene" && Shows("[click] Button - Fight"));
			Program.Run("click Button - Fight");
			Until(() => DuelManager.duelScene != null && DuelManager.duelScene.Running);
			// The gun is drawn and held up to aim at him; a tap fires when it is ready again.
			Engine.Tick(60);
			Program.Run("tilt 0 -0.7 -0.7");
			Engine.Tick(30);
			for (int i = 0; i < 300 && me.Duel != null; i++)
			{
				Program.Run("tap 320 480");
				Engine.RunUntil(() => me.Duel == null, 10);
			}
			Until(() => DuelResult.instance != null && DuelResult.instance.Enable && Shows("Stranger" + me.Player.Id + " outdrew Black Bart."));
			Assert.Equal(MissionState.COMPLETED, first.State);
			Program.Run("click CollectRewardBtn");

			Until(() => HNSceneManager.instance.currentScene is MissionScene scene && scene.Enable && Shows("Mission complete!"));
			Program.Run("click CollectRewardBtn");
			Until(() => UserContext.instance.me.Money == 800 && UserContext.instance.me.Wampum == 11 && Shows("Promoted!"));
			Program.Run("click CollectRewardBtn");
			Until(() => UserContext.instance.me.Money == 1800 && UserContext.instance.me.Wampum == 16);
			// The server paid the same, and the next list has a new mission in the slot.
			Assert.Equal(1800, me.Player.Money);
			Assert.Equal(16, me.Player.Wampum);
			Assert.Equal("Wrangler", me.Player.Mission_rank_info.Rank_title);
			Until(() => Shows("New mission") && me.Missions[0].Id != first.Id);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
