using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DuelTests
{
	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	/// <summary>The game's player in the saloon (a new one, or one who comes back as the server changed him), challenged there by
	/// a second player: the challenge screen is open.</summary>
	static SecondPlayer ChallengedBy(GameServerHost server, string name, System.Action<PlayerState> returning = null)
	{
		server.World.HolsterSeconds = 1;
		PlayerStart.NewPlayerInSaloon(server);
		if (returning != null)
		{
			returning(Me(server));
			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server, PlayerPrefs.Folder);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable));
		}
		SecondPlayer other = new SecondPlayer(server, name);
		Assert.True(Engine.RunUntil(() => Me(server).State == PLAYER_STATE.FREE));
		other.Send(new ChallengeMessage { Opponent_id = Me(server).Player.Id });
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && Shows(name) && Shows("[click] Button - Run")));
		return other;
	}

	/// <summary>Both sides fight: the game's player through the challenge's Fight button, then the holster, until its duel runs;
	/// the phone is held up to aim at the opponent.</summary>
	internal static void Fight(SecondPlayer other)
	{
		Program.Run("click Button - Fight");
		other.Send(new DuelReadyMessage { Weapon_slug = "rusty-revolver" });
		Assert.True(Engine.RunUntil(() => DuelManager.duelScene != null && DuelManager.duelScene.Running));
		// The gun is drawn.
		Engine.Tick(60);
		Program.Run("tilt 0 -0.7 -0.7");
		Engine.Tick(30);
	}

	/// <summary>A tap, again while the gun isn't ready, until the other side is shot at.</summary>
	static ShootMessage Shot(SecondPlayer other)
	{
		ShootMessage shot = null;
		for (int i = 0; i < 100 && shot == null; i++)
		{
			Program.Run("tap 320 480");
			Engine.RunUntil(() => other.Received.TryPeek(out object m) && m is ShootMessage, 20);
			while (shot == null && other.Received.TryDequeue(out object m)) shot = m as ShootMessage;
		}
		return shot ?? throw new System.TimeoutException("no shot");
	}

	[Fact]
	public void ATappedPlayerIsChallengedFromHisDetailAndBothGoToTheChallenge()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			other = new SecondPlayer(server, "Bob");
			Assert.True(Engine.RunUntil(() => Shows("[tap 457 428] Opponent_" + other.Me.Id + "/male")));
			Program.Run("click Opponent_" + other.Me.Id + "/male");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is OpponentDetailScene detail && detail.Enable));
			Program.Run("click Challenge");

			Assert.Equal(Me(server).Player.Id, other.Wait<ChallengedMessage>().Opponent.Id);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && DuelContext.instance.opponent.Id == other.Me.Id && DuelContext.instance.initiatedByMe));
			Assert.Equal(PLAYER_STATE.IN_DUEL, Me(server).State);
			Assert.Equal(PLAYER_STATE.IN_DUEL, server.World.FindById(other.Me.Id).State);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AChallengeOfAPlayerAlreadyInADuelFailsAndSaysWhy()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer bob = null, carl = null;
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			bob = new SecondPlayer(server, "Bob");
			Assert.True(Engine.RunUntil(() => Shows("[tap 457 428] Opponent_" + bob.Me.Id + "/male")));
			Program.Run("click Opponent_" + bob.Me.Id + "/male");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is OpponentDetailScene detail && detail.Enable));
			carl = new SecondPlayer(server, "Carl");
			carl.Send(new ChallengeMessage { Opponent_id = bob.Me.Id });
			bob.Wait<ChallengedMessage>();

			Program.Run("click Challenge");
			Assert.True(Engine.RunUntil(() => Shows("Bob can't duel right now.")));
			Assert.True(HNSceneManager.instance.currentScene is OpponentDetailScene shown && shown.Enable);
			Assert.NotEqual(PLAYER_STATE.IN_DUEL, Me(server).State);
		}
		finally
		{
			bob?.Close();
			carl?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AChallengedPlayerWhoRunsLosesTheDuelBeforeItBegins()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			other = ChallengedBy(server, "Bob");
			Program.Run("click Button - Run");

			DuelResult2Message result = other.Wait<DuelResult2Message>();
			Assert.Equal(DUEL_RESULT_CODE.ESCAPE_BEFORE_DUEL, result.Result);
			Assert.Equal(Me(server).Player.Id, result.Loser.Id);
			Assert.True(Engine.RunUntil(() => DuelResult.instance != null && Shows("Stranger" + Me(server).Player.Id + " ran from Bob.")));
			Assert.Equal(PLAYER_STATE.FREE, server.World.FindById(other.Me.Id).State);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AfterTheHolsterAShotHitsWhereThePhoneAimsAndTheTapsShootTheOpponentDown()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			other = ChallengedBy(server, "Bob");
			Fight(other);
			// The phone lies flat (no `tilt 0 1 0`): the holster faults, and the fault costs a fifth of the hit points.
			Assert.Equal(80, other.Wait<HolsterFaultResponseMessage>().Hp);
			// Turned away (the phone tilted to the left), the opponent is off the screen and the shot misses.
			Program.Run("tilt 0.5 -0.7 -0.7");
			Engine.Tick(60);
			Assert.DoesNotContain(TypedInput.Show(), line => line.EndsWith("] male"));
			Assert.Equal(0, Shot(other).Hp);
			// Turned back, the opponent stands where the crosshair is, and the shots hit.
			Program.Run("tilt 0 -0.7 -0.7");
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Exists(line => line.EndsWith("] male"))));
			for (int shot = 0; shot < 5 && server.World.FindById(other.Me.Id).Duel != null; shot++) Assert.True(Shot(other).Hp > 0);

			Assert.Equal(0, other.Wait<UpdateTPlayerHpMessage>().My_hp);
			Assert.Equal(Me(server).Player.Id, other.Wait<DuelFinishMessage>().Winner_id);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnEmptiedRevolverReloadsByTiltAndTheDuelGoesOnPastSixShots()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			other = ChallengedBy(server, "Bob");
			server.World.FindById(other.Me.Id).Player.Life = 200;
			// Held upright, the phone holsters the gun: no fault.
			Program.Run("tilt 0 1 0");
			Fight(other);
			for (int shot = 0; shot < 6; shot++) Assert.True(Shot(other).Hp > 0);
			Assert.Equal(0, DuelManager.duelScene.player.weapon.currentBulletNumber);

			// Tilted down, the cylinder swings out with an indicator for each chamber; each tap loads one.
			Program.Run("tilt 0 1 0");
			Assert.True(Engine.RunUntil(() => Shows("[click] indicatorPrefab(Clone)_5")));
			Program.Run("click indicatorPrefab(Clone)_0");
			Engine.Tick(10);
			Program.Run("click indicatorPrefab(Clone)_1");
			Program.Run("tilt 0 -0.7 -0.7");
			Assert.True(Engine.RunUntil(() => DuelManager.duelScene.player.weapon.state == WeaponState.Ready));
			Assert.Equal(2, DuelManager.duelScene.player.weapon.currentBulletNumber);

			// The server counts the reload that goes with the seventh shot: it hurts.
			Assert.True(Shot(other).Hp > 0);
			Assert.InRange(other.Wait<UpdateTPlayerHpMessage>().My_hp, 1, 80);
			Assert.NotNull(server.World.FindById(other.Me.Id).Duel);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AnEmptiedLongRifleReloadsATapABulletAtItsTrapDoorAndTheDuelGoesOn()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			// A player of level 3 who bought the long rifle and holds it.
			other = ChallengedBy(server, "Bob", me =>
			{
				me.Player.Level = 3;
				me.Items["long-rifle"] = new TPlayerItem { Slug = "long-rifle", Level = 1, Owned_qty = 1 };
				server.World.SetDressing(me, MiniJSON.JsonEncodeToBinary(new System.Collections.Hashtable { { "weapon", "long-rifle" } }));
			});
			server.World.FindById(other.Me.Id).Player.Life = 500;
			Program.Run("tilt 0 1 0");
			Fight(other);
			Weapon rifle = DuelManager.duelScene.player.weapon;
			Assert.IsType<WeaponRifle>(rifle);
			// The catalog's rifle: four bullets, 45 a hit.
			for (int shot = 0; shot < 4; shot++) Assert.InRange(Shot(other).Hp, 1, 90);
			Assert.Equal(0, rifle.currentBulletNumber);

			// Tilted down, the rifle opens its trap door with one indicator; each tap on it loads a bullet.
			Program.Run("tilt 0 1 0");
			Assert.True(Engine.RunUntil(() => Shows("[click] indicatorPrefab(Clone)_0")));
			Program.Run("click indicatorPrefab(Clone)_0");
			Engine.Tick(10);
			Program.Run("click indicatorPrefab(Clone)_0");
			Program.Run("tilt 0 -0.7 -0.7");
			Assert.True(Engine.RunUntil(() => rifle.state == WeaponState.Ready));
			Assert.Equal(2, rifle.currentBulletNumber);

			// The server counts the reload that goes with the fifth shot: it hurts.
			Assert.True(Shot(other).Hp > 0);
			Assert.NotNull(server.World.FindById(other.Me.Id).Duel);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheLosersResultShowsWhatTheWinnerTookAndCollectingReturnsToTheSaloon()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			other = ChallengedBy(server, "Bob");
			Fight(other);
			for (int shot = 0; shot < 4; shot++) other.Send(new ShootMessage { Hp = 25 });

			Assert.True(Engine.RunUntil(() => DuelResult.instance != null && Shows("Bob outdrew Stranger" + Me(server).Player.Id + ".") && Shows("450")));
			Program.Run("click CollectRewardBtn");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			Assert.Equal(450, UserContext.instance.me.Money);
			Assert.Equal(550, server.World.FindById(other.Me.Id).Player.Money);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AWinThatPassesTheLevelsBountyLevelsUpAndYeeHawGoesOn()
	{
		GameServerHost server = PlayerStart.Server();
		SecondPlayer other = null;
		try
		{
			other = ChallengedBy(server, "Bob");
			Me(server).Player.Collected_level_bounty = 150;
			Fight(other);
			other.Send(new HolsterFaultMessage());
			for (int shot = 0; shot < 4 && server.World.FindById(other.Me.Id).Duel != null; shot++) Shot(other);
			Assert.Equal(2, other.Wait<DuelResult2Message>().Winner.Level);

			Assert.True(Engine.RunUntil(() => DuelResult.instance != null && DuelResult.instance.Enable && Shows("[click] LevelUpBtn")));
			Program.Run("click LevelUpBtn");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is LevelUpScene levelUp && levelUp.Enable));
			// The list of what the level brings scrolls to its end before YeeHaw takes a touch.
			Assert.True(Engine.RunUntil(() => Shows("[click] YeeHaw") && Shows("Take on Wildcat.")));
			Program.Run("click YeeHaw");
			// The win counts toward the mission that is on: the mission scene shows it on the way to the saloon.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is MissionScene missions && missions.Enable && Shows("Wanted")));
			Program.Run("click ContinueBtn");
			// The first win's review dialog opens as the comic at the saloon's start; Next closes it and the dialog shows.
			Assert.True(Engine.RunUntil(() => ComicScene.instance != null && ComicScene.instance.Enable && Shows("Enjoying the game?")));
			Program.Run("click Next");
			Assert.True(Engine.RunUntil(() => ComicScene.instance == null && AlertDialogModule.CurrentAlerting && Shows("Your first win")));
			Program.Run("click Button_OK");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			Assert.Equal(2, UserContext.instance.me.Level);
			Assert.Equal(1, Me(server).Missions[0].Count);
		}
		finally
		{
			other?.Close();
			PlayerStart.Stop(server);
		}
	}
}
