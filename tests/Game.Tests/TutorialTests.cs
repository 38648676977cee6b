using System.Globalization;
using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class TutorialTests
{
	static bool Shows(string text) { return TypedInput.Show().Contains(text); }

	static PlayerState Me(GameServerHost server) { return server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID")); }

	static void Click(string name)
	{
		Assert.True(Engine.RunUntil(() => Shows("[click] " + name)), string.Join("\n", TypedInput.Show()));
		// What opens shows its buttons before it takes a touch.
		Engine.Tick(30);
		Program.Run("click " + name);
	}

	/// <summary>A user's aim, the phone held up: a little turn toward where `show` lists the opponent (off the crosshair's
	/// x, 320, to the right: turned right), as the one who sees him there does.</summary>
	static float Aim(float turn)
	{
		string seen = TypedInput.Show().FirstOrDefault(line => line.StartsWith("[tap ") && line.EndsWith("] male"));
		if (seen != null) turn -= (int.Parse(seen.Split(' ')[1]) - 320) / 2000f;
		Program.Run("tilt " + turn.ToString(CultureInfo.InvariantCulture) + " -0.7 -0.7");
		return turn;
	}

	/// <summary>A user's aim at a practice board: aimed at the middle board, where `show` lists every board standing, the
	/// phone turns toward the first one listed (right of the crosshair, 320 442: turned right; above it: held up more).</summary>
	static void AimAtBoard()
	{
		Program.Run("tilt -0.104 -0.82 -0.58");
		Engine.Tick(60);
		string seen = TypedInput.Show().FirstOrDefault(line => line.StartsWith("[tap ") && line.EndsWith("g_Chest_collider"));
		if (seen == null) return;
		float turn = -0.104f - (int.Parse(seen.Split(' ')[1]) - 320) / 2000f, up = 0.12f + (int.Parse(seen.Split(' ', ']')[2]) - 442) / 1160f;
		Program.Run(string.Format(CultureInfo.InvariantCulture, "tilt {0} {1} {2}", turn, -0.7f - up, -0.7f + up));
		Engine.Tick(60);
	}

	[Fact]
	public void ANewPlayerGoesFromThePracticeTargetThroughThePracticeStepsToTheSignUpAndTheServerKeepsTheStep()
	{
		GameServerHost server = PlayerStart.Server("intro");
		try
		{
			// The saloon's camera stands on the practice target, which alone takes a tap; the guide says why.
			PlayerStart.NewPlayerInSaloon(server);
			Assert.Equal((int)TutorialUtils.TUTORIAL_FIXED_STEPS.INTRO, TutorialUtils.CurrentFixedStep);
			Assert.True(Engine.RunUntil(() => Shows("Let's get some practice before your first duel.")));
			Assert.Contains(TypedInput.Show(), line => line.StartsWith("[tap ") && line.EndsWith("] Target"));
			Program.Run("click Target");
			Click("Next");
			Assert.True(Engine.RunUntil(() => DuelManager.duelScene is PracticeDuelScene practice && practice.Running && Shows("Drag your finger to aim at the target.")));
			Assert.True(Engine.RunUntil(() => Me(server).TutorialStep == "aim_1"));
			// A shot that misses (the phone held up straight, the board off to the right) fells nothing.
			Program.Run("tilt 0 -0.7 -0.7");
			Engine.Tick(60);
			Program.Run("tap 320 480");
			Engine.Tick(60);
			Assert.Equal((int)TutorialUtils.TUTORIAL_FIXED_STEPS.AIM_1, TutorialUtils.CurrentFixedStep);
			// Each step of the practice moves on as its boards fall, one shot each; at the reload step the emptied revolver's
			// comic shows, and the cylinder swung out (the phone upright) takes a bullet.
			for (int shots = 0; shots < 40 && !Shows("[click] Button_Stop practicing"); shots++)
			{
				if (Shows("[click] Next"))
				{
					Click("Next");
					Program.Run("tilt 0 1 0");
					Click("indicatorPrefab(Clone)_0");
				}
				AimAtBoard();
				Program.Run("tap 320 480");
				Engine.Tick(60);
			}
			Assert.Equal((int)TutorialUtils.TUTORIAL_FIXED_STEPS.SIGN_UP, TutorialUtils.CurrentFixedStep);
			// After the practice the player picks a name.
			Click("Button_Stop practicing");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "SignUp3DScene" && Shows("[click] Button - Confirm")));
			Assert.True(Engine.RunUntil(() => Me(server).TutorialStep == "sign_up"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void AtTheWildcatStepThePlayerBeatsTheWildcatReachesLevelTwoAndEndsTheTutorialForGood()
	{
		GameServerHost server = PlayerStart.Server("wildcat");
		try
		{
			PlayerStart.NewPlayerInSaloon(server);
			string prefs = PlayerPrefs.Folder;
			Program.Run("click WildcatCharacter/male");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "ChallengeScene" && Shows("El Feo")));
			Click("Button - OpenWeaponSelector");
			Click("Candidate - Weapon - 000 - rusty-revolver");
			Click("Button - OpenItemSelector");
			Click("Candidate - Item - 001 - dynamite_1");
			Click("Button - Fight");
			Click("Next");
			// Once the duel has loaded behind the holster, the phone is holstered (pointing down) until the duel comes, then
			// held up to aim at the wildcat, who moves.
			Engine.Tick(200);
			Program.Run("tilt 0 1 0");
			Engine.Tick(600);
			Program.Run("tilt 0 -0.7 -0.7");
			// The duel starts two seconds (of the clock) after the holster.
			Assert.True(Engine.RunUntil(() => { System.Threading.Thread.Sleep(2); return DuelManager.duelScene.Running; }));
			// The wildcat moves: the player follows him with the phone and fires.
			float turn = 0f;
			int shots = 0;
			for (; shots < 60 && !(HNSceneManager.instance.currentScene is DuelResult); shots++)
			{
				turn = Aim(turn);
				Engine.Tick(10);
				Program.Run("tap 320 480");
				Engine.Tick(20);
				// The first shot stops the duel until the dynamite (the item at the screen's lower left) is thrown.
				if (shots == 0) Program.Run("tap 50 50");
				// An emptied revolver is reloaded: tilted down, a tap on each chamber's indicator, then up again.
				if (DuelManager.duelScene != null && DuelManager.duelScene.player.weapon.currentBulletNumber == 0)
				{
					Program.Run("tilt 0 1 0");
					Engine.RunUntil(() => Shows("[click] indicatorPrefab(Clone)_5"), 200);
					// The cylinder turns to each chamber loaded before the next tap takes.
					for (int chamber = 0; chamber < 6; chamber++)
					{
						Program.Run("click indicatorPrefab(Clone)_" + chamber);
						Engine.Tick(10);
					}
					turn = Aim(turn);
					Engine.Tick(60);
				}
			}
			Assert.True(shots < 60, "shots: " + shots);
			Click("LevelUpBtn");
			// The level-up screen opens with the server's answer.
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is LevelUpScene));
			// The list of what the level brings scrolls to its end before YeeHaw takes a touch.
			for (int i = 0; i < 100 && !(SaloonScene.instance != null && AlertDialogModule.CurrentAlerting); i++)
			{
				Program.Run("click YeeHaw");
				Engine.Tick(30);
			}
			Assert.Equal(2, Me(server).Player.Level);
			Click("Button_Continue");
			Click("Button_Continue");
			Click("Button_Continue");
			Assert.True(Engine.RunUntil(() => !AlertDialogModule.CurrentAlerting && TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.SCROLL));
			// The last step: the street scrolls (after the duel, the saloon's gestures are back).
			Program.Run("drag 400 480 67 480");
			Assert.True(TutorialUtils.FixedStepsFinished);
			Assert.True(Engine.RunUntil(() => Me(server).TutorialStep == "end"));
			// The detail tab, blank through the tutorial's second part, shows the player's silver at its end.
			Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains(UserContext.instance.me.Money.ToString())), string.Join(" | ", TypedInput.Show()));
			// The level-two reward stays on top of the duel's winnings.
			Assert.Equal(Me(server).Player.Money, UserContext.instance.me.Money);
			Assert.Equal(Me(server).Player.Wampum, UserContext.instance.me.Wampum);

			// A returning player who finished it sees the saloon as it is, the practice target at the street's end.
			SocketsManager.instance.DisconnectFromServer();
			PlayerStart.Start(server, prefs);
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable));
			Assert.True(TutorialUtils.FixedStepsFinished);
			Assert.DoesNotContain(TypedInput.Show(), line => line.EndsWith("] Target"));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
