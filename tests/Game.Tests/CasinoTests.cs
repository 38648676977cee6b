using System.Collections.Generic;
using System.Linq;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CasinoTests
{
	const long MeId = 7, OpponentId = 8;

	static List<CASCard> Hand(params CASCardType[] types) { return types.Select(t => new CASCard(t)).ToList(); }

	static BJHand ThriftHand(params int[] numbers) { return new BJHand { Cards = numbers.Select(n => new BJCard { Number = n, Suit = 2 }).ToList() }; }

	static void SignIn()
	{
		Engine.Reset();
		new UserContext(new HNPlayer { Id = MeId, Name = "Me" });
	}

	[Fact]
	public void HandValueCountsOneAceHighWhileTheHandStaysAt21()
	{
		CASBJPokerGameLogic logic = new CASBJPokerGameLogic(null, null);
		CASBJPokerGameLogic.HandValue aceKing = logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.King));
		Assert.Equal((21, 11), (aceKing.bestValue, aceKing.valueIfAceIsOne));
		Assert.Equal(21, logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.Ace, CASCardType.Nine)).bestValue);
		Assert.Equal(15, logic.CalculateHandValues(Hand(CASCardType.Ace, CASCardType.Nine, CASCardType.Five)).bestValue);
		Assert.Equal(25, logic.CalculateHandValues(Hand(CASCardType.King, CASCardType.Queen, CASCardType.Five)).bestValue);
		Assert.True(logic.IsNaturalBlackjack(Hand(CASCardType.Ace, CASCardType.Jack)));
		Assert.False(logic.IsNaturalBlackjack(Hand(CASCardType.Seven, CASCardType.Seven, CASCardType.Seven)));
	}

	[Fact]
	public void AntesGoInTheResultNamesTheWinnerAndSetsEachStack()
	{
		SignIn();
		_ = AppController.instance.socketsManager;
		CASPlayer me = new GameObject("me").AddComponent<CASPlayer>();
		CASPlayer opponent = new GameObject("opponent").AddComponent<CASPlayer>();
		me.id = MeId;
		opponent.id = OpponentId;
		CASBJPokerGameLogic logic = new CASBJPokerGameLogic(me, opponent);
		List<string> events = new List<string>();
		logic.PlayerBetEvent = (p, amount, isCall, isAnte) => events.Add(p.id + " bets " + amount + (isAnte ? " ante" : ""));
		logic.GameOverEvent = (winner, why, amount) => events.Add((winner == null ? "push" : winner.id + " wins") + " " + amount);

		logic.OnBJStartGameMessage(new BJStartGameMessage { GameId = 3, StartingPlayerId = OpponentId, PlayersBankChips = new Dictionary<long, long>(),
			Table = new BJTableInfo { Ante = 25, BetLimit = 200, BuyIn = 500 } });
		Assert.Same(me, logic.dealer);
		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 550 }, { OpponentId, 450 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(1, 13) }, { OpponentId, ThriftHand(11, 7) } },
			Result = new BJGameResult { PlayerId = MeId, WinnerId = MeId, Why = BJWhy.PLAYER_BLACKJACK, AmountWon = 50 } });
		Assert.Equal(new[] { "7 bets 25", "8 bets 25 ante", "7 wins 50" }, events);
		Assert.Equal((550L, 450L), (me.money, opponent.money));
		Assert.Equal(21, logic.CalculateHandValues(me.showDownCards).bestValue);

		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 500 }, { OpponentId, 500 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(10, 9) }, { OpponentId, ThriftHand(12, 9) } },
			Result = new BJGameResult { PlayerId = MeId, Why = BJWhy.PUSH } });
		logic.OnBJGameResultMessage(new BJGameResultMessage { Chips = new Dictionary<long, long> { { MeId, 500 }, { OpponentId, 500 } },
			Hand = new Dictionary<long, BJHand> { { MeId, ThriftHand(10, 9) }, { OpponentId, ThriftHand(12, 9) } },
			Result = new BJGameResult { PlayerId = OpponentId, WinnerId = OpponentId } });
		Assert.Equal("push 0", events.Last());
		Assert.Equal(4, events.Count);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static void Continue(CASMainGame2DViewController hud, string tip)
	{
		Assert.True(Engine.RunUntil(() => hud.speechBubble.gameObject.activeInHierarchy && hud.speechBubble.clickableArea.enabled), "no continue after " + tip);
		Assert.Equal(HNStrings.Get(tip), hud.speechBubble.tipLabel.text);
		TypedInput.Click(PathOf(hud.speechBubble.clickableArea.transform));
	}

	static void Press(CASMainGame2DViewController hud, CASGamePlayButton button, string tip)
	{
		Assert.True(Engine.RunUntil(() => button.gameObject.activeInHierarchy && button.Enabled), "no button at " + tip);
		Assert.Equal(HNStrings.Get(tip), hud.speechBubble.tipLabel.text);
		Engine.Tick(15);
		TypedInput.Click(PathOf(button.transform));
	}

	[Fact]
	public void TutorialLevel1RunsFromTheLobbyToTheNextHand()
	{
		SignIn();
		CASUserContext.tutorialLevel = BJTutorialLevel.None;
		// The casino levels' sound object, which the editor placed in them.
		Object.DontDestroyOnLoad(new GameObject("CASSound").AddComponent<CASSound>());
		Application.LoadLevel("CASLobbyScene");
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is CASLobbyScene lobby && lobby.Enable));
		// The join answer shows the lobby's button, the tutorial's while no level is done.
		((CASLobbyScene)HNSceneManager.instance.currentScene).OnBJJoinResponseMessage(new BJJoinResponseMessage { TutorialLevel = BJTutorialLevel.None, ServerSettings = System.Text.Encoding.UTF8.GetBytes("{}") });
		Assert.True(TypedInput.Click("QuickMatch"));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "CASMainGame"));
		Engine.Tick();
		CASBJPokerTutorialViewController table = Object.FindObjectOfType<CASMainGameScene>().tutorialViewController;
		CASMainGame2DViewController hud = table.hudViewController;
		CASPlayer me = table.player, rosie = CASMainGameScene.opponentObj;

		foreach (string tip in new[] { "WELCOME", "ANTE", "MY_STATUS", "YOUR_STATUS", "2_CARDS", "RED_CORNER", "GET_21", "CARD_VALUES" })
			Continue(hud, "CASTUT1_" + tip);
		Assert.Equal((50L, 475L), (table.pot.amount, me.money));
		Assert.Equal("20", hud.playerCardTotalLabel.text);

		Press(hud, hud.rightButton, "CASTUT1_BET_FIRST");
		Engine.Tick(15);
		TypedInput.Click(PathOf(hud.sliderThumb.transform));
		Press(hud, hud.rightButton, "CASTUT1_BET_FIRST");
		Continue(hud, "CASTUT1_CALL");
		Continue(hud, "CASTUT1_HIT_STAND");
		Assert.Equal((100L, 450L, 450L), (table.pot.amount, me.money, rosie.money));
		Press(hud, hud.middleButton, "CASTUT1_YOU_STAND");
		Continue(hud, "CASTUT1_I_STAND");
		Continue(hud, "CASTUT1_HOW_GAME_ENDS");
		Continue(hud, "CASTUT1_20_TO_17");
		Assert.Equal(17, new CASBJPokerGameLogic(me, rosie).CalculateHandValues(rosie.GetCards()).bestValue);
		Assert.Equal(HNStrings.Get("CASTUT1_PLAYER_RESULTS"), hud.playerStatusBox.resultLabel.text);

		Assert.Equal(HNStrings.Get("CASINO_COLLECT_WINNINGS") + " 100", hud.bottomButton.mainLabel.text);
		Press(hud, hud.bottomButton, "CASTUT1_COLLECT");
		Assert.Equal(550L, me.money);
		Assert.Equal(BJTutorialLevel.Level1, CASUserContext.tutorialLevel);
		Press(hud, hud.rightBigButton, "CASTUT1_NEXT_HAND");
		Assert.True(Engine.RunUntil(() => hud.speechBubble.tipLabel.text == HNStrings.Get("CASTUT2_ONLY_10")));
		Assert.Equal(new[] { CASCardType.Four, CASCardType.Six }, me.GetCards().Select(c => c.type));
	}
}
