/*
 * Tests the casino's blackjack-poker game, first the hand arithmetic and message handling of
 * CASBJPokerGameLogic alone, then end to end against an in-process game server from
 * PlayerStart.Server. The client is driven by Program.Run commands such as click, drag and slide.
 * Engine.RunUntil advances frames until a condition holds. TypedInput.Show lists what the screen
 * shows, with clickable items prefixed by "[click]". The server-side PlayerState is where chips,
 * stacks and tutorial level are checked. Each scene test brings a new player into the lobby with
 * InLobby and stops the server in finally, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class CasinoTests
{
	/// <summary>
	/// The ids of the local and opposing players; SignIn creates the local player's UserContext
	/// under MeId.
	/// </summary>
	const long MeId = 7, OpponentId = 8;

	static List<CASCard> Hand(params CASCardType[] types) { return types.Select(t => new CASCard(t)).ToList(); }

	/// <summary>
	/// Builds a hand as the server's messages carry it, every card with the same suit; the showdown
	/// test reads numbers 1 and 13 as a hand worth 21.
	/// </summary>
	static BJHand ThriftHand(params int[] numbers) { return new BJHand { Cards = numbers.Select(n => new BJCard { Number = n, Suit = 2 }).ToList() }; }

	static void SignIn()
	{
		Engine.Reset();
		new UserContext(new HNPlayer { Id = MeId, Name = "Me" });
	}

	[Fact]
	public void HandValueCountsOneAceHighWhileTheHandStaysAt21()
	{
		// No players are given, since only the hand arithmetic is used here.
		CASBJPokerGameLogic logic = new CASBJPokerGameLogic(null, null);
		CASBJPokerGameLogic.HandValue aceKing = logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.King));
		// bestValue counts one ace as 11 when the total stays at most 21; valueIfAceIsOne counts
		// every ace as 1, so ace-king gives 21 and 11.
		Assert.Equal((21, 11), (aceKing.bestValue, aceKing.valueIfAceIsOne));
		// Two aces and a nine: 11 + 1 + 9 = 21. Ace, nine, five: 11 would make 25, so the ace
		// counts 1 for 15. With no ace nothing is lowered: king, queen, five stay at 25.
		Assert.Equal(21, logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.Ace, CASCardType.Nine)).bestValue);
		Assert.Equal(15, logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.Nine, CASCardType.Five)).bestValue);
		Assert.Equal(25, logic.CalculateHandValues(Hand(CASCardType.King, CASCardType.Queen, CASCardType.Five)).bestValue);
		// A natural blackjack needs 21 from two cards; three sevens make 21 but are not one.
		Assert.True(logic.IsNaturalBlackjack(Hand(CASCardType.Ace, CASCardType.Jack)));
		Assert.False(logic.IsNaturalBlackjack(Hand(CASCardType.Seven, CASCardType.Seven, CASCardType.Seven)));
	}

	[Fact]
	public void AntesGoInTheResultNamesTheWinnerAndSetsEachStack()
	{
		SignIn();
		// Read only for the getter's side effect; the value is discarded.
		_ = AppController.instance.socketsManager;
		CASPlayer me = new GameObject("me").AddComponent<CASPlayer>();
		CASPlayer opponent = new GameObject("opponent").AddComponent<CASPlayer>();
		me.id = MeId;
		opponent.id = OpponentId;
		CASBJPokerGameLogic logic = new CASBJPokerGameLogic(me, opponent);
		List<string> events = new List<string>();
		// Both events are recorded as text so their order and amounts are checked in one
		// assertion.
		logic.PlayerBetEvent = (p, amount, isCall, isAnte) => events.Add(p.id + " bets " + amount + (isAnte ? " ante" : ""));
		logic.GameOverEvent = (winner, why, amount) => events.Add((winner == null ? "push" : winner.id + " wins") + " " + amount);

		// The opponent starts, and the other player, the local one, becomes the dealer. Both pay
		// the ante of 25, but only the opponent's bet is flagged as an ante.
		logic.OnBJStartGameMessage(new BJStartGameMessage { GameId = 3, StartingPlayerId = OpponentId, PlayersBankChips = new Dictionary<long, long>(),
			Table = new BJTableInfo { Ante = 25, BetLimit = 200, BuyIn = 500 } });
		Assert.Same(me, logic.dealer);
		// The result sets each player's money from Chips, fills showDownCards from Hand and raises
		// GameOverEvent with the winner and AmountWon.
		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 550 }, { OpponentId, 450 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(1, 13) }, { OpponentId, ThriftHand(11, 7) } },
			Result = new BJGameResult { PlayerId = MeId, WinnerId = MeId, Why = BJWhy.PLAYER_BLACKJACK, AmountWon = 50 } });
		Assert.Equal(new[] { "7 bets 25", "8 bets 25 ante", "7 wins 50" }, events);
		Assert.Equal((550L, 450L), (me.money, opponent.money));
		Assert.Equal(21, logic.CalculateHandValues(me.showDownCards).bestValue);

		// A push raises GameOverEvent with no winner and 0; the next result, with a winner but no
		// Why, raises nothing, so the count stays at 4.
		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 500 }, { OpponentId, 500 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(10, 9) }, { OpponentId, ThriftHand(12, 9) } },
			Result = new BJGameResult { PlayerId = MeId, Why = BJWhy.PUSH } });
		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 500 }, { OpponentId, 500 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(10, 9) }, { OpponentId, ThriftHand(12, 9) } },
			Result = new BJGameResult { PlayerId = OpponentId, WinnerId = OpponentId } });
		Assert.Equal("push 0", events.Last());
		Assert.Equal(4, events.Count);
	}

	static bool Shows(string line) { return TypedInput.Show().Contains(line); }

	/// <summary>
	/// The lobby counts as ready only when its scene is current and enabled and Quick Match can be
	/// clicked.
	/// </summary>
	static bool LobbyReady() { return HNSceneManager.instance.currentScene is CASLobbyScene lobby && lobby.Enable && Shows("[click] QuickMatch"); }

	/// <summary>
	/// Waits for an alert that offers the button before clicking it, so the click never lands
	/// before the dialog is up.
	/// </summary>
	static void Answer(string button)
	{
		Assert.True(Engine.RunUntil(() => AlertDialogModule.CurrentAlerting && Shows("[click] " + button)));
		Program.Run("click " + button);
	}

	/// <summary>A new player walks from the saloon's door into the casino lobby, which the server's join answer unblocks.</summary>
	static PlayerState InLobby(GameServerHost server, bool tutorialDone = false)
	{
		PlayerStart.NewPlayerInSaloon(server);
		// The server's state for this client is found by the session id the client stored in
		// PlayerPrefs.
		PlayerState me = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
		// Set before the lobby is joined, so the join answer already reports the tutorial as done.
		if (tutorialDone) me.TutorialLevel = BJTutorialLevel.GAME;
		Program.Run("drag 67 480 400 480");
		// The entrance is clickable only after the drag has brought it on screen.
		Assert.True(Engine.RunUntil(() => TypedInput.Show().Exists(line => line.EndsWith("] CasinoEntrance"))));
		Program.Run("click CasinoEntrance");
		Assert.True(Engine.RunUntil(LobbyReady));
		return me;
	}

	/// <summary>
	/// Valid only while the main game scene is loaded; elsewhere FindObjectOfType returns null and
	/// this throws.
	/// </summary>
	static CASMainGame2DViewController Table() { return Object.FindObjectOfType<CASMainGameScene>().gameViewController.hudViewController; }

	static bool Offers(CASGamePlayButton button, params CASButtonType[] types)
	{
		// A button counts as offered only when it is active in the hierarchy, enabled and of one
		// of the given types.
		return button.gameObject.activeInHierarchy && button.Enabled && types.Contains(button.buttonType);
	}

	/// <summary>Checks or calls what the server's player bets and stands, until the hand is over and Next hand is offered.</summary>
	static void PlayAHand()
	{
		// Each pass waits for one decision: check, call or stand on the middle button, collect
		// winnings on the bottom, or Next hand, which ends the loop. Collecting is chosen over the
		// middle button when both are offered. Ninety frames then pass before the buttons are
		// looked at again.
		CASMainGame2DViewController hud = Table();
		while (true)
		{
			Assert.True(Engine.RunUntil(() => Offers(hud.middleButton, CASButtonType.Check, CASButtonType.Call, CASButtonType.Stand)
				|| Offers(hud.bottomButton, CASButtonType.CollectWinnings) || Offers(hud.rightBigButton, CASButtonType.NextHand)));
			if (Offers(hud.rightBigButton, CASButtonType.NextHand))
			{
				// The buttons that the hand's result brings slide in before they take a tap.
				Engine.Tick(30);
				return;
			}
			Program.Run("click " + (Offers(hud.bottomButton, CASButtonType.CollectWinnings) ? "bottomButton" : "middleButton"));
			Engine.Tick(90);
		}
	}

	[Fact]
	public void TheLobbyShowsTheServersChipsItsHelpPageComesBackAndBackReturnsToTheSaloon()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server);
			// A new player starts with 1000 chips on the server, shown with a thousands separator.
			Assert.Equal(1000, me.Chips);
			Assert.True(Engine.RunUntil(() => Shows("1,000")));
			Assert.Subset(new HashSet<string>(TypedInput.Show()), new HashSet<string> { "1,000", HNStrings.Get("CASINO_TUTORIAL"), "[click] GetMoreChips", "[click] Help", "[click] Back" });
			Assert.Equal(3, CASUserContext.chipPacks.Count);

			Program.Run("click Help");
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<WebViewObject>() != null && Shows("[click] PageBack")));
			// The help page is a web view whose URL ends with the English FAQ path.
			Assert.EndsWith("/Casino/FAQ/English", Object.FindObjectOfType<WebViewObject>().LoadedUrl);
			Program.Run("click PageBack");
			Assert.True(Engine.RunUntil(LobbyReady));

			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void QuickMatchPlaysHandsAgainstTheServersPlayerThenTheResultAndARematch()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server);
			// Set only after entering, so the next join of the lobby, made by the trip to Help and
			// back, is the first to see it.
			me.TutorialLevel = BJTutorialLevel.GAME;
			// Back in the lobby the join answer says the tutorial is done; with chips under every buy-in no table is found.
			Program.Run("click Help");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASFAQScene" && Shows("[click] PageBack")));
			Program.Run("click PageBack");
			Assert.True(Engine.RunUntil(() => LobbyReady() && Shows(HNStrings.Get("CASINO_QUICK_MATCH"))));
			me.Chips = 100;
			Program.Run("click QuickMatch");
			Assert.True(Engine.RunUntil(() => Shows(HNStrings.Get("CASINO_NO_QM_TABLES_DIALOG_TEXT"))));
			Answer("Button_OK");
			// With 1000 chips the search finds a table and the main game loads.
			me.Chips = 1000;
			Program.Run("click QuickMatch");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASMainGame"));

			// The dearest table the chips cover: buy-in 500, ante 25 from both.
			Assert.True(Engine.RunUntil(() => Offers(Table().middleButton, CASButtonType.Check, CASButtonType.Call)));
			// 1000 - 500 buy-in leaves 500 in the bank; each table stack shows 500 - 25 ante =
			// 475.
			Assert.Equal(500, me.Chips);
			// Names and stacks appear in seat order, the local player first.
			Assert.Equal(new[] { "Stranger1001", "475", "Lucky Lou", "475" }, TypedInput.Show().Where(l => l == "475" || l.StartsWith("Stranger") || l == "Lucky Lou"));
			PlayAHand();
			long[] stacks = me.Room.Stacks.ToArray();
			// Chips only move between the two stacks, so they always sum to 2 × 500.
			Assert.Equal(1000, stacks.Sum());
			// Seat 0 on the server is the local player, whose money the client shows.
			Assert.Equal(stacks[0], Object.FindObjectOfType<CASMainGameScene>().gameViewController.player.money);
			Program.Run("click rightBigButton");
			Assert.True(Engine.RunUntil(() => Offers(Table().middleButton, CASButtonType.Check, CASButtonType.Call)));
			PlayAHand();

			// Leaving the table: the stack goes back to the bank and the result shows both players.
			long bank = 500 + me.Room.Stacks[0];
			Program.Run("click leftButton");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is CASGameResultScene result && result.Enable && Shows("[click] Rematch")));
			Assert.Equal(bank, me.Chips);
			Assert.Subset(new HashSet<string>(TypedInput.Show()), new HashSet<string> { "Lucky Lou", bank.ToString("N0") });
			// Kept to tell the rematch's room from the old one.
			long room = me.Room.Id;
			// The frames run at the Player's pace, so the server's answers come while the result pops, as in the Player.
			Program.Run("click Rematch");
			Assert.True(Engine.RunUntil(() => { System.Threading.Thread.Sleep((int)(Engine.FrameStep * 1000)); return Offers(Table().middleButton, CASButtonType.Check, CASButtonType.Call) && me.Room.Id != room; }, 300));
			// The rematch buys in another 500 from the bank.
			Assert.Equal(bank - 500, me.Chips);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ABetIsTheAmountTheSlidersThumbIsDraggedToAndTheTableLogsNoFault()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server, true);
			List<string> faults = new List<string>();
			// Collects every exception the engine logs, so the hand must pass without one.
			Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) faults.Add(text + " " + stack); });
			Program.Run("click QuickMatch");
			// The player starts the first hand: Bet, then the thumb at the top, the table's bet limit (250).
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASMainGame" && Offers(Table().rightButton, CASButtonType.Bet)));
			Engine.Tick(30);
			Program.Run("click rightButton");
			Assert.True(Engine.RunUntil(() => Offers(Table().rightButton, CASButtonType.ConfirmBet) && Table().isSliderShown));
			Assert.Contains("[slide] betSlider", TypedInput.Show());
			// Slides the thumb to the slider's top end.
			Program.Run("slide betSlider 1");
			Assert.Contains("250", TypedInput.Show());
			Program.Run("click rightButton");
			// Each stack falls to 500 - 25 ante - 250 bet = 225, so the server's player called the
			// full bet.
			Assert.True(Engine.RunUntil(() => me.Room.Stacks[0] == 225 && me.Room.Stacks[1] == 225));
			Assert.Empty(faults);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheChipsTakenInAHandWonCountOnTheHighRollerLadder()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server, true);
			Program.Run("click QuickMatch");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASMainGame"));
			// The server's deck follows the room: the player, who checks, calls and stands, wins the sixth hand.
			long stack = 500, taken = 0;
			for (int hand = 0; taken == 0; hand++)
			{
				// Fails if no hand is won within six.
				Assert.True(hand < 6);
				if (hand > 0) Program.Run("click rightBigButton");
				PlayAHand();
				taken = Math.Max(0, me.Room.Stacks[0] - stack);
				stack = me.Room.Stacks[0];
			}
			// The server's ChipsWon holds only the chips taken in the won hand.
			Assert.Equal(taken, me.ChipsWon);

			Program.Run("click leftButton");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is CASGameResultScene result && result.Enable && Shows("[click] BackToLobby")));
			Program.Run("click BackToLobby");
			Assert.True(Engine.RunUntil(LobbyReady));
			Program.Run("click Back");
			Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && SaloonScene.instance.Enable));
			Program.Run("click LadderBar");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is LadderHomePageScene home && home.Enable));
			Program.Run("click WorldwideLadder");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is LadderDetailScene detail && detail.Enable));
			Program.Run("click HighRoller");
			// Under the heading come the player's name, the chips taken with separators, and rank
			// 1.
			Assert.True(Engine.RunUntil(() => TypedInput.Show().SkipWhile(l => l != "Top gunslingers").Skip(1).Take(3).SequenceEqual(new[] { me.Player.Name, taken.ToString("N0"), "1" })));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void ANewPlayerPlaysTheFourTutorialLevelsAndTheNextJoinBringsTheBonus()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server);
			Program.Run("click QuickMatch");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASMainGame"));
			Engine.Tick();
			// The tutorial has its own view controller, so its HUD is used rather than Table().
			CASMainGame2DViewController hud = Object.FindObjectOfType<CASMainGameScene>().tutorialViewController.hudViewController;
			CASGamePlayButton[] buttons = { hud.leftButton, hud.middleButton, hud.rightButton, hud.rightBigButton, hud.bottomButton };
			Func<Component, bool> on = c => c.gameObject.activeInHierarchy && c.collider.enabled;
			// Records each level the server reports, a new entry only on a change.
			List<BJTutorialLevel> levels = new List<BJTutorialLevel> { me.TutorialLevel };
			// Each tip goes on with a touch on its bubble, each step with the button the tutorial highlights, a bet with a touch on
			// the slider first.
			while (Application.loadedLevelName == "CASMainGame")
			{
				Component touch = null;
				Assert.True(Engine.RunUntil(() =>
				{
					List<CASGamePlayButton> offered = buttons.Where(b => on(b)).ToList();
					// Picks in this order: the bubble if touchable, the slider thumb while shown
					// and highlighted, then the first offered button with a running scale tween,
					// which is how a highlight shows.
					touch = on(hud.speechBubble.clickableArea) ? hud.speechBubble.clickableArea : hud.isSliderShown && hud.isSliderHighlighted ? hud.sliderThumb.transform
						: offered.FirstOrDefault(b => b.GetComponents<TweenScale>().Any(t => t.enabled));
					return touch != null || Application.loadedLevelName != "CASMainGame";
				}));
				// No touch means the main game scene was left and the tutorial is over.
				if (touch == null) break;
				Engine.Tick(15);
				Program.Run("click " + touch.name);
				// Waits until the touched item no longer asks for a touch; a failing wait reports
				// its name and the tip's text.
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName != "CASMainGame" || (touch == hud.sliderThumb.transform ? !hud.isSliderHighlighted
					: touch is CASGamePlayButton ? !touch.GetComponents<TweenScale>().Any(t => t.enabled) : !on(touch))), touch.name + " " + hud.speechBubble.tipLabel.text);
				if (levels.Last() != me.TutorialLevel) levels.Add(me.TutorialLevel);
			}
			// Every level from None to Level4 is reached, in order and once each.
			Assert.Equal(new[] { BJTutorialLevel.None, BJTutorialLevel.Level1, BJTutorialLevel.Level2, BJTutorialLevel.Level3, BJTutorialLevel.Level4 }, levels);

			// The lobby's join answer says the tutorial is done: the bonus the server added, and Quick match.
			Assert.True(Engine.RunUntil(() => Shows("[click] Button_Collect")));
			// The 1000 starting chips plus the 500 bonus.
			Assert.Equal(1500, me.Chips);
			Assert.Contains(string.Format(HNStrings.Get("CASINO_BONUS_CHIPS_DIALOG_TEXT"), 500, 500), TypedInput.Show());
			Answer("Button_Collect");
			Assert.True(Engine.RunUntil(() => Shows(HNStrings.Get("CASINO_QUICK_MATCH")) && Shows("1,500")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void GetMoreChipsBuysAPackForWampumAndTheServerRefusesWhatItCannotPay()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server);
			Program.Run("click GetMoreChips");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is CASBuyChipsScene chips && chips.Enable && Shows("[click] CASBuyChipsScene(Clone)/clippingPanelGroup/clippingPanel/BuyChips#2")));
			Assert.Subset(new HashSet<string>(TypedInput.Show()), new HashSet<string> { "2,000", "5", "10,000", "20" });
			Program.Run("click clippingPanel/BuyChips");
			Answer("Button_Yes");
			Assert.True(Engine.RunUntil(() => Shows(string.Format(HNStrings.Get("CASINO_BUY_CHIPS_SUCCESS_DIALOG_TEXT"), 3000))));
			// The first pack adds 2,000 chips: 1000 + 2000 = 3000 in the bank.
			Assert.Equal((3000L, 5), (me.Chips, me.Player.Wampum));
			Answer("Button_OK");
			Assert.True(Engine.RunUntil(() => LobbyReady() && Shows("3,000") && !AlertDialogModule.Alerting));

			// The wampum went elsewhere meanwhile: the server refuses, the screen says what is missing.
			me.Player.Wampum = 0;
			Program.Run("click GetMoreChips");
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is CASBuyChipsScene chips && chips.Enable && Shows("[click] CASBuyChipsScene(Clone)/clippingPanelGroup/clippingPanel/BuyChips#2")));
			Program.Run("click clippingPanel/BuyChips");
			Answer("Button_Yes");
			Assert.True(Engine.RunUntil(() => Shows(string.Format(HNStrings.Get("CASINO_NEED_WAMPUM_DIALOG_TEXT"), 0))));
			// The refusal leaves the bank at 3000.
			Assert.Equal(3000L, me.Chips);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void TheTablesStoreSellsAnItemForTheBanksChipsAndOneGiftAtATime()
	{
		GameServerHost server = PlayerStart.Server();
		try
		{
			PlayerState me = InLobby(server, true);
			Program.Run("click QuickMatch");
			// The store's two categories, each with the items of the store's file that the server sells.
			Assert.True(Engine.RunUntil(() => Shows("[click] gifts") && Shows("[click] 0000000050 Whiskey")));
			Program.Run("click inGameStoreButton");
			Engine.Tick(60);
			Program.Run("click gifts");
			Assert.True(Engine.RunUntil(() => Shows("Rose") && Shows("Cigar")));
			Program.Run("click drinks");
			Assert.True(Engine.RunUntil(() => Shows("Whiskey") && !Shows("Rose")));
			Program.Run("click 0000000050 Whiskey");
			Assert.True(Engine.RunUntil(() => Shows("[click] buyForMeButton") && Shows("[click] buyForOpponentButton")));
			Program.Run("click buyForMeButton");
			// The bank holds 1000 - 500 buy-in = 500; the whiskey for oneself takes 50 of it and
			// becomes the player's item.
			Assert.True(Engine.RunUntil(() => me.Chips == 450 && me.Item == "whiskey"));
			// Each answer reaches the table before the next tap.
			Assert.True(Engine.RunUntil(() => CASUserContext.chips == 450));
			Program.Run("click buyForOpponentButton");
			// A gift for the opponent costs another 50 and becomes the room's house item.
			Assert.True(Engine.RunUntil(() => me.Chips == 400 && me.Room.HouseItem == "whiskey"));
			Assert.True(Engine.RunUntil(() => CASUserContext.chips == 400));
			// A second gift while the first runs is refused and costs nothing.
			Program.Run("click buyForOpponentButton");
			// Sixty frames give a refusal time to arrive before the bank is checked.
			Engine.Tick(60);
			Assert.Equal(400, me.Chips);
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
