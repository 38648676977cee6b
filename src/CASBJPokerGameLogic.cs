/*
 * Keeps the client-side state of a blackjack-style betting game between me and one opponent, and
 * passes data between the view and the server. Player commands such as Bet, SendCommand and
 * NextGame build messages stamped with CASGameContext.currentGameId and send them through
 * SocketsManager, often firing the matching animation event before any reply arrives. Server
 * messages arrive through the OnBJ...Message handlers, which update the players, CASGameContext
 * and CASUserContext and then raise the public delegates. OnBJStartGameMessage has to be handled
 * first, since it sets the game id, table info and seat list that the other handlers and
 * FindPlayer rely on. A single enabledAction value, recomputed after most messages, decides which
 * buttons the view offers.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using P31RestKit;
/// <summary>
/// BJPoker Game Logic.
/// </summary>
public class CASBJPokerGameLogic
{
    /// <summary>
    /// me is compared against currentPlayer and list entries with ==, while players named in server
    /// messages are looked up by id through FindPlayer.
    /// </summary>
    protected CASPlayer me;
    protected CASPlayer opponent;

    /// <summary>
    /// Remembered from the last OnBJBetRequestMessage so that SendCommand(Call) can answer that
    /// request with the same requester id and amount.
    /// </summary>
    protected long betRequestPlayerId;
    protected double betRequestAmount;
    /// <summary>
    /// Index into players of whose turn it is; only OnBJSwitchPlayerMessage assigns it, so it keeps
    /// its previous value (0 at first) when a new seat list is built.
    /// </summary>
    protected int currentPlayerIdx;
	
    /// <summary>
    /// Backing store for enabledAction; write through the property so listeners hear about changes.
    /// </summary>
    private BJAction action;

    /// <summary>
    /// Each delegate below is invoked only when non-null, and it runs synchronously inside the
    /// method that fires it, before that method continues.
    /// </summary>
    public delegate void PlayerBetFunc(CASPlayer player, long betAmount, bool isCall, bool isAnte);
    public PlayerBetFunc PlayerBetEvent;
    public delegate void GameOverFunc(CASPlayer winner, int why, long amount);
    public GameOverFunc GameOverEvent;
    public delegate void SwitchPlayerFunc(CASPlayer player);
    public SwitchPlayerFunc SwitchPlayerEvent;    
	public delegate void OnReceiveBetRequestFunc(BJBetRequestMessage msg);
	public OnReceiveBetRequestFunc OnReceiveBetRequestEvent;
    public delegate void OnReceiveBetResponseFunc(BJBetResponseMessage msg);
    public OnReceiveBetResponseFunc OnReceiveBetResponseEvent;
    public delegate void OnOneBetRoundEndFunc(bool isAnte);
    public OnOneBetRoundEndFunc OnOneBetRoundEndEvent;
    public delegate void ShowPlayersHandFunc(CASPlayer player);
    public ShowPlayersHandFunc ShowPlayersHandEvent;
    public delegate void PlayersHandChangedFunc(CASPlayer player, List<CASCard> cards);
    public PlayersHandChangedFunc PlayersHandChangedEvent;    
	public delegate void NewGameFunc(bool iAmDealer);
	public NewGameFunc NewGameEvent;
    public delegate void GameNotContinuingFunc(BJGroupGameResultMessage msg);
    public GameNotContinuingFunc GameNotContinuingEvent;    
	public delegate void OpponentWantsRematchFunc(BJRematchRequestMessage msg);    
	public OpponentWantsRematchFunc OpponentWantsRematchEvent;
    public delegate void EnabledActionChangedFunc(BJAction enabledAction);
    public EnabledActionChangedFunc EnabledActionChangedEvent;    
	public delegate void TimeoutFunc(CASPlayer player, BJAction previousAction);    
	public TimeoutFunc TimeoutEvent;
    public delegate void GameAbandonedFunc();
    public GameAbandonedFunc GameAbandonedEvent;
    public delegate void NewChipsAmountFunc(CASPlayer player, long newAmount, long oldAmount);
    public NewChipsAmountFunc NewChipsAmountEvent;
    public delegate void AddChipsFailedFunc(long chipsAvailable, int wampumAvailable, int wampumToSpend, long chipsToReceive);
    public AddChipsFailedFunc AddChipsFailedEvent;

    public delegate void OnReceiveErrorFunc(BJError error);
    public OnReceiveErrorFunc ReceiveErrorEvent;

    /// <summary>
    /// Seat order matters: the player who starts the hand sits at index 0 and the dealer is last,
    /// which dealer and OpponentHitOrStood depend on.
    /// </summary>
    protected List<CASPlayer> players = new List<CASPlayer>();

    /// <summary>
    /// valueIfAceIsOne counts every ace at its minimum; bestValue promotes at most one ace to its
    /// maximum, and only when that does not exceed the blackjack value.
    /// </summary>
    public struct HandValue 
    {
        public int bestValue;
        public int valueIfAceIsOne;
    };


    /// <summary>
    /// Creates the game logic for the two players.
    /// </summary>
    /// <param name="me">Me.</param>
    /// <param name="opponent">Opponent.</param>
    public CASBJPokerGameLogic(CASPlayer me, CASPlayer opponent)
    {
        this.me = me;
        this.opponent = opponent;
        // No delegate can be attached yet during construction, so this only initializes the
        // backing field.
        enabledAction = BJAction.None;
    }


    ///////////////
    // Properties


    // These properties give access to BJTableInfo in CASGameContext.tableInfo.
    public long minimumBet
    {
        // Reads the ante from the shared table info; with no table info it logs and returns 0, so
        // callers get a zero minimum rather than an exception.
        get
        {
            if (CASGameContext.tableInfo != null)
                return CASGameContext.tableInfo.Ante;
            else
                CASDebug.LogError("No table information found for current game!");
            return 0;
        }
    }
    public long maximumBet
    {
        // Same null handling as minimumBet, reading BetLimit; SetBetRange writes this field and
        // Ante.
        get {
            if (CASGameContext.tableInfo != null)
                return CASGameContext.tableInfo.BetLimit;
            else
                CASDebug.LogError("No table information found for current game!");
            return 0;
        }
    }
    public long buyIn
    {
        // Returns 0 after logging when no table info is loaded.
        get
        {
            if (CASGameContext.tableInfo != null)
                return CASGameContext.tableInfo.BuyIn;
            else
                CASDebug.LogError("No table information found for current game!");
            return 0;
        }
    }
    public long reBuyInThreshold
    {
        // Returns 0 after logging when no table info is loaded.
        get
        {
            if (CASGameContext.tableInfo != null)
                return CASGameContext.tableInfo.ReBuyInThreshold;
            else
                CASDebug.LogError("No table information found for current game!");
            return 0;
        }
    }


    /// <summary>
    /// Gets the timeout in seconds.  A return value of 0 means there's no timeout.
    /// </summary>
    /// <value>The timeout secs.</value>
    public float timeoutSecs { get; protected set; }


    public CASPlayer currentPlayer
    {
        get
        {
            // Returns null before any seat list has been set; otherwise the seat at
            // currentPlayerIdx.
            if (players.Count == 0)
                return null;
            return players[currentPlayerIdx];
        }
    }


    public List<CASCard> currentHand
    {
        get
        {
            // Cards held by whoever's turn it is, read from that CASPlayer.
            return currentPlayer.GetCards();
        }
    }


    public bool AmICurrentPlayer()
    {
        // Used to decide which action buttons to enable after turn switches and hand updates.
        return currentPlayer == me;
    }


    public CASPlayer dealer
    {
        get
        {
            // The last seat; OnBJStartGameMessage puts the non-starting player there, so the
            // dealer is whoever does not act first.
            return players[players.Count - 1];
        }
    }


    public BJAction enabledAction
    {
        get
        {
            return action;
        }
        set
        {
            // Setting the same value is a no-op; on a change the field is updated before the event
            // fires, so listeners reading enabledAction already see the new value.
            if (action == value)
                return;
            action = value;
            if (EnabledActionChangedEvent != null)
            {
                EnabledActionChangedEvent(action);
            }
        }
    }


    /////////////////////////
    // Commands from client


    public void StartGame(List<CASPlayer> players)
    {
        // Only replaces the seat list; the game id, table info and currentPlayerIdx are left as
        // they were.
        this.players = players;
    }


    public void SetBetRange(long minBet, long maxBet)
    {
        // Creates table info when none exists so that minimumBet and maximumBet return these
        // values instead of 0; only Ante and BetLimit are written.
        if (CASGameContext.tableInfo == null)
            CASGameContext.tableInfo = new BJTableInfo();
        CASGameContext.tableInfo.Ante = minBet;
        CASGameContext.tableInfo.BetLimit = maxBet;
    }


    public HandValue CalculateHandValues(List<CASCard> cards)
    {
        // Only whether any ace appeared matters, because just one ace can ever be promoted to its
        // higher value.
        bool containsAce = false;

        HandValue hand = new HandValue();
        hand.valueIfAceIsOne = 0;
        for (int i = 0; i < cards.Count; ++i)
        {
            CASCard card = cards[i];
            // Aces add the minimum value here; the promotion to the maximum is applied once after
            // the loop.
            if (card.type == CASCardType.Ace)
            {
                hand.valueIfAceIsOne += CASSettings.AceMinValue;
                containsAce = true;
            }
            else
            {
                hand.valueIfAceIsOne += card.cardValue;
            }
        }

        if (containsAce)
        {
            // With aces worth 1 or 11 and a blackjack value of 21: A,7 gives valueIfAceIsOne 8 and
            // bestValue 18; A,7,9 gives 17, and 17+10=27 is over 21 so bestValue stays 17; A,A
            // gives 2 and 12.
            hand.bestValue =
                hand.valueIfAceIsOne + (CASSettings.AceMaxValue - CASSettings.AceMinValue);
            if (hand.bestValue > CASSettings.BlackJackValue)
            {
                hand.bestValue = hand.valueIfAceIsOne;
            }
        }
        else
        {
            hand.bestValue = hand.valueIfAceIsOne;
        }

        return hand;
    }


    /// <summary>
    /// Linear search by id that returns null for unknown ids; the bet and timeout handlers pass
    /// that null on to their events, so listeners can receive a null player.
    /// </summary>
    protected CASPlayer FindPlayer(long id)
    {
        foreach (CASPlayer p in players)
        {
            if (p.id == id)
                return p;
        }
        return null;
    }


    protected bool IsAPlayerAllIn()
    {
        // True as soon as any seat has money at or below zero; an empty list gives false.
        foreach (CASPlayer player in players)
        {
            if (player.money <= 0)
                return true;
        }
        return false;
    }


    public bool IsNaturalBlackjack(List<CASCard> cards)
    {
        // Only a two-card hand can qualify, so three cards that reach the blackjack value return
        // false.
        if (cards.Count == 2)
        {
            if (CalculateHandValues(cards).bestValue == CASSettings.BlackJackValue)
                return true;
        }
        return false;
    }


    protected List<CASCard> ThriftHandToList(BJHand hand)
    {
        // Wraps each server card in a new CASCard in the same order, giving a fresh list the
        // caller may keep.
        List<CASCard> cards = new List<CASCard>();
        for (int i = 0; i < hand.Cards.Count; ++i)
            cards.Add(new CASCard(hand.Cards[i]));
        return cards;
    }


    public bool Bet(long amount)
    {
        // Buttons are disabled before sending; the method does no local checking of the amount and
        // always returns true.
        enabledAction = BJAction.None;

        // Send a bet.
        BJBetMessage msg = new BJBetMessage();
        msg.GameId = CASGameContext.currentGameId;
        msg.Bet = amount;
        SocketsManager.instance.Send(msg);

        // We don't want to wait for the server to respond before doing
        // our own animation.
        if (PlayerBetEvent != null)
        {
            // isAnte is false here even when OnBJStartGameMessage uses this to post the ante.
            PlayerBetEvent(me, amount, false, false);
        }

        return true;
    }

    public bool NextGame(bool wantAnotherGame)
    {
        // Tells the server whether this client wants another game; no local state changes and the
        // result is always true.
        BJNextGameMessage msg = new BJNextGameMessage();
        msg.GameId = CASGameContext.currentGameId;
        msg.WantAnotherGame = wantAnotherGame;
        SocketsManager.instance.Send(msg);

        return true;
    }

    public void ReadyForRoom(long roomId)
    {
        // Room ids of zero or below are rejected locally with a log, and nothing is sent.
        if (roomId > 0)
        {
            BJReadyForRoomMessage msg = new BJReadyForRoomMessage();
            msg.RoomId = roomId;
            SocketsManager.instance.Send(msg);
        }
        else
            CASDebug.LogError("Invalid room Id!");
    }


    ////////////////////////////
    // Receiving commands from server


    protected void OnHandUpdated(CASPlayer player, List<CASCard> cards)
    {
        // The player's cards are stored before notifying, so listeners that read the player see
        // the new hand; the same list is also passed to the event.
        player.UpdateCards(cards, false);

        if (PlayersHandChangedEvent != null)
        {
            PlayersHandChangedEvent(player, cards);
        }
    }


    public void OnSwitchPlayer(CASPlayer newPlayer)
    {
        // Fire switch player events.
        if (SwitchPlayerEvent != null)
        {
            // Only forwards to SwitchPlayerEvent; the caller updates currentPlayerIdx beforehand.
            SwitchPlayerEvent(newPlayer);
        }
    }


    /// <summary>
    /// Report the winning player.
    /// </summary>
    /// <param name="winner">Winning player, may be null.</param>
    /// <param name="why">Why.  See BJResultWhy enum.</param>
    /// <param name="amountWon">Amount won.</param>
    public void OnGameOver(CASPlayer winner, int why, long amountWon)
    {
        // Buttons are cleared before listeners run, so the game-over view does not inherit a stale
        // enabled action.
        enabledAction = BJAction.None;
        if (GameOverEvent != null)
        {
            GameOverEvent(winner, why, amountWon);
        }
    }


    protected void OpponentHitOrStood()
    {
        if (AmICurrentPlayer())
        {
            // Check for all in.
            if (IsAPlayerAllIn())
            {
                enabledAction = BJAction.Stand;
            }
            else
            {
                if (currentPlayer.id == players[0].id)
                    enabledAction = BJAction.OfferBet;
                else
                {
                    enabledAction = BJAction.Stand;
                }
            }
        }
        else
            enabledAction = BJAction.None;
    }


    /// <summary>
    /// Sends the command.  Standard.
    /// </summary>
    /// <returns><c>true</c>, if command was sent.  This may be false if the command
    /// is no legal given the current state.</returns>
    /// <param name="command">Command.</param>
    public bool SendCommand(CASGameCommand command)
    {
        // nextAction stays None unless a Call is made on my own turn, so every command disables
        // the buttons; an unhandled command leaves msg null and returns false without sending, but
        // the enabled action is still cleared.
        BJAction nextAction = BJAction.None;
        object msg = null;

        if (command == CASGameCommand.Hit)
        {
            msg = new BJHitMessage() { GameId= CASGameContext.currentGameId };
        }
        else if (command == CASGameCommand.Stand)
        {
            msg = new BJStandMessage() { GameId = CASGameContext.currentGameId };
        }
        else if (command == CASGameCommand.Fold)
        {
            msg = new BJFoldMessage() { GameId = CASGameContext.currentGameId };
        }
        else if (command == CASGameCommand.Check)
        {   // Same as bet 0.  But it doesn't need an acceptance.
            // Sent as a BJBetMessage with Bet 0, but unlike Bet it fires no PlayerBetEvent.
            msg = new BJBetMessage()
            {
                GameId = CASGameContext.currentGameId,
                Bet = 0
            };
        }
        else if (command == CASGameCommand.Call)
        {
            // Answers the stored request with DidCall true; the call animation and round end are
            // played locally before sending, with the double amount cast to long for the event.
            msg = new BJBetResponseMessage()
            {
                GameId = CASGameContext.currentGameId,
                RequestPlayerId = betRequestPlayerId,
                ResponsePlayerId = me.id,
                Bet = betRequestAmount,
                DidCall = true
            };

            if (PlayerBetEvent != null)
            {
                PlayerBetEvent(me, (long)betRequestAmount, true, false);
            }

            if (OnOneBetRoundEndEvent != null)
            {
                OnOneBetRoundEndEvent(false);
            }

            // A call made on my own turn still leaves Stand available; otherwise the buttons are
            // cleared.
            if (currentPlayer == me)
                nextAction = BJAction.Stand;
        }
        else if (command == CASGameCommand.AddChips ||
                 command == CASGameCommand.ConfirmAddChips)
        {
            // Both commands share one message; only ConfirmAddChips sets ConfirmUseWampum.
            msg = new BJAddChipsMessage()
            {
                GameId = CASGameContext.currentGameId,
                PlayerId = me.id,
                ConfirmUseWampum = command == CASGameCommand.ConfirmAddChips
            };
        }

        // Events below first, so action buttons appear before animation.
        enabledAction = nextAction;
        // Have to do it after enabledAction assignment, because the buttons will not be
        // created before that.
        if (msg != null)
        {
            SocketsManager.instance.Send(msg);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Called when a server-side error is detected.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnBJErrorMessage(BJErrorMessage msg)
    {
        // RoomNotAvailable goes to GameAbandonedEvent only when a listener exists; without one it
        // falls through to the generic log line. ReceiveErrorEvent then fires for every error.
        if (msg.Error == BJError.NotEnoughChips)
        {
            OnError("You do not have enough chips");
        }
        else if (msg.Error == BJError.RoomNotAvailable && GameAbandonedEvent != null)
        {
            GameAbandonedEvent();
        }
        else
        {
            OnError("Internal error:  server replied " + msg.Error.ToString());
        }
        
        // Fire error events.
        if (ReceiveErrorEvent != null)
        {
            ReceiveErrorEvent(msg.Error);
        }
    }


    /// <summary>
    /// Called when we're notified that the game just started.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void OnBJStartGameMessage(BJStartGameMessage msg)
    {
        // Sets the game id used by later outgoing messages, the table info behind the bet getters,
        // the seat list FindPlayer searches, and the timeout.
        CASGameContext.status = CASGamePlayStatus.Playing;
        CASGameContext.currentGameId = msg.GameId;
        CASGameContext.tableInfo = msg.Table;
        if (msg.PlayersBankChips.ContainsKey(CASUserContext.id))
        {
            // Bank chips are updated only when the server included this user's entry; otherwise
            // the previous value remains.
            CASUserContext.chips = msg.PlayersBankChips[CASUserContext.id];
        }
        // The starter goes first and the other becomes dealer: if the opponent starts, iAmDealer
        // is true and the list is {opponent, me}.
        bool iAmDealer = msg.StartingPlayerId != me.id;
        if (iAmDealer)
            players = new List<CASPlayer>() { opponent, me };
        else
            players = new List<CASPlayer>() { me, opponent };

        timeoutSecs = msg.TimeoutSecs;

        if (NewGameEvent != null)
        {
            NewGameEvent(iAmDealer);
        }

        // My ante is posted automatically; Bet fires my bet event with isAnte false, and the loop
        // below marks the opponent's ante with isAnte true.
        Bet(msg.Table.Ante);
		
		// Server will not send events about the opponent's bet.  So we must do it here
		// explicitly.
		if (PlayerBetEvent != null)
        {
			foreach (CASPlayer p in players)
			{
				if (p != me)
				{
					PlayerBetEvent(p, msg.Table.Ante, false, true);
				}
			}
        }

        if (OnOneBetRoundEndEvent != null)
        {
            // Closes the ante round with isAnte true after both ante events.
            OnOneBetRoundEndEvent(true);
        }
    }


    public void OnBJBetRequestMessage(BJBetRequestMessage msg)
    {
        // Stored for a later Call; Call is enabled only after the animation and the request
        // listeners have run.
        betRequestPlayerId = msg.RequestPlayerId;
        betRequestAmount = msg.Bet;

        // Show animation.
        if (PlayerBetEvent != null)
        {
            CASPlayer otherPlayer = FindPlayer(msg.RequestPlayerId);
            PlayerBetEvent(otherPlayer, (long)msg.Bet, false, false);
        }

        // Show call button.
        if (OnReceiveBetRequestEvent != null)
        {
            OnReceiveBetRequestEvent(msg);
        }


        // At this point the player can call the bet or fold.
        enabledAction = BJAction.Call;
    }

    public void OnBJBetResponseMessage(BJBetResponseMessage msg)
    {
        // Buttons become Stand on my turn and None otherwise, whether or not the bet was called;
        // only a call animates chips and ends the betting round.
        if (OnReceiveBetResponseEvent != null)
        {
            OnReceiveBetResponseEvent(msg);
        }

        if (AmICurrentPlayer())
            enabledAction = BJAction.Stand;
        else
            enabledAction = BJAction.None;

        if (msg.DidCall)
        {
            // Show chips move animation.
            if (PlayerBetEvent != null)
            {
                // This local is the responder found by id and hides the opponent field.
                CASPlayer opponent = FindPlayer(msg.ResponsePlayerId);
                PlayerBetEvent(opponent, (long)msg.Bet, msg.DidCall, false);
            }
            if (OnOneBetRoundEndEvent != null)
            {
                OnOneBetRoundEndEvent(false);
            }
        }
    }

    public void OnBJUpdateHandMessage(BJUpdateHandMessage msg)
    {
        // Unknown player ids are logged and the message dropped before any state changes.
        CASPlayer player = FindPlayer(msg.PlayerId);
        if (player == null)
        {
            CASDebug.LogError("Internal error:  BJUpdateHandMessage:  invalid player " + msg.PlayerId);
            return;
        }
        OnHandUpdated(player, ThriftHandToList(msg.Hand));

        // When it is not my turn, OpponentHitOrStood sets the enabled action to None; during my
        // own turn the buttons stay as they are.
        if (!AmICurrentPlayer())
            OpponentHitOrStood();
    }


    public void OnBJSwitchPlayerMessage(BJSwitchPlayerMessage msg)
    {
        int i;
        // If the loop ends without a match, i equals players.Count, and the message is logged and
        // ignored with the old index kept.
        for (i = 0; i < players.Count; ++i)
        {
            if (players[i].id == msg.NewPlayerId)
            {
                currentPlayerIdx = i;
                break;
            }
        }

        if (i == players.Count)
        {
            CASDebug.LogError("Internal error:  BJUpdateHandMessage:  invalid player " + msg.NewPlayerId);
            return;
        }
        
        OnSwitchPlayer(currentPlayer);

        // Buttons are recomputed for the new turn after listeners learn who is playing.
        OpponentHitOrStood();
    }

    public void OnBJGameResultMessage(BJGameResultMessage msg)
    {
        // Each seat's money and face-down cards are copied from the result maps, logging any seat
        // the server left out.
        CASGameContext.status = CASGamePlayStatus.EndOfHand;

        // The down cards.
        foreach (CASPlayer player in players)
        {
            if (msg.Chips.ContainsKey(player.id))
            {
                player.money = msg.Chips[player.id];
            }
            else
            {
                CASDebug.LogError("Server error:  Player " + player.id + " is not in BJGameResultMessage.Money!");
            }

            if (msg.Hand.ContainsKey(player.id))
            {
                player.showDownCards = ThriftHandToList(msg.Hand[player.id]);
            }
            else
            {
                CASDebug.LogError("Server error:  Player " + player.id + " is not in BJGameResultMessage.Hand!");
            }
        }


        // Notify GameResult event.
        BJGameResult gameResult = msg.Result;
        // Only the result addressed to me raises OnGameOver, with a winner that is null when
        // WinnerId matches no seat.
        if (gameResult.PlayerId == me.id)
        {
            OnGameOver(FindPlayer(gameResult.WinnerId), (int) gameResult.Why, gameResult.AmountWon);
        }
    }

    public void OnBJGroupGameResultMessage(BJGroupGameResultMessage msg)
    {
        // Ends the whole series: later commands carry InvalidGameId until a new start message
        // arrives, and each seat's total chips are copied, with mine also mirrored into
        // CASUserContext.chips.
        CASGameContext.status = CASGamePlayStatus.Finished;
        CASGameContext.currentGameId = CASGameContext.InvalidGameId;

        foreach (CASPlayer player in players)
        {
            // Update player total chips.
            if (msg.TotalChips.ContainsKey(player.id))
            {
                player.totalChips = msg.TotalChips[player.id];
                if (player.id == me.id)
                {
                    CASUserContext.chips = player.totalChips;
                }
            }
            else
            {
                CASDebug.LogError("Server error: Player " + player.id + " is not in BJGroupGameResultMessage.TotalChips!");
            }
        }


        // Notify player that the current game is not continuing.
        if (GameNotContinuingEvent != null)
        {
            GameNotContinuingEvent(msg);
        }
    }


    public void OnBJOpponentDisconnectedMessage(BJOpponentDisconnectedMessage msg)
    {
        // Only records the flag in the shared context; no event fires and the game state is
        // untouched.
        CASGameContext.opponentLeft = true;
    }

    public void OnBJRematchRequestMessage(BJRematchRequestMessage msg)
    {
        if (OpponentWantsRematchEvent != null)
            OpponentWantsRematchEvent(msg);
    }

    public void OnBJTimeoutMessage(BJTimeoutMessage msg)
    {
        // Listeners receive the action that was enabled before the timeout; the server's NewState
        // then replaces it, firing EnabledActionChangedEvent if it differs.
        if (TimeoutEvent != null)
        {
            TimeoutEvent(FindPlayer(msg.PlayerId), enabledAction);
        }

        enabledAction = msg.NewState;
    }


    public void OnBJNewChipsAmountResponseMessage(BJNewChipsAmountResponseMessage msg)
    {
        CASPlayer player = FindPlayer(msg.PlayerId);
        // Unknown players are ignored. With money 100 and NewAmountOfChips 600 the event gets
        // (player, 600, 100); bank chips and wampum change only when the message concerns this
        // user.
        if (player != null)
        {
            long oldAmountOfChips = player.money;
            player.money = msg.NewAmountOfChips;
            if (player.id == CASUserContext.id)
            {
                // If I'm the one to receive the message, update user context too.
                CASUserContext.chips = msg.NewAmountOfBankChips;
                CASUserContext.wampum = msg.NewAmountOfWampum;
            }

            if (NewChipsAmountEvent != null)
            {
                NewChipsAmountEvent(player, player.money, oldAmountOfChips);
            }
        }
    }

    public void OnBJNotEnoughChipsResponseMessage(BJNotEnoughChipsResponseMessage msg)
    {
        // Passes the server's figures straight through, with WampumNeeded arriving as the
        // wampumToSpend argument.
        if (AddChipsFailedEvent != null)
        {
            AddChipsFailedEvent(msg.ChipsAvailable, msg.WampumAvailable, msg.WampumNeeded, msg.ChipsToReceive);
        }
    }

    public void OnBJRoomAbandonedMessage(BJRoomAbandonedMessage msg)
    {
        // Raises the same event as a RoomNotAvailable error, but without logging.
        if (GameAbandonedEvent != null)
        {
            GameAbandonedEvent();
        }
    }


	/// <summary>
	/// Writes the error to the log.
	/// </summary>
    public void OnError(string msg)
    {
        CASDebug.LogError(msg);
    }
}
