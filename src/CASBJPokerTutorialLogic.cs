/*
 * Plays a scripted tutorial hand locally, with CASBJPokerTutorialLevel supplying the final hands,
 * the tips, the player's allowed actions and the opponent's moves. ViewIsReady selects the level
 * after the user's saved one and either deals at once or handles the first tip. From then on the
 * view drives progress through FirstFourCardsDealt, PlayerActionFinished or GetNextTipAndHandle,
 * each of which pulls the next tip and dispatches it in HandleTip. Cards are revealed by indexing
 * a level's final hand with the current hand size, and results and animations reach the view only
 * through the delegate fields. Only WinningsCollected sends anything to the server, recording the
 * finished level.
 */
using System.Collections.Generic;
using CAS;

public class CASBJPokerTutorialLogic
{
    public delegate void NewTutorialTipFunc(CASTutorialTip tip);
    public NewTutorialTipFunc OnNewTutorialTipEvent;
    public delegate void NewHandStartFunc();
    public NewHandStartFunc OnNewHandStartEvent;
    public delegate void PlayerBetFunc(CASPlayer p, long betAmount, bool isCall, bool isAnte);
    public PlayerBetFunc OnPlayerBetEvent;
    public delegate void EnabledActionChangedFunc(BJAction action, CASButtonType[] buttonTypes, int[] disabledButtonIndexes, int[] highlightButtonIndexes);
    public EnabledActionChangedFunc OnEnabledActionChangedEvent;
    public delegate void OneBetRoundEndFunc(bool isAnte);
    public OneBetRoundEndFunc OnOneBetRoundEndEvent;
    public delegate void OpponentDoesActionFunc(CASGameCommand command);
    public OpponentDoesActionFunc OnOpponentDoesActionEvent;
    public delegate void ShowHandResultFunc(Role winner, string playerResult, string opponentResult);
    public ShowHandResultFunc OnShowHandResultEvent;

    /// <summary>
    /// Most methods read these and levelLogic, so ViewIsReady must run before them.
    /// </summary>
    CASPlayer player;
    CASPlayer opponent;

    /// <summary>
    /// Cards dealt so far; each Count is also the index of the next card to take from the level's
    /// final hand.
    /// </summary>
    List<CASCard> playerHand;
    List<CASCard> opponentHand;

    CASBJPokerTutorialLevel levelLogic;

    public readonly long BuyIn = 500;    // initial play chips
    public readonly long Ante = 25;      // Ante changes because of 500 play chips

    public CASBJPokerTutorialLogic()
    {
        
    }
    public CASPlayer dealer
    {
        // Chosen by the level script, not by turn order.
        get { return levelLogic.isPlayerDealer ? player : opponent; }
    }
    public void SendCommand(CASGameCommand command)
    {
        // Only Hit and Fold have an effect here, and neither advances the tips; other commands are
        // ignored.
        switch (command)
        {
            case CASGameCommand.Hit:
                // With two cards dealt, Hit takes playerFinalHand[2]; when the script has no card
                // left, it logs and returns.
                if (playerHand.Count == levelLogic.playerFinalHand.Count)
                {
                    CASDebug.LogError("Not have enough pre-defined cards in deck!");
                    return;
                }
                CASCard card1 = levelLogic.playerFinalHand[playerHand.Count];
                playerHand.Add(card1);
                player.UpdateCards(playerHand, false);
                break;
            case CASGameCommand.Fold:
                // Folding shows the level's scripted result, whatever cards are held.
                if (OnShowHandResultEvent != null)
                {
                    string playerResult = levelLogic.PlayerResultStr();
                    string opponentResult = levelLogic.OpponentResultStr();
                    OnShowHandResultEvent(levelLogic.winner, playerResult, opponentResult);
                }
                break;

            default:
                break;
        }
        
    }
    // The Tutorial View has been initialized and all UI components are ready to accept events.
    // The Logic could start to handle logic.
    public void ViewIsReady(CASPlayer player, CASPlayer opponent)
    {
        this.player = player;
        this.opponent = opponent;

        SetPlayerProperties(this.player, BuyIn, 0);
        SetPlayerProperties(this.opponent, BuyIn, 0);

        // The saved level is the last one finished, so play starts at its successor.
        BJTutorialLevel nextLevel = CalcNextLevel(CASUserContext.tutorialLevel);
        levelLogic = CASBJPokerTutorialLevel.GetLevelLogic(nextLevel);

        StartTutorialLevel();
    }
    void StartTutorialLevel()
    {
        // preReady levels deal at once and wait for FirstFourCardsDealt before the first tip; the
        // others begin with a tip.
        if (levelLogic.preReady)
        {
            StartHand();
        }
        else
        {
            GetNextTipAndHandle();
        }
    }
    BJTutorialLevel CalcNextLevel(BJTutorialLevel currentLevel)
    {
        // Have finished the tutorial, should never get "next level" anymore
        if (CASUserContext.tutorialLevel == BJTutorialLevel.WinningOrTie)
        {
            return CASUserContext.tutorialLevel;
        }

        // Reads CASUserContext.tutorialLevel rather than its parameter. Sorting puts the enum
        // values in numeric order, so the result is the next higher value after the saved one,
        // while WinningOrTie maps to itself.
        BJTutorialLevel[] array = (BJTutorialLevel[])System.Enum.GetValues(typeof(BJTutorialLevel));
        System.Array.Sort(array);
        int index = System.Array.LastIndexOf(array, CASUserContext.tutorialLevel);
        return array[index + 1];
    }

    void HandleTip(CASTutorialTip tip)
    {
        // The tip's game effect runs first and OnNewTutorialTipEvent fires last, so listeners see
        // the tip after that effect's events.
        switch (tip.tipEvent)
        {
            case CASTipEvent.BetAnte:
                if (OnPlayerBetEvent != null)
                {
                    OnPlayerBetEvent(player, Ante, false, true);
                    OnPlayerBetEvent(opponent, Ante, false, true);
                }
                if (OnOneBetRoundEndEvent != null)
                {
                    OnOneBetRoundEndEvent(true);
                }
                break;
            case CASTipEvent.DealFourCards:
                if (OnNewHandStartEvent != null)
                {
                    OnNewHandStartEvent();
                }
                UpdateFirstFourCards();
                break;
            case CASTipEvent.PlayerAction:
                PlayersTurn();
                break;
            case CASTipEvent.OpponentAction:
                OpponentsTurn();
                break;
            case CASTipEvent.ShowDown:
                // show down opponent cards
                opponentHand[0] = levelLogic.opponentFinalHand[0];
                opponent.showDownCards = opponentHand;
                // Show down
                opponent.ShowDown();
                player.ShowDown();

                if (OnShowHandResultEvent != null)
                {
                    string playerResult = levelLogic.PlayerResultStr();
                    string opponentResult = levelLogic.OpponentResultStr();
                    OnShowHandResultEvent(levelLogic.winner, playerResult, opponentResult);
                }
                break;
            case CASTipEvent.ShowHandResult:
                if (OnShowHandResultEvent != null)
                {
                    string playerResult = levelLogic.PlayerResultStr();
                    string opponentResult = levelLogic.OpponentResultStr();
                    OnShowHandResultEvent(levelLogic.winner, playerResult, opponentResult);
                }
                break;
            default:
                break;
        }
        if (OnNewTutorialTipEvent != null)
        {
            OnNewTutorialTipEvent(tip);
        }
    }
    void StartHand()
    {
        if (OnNewHandStartEvent != null)
        {
            OnNewHandStartEvent();
        }
        // Ante
        if (OnPlayerBetEvent != null)
        {
            OnPlayerBetEvent(player, Ante, false, true);
            OnPlayerBetEvent(opponent, Ante, false, true);
        }
        if (OnOneBetRoundEndEvent != null)
        {
            OnOneBetRoundEndEvent(true);
        }
        UpdateFirstFourCards();
    }
    void UpdateFirstFourCards()
    {
        // Each hand gets new lists, so Hit indexing restarts at 2; the opponent's slot 0 holds a
        // CASCard(-1) that ShowDown later replaces.
        playerHand = new List<CASCard> { levelLogic.playerFinalHand[0], levelLogic.playerFinalHand[1] };
        opponentHand = new List<CASCard> { new CASCard(-1), levelLogic.opponentFinalHand[1] };
        player.UpdateCards(playerHand, false);
        opponent.UpdateCards(opponentHand, false);
    }
    void SetPlayerProperties(CASPlayer player, long money, int bet) 
    {
        player.money = money;
        player.bet = bet;
    }
    public void FirstFourCardsDealt()
    {
        if (levelLogic.preReady)
        {
            GetNextTipAndHandle();
        }
    }
    public void WinningsCollected()
    {
        // Save tutorial level info so that when player contine tutorial next time, we know where to start
        CASUserContext.tutorialLevel = CalcNextLevel(CASUserContext.tutorialLevel);
        BJFinishTutorialLevelMessage msg = new BJFinishTutorialLevelMessage();
        msg.Level = CASUserContext.tutorialLevel;
        SocketsManager.instance.Send(msg);
        if (CASUserContext.tutorialLevel == BJTutorialLevel.WinningOrTie)
        {
            UnityEngine.PlayerPrefs.SetInt(CASSettings.PlayerFirstTimePlayKey, 1);
            UnityEngine.PlayerPrefs.Save();
        }
    }
    public void NextHand()
    {
        // Computed from the saved level, so WinningsCollected must have advanced it first; when
        // the result equals the current level, as WinningOrTie mapping to itself does, it logs and
        // stays put.
        BJTutorialLevel nextLevel = CalcNextLevel(CASUserContext.tutorialLevel);
        CASBJPokerTutorialLevel nextLevelLogic = CASBJPokerTutorialLevel.GetLevelLogic(nextLevel);
        if (nextLevelLogic.level == levelLogic.level)
        {
            CASDebug.LogError("Next level calculation goes wrong! Current level: " + CASUserContext.tutorialLevel);
            return;
        }

        levelLogic = nextLevelLogic;
        StartNextHand();
    }
    public void GetNextTipAndHandle()
    {
        CASTutorialTip tip = levelLogic.GetNextTip();
        HandleTip(tip);
    }
    void StartNextHand()
    {
        // Adds BuyIn to the opponent's money, so 0 becomes 500.
        if (levelLogic.refillOpponentChips)
        {
            opponent.money += BuyIn;
        }
        StartHand();
    }
    public void PlayerActionFinished() 
    {
        GetNextTipAndHandle();
    }
    public void PlayerBet(long amount, bool isCall)
    {
        // Only raises events; a call also closes the betting round.
        if (OnPlayerBetEvent != null)
        {
            OnPlayerBetEvent(player, amount, isCall, false);
        }

        if (isCall && OnOneBetRoundEndEvent != null)
        {
            OnOneBetRoundEndEvent(false);
        }
    }

    void PlayersTurn()
    {
        // Forwards the scripted action with the button types to show, disable and highlight.
        CASTutorialAction action = levelLogic.GetNextPlayerAction();
        if (OnEnabledActionChangedEvent != null)
        {
            OnEnabledActionChangedEvent(action.action, action.buttonTypes, action.disabledButtonIndexes, action.highlightButtonIndexes);
        }
    }

    void OpponentsTurn()
    {
        CASGameCommand command = levelLogic.GetNextOpponentAction();
        // A scripted Call matches player.bet; when that bet is 0 the action is reported as Check,
        // though the call animation and round end still fire.
        if (command == CASGameCommand.Call)
        {
            if (OnPlayerBetEvent != null)
            {
                OnPlayerBetEvent(opponent, player.bet, true, false);
            }
            // If player check, change to check command
            if (player.bet == 0)
            {
                command = CASGameCommand.Check;
            }
            if (OnOneBetRoundEndEvent != null)
            {
                OnOneBetRoundEndEvent(false);
            }
        }
        else if (command == CASGameCommand.Hit)
        {
            // Uses the same bounds check as the player's Hit; running out of cards returns before
            // OnOpponentDoesActionEvent fires.
            if (opponentHand.Count == levelLogic.opponentFinalHand.Count)
            {
                CASDebug.LogError("Not have enough pre-defined cards in deck!");
                return;
            }
            CASCard card = levelLogic.opponentFinalHand[opponentHand.Count];
            opponentHand.Add(card);
            opponent.UpdateCards(opponentHand, false);
        }
        else if (command == CASGameCommand.Bet)
        {
            // The bet amount comes from the level script, not from any chip state.
            if (OnPlayerBetEvent != null)
            {
                OnPlayerBetEvent(opponent, levelLogic.opponentBetAmount, false, false);
            }
        }
        if (OnOpponentDoesActionEvent != null)
        {
            OnOpponentDoesActionEvent(command);
        }
    }
}
