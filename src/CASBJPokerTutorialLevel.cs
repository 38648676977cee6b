/*
 * Scripted tutorial hands for a blackjack-style poker game, with a factory that maps each tutorial
 * level to a concrete class. Each level's constructor fills three front-consumed queues: tips,
 * player button steps and opponent commands. The tutorial flow pulls from these through the
 * GetNext methods one entry at a time. The queues only stay in step if each level adds as many
 * PlayerAction and OpponentAction tips as it has player steps and opponent commands.
 */
using System;
using System.Collections.Generic;
using CAS;

/// <summary>
/// One scripted player step: the action to apply and the buttons to show. The two index arrays hold
/// positions in buttonTypes; every level table keeps them inside that array's bounds.
/// </summary>
public struct CASTutorialAction
{
	public BJAction action;
	public CASButtonType[] buttonTypes;
	/// <summary>
	/// In Level1's first step, {0, 1} picks Fold and Check out of {Fold, Check, Bet}, and {2} picks
	/// Bet.
	/// </summary>
	public int[] disabledButtonIndexes;
	public int[] highlightButtonIndexes;

	public CASTutorialAction(BJAction action, CASButtonType[] buttonTypes, int[] disabledButtonIndexes, int[] highlightButtonIndexes)
	{
		this.action = action;
		this.buttonTypes = buttonTypes;
		this.disabledButtonIndexes = disabledButtonIndexes;
		this.highlightButtonIndexes = highlightButtonIndexes;
	}
}

/// <summary>
/// One tutorial message. It is stored as a string-table key and looked up only when tip is read.
/// </summary>
public struct CASTutorialTip
{
	public string tipKey;
	public CASTipEvent tipEvent;
	public bool showContinueButton;
	/// <summary>
	/// Defaults to 2 seconds when the constructor is not given a delay.
	/// </summary>
	public float delay;
	
	public CASTutorialTip(string tip, CASTipEvent tipEvent, bool showContinueButton = false, float delay = 2.0f)
	{
		this.tipKey = tip;
		this.tipEvent = tipEvent;
		this.showContinueButton = showContinueButton;
		this.delay = delay;
	}

	/// <summary>
	/// Resolves the key through HNStrings on every read, so each access repeats the lookup.
	/// </summary>
	public string tip
	{
		get
		{
			return HNStrings.Get(tipKey);
		}
	}
}

public abstract class CASBJPokerTutorialLevel
{
	/// <summary>
	/// The fixed cards each side ends the hand with. Subclasses assign them in InitPlayersHands.
	/// </summary>
	public List<CASCard> playerFinalHand;
	public List<CASCard> opponentFinalHand;

	/// <summary>
	/// The three lists below work as queues: GetNextTip, GetNextPlayerAction and
	/// GetNextOpponentAction take from index 0 and remove it.
	/// </summary>
	protected List<CASTutorialTip> tips;
	protected List<CASTutorialAction> playerActions;
	protected List<CASGameCommand> opponentActions;
	
	/// <summary>
	/// The level-to-class table that GetLevelLogic uses to create a level by reflection. Each
	/// mapped type needs a public parameterless constructor.
	/// </summary>
	private static Dictionary<BJTutorialLevel, Type> levelsMap = new Dictionary<BJTutorialLevel, Type>()
	{
		{ BJTutorialLevel.Level1, typeof(CASBJPokerTutorialLevel1) },
		{ BJTutorialLevel.Level2, typeof(CASBJPokerTutorialLevel2) },
		{ BJTutorialLevel.Level3, typeof(CASBJPokerTutorialLevel3) },
		{ BJTutorialLevel.Level4, typeof(CASBJPokerTutorialLevel4) },
    };
	
	/// <summary>
	/// Runs the three abstract initialisers in a fixed order. Because this runs inside the base
	/// constructor, the overrides execute before any subclass constructor body and may only rely on
	/// field initialisers.
	/// </summary>
	public CASBJPokerTutorialLevel()
	{
		InitTips();
		InitPlayersHands();
		InitActionSteps();
	}

	protected abstract void InitTips();
	protected abstract void InitPlayersHands();
	protected abstract void InitActionSteps();

	public abstract string PlayerResultStr();
	public abstract string OpponentResultStr();

	#region Reocognize Tutorial Type

	/// <summary>
	/// The virtual properties below are per-level settings. The base gives the defaults: no level,
	/// winner Me, pre-ready, player not dealer, opponent bet 100, refill opponent chips.
	/// </summary>
	public virtual BJTutorialLevel level
	{
		get
		{
			return BJTutorialLevel.None;
		}
	}

	public virtual Role winner
	{
		get
		{
			return Role.Me;
		}
	}

	public virtual bool preReady
	{
		get
		{
			return true;
		}
	}

	public virtual bool isPlayerDealer
	{
		get
		{
			return false;
		}
	}

	public virtual int opponentBetAmount
	{
		get
		{
			return 100;
		}
	}

	public virtual bool refillOpponentChips
	{
		get
		{
			return true;
		}
	}
	#endregion

	/// <summary>
	/// Returns a fresh instance for the level, or null with a logged error when the level is not in
	/// the map.
	/// </summary>
	public static CASBJPokerTutorialLevel GetLevelLogic(BJTutorialLevel level)
	{
		if (levelsMap.ContainsKey(level))
		{
			Type logicType = levelsMap[level];
			// Guards the cast below so a mapped type outside this hierarchy yields null instead of
			// an InvalidCastException.
			if (typeof(CASBJPokerTutorialLevel).IsAssignableFrom(logicType))
			{
				// Finds the public parameterless constructor and invokes it, which in turn runs
				// the base constructor's initialisers.
				return (CASBJPokerTutorialLevel) logicType.GetConstructor(new Type[0]).Invoke(new object[0]);
			}
			else
			{
				CASDebug.LogError("Wrong type of CASBJPokerTutorialLevel!");
				return null;
			}
		}
		else
		{
			CASDebug.LogError("Couldn't find tutorial level logic for level: " + CASUserContext.tutorialLevel);
			return null;
		}
	}
	
	/// <summary>
	/// Only Level4 suppresses the tutorial; every other value, including None, returns true.
	/// </summary>
	public static bool NeedShowTutorial()
	{
		switch(CASUserContext.tutorialLevel)
		{
		case BJTutorialLevel.Level4:
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Dequeues the next tip. On an exhausted or null list it logs and returns a placeholder tip
	/// with an empty key and CASTipEvent.None.
	/// </summary>
	public virtual CASTutorialTip GetNextTip()
	{
		if (tips != null && tips.Count > 0)
		{
			CASTutorialTip tip = tips[0];
			tips.RemoveAt(0);
			return tip;
		}
		else
		{
			CASDebug.LogError("No next tip to show!");
		}
		
		return new CASTutorialTip(string.Empty, CASTipEvent.None, false);
	}

	/// <summary>
	/// Same dequeue pattern. When empty, it returns BJAction.None with null arrays, so callers must
	/// not index those arrays without checking.
	/// </summary>
	public virtual CASTutorialAction GetNextPlayerAction()
	{
		if (playerActions != null && playerActions.Count > 0)
		{
			CASTutorialAction action = playerActions[0];
			playerActions.RemoveAt(0);
			return action;
		}
		else
		{
			CASDebug.LogError("No next player action!");
		}
		
		return new CASTutorialAction(BJAction.None, null, null, null);
	}

	/// <summary>
	/// Same dequeue pattern; returns CASGameCommand.None when empty.
	/// </summary>
	public virtual CASGameCommand GetNextOpponentAction()
	{
		if (opponentActions != null && opponentActions.Count > 0)
		{
			CASGameCommand action = opponentActions[0];
			opponentActions.RemoveAt(0);
			return action;
		}
		else
		{
			CASDebug.LogError("No next opponent action!");
		}
		
		return CASGameCommand.None;
	}
}

public class CASBJPokerTutorialLevel1 : CASBJPokerTutorialLevel
{
	public override BJTutorialLevel level
	{
		get
		{
			return BJTutorialLevel.Level1;
		}
	}

	/// <summary>
	/// Level1 overrides the default so the hand does not begin pre-ready.
	/// </summary>
	public override bool preReady
	{
		get
		{
			return false;
		}
	}

	protected override void InitPlayersHands()
	{
		// Counted as blackjack, Ten + King = 20 and Jack + Seven = 17, which matches the showdown
		// tip key below.
		playerFinalHand = new List<CASCard> { new CASCard(CASCardType.Ten), new CASCard(CASCardType.King) };
		opponentFinalHand = new List<CASCard> { new CASCard(CASCardType.Jack), new CASCard(CASCardType.Seven) };
	}

	protected override void InitTips()
	{
		// The order of the tips is the script order. The 4 PlayerAction tips pair with the 4
		// player steps, and the 2 OpponentAction tips pair with the 2 opponent commands.
		tips = new List<CASTutorialTip>();

		tips.Add(new CASTutorialTip("CASTUT1_WELCOME", CASTipEvent.None, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT1_ANTE", CASTipEvent.BetAnte, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_MY_STATUS", CASTipEvent.ShowOpponentStatusBox, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_YOUR_STATUS", CASTipEvent.ShowPlayerStatusBox, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT1_2_CARDS", CASTipEvent.DealFourCards, true, 3f));
		tips.Add(new CASTutorialTip("CASTUT1_RED_CORNER", CASTipEvent.None, true, 2.5f));
		tips.Add(new CASTutorialTip("CASTUT1_GET_21", CASTipEvent.None, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_CARD_VALUES", CASTipEvent.None, true, 2f));
		tips.Add(new CASTutorialTip("CASTUT1_BET_FIRST", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT1_CALL", CASTipEvent.OpponentAction, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_HIT_STAND", CASTipEvent.None, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_YOU_STAND", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT1_I_STAND", CASTipEvent.OpponentAction, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT1_HOW_GAME_ENDS", CASTipEvent.None, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT1_20_TO_17", CASTipEvent.ShowDown, true, 2f));
		tips.Add(new CASTutorialTip("CASTUT1_COLLECT", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT1_NEXT_HAND", CASTipEvent.PlayerAction, false, 2f));
	}

	/// <summary>
	/// Step 1 leaves only Bet usable, step 2 only Stand, then Collect and Next Hand.
	/// </summary>
	protected override void InitActionSteps()
	{
		playerActions = new List<CASTutorialAction>()
		{
			new CASTutorialAction(BJAction.Start, new CASButtonType[] { CASButtonType.Fold, CASButtonType.Check, CASButtonType.Bet }, new int[] { 0, 1 }, new int[] { 2 }),
			new CASTutorialAction(BJAction.Hit, new CASButtonType[] { CASButtonType.Fold, CASButtonType.Stand, CASButtonType.Hit }, new int[] { 0, 2 }, new int[] { 1 }),
			new CASTutorialAction(BJAction.None, new CASButtonType[] { CASButtonType.CollectWinnings }, new int[] { }, new int[] { 0 }),
			new CASTutorialAction(BJAction.None, new CASButtonType[] { CASButtonType.EndGame, CASButtonType.NextHand }, new int[] { }, new int[] { 1 }),
		};
		
		// Taken in order when the script reaches each OpponentAction tip: Call after the bet, then
		// Stand.
		opponentActions = new List<CASGameCommand>()
		{
			CASGameCommand.Call,
			CASGameCommand.Stand,
        };
	}

	public override string PlayerResultStr()
	{
		return HNStrings.Get("CASTUT1_PLAYER_RESULTS");
	}

	public override string OpponentResultStr()
	{
		return HNStrings.Get("CASTUT1_OPPONENT_RESULTS");
	}
}

public class CASBJPokerTutorialLevel2 : CASBJPokerTutorialLevel
{
	public override BJTutorialLevel level
	{
		get
		{
			return BJTutorialLevel.Level2;
		}
	}

	protected override void InitPlayersHands()
	{
		// Counted as blackjack, 4 + 6 + Ace (as 11) = 21 against Queen + Ten = 20.
		playerFinalHand = new List<CASCard> { new CASCard(CASCardType.Four), new CASCard(CASCardType.Six), new CASCard(CASCardType.Ace) };
		opponentFinalHand = new List<CASCard> { new CASCard(CASCardType.Queen), new CASCard(CASCardType.Ten) };
	}

	protected override void InitTips()
	{
		// There are 6 PlayerAction tips for 6 player steps and 4 OpponentAction tips for 4
		// opponent commands.
		tips = new List<CASTutorialTip>();

		tips.Add(new CASTutorialTip("CASTUT2_ONLY_10", CASTipEvent.None, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT2_YOU_CHECK", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_I_CHECK", CASTipEvent.OpponentAction, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT2_YOU_HIT", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_ABOUT_ACES_1", CASTipEvent.None, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT2_ABOUT_ACES_2", CASTipEvent.None, true, 1f));
		tips.Add(new CASTutorialTip("CASTUT2_I_STAND", CASTipEvent.OpponentAction, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT2_YOU_BET", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_I_CALL", CASTipEvent.OpponentAction, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT2_YOU_STAND", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_I_STAND_AGAIN", CASTipEvent.OpponentAction, true, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_I_LOSE", CASTipEvent.ShowDown, true, 1.5f));
		tips.Add(new CASTutorialTip("CASTUT2_COLLECT", CASTipEvent.PlayerAction, false, 2f));
		tips.Add(new CASTutorialTip("CASTUT2_NEXT_HAND", CASTipEvent.PlayerAction, false, 2f));
	}
	
	/// <summary>
	/// The two Start/Hit pairs script two betting rounds: check then hit, then bet then stand. Each
	/// step highlights the one index it leaves enabled.
	/// </summary>
	protected override void InitActionSteps()
	{
		playerActions = new List<CASTutorialAction>()
		{
			new CASTutorialAction(BJAction.Start,	new CASButtonType[] { CASButtonType.Fold, CASButtonType.Check, CASButtonType.Bet }, 	new int[] { 0, 2 }, new int[] { 1 }),
			new CASTutorialAction(BJAction.Hit,		new CASButtonType[] { CASButtonType.Fold, CASButtonType.Stand, CASButtonType.Hit }, 	new int[] { 0, 1 }, new int[] { 2 }),
			new CASTutorialAction(BJAction.Start,	new CASButtonType[] { CASButtonType.Fold, CASButtonType.Check, CASButtonType.Bet }, 	new int[] { 0, 1 }, new int[] { 2 }),
			new CASTutorialAction(BJAction.Hit,		new CASButtonType[] { CASButtonType.Fold, CASButtonType.Stand, CASButtonType.Hit }, 	new int[] { 0, 2 }, new int[] { 1 }),
			new CASTutorialAction(BJAction.None, 	new CASButtonType[] { CASButtonType.CollectWinnings }, 									new int[] { }, new int[] { 0 }),
			new CASTutorialAction(BJAction.None, 	new CASButtonType[] { CASButtonType.EndGame, CASButtonType.NextHand }, 					new int[] { }, new int[] { 1 }),
        };
		
		// Consumed in order against the four OpponentAction tips above.
		opponentActions = new List<CASGameCommand>()
		{
			CASGameCommand.Call,
			CASGameCommand.Stand,
			CASGameCommand.Call,
			CASGameCommand.Stand,
		};
	}

	public override string PlayerResultStr()
	{
		return HNStrings.Get("CASTUT2_PLAYER_RESULTS");
	}
	public override string OpponentResultStr()
	{
		return HNStrings.Get("CASTUT2_OPPONENT_RESULTS");
	}
}
