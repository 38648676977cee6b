/*
 * Defines tutorial levels 3 and 4 as data for CASBJPokerTutorialLevel: each fixes the dealer, the
 * winner, the opponent bet, both final hands, the ordered tips, the player's button steps and the
 * opponent's moves. In each level the tip counts line up with the moves. Level 3 has three
 * OpponentAction tips for three opponent commands and four PlayerAction tips for four player
 * steps. Level 4 has two and two, and three and three.
 */
using System.Collections.Generic;
using CAS;

public class CASBJPokerTutorialLevel3 : CASBJPokerTutorialLevel
{
	public override BJTutorialLevel level
	{
		get
		{
			return BJTutorialLevel.Step3;
		}
	}
	
	public override Role winner
	{
		get
		{
			return Role.Opponent;
		}
	}
	
	public override bool isPlayerDealer
	{
		get
		{
			return true;
		}
	}
	
	public override int opponentBetAmount
	{
		get
		{
			return 300;
		}
	}
	
	protected override void InitPlayersHands()
	{
		// At blackjack values the player holds 3 + 10 + 10 = 23, which is over 21, against the
		// opponent's 10 + 2 + 9 = 21.
		playerFinalHand = new List<CASCard>(){new CASCard(CASCardType.Three), new CASCard(CASCardType.Ten), new CASCard(CASCardType.King)};
		opponentFinalHand = new List<CASCard>(){new CASCard(CASCardType.King), new CASCard(CASCardType.Two), new CASCard(CASCardType.Nine)};
	}
	
	protected override void InitTips()
	{
		tips = new List<CASTutorialTip>();
		tips.Add(new CASTutorialTip("CASTUT3_YOU_ARE_DEALER", CASTipEvent.HighlightDealerIcon, showContinueButton:true, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_I_CHECK", CASTipEvent.OpponentAction, showContinueButton:true, delay:1.5f));
		tips.Add(new CASTutorialTip("CASTUT3_DONT_BET", CASTipEvent.PlayerAction, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_I_HIT", CASTipEvent.OpponentAction, showContinueButton:true, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_YOU_HIT", CASTipEvent.PlayerAction, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_I_BET_300", CASTipEvent.OpponentAction, showContinueButton:true, delay:1.5f));
		tips.Add(new CASTutorialTip("CASTUT3_YOU_BUST",CASTipEvent.None, showContinueButton:true, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_YOU_FOLD", CASTipEvent.PlayerAction, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT3_NEXT_HAND", CASTipEvent.PlayerAction, delay:2f));	
	}
	
	protected override void InitActionSteps()
	{
		// Each step's two int arrays index into that step's button array, which the view
		// controller disables and highlights. Here {0,2} disables Fold and Bet, and {1} highlights
		// Check. new int[1] is {0}, not an empty array, so the third step highlights Fold. new
		// int[0] is empty, so the last step disables nothing and highlights NextHand.
		playerActions = new List<CASTutorialAction>(){	new CASTutorialAction(BJAction.CallRaiseFold, new CASButtonType[]{CASButtonType.Fold, CASButtonType.Check, CASButtonType.Bet}, new int[]{0,2}, new int[]{1}),
														new CASTutorialAction(BJAction.HitStay, new CASButtonType[]{CASButtonType.Fold, CASButtonType.Stand, CASButtonType.Hit}, new int[]{0,1}, new int[]{2}),
														new CASTutorialAction(BJAction.CallRaiseFold, new CASButtonType[]{CASButtonType.Fold, CASButtonType.Call, CASButtonType.Raise}, new int[]{1,2}, new int[1]),
														new CASTutorialAction(BJAction.None, new CASButtonType[]{CASButtonType.EndGame, CASButtonType.NextHand}, new int[0], new int[1]{1})
													};
		// Check, Hit, Bet, in the same order as the I_CHECK, I_HIT and I_BET_300 tips.
		opponentActions = new List<CASGameCommand>(){CASGameCommand.Check, CASGameCommand.Hit, CASGameCommand.Bet};
	}
	
	public override string PlayerResultStr ()
	{
		return HNStrings.Get("CASTUT3_PLAYER_RESULTS");
	}
	
	public override string OpponentResultStr ()
	{
		return HNStrings.Get("CASTUT3_OPPONENT_RESULTS");
	}
}

public class CASBJPokerTutorialLevel4 : CASBJPokerTutorialLevel
{
	public override BJTutorialLevel level
	{
		get
		{
			return BJTutorialLevel.Step4;
		}
	}
	
	public override Role winner
	{
		get
		{
			return Role.Me;
		}
	}
	
	public override bool isPlayerDealer
	{
		get
		{
			return true;
		}
	}
	
	public override int opponentBetAmount
	{
		get
		{
			return 150;
		}
	}
	
	/// <summary>
	/// Overridden to false in this level only; level 3 keeps the base class value.
	/// </summary>
	public override bool refillOpponentChips
	{
		get
		{
			return false;
		}
	}
	
	protected override void InitPlayersHands()
	{
		// At blackjack values the player has 10 + 10 = 20 against the opponent's 10 + 8 = 18.
		playerFinalHand = new List<CASCard>(){new CASCard(CASCardType.King), new CASCard(CASCardType.Jack)};
		
		opponentFinalHand = new List<CASCard>(){new CASCard(CASCardType.Queen), new CASCard(CASCardType.Eight)};
	}
	
	protected override void InitTips()
	{
		tips = new List<CASTutorialTip>();
		tips.Add(new CASTutorialTip("CASTUT4_LAST_HAND", CASTipEvent.None, showContinueButton:true));
		tips.Add(new CASTutorialTip("CASTUT4_I_BET_150", CASTipEvent.OpponentAction, showContinueButton:true, delay:1.5f));
		tips.Add(new CASTutorialTip("CASTUT4_YOU_RAISE", CASTipEvent.PlayerAction, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT4_I_FOLD", CASTipEvent.OpponentAction, showContinueButton:true));
		tips.Add(new CASTutorialTip("CASTUT4_YOU_WIN", CASTipEvent.ShowHandResult, showContinueButton:true));
		tips.Add(new CASTutorialTip("CASTUT4_COLLECT", CASTipEvent.PlayerAction, delay:2f));
		tips.Add(new CASTutorialTip("CASTUT4_DONE", CASTipEvent.PlayerAction, delay:2f));
	}
	
	protected override void InitActionSteps()
	{
		// In the first step Raise is highlighted while Fold and Call are disabled. The
		// CollectWinnings step's new int[1] is {0}, the lone button's own index, which the view
		// controller's one-button branch checks before highlighting it. The last step disables
		// NextHand and highlights EndGame.
		playerActions = new List<CASTutorialAction>(){	new CASTutorialAction(BJAction.CallRaiseFold, new CASButtonType[]{CASButtonType.Fold, CASButtonType.Call, CASButtonType.Raise}, new int[]{0,1}, new int[]{2}),
														new CASTutorialAction(BJAction.None, new CASButtonType[]{CASButtonType.CollectWinnings}, new int[0], new int[1]),
														new CASTutorialAction(BJAction.None, new CASButtonType[]{CASButtonType.EndGame, CASButtonType.NextHand}, new int[]{1}, new int[1])
													};
		// Bet then Fold, matching the I_BET_150 and I_FOLD tips.
		opponentActions = new List<CASGameCommand>(){CASGameCommand.Bet, CASGameCommand.Fold};
	}
	
	public override string PlayerResultStr ()
	{
		return HNStrings.Get("CASTUT4_PLAYER_RESULTS");
	}
	
	public override string OpponentResultStr ()
	{
		return HNStrings.Get("CASTUT4_OPPONENT_RESULTS");
	}
}
