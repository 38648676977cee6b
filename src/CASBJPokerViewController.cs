/*
 * Runs the view side of a two-player blackjack table with betting against a networked opponent.
 * When the scene appears it builds a CASBJPokerGameLogic, subscribes to its events and registers
 * it with SocketsManager for server messages. Logic events then drive the HUD buttons, status
 * boxes, avatar animations, sounds and turn timers. Button presses go through ButtonClicked into
 * the Do* methods, which send commands to the logic and usually restart the opponent's timer.
 * Setup and Init run from SceneWillAppear before gameLogic exists, so the room is joined only
 * later, through OpponentAvatarReadyOnTable, after the walk-in or directly from SceneDidAppear.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CAS;

/// <summary>
/// Members used here but not declared in this class, such as hudViewController, animations, player,
/// opponent, pot, dealer and isAddingChips, come from CASViewController.
/// </summary>
public class CASBJPokerViewController : CASViewController
{

  /// <summary>
  /// StartTimeout waits this long before starting the opponent's timer UI; the local player's timer
  /// starts with no delay.
  /// </summary>
  private const float StartTimerDelaySecs = 2f;
  /// <summary>
  /// Also serves as the pause in OnEnabledActionChangedCo before new buttons appear, so the earlier
  /// bet animation can finish.
  /// </summary>
  private const float TimeToWaitForWaitingAnimSecs = 2f;
  /// <summary>
  /// Delay before ThinkingAnimationCo plays the opponent's Thinking animation while the local
  /// player waits for the server.
  /// </summary>
  private const float TimeToWaitForThinkingAnimSecs = 2f;
  /// <summary>
  /// Used by IsABigPot, which compares the pot against 30% of either stack. For example, a
  /// 1000-chip stack makes any pot above 300 a big pot.
  /// </summary>
  private const float BigPotStackFactor = 0.3f;
  private const float ProbabilityOfCallWhenIBustedAnim = 1f;
  private const float ProbabilityOfTwentyAgainstTwentyOneAnim = 1f;
  /// <summary>
  /// CollectWinningsCo waits this long after moving the chips before it refreshes the money label
  /// and shows the next buttons.
  /// </summary>
  private const float ChipsFromPotToPlayerAnimSecs = 1f;

  /// <summary>
  /// Cleared in OnGameNotContinuing when the local player leaves, so the next appearance skips the
  /// walk-in and joins from SceneDidAppear. It is set back to true when the opponent leaves.
  /// </summary>
  private bool needWalkInAnimation = true;

  /// <summary>
  /// Every instantiated store item gets this name, which is how DestroyPlayerItem finds it again
  /// under its location transform.
  /// </summary>
  private static readonly string playerItemObjectName = "Player Item";

  /// <summary>
  /// Picks the status icon that StartTimeoutUI puts next to the starting timer; None starts the
  /// timer with no icon.
  /// </summary>
  private enum TimerAction
  {
    None,
    Bet,
    Hit,

  } // TimerAction
  
  /// <summary>
  /// Pairs a string key with a parameterless callback.
  /// </summary>
  private class ActivateHelpInfo
  {
    public delegate void ActivateFunc();

    public string key;
    public ActivateFunc activateFunc;

    public ActivateHelpInfo(string k, ActivateFunc f)
    {
      key = k;
      activateFunc = f;
    }

  }// class ActivateHelpInfo


  /// Unity functions

  void Start()
  {
    // Both turn timers, the hand results and all action UIs start cleared, so nothing from an
    // earlier hand shows before the first deal.
    hudViewController.ResetTimer(Role.Me);
    hudViewController.ResetTimer(Role.Opponent);
    hudViewController.HideHandResults();
    hudViewController.HideAllActionUIs();

    // Position the pot money label.
    Camera c = Camera.main;
    // Converts the pot's world position to viewport coordinates, which run from 0 to 1 across the
    // screen, so the HUD can put the pot amount label over the pot.
    Vector3 pos = c.WorldToViewportPoint(potIndicator.position);
    hudViewController.UpdatePotAmountLabelPosition(pos);
  }


  /// Protected functions

  public override void SceneWillAppear()
  {
    // Setup must run before Init, because Setup creates the opponent's chip stack and hooks the
    // card and slider events, while Init hooks the buttons and starts the avatar.
    base.SceneWillAppear();
    Setup();
    Init();
  }

  public override void SceneDidAppear()
  {
    // Initialize the game logic.
    gameLogic = new CASBJPokerGameLogic(player, opponent);
    // A new logic object is built on each appearance, and every handler below is attached to it.
    // SceneDidDisappear does not remove these subscriptions; it unregisters the logic from
    // SocketsManager instead.
    gameLogic.NewGameEvent += OnNewGame;
    gameLogic.GameOverEvent += OnGameOver;
    gameLogic.GameAbandonedEvent += OnGameAbandoned;
    gameLogic.EnabledActionChangedEvent += OnEnabledActionChanged;
    gameLogic.OnReceiveBetRequestEvent += OnReceiveBetRequest;
    gameLogic.OnReceiveBetResponseEvent += OnReceiveBetResponse;
    gameLogic.OnOneBetRoundEndEvent += OnBetRoundOver;
    gameLogic.PlayerBetEvent += OnPlayerBet;
    gameLogic.SwitchPlayerEvent += OnSwitchPlayer;
    gameLogic.PlayersHandChangedEvent += OnPlayersHandChanged;
    gameLogic.GameNotContinuingEvent += OnGameNotContinuing;
    gameLogic.OpponentWantsRematchEvent += OnOpponentWantsRematch;
    gameLogic.TimeoutEvent += OnTimeout;
    gameLogic.NewChipsAmountEvent += OnNewChipsAmount;
    gameLogic.AddChipsFailedEvent += OnAddChipsFailed;
    gameLogic.ReceiveErrorEvent += OnReceiveError;

    // Register to receive server messages.
    SocketsManager.instance.RegisterMessageHandler(gameLogic);

    // Prepare buy more chips state
    storeViewController.PrepareToShow();
    // Refresh players item list
    itemsManager.RefreshPlayersItems();
    // Removed again in SceneDidDisappear, so each appearance keeps one subscription.
    itemsManager.OnItemStatusChangedEvent += OnPlayersItemStatusChanged;
    // With no walk-in (a rematch) the room is joined once the new logic takes its messages.
    if (!needWalkInAnimation)
    {
      // When the walk-in plays, Init calls this through Invoke after the animation length instead,
      // which requires this method to have assigned gameLogic by then.
      OpponentAvatarReadyOnTable();
    }
  }

  public override void SceneWillDisappear()
  {
    // On leaving the scene the store and all betting and action UI are hidden, so none of it is
    // left on screen over the next scene.
    storeViewController.Hide();

    ShowBetUI(false);
    hudViewController.HideAllActionUIs();      
  }

  public override void SceneDidDisappear()
  {
    // Deattach view controller's event handler
    hudViewController.OnButtonClickedEvent = null;
    // Each -= here matches a += in Setup, Init or SceneDidAppear, so the next Setup and Init do
    // not stack a second copy of each handler.
    itemsManager.OnItemStatusChangedEvent -= OnPlayersItemStatusChanged;

    // Deattach logic's event handler
    animations.CardAnimationDoneEvent -= OnCardAnimationDone;
    player.ReceivedCardEvent -= OnReceivedCard;
    opponent.ReceivedCardEvent -= OnReceivedCard;
    hudViewController.betSlider.ValueChangedEvent -= OnBetChanged;

    // Unregister
    SocketsManager.instance.UnregisterMessageHandler(gameLogic);
  }

  /// <summary>
  /// Prepares the opponent's chip stack, card and slider hooks, and a cleared HUD. It runs on every
  /// appearance from SceneWillAppear.
  /// </summary>
  protected override void Setup()
  {
    base.Setup();

    // The chip stack is created only once and reused on later appearances, but its layout is set
    // again each time.
    if (opponent.chipStackObject == null)
    {
      opponent.chipStackObject = new CASChipStack(opponentsChipsContainer, chipTemplate);
    }
    opponent.chipStackObject.layout = CASChipLayout.Decreasing;
    // Attach logic's event handler
    opponent.ReceivedCardEvent += OnReceivedCard;
    // Slider movement goes to OnBetChanged, which updates the bet view, the pot label and the
    // confirm button text.
    hudViewController.betSlider.ValueChangedEvent += OnBetChanged;

    hudViewController.HideHandResults();
    hudViewController.HideAllActionUIs();
    hudViewController.HideSpeechBubble();
    // The card total starts at zero until OnCardAnimationDone counts dealt cards.
    hudViewController.UpdatePlayerCardTotal(0);
  }

  /// <summary>
  /// Hooks the HUD buttons and card animation events, then either plays the opponent's walk-in or
  /// restarts its idle loop.
  /// </summary>
  protected virtual void Init()
  {
    // Attach view controller's event handler
    hudViewController.OnButtonClickedEvent = ButtonClicked;

    // The status boxes stay hidden until OpponentAvatarReadyOnTable shows them with names and
    // money.
    hudViewController.ShowPlayerStatusBox(Role.Me, false);
    hudViewController.ShowPlayerStatusBox(Role.Opponent, false);
    
    animations.CardAnimationDoneEvent += OnCardAnimationDone;
    // OpponentAvatarReadyOnTable is invoked by name once the walk-in clip's length has passed, so
    // the room is joined only after the avatar reaches the table.
    if (needWalkInAnimation)
    {
      CASAnimState animState = animations.PlayAnimation(opponent, CASAnimation.Type.WalkIn, 1f, -1);
      Invoke("OpponentAvatarReadyOnTable", animState.animLength);
    }
    else
    {
      opponent.RestartIdleLoop(animations);
    }
    // ReadyToShowAvatar runs 0.1 seconds later in both branches and sets the avatar back to its
    // container's origin.
    Invoke("ReadyToShowAvatar", 0.1f);
  }

  /// <summary>
  /// Snaps the opponent avatar to the local origin of its parent.
  /// </summary>
  protected virtual void ReadyToShowAvatar()
  {
    opponent.transform.localPosition = Vector3.zero;
  }

  /// <summary>
  /// Tells the logic that the client is ready for the current room, then fills both status boxes
  /// with identity, zero money and the waiting text.
  /// </summary>
  private void OpponentAvatarReadyOnTable()
  {
    gameLogic.ReadyForRoom(CASMainGameScene.roomId);
    opponent.RestartIdleLoop(animations);

    // Update player/avatar info UI
    hudViewController.ShowPlayerStatusBox(Role.Me, true);
    hudViewController.ShowPlayerStatusBox(Role.Opponent, true);
    UpdatePlayerIdentifier(CASUserContext.id, CASUserContext.name, Role.Me);
    // Without opponent info only an error is logged, and the opponent box keeps whatever identity
    // it had.
    if (CASMainGameScene.opponent != null)
    {
      UpdatePlayerIdentifier(CASMainGameScene.opponent.Id, CASMainGameScene.opponent.Name, Role.Opponent);
    }
    else
    {
      CASDebug.LogError("No opponent information!");
    }
    // Both money labels read zero until OnNewGame sees two zero stacks and gives each side the
    // buy-in.
    UpdatePlayerMoney(0, Role.Me, true);
    UpdatePlayerMoney(0, Role.Opponent, true);
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_WAITING"));
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_WAITING"));
  }

  /// <summary>
  /// Starts a hand: it clears the table, sets the dealer, deals two placeholder cards to each side
  /// with animation, and when the local player deals, starts the opponent's timer.
  /// </summary>
  private void OnNewGame(bool iAmDealer)
  {
    BlockMask.Instance.Hide();
    // The dealer icon goes to the local side when iAmDealer is true, and to the opponent
    // otherwise.
    hudViewController.ShowDealerIcon(iAmDealer ? Role.Me : Role.Opponent, false);
    hudViewController.HideHandResults();
    hudViewController.HideAllActionUIs();

    // DoCleanUp runs before any new card or chip is placed, so leftovers from the previous hand
    // are gone first.
    DoCleanUp();

    opponentBetView.SetMinimumChipValue(gameLogic.minimumBet);
    playerBetView.SetMinimumChipValue(gameLogic.minimumBet);

    // Both stacks are zero only before the first hand is funded; in that case each side is shown
    // with the room's buy-in.
    if (player.money == 0 && opponent.money == 0)
    {
      UpdatePlayerMoney(gameLogic.buyIn, Role.Me, true);
      UpdatePlayerMoney(gameLogic.buyIn, Role.Opponent, true);
    }
    opponent.isDealer = !iAmDealer;
    opponent.leftTable = false;
    opponent.RestartIdleLoop(animations);

    // The player list passed to StartGame puts the non-dealer first and the dealer last.
    if (iAmDealer)
    {
      dealer = player;
      ShowBetUI(false);
      gameLogic.StartGame(new List<CASPlayer>() { opponent, player });
    }
    else
    {
      dealer = opponent;
      ShowBetUI(true);
      gameLogic.StartGame(new List<CASPlayer>() { player, opponent });
    }
    // Each side gets two placeholder cards, which DealFirstFourCards animates from the dealer's
    // deal start position.
    opponent.AddUnknownCard(false);
    opponent.AddUnknownCard(true);
    
    player.AddUnknownCard(true);
    player.AddUnknownCard(true);
    animations.DealFirstFourCards(player == dealer ? player : opponent,
                     playerCardsContainer, player.GetCards(),
                     opponentCardsContainer, opponent.GetCards(),
                     player == dealer ? playerDealStartPos.position : opponentDealStartPos.position);

    // The bet slider moves in steps of the minimum bet.
    hudViewController.betSlider.minimumIncrement = gameLogic.minimumBet;
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_WAITING"));
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_WAITING"));

    // When the local player deals, the opponent acts first, so the opponent's timer starts. It
    // shows Hit instead of Bet if either stack, after one minimum bet, could not cover another.
    // For example, with a minimum of 100 and a 150-chip stack, 150 − 100 = 50 < 100, so the icon
    // is Hit.
    if (iAmDealer)
    {
      TimerAction timerAction = TimerAction.Bet;
      if (player.money - gameLogic.minimumBet < gameLogic.minimumBet ||
          opponent.money - gameLogic.minimumBet < gameLogic.minimumBet)
      {
        timerAction = TimerAction.Hit;
      }
      StartTimeout(opponent, timerAction);
    }
  }


  /// <summary>
  /// Replaces the 3D store item for the owner whose item changed. Any existing object is removed
  /// first, and a new one is built only if the owner now has an item.
  /// </summary>
  private void OnPlayersItemStatusChanged(long ownerId)
  {
    if (ownerId == CASGameContext.opponentId)
    {
      if (itemsManager.opponentItem == null)
      {
        DestroyPlayerItem(ownerId);
      }
      else
      {
        DestroyPlayerItem(ownerId);
        CreatePlayerItem(ownerId, itemsManager.opponentItem.Slug);
      }
    }
    else if (ownerId == CASGameContext.myId)
    {
      if (itemsManager.myItem == null)
      {
        DestroyPlayerItem(ownerId);
      }
      else
      {
        DestroyPlayerItem(ownerId);
        CreatePlayerItem(ownerId, itemsManager.myItem.Slug);
      }
    }
    else
    {
      // An id that matches neither player is only logged.
      CASDebug.LogError("Wrong owner id!");
    }
  }

  /// <summary>
  /// Loads the item's prefab from Resources/InGameStoreItems and names the copy so it can be found
  /// later. It parents the copy under the owner's location and lets the item adjust its transform,
  /// with true for the local side and false for the opponent.
  /// </summary>
  private void CreatePlayerItem(long ownerId, string itemSlug)
  {
    string prefabName = itemsManager.GetItemInfo(itemSlug).prefabName;
    GameObject prefab = Resources.Load("InGameStoreItems/" + prefabName) as GameObject;
    GameObject itemObj = (GameObject)Instantiate(prefab);
    itemObj.name = playerItemObjectName;
    CASInGameStore3DItem transformInfo = itemObj.GetComponent<CASInGameStore3DItem>();

    // An ownerId that matches neither player leaves the new object with no parent.
    if (ownerId == CASGameContext.myId)
    {
      itemObj.transform.parent = playerItemLocation;
      if (transformInfo != null)
      {
        transformInfo.AdjustTransform(true);
      }
    }
    else if (ownerId == CASGameContext.opponentId)
    {
      itemObj.transform.parent = opponentItemLocation;
      if (transformInfo != null)
      {
        transformInfo.AdjustTransform(false);
      }
    }

    // A prefab without CASInGameStore3DItem is still kept in the scene; only an error is logged.
    if (transformInfo == null)
    {
      CASDebug.LogError("Prefab " + prefabName + " doesn't have transfrom information!");
    }
  }

  /// <summary>
  /// Looks among the owner's location children for the shared item name and destroys that object if
  /// one is found.
  /// </summary>
  private void DestroyPlayerItem(long ownerId)
  {
    Transform itemObj = null;
    if (ownerId == CASGameContext.myId)
    {
      itemObj = playerItemLocation.Find(playerItemObjectName);
    }
    else if (ownerId == CASGameContext.opponentId)
    {
      itemObj = opponentItemLocation.Find(playerItemObjectName);
    }
    if (itemObj != null)
    {
      Destroy(itemObj.gameObject);
    }
  }

  /// <summary>
  /// An opponent-quit reason is handled as an abandoned game. Any other reason first stops the
  /// timers and animation coroutines, and flips the opponent's Hit icon back to Stand unless the
  /// hand ended by fold.
  /// </summary>
  private void OnGameOver(CASPlayer winner, int why, long amountWonFromPot)
  {
    if ((int)GameResultReason.OpponentQuit == why)
    {
      OnGameAbandoned();
    }
    else
    {
      StopCoroutine("WaitingAnimationCo");
      StopCoroutine("ThinkingAnimationCo");
      StopTimeout();
      hudViewController.ResetTimer(Role.Me);
      hudViewController.ResetTimer(Role.Opponent);
      if (hudViewController.OpponentDisplayedHitIcon() 
        && (why != 9)) // RESULT_REASON_FOLD
      {
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_STAND"));
        animations.PlayAnimation(opponent, CASAnimation.Type.Stand, 1f, -1);
      }
      // The rest of the showdown runs as a coroutine so it can wait for card and stand animations
      // to finish.
      StartCoroutine(OnGameOverCo(winner, why, amountWonFromPot));
    }
  }

  private IEnumerator OnGameOverCo(CASPlayer winner, int why, long amountWon)
  {
    // The total is taken before any chips move: the pot plus both bets still on the table. For
    // example, a 400 pot with 100 bet on each side gives 600, which appears on the collect button.
    long potAmount = pot.amount + player.bet + opponent.bet;

    // On a bust, it polls every 0.2 seconds until dealing stops. On a fold, the loser's box shows
    // the fold text. For other reasons with the opponent as dealer, it waits for the Stand
    // animation to end.
    if (why == (int)GameResultReason.OpponentBusted ||
        why == (int)GameResultReason.MeBusted)
    {
      while (animations.isDealingCard)
      {
        yield return new WaitForSeconds(0.2f);
      }
    }
    else if (why == (int)GameResultReason.OpponentFold ||
             why == (int)GameResultReason.MeFold)
    {
      if (winner == player)
      {
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_FOLD"));
      }
      else
      {
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_FOLD"));
      }
    }
    else if (opponent == dealer)
    {
      while (animations.IsPlaying(opponent, CASAnimation.Type.Stand))
      {
        yield return new WaitForSeconds(0.2f);
      }
    }
    yield return new WaitForSeconds(1f);  // delay to allow for animation to play out

    // My value comes from my full hand, while the opponent's comes from showDownCards.
    CASBJPokerGameLogic.HandValue handValues = gameLogic.CalculateHandValues(player.GetCards());
    int playerValue = handValues.bestValue;
    handValues = gameLogic.CalculateHandValues(opponent.showDownCards);
    int opponentValue = handValues.bestValue;

    // Check if the winner got a blackjack.
    if (gameLogic.IsNaturalBlackjack(player.showDownCards))
    {
      // The local player's natural blackjack is counted whoever wins. The indexer ++ throws if the
      // map has no entry for this id.
      CASGameContext.blackJackCountMap[player.id]++;
    }

    // Set when chips are already moving or a reaction clip has played; it stops the dealer shuffle
    // below.
    bool dontNeedAnimation = false;
    if (winner == null)
    {
      // Check if the winner got a blackjack and animate.
      if (gameLogic.IsNaturalBlackjack(opponent.showDownCards))
      {
        CASGameContext.blackJackCountMap[opponent.id]++;
      }

      // On a push both sides get their chips back, and the argument tells the call whether the
      // opponent is still seated.
      ReturnEachPlayersChips(!opponent.leftTable);
      CASSound.instance.Play(CASSound.Type.PushHand);
      dontNeedAnimation = true;
    }
    else if (winner == player)
    {
      // The bottom button becomes Collect Winnings, labelled with the pot total captured above.
      // Chips move only when it is pressed, in CollectWinningsCo.
      hudViewController.SetButtonsWithTypes(CASButtonType.CollectWinnings);

      string collectAmountStr = NumberToString(potAmount);
      hudViewController.UpdateButtonText(ButtonArea.Bottom, HNStrings.Get("CASINO_COLLECT_WINNINGS") + " " + collectAmountStr, string.Empty);
      CASSound.instance.Play(CASSound.Type.WinHand);

      // Keeps the larger of this pot and the stored record.
      CASGameContext.biggestWonMap[player.id] = (potAmount > CASGameContext.biggestWonMap[player.id]) ?
                                                 potAmount : CASGameContext.biggestWonMap[player.id];
      ++CASGameContext.handsWonMap[player.id];

      // A big pot was won by me.
      if (!opponent.leftTable &&
          IsABigPot() && why != (int)GameResultReason.OpponentFold
                      && why != 9) // RESULT_REASON_FOLD
      {
        // Picks the opponent's reaction to a big loss. A 21 against 20 plays ToughLoss, an
        // opponent over BlackJackValue plays CalledMyBustedHand, and anything else plays BigLoss.
        CASAnimState playedAnimState;
        if (playerValue == 21 && opponentValue == 20)
        {
          playedAnimState = animations.PlayAnimation(opponent, CASAnimation.Type.ToughLoss, 1f);
        }
        else if (opponentValue > CASSettings.BlackJackValue && why != (int)GameResultReason.OpponentFold
                                                          && why != 9) // RESULT_REASON_FOLD
        {
          playedAnimState = animations.PlayAnimation(opponent, CASAnimation.Type.CalledMyBustedHand, 1f);
        }
        else
        {
          playedAnimState = animations.PlayAnimation(opponent, CASAnimation.Type.BigLoss, 1f);
        }
        // An animIndex of 0 or more is taken as a clip that really played, which then stops the
        // shuffle animation.
        dontNeedAnimation = (playedAnimState.animIndex >= 0);
      }
    }
    else
    {
      // The opponent won: its record pot and win count are updated the same way as the local
      // player's above.
      CASGameContext.biggestWonMap[opponent.id] = (potAmount > CASGameContext.biggestWonMap[opponent.id]) ?
                                                   potAmount : CASGameContext.biggestWonMap[opponent.id];
      ++CASGameContext.handsWonMap[opponent.id];

      // Check if the winner got a blackjack and animate.
      if (gameLogic.IsNaturalBlackjack(opponent.showDownCards) &&
          why != (int)GameResultReason.OpponentFold &&
          why != 12 && // RESULT_REASON_MY_BUSTED
          why != 10)   // RESULT_REASON_MY_FOLD
      {
        // An opponent blackjack is counted here only when the hand did not end by either side
        // folding or by the local player busting.
        CASGameContext.blackJackCountMap[opponent.id]++;
      }
      CASSound.instance.Play(CASSound.Type.LoseHand);
      // The chips go to the opponent right away, with no collect button, which is why
      // dontNeedAnimation is set.
      GiveOpponentChips(!opponent.leftTable);
      dontNeedAnimation = true;
    }

    // The shuffle plays only for a seated opponent who deals, and only if nothing above already
    // animated.
    if (!dontNeedAnimation && !opponent.leftTable && opponent.isDealer)
    {
      animations.PlayAnimation(dealer, CASAnimation.Type.Shuffle, 1f);
      CASSound.instance.Play(CASSound.Type.Shuffle);
    }

    // Win and lose texts are set per winner, and both sides read Push when there is no winner.
    string playerResultStr = string.Empty;
    string opponentResultStr = string.Empty;
    if (winner == player)
    {
      playerResultStr = HNStrings.Get("CASINO_WIN");
      opponentResultStr = HNStrings.Get("CASINO_LOSE");
    }
    else if (winner == opponent)
    {
      playerResultStr = HNStrings.Get("CASINO_LOSE");
      opponentResultStr = HNStrings.Get("CASINO_WIN");
    }
    else
    {
      opponentResultStr = playerResultStr = HNStrings.Get("CASINO_PUSH");
    }
    // Special reasons then replace or extend these texts; a bust or a normal showdown also reveals
    // the hidden cards.
    if ((int)GameResultReason.OpponentFold == why)
    {
      playerResultStr = HNStrings.Get("CASINO_FOLD") + ": " + playerValue;
    }
    else if ((int)GameResultReason.MeFold == why)
    {
      playerResultStr += ": " + playerValue;
      opponentResultStr = HNStrings.Get("CASINO_FOLD");
    }
    else if ((int)GameResultReason.MeBusted == why)
    {
      playerResultStr = HNStrings.Get("CASINO_BUST") + ": " + playerValue;
      player.ShowDown();
    }
    else if ((int)GameResultReason.OpponentBusted == why)
    {
      opponentResultStr = HNStrings.Get("CASINO_BUST") + ": " + opponentValue;
      opponent.ShowDown();
    }
    else
    {
      // At a normal showdown a value over BlackJackValue turns the text into the bust text. For
      // example, 23 shows as the bust text followed by ": 23".
      if (playerValue > CASSettings.BlackJackValue)
      {
        playerResultStr = HNStrings.Get("CASINO_BUST");
      }
      if (opponentValue > CASSettings.BlackJackValue)
      {
        opponentResultStr = HNStrings.Get("CASINO_BUST");
      }
      playerResultStr += ": " + playerValue;
      opponentResultStr += ": " + opponentValue;

      opponent.ShowDown();
      player.ShowDown();
    }
    // Role.None tells ShowHandResults that the hand was a push.
    Role winnerRole = Role.None;
    if (winner == player)
    {
      winnerRole = Role.Me;
    }
    else if (winner == opponent)
    {
      winnerRole = Role.Opponent;
    }
    hudViewController.ShowHandResults(winnerRole, playerResultStr, opponentResultStr);
  }

  // The criteria for a big pot if:
  // The pot exists for more than 30% of my chips or the opponent's chips.
  // My or the opponent's chips are zero.
  private bool IsABigPot()
  {
    // For example, with stacks of 1000 and 200 and a pot of 70, 70 > 0.3 × 200 = 60, so the pot
    // counts as big.
    long potValue = pot.amount;
    if (potValue > BigPotStackFactor * player.money ||
        potValue > BigPotStackFactor * opponent.money)
    {
      return true;
    }
    // A stack at zero also makes the pot big, even if the 30% test above failed.
    if (player.money == 0 || opponent.money == 0)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Shows the abandoned-game alert only while the main game scene is active; its callback then
  /// loads the result scene.
  /// </summary>
  private void OnGameAbandoned()
  {
    if (IsInMainGameScene())
    {
      AlertDialogModule.Alert(null, HNStrings.Get("CASINO_GAME_ABANDONDED"), HNStrings.Get("CASINO_RATS"), string.Empty,
        OnGameAbortDialogCallback, this);
    }
  }

  /// <summary>
  /// The alert is static and gets the controller back through context. It checks the scene again
  /// because the dialog may be dismissed after a scene change.
  /// </summary>
  private static void OnGameAbortDialogCallback(string buttonIdentifier, string inputText, object context)
  {
    if (IsInMainGameScene())
    {
      CASBJPokerViewController vc = (CASBJPokerViewController)context;
      vc.LoadGameResultScene(true);
    }
  }

  private static bool IsInMainGameScene()
  {
    // A missing current scene counts as not being in the main game scene.
    if (HNSceneManager.instance.currentScene == null ||
      HNSceneManager.instance.currentScene.GetType() != typeof(CASMainGameScene))
    {
      return false;
    }
    else
    {
      return true;
    }
  }

  /// <summary>
  /// Handles the end of the session, which goes two ways depending on whether the local player or
  /// the opponent is leaving.
  /// </summary>
  private void OnGameNotContinuing(BJGroupGameResultMessage msg)
  {    
    BlockMask.Instance.Hide();

    CASGameResultScene.roomId = msg.RoomId;
    // If the local player left, the result scene loads and the next appearance skips the walk-in.
    if (msg.LeavingPlayerId == player.id)
    {
      LoadGameResultScene(false);
      needWalkInAnimation = false;
    }
    else
    {
      // If the opponent left, all timers and pending coroutines stop, the avatar walks away and
      // leftTable is set so later results and buttons treat the seat as empty.
      StopTimeout();
      StopCoroutine("OnEnabledActionChangedCo");
      
      hudViewController.ResetTimer(Role.Opponent);
      hudViewController.ResetTimer(Role.Me);
      
      StopCoroutine("WaitingAnimationCo");
      StopCoroutine("ThinkingAnimationCo");
      CASSound.instance.Play(CASSound.Type.OpponentQuits);
      animations.PlayAnimation(opponent, CASAnimation.Type.WalkAway);
      opponent.leftTable = true;
      needWalkInAnimation = true;
      
      // If the bottom area is still busy with a collect button, CollectWinningsCo sets these
      // buttons instead after the chips move.
      if (!hudViewController.IsButtonShownInArea(ButtonArea.Bottom))
      {
        hudViewController.HideAddChipsButton();
        hudViewController.SetButtonsWithTypes(CASButtonType.LoadGameResult, CASButtonType.OpponentLeft);
        hudViewController.DisableButton(ButtonArea.RightBig);
      }
    }
  }

  /// <summary>
  /// The rematch request is kept for CASGameResultScene to read later.
  /// </summary>
  private void OnOpponentWantsRematch(BJRematchRequestMessage msg)
  {
    CASGameResultScene.cachedRematchMsg = msg;
  }

  /// <summary>
  /// Entry point for HUD button clicks; it forwards only the button type.
  /// </summary>
  public virtual void ButtonClicked(CASGamePlayButton button)
  {
    ButtonClicked(button.buttonType);
  }

  /// <summary>
  /// Carries out the pressed button's action. Unless a case clears shouldStartTimer or returns, it
  /// then starts the opponent's timer with the chosen icon, which defaults to None.
  /// </summary>
  private void ButtonClicked(CASButtonType buttonType)
  {
    bool shouldStartTimer = true;
    TimerAction timerAction = TimerAction.None;
    switch (buttonType)
    {
      // Returns at once, so no timer starts.
      case CASButtonType.None:
        {
          CASDebug.LogError("Incorrect button type.");
        }
        return;
      case CASButtonType.NextHand:
        {
          PlayNextGame();
          shouldStartTimer = false;
        }
        break;
      case CASButtonType.EndGame:
        {
          DoLeave();
          shouldStartTimer = false;
        }
        break;
      case CASButtonType.LoadGameResult:
        {
          LoadGameResultScene(false);
          shouldStartTimer = false;
        }
        break;
      // After a hit while dealing, the opponent gets a Bet turn unless a stack is empty, in which
      // case only Hit is possible. As non-dealer, the next step is always Hit.
      case CASButtonType.Hit:
        {
          DoHit();
          if (gameLogic.dealer == player)
          {
            if (opponent.money == 0 || player.money == 0)
            {
              timerAction = TimerAction.Hit;
            }
            else
            {
              timerAction = TimerAction.Bet;
            }
          }
          else
          {
            timerAction = TimerAction.Hit;
          }
        }
        break;
      case CASButtonType.Stand:
        {
          // After standing as dealer, the timer starts with Bet or Hit if the opponent shows Hit.
          // If the opponent also shows Stand, the method returns with no timer. If the opponent
          // shows neither, the timer starts with no icon.
          DoStand();
          if (gameLogic.dealer == player)
          {
            if (hudViewController.OpponentDisplayedStatus(HNStrings.Get("CASINO_HIT")))
            {
              if (opponent.money == 0 || player.money == 0)
              {
                timerAction = TimerAction.Hit;
              }
              else
              {
                timerAction = TimerAction.Bet;
              }
            }
            else if (hudViewController.OpponentDisplayedStatus(HNStrings.Get("CASINO_STAND")))
            {
              return;
            }
          }
          else
          {
            timerAction = TimerAction.Hit;
          }
        }
        break;
      case CASButtonType.Call:
        {
          // After a call the dealer moves on to Hit; as non-dealer the local player waits with no
          // timer.
          DoCall();
          if (gameLogic.dealer == player)
          {
            timerAction = TimerAction.Hit;
          }
          else
          { 
            shouldStartTimer = false;
          }
        }
        break;
      case CASButtonType.Bet:
      case CASButtonType.Raise:
        {
          // Bet opens the slider at the minimum bet, and Raise opens it at least at the slider's
          // minimum. In both cases the right button turns into its confirm version, and the all-in
          // text appears when the slider range holds a single value.
          if (buttonType == CASButtonType.Bet)
          {
            hudViewController.betSlider.Value = gameLogic.minimumBet;
            string confirmStr = hudViewController.betSlider.HasSingleValue() ? HNStrings.Get("CASINO_CONFIRM_ALL_IN") : HNStrings.Get("CASINO_CONFIRM_BET");
            hudViewController.UpdateButtonType(ButtonArea.Right, CASButtonType.ConfirmBet);
            hudViewController.UpdateButtonText(ButtonArea.Right, confirmStr, NumberToString(gameLogic.minimumBet));
          }
          else
          {
            long raiseAmount = (long)Mathf.Max(hudViewController.betSlider.minimum, hudViewController.betSlider.Value);
            hudViewController.betSlider.Value = raiseAmount;
            string confirmStr = hudViewController.betSlider.HasSingleValue() ? HNStrings.Get("CASINO_CONFIRM_ALL_IN") : HNStrings.Get("CASINO_CONFIRM_RAISE");
            hudViewController.UpdateButtonType(ButtonArea.Right, CASButtonType.ConfirmRaise);
            hudViewController.UpdateButtonText(ButtonArea.Right, confirmStr, NumberToString(raiseAmount));
          }
          hudViewController.ShowBetSliderWithAnimation();
          hudViewController.UpdateBetAmountIndicator(NumberToString((long)(hudViewController.betSlider.Value)));
          playerBetView.Update((long)(hudViewController.betSlider.Value), string.Empty);
          // Only the slider opens here; no turn ends, so no timer starts.
          shouldStartTimer = false;
          break;
        }
      case CASButtonType.ConfirmBet:
      case CASButtonType.ConfirmRaise:
        {
          // Confirming an amount equal to the opponent's bet is treated as a call.
          if (hudViewController.betSlider.Value == opponent.bet)
          {
            DoCall();
            if (gameLogic.dealer == player)
            {
              timerAction = TimerAction.Hit;
            }
            else
            {
              shouldStartTimer = false;
            }
          }
          else
          {
            DoBet();
            // After a bet, the timer shows Bet only when the opponent has not bet yet and is
            // dealing; otherwise it starts with no icon.
            if (opponent.bet == 0 && dealer == opponent)
            {
              timerAction = TimerAction.Bet;
            }
          }
        }
        break;
      case CASButtonType.Check:
        {
          // Check acts only when the logic is waiting for a bet. While it waits for a call, Check
          // goes through the Call case and returns, so the timer does not start twice.
          if (gameLogic.enabledAction == BJAction.Bet)
          {
            DoCheck();
            timerAction = TimerAction.Bet;
          }
          else if (gameLogic.enabledAction == BJAction.Call)
          {
            ButtonClicked(CASButtonType.Call);
            return;
          }
        }
        break;
      case CASButtonType.Fold:
        {
          DoFold();
          shouldStartTimer = false;
        }
        break;
      case CASButtonType.CollectWinnings:
        {
          StartCoroutine(CollectWinningsCo());
          shouldStartTimer = false;
        }
        break;
      case CASButtonType.AddChips:
      case CASButtonType.ConfirmAddChips:
        {
          // AddChips asks the server what is possible and ConfirmAddChips carries it out. The
          // block mask stays up until OnNewChipsAmount, OnAddChipsFailed or OnReceiveError clears
          // it.
          gameLogic.SendCommand(buttonType == CASButtonType.AddChips ?
                                         CASGameCommand.AddChipsSearch : CASGameCommand.AddChipsExec);
          BlockMask.Instance.Show();
          isAddingChips = true;
          shouldStartTimer = false;
          break;
        }
      default:
        break;
    }

    if (shouldStartTimer)
    {
      StartTimeout(opponent, timerAction);
    }
  }

  /// <summary>
  /// Sends the slider amount as a bet and labels it a raise when the opponent already has chips
  /// out.
  /// </summary>
  private void DoBet()
  {
    long betAmount = (long)hudViewController.betSlider.Value;
    gameLogic.Bet(betAmount);
    ShowBetUI(false);

    bool isRaise = (opponent.bet != 0);
    string betStr = isRaise ? HNStrings.Get("CASINO_RAISE") : HNStrings.Get("CASINO_BET");
    string betAmountStr = NumberToString(betAmount);
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, betStr, betAmountStr);
    // player.money is read after gameLogic.Bet, and a zero reading plays the all-in sound.
    if (player.money  == 0)
    {
      CASSound.instance.Play(CASSound.Type.PlayerGoesAllIn);
    }
    else
    {
      CASSound.instance.Play(isRaise ? CASSound.Type.PlayerRaises : CASSound.Type.PlayerBets);
    }
  }

  /// <summary>
  /// With nothing to call, the status box and sound say Check, but the command sent is still Call.
  /// </summary>
  private void DoCall()
  {
    if (opponent.bet == 0)
    {
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_CHECK"));
      CASSound.instance.Play(CASSound.Type.PlayerChecks);
    }
    else
    {
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_CALL"));
      CASSound.instance.Play(CASSound.Type.PlayerBets);
    }
    gameLogic.SendCommand(CASGameCommand.Call);
    ShowBetUI(false);
  }

  /// <summary>
  /// Sends Check and clears the local bet view to zero.
  /// </summary>
  private void DoCheck()
  {
    gameLogic.SendCommand(CASGameCommand.Check);
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_CHECK"));
    playerBetView.Update(0, string.Empty);
    ShowBetUI(false);
    CASSound.instance.Play(CASSound.Type.PlayerChecks);
  }

  /// <summary>
  /// The base class performs the hit; this override only adds the status label.
  /// </summary>
  protected override void DoHit()
  {
    base.DoHit();
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_HIT"));
  }

  /// <summary>
  /// The base class performs the stand; this override only adds the status label.
  /// </summary>
  protected override void DoStand()
  {
    base.DoStand();
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_STAND"));
  }

  /// <summary>
  /// The bet view keeps showing the chips already put in before the fold.
  /// </summary>
  private void DoFold()
  {
    hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_FOLD"));
    gameLogic.SendCommand(CASGameCommand.Fold);
    playerBetView.Update(player.bet, string.Empty);
  }

  /// <summary>
  /// Ignored while the result scene is loading or a chip purchase is pending. NextGame(false)
  /// declines another hand, while PlayNextGame passes true.
  /// </summary>
  private void DoLeave()
  {
    if (loadingResultScene || isAddingChips)
    {
      return;
    }
    gameLogic.NextGame(false);
    hudViewController.HideAllActionUIsWithAnimation();
    BlockMask.Instance.Show();
  }

  /// <summary>
  /// Moves the pot to the local player and then offers the next hand. If the opponent is gone, the
  /// leave option becomes the result-scene button.
  /// </summary>
  private IEnumerator CollectWinningsCo()
  {
    hudViewController.HideAllActionUIsWithAnimation();
    GivePlayerChips();
    CASSound.instance.Play(CASSound.Type.CollectChips);
    yield return new WaitForSeconds(ChipsFromPotToPlayerAnimSecs);

    // The label is refreshed only after the chip animation time has passed.
    UpdatePlayerMoney(player.money, Role.Me, true);

    if (opponent.leftTable)
    {
      hudViewController.SetButtonsWithTypes(CASButtonType.LoadGameResult, CASButtonType.NextHand);
      hudViewController.UpdateButtonType(ButtonArea.RightBig, CASButtonType.OpponentLeft);
      hudViewController.DisableButton(ButtonArea.RightBig);
    }
    else
    {
      hudViewController.SetButtonsWithTypes(CASButtonType.EndGame, CASButtonType.NextHand);
    }
    hudViewController.ShowButtonsWithAnimation();
  }

  /// <summary>
  /// Only showing has an effect: the slider range is recalculated when gameLogic exists. Hiding is
  /// left to the HUD calls around it.
  /// </summary>
  protected override void ShowBetUI(bool show)
  {
    if (show && gameLogic != null)
    {
      UpdateBetWheel();
    }
  }

  /// <summary>
  /// Sets the slider range. The minimum is the larger of the minimum bet and the opponent's bet, or
  /// the minimum raise once the opponent has bet. The maximum is capped by the local total, the
  /// table maximum and the opponent's total. For example, with the opponent betting 300 from 800
  /// total and the local player at 100 bet plus 900, the range is 500 to 800.
  /// </summary>
  protected virtual void UpdateBetWheel()
  {
    long minimum = (long)Mathf.Max(gameLogic.minimumBet, opponent.bet);
    if (opponent.bet > 0)
    {
      minimum = CalcMinimumRaiseAmount();
    }

    long maximum = player.money + player.bet;
    // A maximumBet that is not above minimumBet is treated as no table cap.
    if (gameLogic.maximumBet > gameLogic.minimumBet)
    {
      maximum = (long)Mathf.Min(maximum, gameLogic.maximumBet);
    }
    maximum = (long)Mathf.Min(maximum, opponent.money + opponent.bet);
    // Clamping the minimum to the maximum keeps the range from being inverted when stacks are
    // short.
    minimum = (long)Mathf.Min(minimum, maximum);

    hudViewController.betSlider.SetRange(minimum, maximum);
  }

  protected long CalcMinimumRaiseAmount()
  {
    // Doubling the opponent's bet and subtracting the local bet gives the least full raise. For
    // example, 2 × 300 − 100 = 500, then clamped to the smaller total wealth.
    long minimum = 2 * opponent.bet - player.bet;
    long playerWealth = player.money + player.bet;
    long opponentWealth = opponent.money + opponent.bet;
    long maximum = (long)Mathf.Min(playerWealth, opponentWealth);
    minimum = (long)Mathf.Min(minimum, maximum);
    return minimum;
  }

  /// <summary>
  /// Asks for another hand and shows a disabled waiting button until the logic starts one.
  /// </summary>
  private void PlayNextGame()
  {
    gameLogic.NextGame(true);

    hudViewController.HideAddChipsButton();
    hudViewController.SetButtonsWithTypes(CASButtonType.EndGame, CASButtonType.WaitHand);
    hudViewController.DisableButton(ButtonArea.RightBig);
  }

  /// <summary>
  /// Each new action cancels the coroutine for the previous one and resets both timers, so only the
  /// latest action's buttons and timer appear. It is started by name so that StopCoroutine with the
  /// string can stop it.
  /// </summary>
  private void OnEnabledActionChanged(BJAction action)
  {
    hudViewController.HideAllActionUIsWithAnimation();
    AlertDialogModule.OnCancelButton();

    StopCoroutine("WaitingAnimationCo");
    StopCoroutine("OnEnabledActionChangedCo");

    // Need to reset in case the timer is running when we receive this next message.
    hudViewController.ResetTimer(Role.Me);
    hudViewController.ResetTimer(Role.Opponent);

    // Wait some time for the bet animation to play out before changing the bet UI.
    StartCoroutine("OnEnabledActionChangedCo", action);
  }

  private IEnumerator OnEnabledActionChangedCo(BJAction action)
  {
    // The pause happens only when the local player gets to act; None moves straight on to the
    // opponent's thinking animation.
    if (action != BJAction.None)
    {
      yield return new WaitForSeconds(TimeToWaitForWaitingAnimSecs);
    }

    TimerAction timerAction = TimerAction.None;
    // Don't show Call to the user when there's no bet to call. Show check instead.
    if (action == BJAction.Call && opponent.bet == 0)
    {
      action = BJAction.Bet;
    }
    // Each action brings up its own three buttons and sets the icon for the local timer.
    switch (action)
    {
      case BJAction.None:
        break;
      case BJAction.Bet:
        {
          hudViewController.SetButtonsWithTypes(CASButtonType.Fold, CASButtonType.Check, CASButtonType.Bet);
          timerAction = TimerAction.Bet;
        }
        break;
      case BJAction.Hit:
        {
          hudViewController.SetButtonsWithTypes(CASButtonType.Fold, CASButtonType.Stand, CASButtonType.Hit);
          timerAction = TimerAction.Hit;
        }
        break;
      case BJAction.Call:
        {
          hudViewController.SetButtonsWithTypes(CASButtonType.Fold, CASButtonType.Call, CASButtonType.Raise);
          string callAmount = NumberToString(opponent.bet);
          // If calling takes the whole local stack, or the opponent has nothing left, the raise
          // button is disabled because no raise could be matched.
          if (opponent.bet == player.money + player.bet)
          {
            hudViewController.UpdateButtonText(ButtonArea.Middle, HNStrings.Get("CASINO_ALL_IN"), callAmount);
            hudViewController.DisableButton(ButtonArea.Right);
          }
          else if (opponent.money == 0)
          {
            hudViewController.UpdateButtonText(ButtonArea.Middle, HNStrings.Get("CASINO_CALL"), callAmount);
            hudViewController.DisableButton(ButtonArea.Right);
          }
          else
          {
            hudViewController.UpdateButtonText(ButtonArea.Middle, HNStrings.Get("CASINO_CALL"), callAmount);
          }

          if (player.bet == 0) // this will be the case when antes are required
          {
            timerAction = TimerAction.Bet;
          }
        }
        break;
      default:
        break;
    }
    // With an action to take, the local timer starts at once and the opponent plays its Waiting
    // clip after a pause. With none, the opponent plays Thinking.
    if (action != BJAction.None)
    {
      StartTimeout(player, timerAction);
      StartCoroutine("WaitingAnimationCo");
    }
    else
    {
      StartCoroutine("ThinkingAnimationCo");
    }
  }

  private void EnableUIButton(GameObject buttonParent, bool enable)
  {
    UIButton buttonComponent = buttonParent.GetComponentInChildren<UIButton>() as UIButton;
    buttonComponent.isEnabled = enable;
  }

  protected override void OnPlayerBet(CASPlayer player, long betAmount, bool isCall, bool isAnte)
  {
    base.OnPlayerBet(player, betAmount, isCall, isAnte);

    // Update betslider only when server is waiting for my bet
    // (Because my bet is sent and received seperately)
    UpdateBetWheel();
  }

  /// <summary>
  /// Has the alert callback signature and loads the lobby scene.
  /// </summary>
  protected void LoadLobbyScene(string buttonIdentifier, string inputText, object context)
  {
    HNSceneManager.instance.LoadLevel("CASLobbyScene");
  }

  /// <summary>
  /// The bets on the table are zeroed at each turn change.
  /// </summary>
  private void OnSwitchPlayer(CASPlayer newPlayer)
  {
    player.bet = 0L;
    opponent.bet = 0L;

    // If opponent chose (or received) hit when it was my turn, then
    // opponent should flip his icon back to stand.
    if (newPlayer == player && hudViewController.OpponentDisplayedHitIcon())
    {
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_STAND"));
      animations.PlayAnimation(opponent, CASAnimation.Type.Stand);
    }
  }

  /// <summary>
  /// Bets move into the pot first, so UpdateBetWheel then computes the range from zero bets, and
  /// both bet views are cleared.
  /// </summary>
  protected virtual void OnBetRoundOver(bool isAnte)
  {
    MoveBetsToPot(isAnte);
    UpdateBetWheel();
    playerBetView.Update(0, string.Empty);
    opponentBetView.Update(0, string.Empty);
  }

  /// <summary>
  /// A positive bet counts as a raise when the local player already has chips out and as a bet
  /// otherwise, and zero counts as a check. The branches below compare against the localized text.
  /// </summary>
  private void OnReceiveBetRequest(BJBetRequestMessage msg)
  {
    string betType = string.Empty;
    if (msg.Bet > 0)
    {
      if (msg.Bet > 0 && player.bet > 0)
      {
        betType = HNStrings.Get("CASINO_RAISE");
      }
      else
      {
        betType = HNStrings.Get("CASINO_BET");
      }
    }
    else if (msg.Bet == 0)
    {
      betType = HNStrings.Get("CASINO_CHECK");
    }
    string betTypeStr = betType;
    if (betType == HNStrings.Get("CASINO_CHECK"))
    {
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, betTypeStr);
      animations.PlayAnimation(opponent, CASAnimation.Type.Check);
      CASSound.instance.Play(CASSound.Type.OpponentChecks);
    }
    else
    {
      string betStr = NumberToString((long)msg.Bet);
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, betTypeStr, betStr);
      if (betType == HNStrings.Get("CASINO_BET"))
      {
        CASSound.instance.Play(CASSound.Type.OpponentBets);
      }
      else
      {
        CASSound.instance.Play(CASSound.Type.OpponentRaises);
      }
    }
  }

  /// <summary>
  /// Only calls are shown. When the local player deals, the opponent's timer restarts with the Hit
  /// icon after the call.
  /// </summary>
  private void OnReceiveBetResponse(BJBetResponseMessage msg)
  {
    if (msg.DidCall)
    {
      if (msg.Bet == 0)
      {
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_CHECK"));
        animations.PlayAnimation(opponent, CASAnimation.Type.Check);
        CASSound.instance.Play(CASSound.Type.OpponentChecks);
      }
      else
      {
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_CALL"));
        CASSound.instance.Play(CASSound.Type.OpponentCalls);
      }

      if (gameLogic.dealer == player)
      {
        hudViewController.ResetTimer(Role.Opponent);
        StartTimeout(opponent, TimerAction.Hit);
      }
    }
  }

  /// <summary>
  /// From the opponent's third card on, the Hit animation and sound play and the card's deal starts
  /// 1 second later, so the card lands after the gesture.
  /// </summary>
  protected override void OnReceivedCard(CASPlayer player, CASCard c)
  {
    float animStartTime = 0f;
    if (player == this.player)
    {
    }
    else
    {

      if (opponent.GetCards().Count > 2)
      {
        animations.PlayAnimation(opponent, CASAnimation.Type.Hit);
        CASSound.instance.Play(CASSound.Type.OpponentHits);
        // Check Hit animation end 
        animStartTime = 1.0f;
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_HIT"));
      }
    }
    DealCard(player, c, null, animStartTime, CASSound.Type.None);
  }

  /// <summary>
  /// Counts cards that finished animating into the local container. The total is updated with true
  /// only for the first card.
  /// </summary>
  protected void OnCardAnimationDone(GameObject container, CASCard card)
  {
    if (container == playerCardsContainer)
    {
      ++nPlayersCardsDealt;
      UpdatePlayerCardTotal((nPlayersCardsDealt == 1));
    }
  }

  /// <summary>
  /// The status box moves up past five cards. The total is shown only once every card in the hand
  /// has finished its animation; otherwise OnCardAnimationDone updates it later.
  /// </summary>
  protected void OnPlayersHandChanged(CASPlayer player, List<CASCard> cards)
  {
    if (player == this.player)
    {
      int cardCount = player.GetCards().Count;
      if (cardCount > 5)
      {
        hudViewController.UpMyStatusBox();
      }
      else
      {
        hudViewController.DownMyStatusBox();
      }
      if (nPlayersCardsDealt == player.GetCards().Count)
      {
        UpdatePlayerCardTotal((nPlayersCardsDealt == 1));
      }
    }
  }

  /// <summary>
  /// Ignored during the hit phase. Otherwise it refreshes the pot label, and while the slider is
  /// open for a bet or call it updates the bet view, the indicator and the confirm amount.
  /// </summary>
  protected virtual void OnBetChanged(float amount, float delta)
  {
    if (gameLogic.enabledAction == BJAction.Hit)
    {
      return;
    }

    UpdatePotLabel();

    long amountLong = (long)hudViewController.betSlider.Value;
    if (hudViewController.isSliderShown)
    {
      if (gameLogic.enabledAction == BJAction.Bet || gameLogic.enabledAction == BJAction.Call)
      {
        playerBetView.Update((long)amount, string.Empty);
        hudViewController.UpdateBetAmountIndicator(NumberToString(amountLong));
        
        string betStr = NumberToString(amountLong);
        hudViewController.UpdateButtonText(ButtonArea.Right, string.Empty, betStr);
        CASSound.instance.Play(CASSound.Type.BetSliderUpdated);
      }
    }
    
    // An amount equal to the whole local stack switches the confirm text to all-in. For example,
    // 100 bet plus 900 money with the slider at 1000 shows the all-in text.
    if (amountLong == player.money + player.bet)
    {
      hudViewController.UpdateButtonText(ButtonArea.Right, HNStrings.Get("CASINO_CONFIRM_ALL_IN"), string.Empty);
    }
    else if (amountLong < player.money + player.bet)
    {
      if (gameLogic.enabledAction == BJAction.Call)
      {
        hudViewController.UpdateButtonText(ButtonArea.Right, HNStrings.Get("CASINO_CONFIRM_RAISE"), string.Empty);
      }
      else if (gameLogic.enabledAction == BJAction.Bet)
      {
        hudViewController.UpdateButtonText(ButtonArea.Right, HNStrings.Get("CASINO_CONFIRM_BET"), string.Empty);
      }
    }
  }

  /// <summary>
  /// Only NoMoreChipsToAdd is handled, and only while a chip purchase is pending; every other error
  /// is ignored.
  /// </summary>
  private void OnReceiveError(BJError error)
  {
    if (error == BJError.NoMoreChipsToAdd)
    {
      if (isAddingChips)
      {
        BlockMask.Instance.Hide();
        isAddingChips = false;
      }
    }
  }

  /// <summary>
  /// With enough currency, the dialog offers to buy more. Otherwise the add-chips button is hidden
  /// and the dialog only explains why. isAddingChips stays set until one of the callbacks runs.
  /// </summary>
  private void OnAddChipsFailed(long chipsAvailable, int wampumAvailable, int wampumToSpend, long chipsToReceive)
  {
    BlockMask.Instance.Hide();
    if (wampumAvailable >= wampumToSpend)
    {
      AlertDialogModule.Alert(HNStrings.Get("CASINO_NOT_ENOUGH_CHIPS_TITLE"),
        string.Format(HNStrings.Get("CASINO_ADD_CHIPS_BUY_MORE"), chipsAvailable, gameLogic.buyIn, wampumToSpend),
        HNStrings.Get("CANCEL"), HNStrings.Get("CASINO_BUY_MORE"), ConfirmAddChipsResultCallback, this);
    }
    else
    {
      hudViewController.HideAddChipsButton();
      AlertDialogModule.Alert(HNStrings.Get("CASINO_NOT_ENOUGH_CHIPS_TITLE"),
        string.Format(HNStrings.Get("CASINO_ADD_CHIPS_CANT"), chipsAvailable, wampumAvailable, wampumToSpend),
        "Ok", string.Empty, ConfirmCantAddChipsCallback, this);
    }
  }

  private void ConfirmCantAddChipsCallback(string buttonIdentifier, string inputText, object context)
  {
    isAddingChips = false;
  }

  private void ConfirmAddChipsResultCallback(string buttonIdentifier, string inputText, object context)
  {
    BlockMask.Instance.Hide();
    // The pressed button is recognized by comparing it with the localized label passed to Alert.
    if (buttonIdentifier == HNStrings.Get("CASINO_BUY_MORE"))
    {
      ButtonClicked(CASButtonType.ConfirmAddChips);
    }
    else
    {
      isAddingChips = false;
    }
  }

  /// <summary>
  /// Shows the new amount on the right side's label and clears the pending purchase. The local
  /// player's right button is enabled again only when nothing occupies the bottom area.
  /// </summary>
  private void OnNewChipsAmount(CASPlayer player, long newAmount, long oldAmount)
  {
    Role playerRole = (player == this.player) ? Role.Me : Role.Opponent;
    BlockMask.Instance.Hide();
    hudViewController.UpdatePlayerMoneyLabel(NumberToString(newAmount), playerRole);
    hudViewController.HideAddChipsButton();    
    if (player == this.player)
    {
      if (!hudViewController.IsButtonShownInArea(ButtonArea.Bottom))
      {
        hudViewController.EnableButton(ButtonArea.RightBig);
      }
    }
    isAddingChips = false;
  }

  /// <summary>
  /// Any earlier timer is stopped first, so only one runs at a time. The arguments are packed into
  /// an object array because the string form of StartCoroutine passes a single value.
  /// </summary>
  private void StartTimeout(CASPlayer p, TimerAction action)
  {
    StopTimeout();
    float delaySecs = 0f;
    if (p != player)
    {
      delaySecs = StartTimerDelaySecs;
    }
    StartCoroutine("StartTimeoutWithDelayCo", new object[] { p, action, delaySecs });
  }

  /// <summary>
  /// Stopping the coroutine by name also cancels a warning sound that has not played yet; the sound
  /// is stopped too in case it is already playing.
  /// </summary>
  private void StopTimeout()
  {
    StopCoroutine("StartTimeoutWithDelayCo");
    CASSound.instance.Stop(CASSound.Type.TimeRunningOut);
  }

  /// <summary>
  /// Resets the other side's timer, then starts this side's timer with its icon only if it is not
  /// already running, so a repeated call does not restart the countdown.
  /// </summary>
  private void StartTimeoutUI(CASPlayer p, TimerAction action)
  {
    Role runningTimerRole = (p == player) ? Role.Opponent : Role.Me;
    Role startingTimerRole = (p == player) ? Role.Me : Role.Opponent;

    hudViewController.ResetTimer(runningTimerRole);
    if (!hudViewController.IsTimerRunning(startingTimerRole))
    {
      // Server gives extra time, but client turns orange 
      // at regular times, so account for that.
      hudViewController.StartTimer(startingTimerRole, gameLogic.timeoutSecs - 2f);
      
      if (action == TimerAction.Bet)
      {
        hudViewController.UpdatePlayerStatusBoxWithIcon(startingTimerRole, StatusIcon.BetIcon);
      }
      else if (action == TimerAction.Hit)
      {
        hudViewController.UpdatePlayerStatusBoxWithIcon(startingTimerRole, StatusIcon.HitIcon);
      }
    }
  }

  /// <summary>
  /// Unpacks the player, action and delay from the array built in StartTimeout.
  /// </summary>
  private IEnumerator StartTimeoutWithDelayCo(object[] args)
  {
    CASPlayer player = (CASPlayer)args[0];
    TimerAction action = (TimerAction)args[1];
    float delaySecs = (float)args[2];

    yield return new WaitForSeconds(delaySecs);

    StartTimeoutUI(player, action);
    
    if (player == this.player)
    {
      // The warning sound plays 5 seconds before the local timeout. For example, with timeoutSecs
      // at 20 it plays 15 seconds after the timer appears.
      yield return new WaitForSeconds(gameLogic.timeoutSecs - 5f);
      CASSound.instance.Play(CASSound.Type.TimeRunningOut);
    }
  }

  /// <summary>
  /// Both timeouts play a sound, but only the local player's timeout updates the UI and hands the
  /// turn on.
  /// </summary>
  private void OnTimeout(CASPlayer p, BJAction previousAction)
  {
    StopTimeout();

    CASSound.instance.Play(p == player ? CASSound.Type.PlayerRatting : CASSound.Type.OpponentRatted);
    if (p == player)
    {
      hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_TIMEOUT"));
      playerBetView.Update(0, string.Empty);
      ShowBetUI(false);

      TimerAction timerAction = TimerAction.None;
      // Each return below skips both the opponent's timer and the removal of placeholder cards.
      if (gameLogic.dealer == player) // I'm dealing
      {
        if (previousAction == BJAction.Hit) // I stood
        {
          if (hudViewController.OpponentDisplayedStatus(HNStrings.Get("CASINO_STAND")))
          {
            return;
          }
          else
          {
            timerAction = TimerAction.Bet; // next opponent may choose call and wait for me to hit.
          }
        }
        else if (previousAction == BJAction.Call) // I checked
        {
          if (hudViewController.OpponentDisplayedStatus(HNStrings.Get("CASINO_CHECK")))
          {
            timerAction = TimerAction.Hit;
          }
          else
          {
            return;
          }
        }
      }
      else
      {
        if (previousAction == BJAction.Hit) // I wanted to be dealt another card
        {
          timerAction = TimerAction.Hit;
        }
        else if (previousAction == BJAction.Bet) // I wanted to bet and the other player to hit
        {
          timerAction = TimerAction.Bet;
        }
        else if (previousAction == BJAction.Call) // I was supossed to bet or check so the dealer can hit
        {
          return;
        }
      }
      StartTimeout(opponent, timerAction);

      // Reached only when the opponent's timer was restarted.
      player.RemoveUnknownCards(true);
    }
  }

  /// Private methods

  private IEnumerator WaitingAnimationCo()
  {
    // Started after the local player's action appears, and stopped by name in OnGameOver,
    // OnEnabledActionChanged and OnGameNotContinuing.
    yield return new WaitForSeconds(TimeToWaitForWaitingAnimSecs);

    animations.PlayAnimation(opponent, CASAnimation.Type.Waiting);
  }

  private IEnumerator ThinkingAnimationCo()
  {
    // Started when the local player has no action, and stopped by name in OnGameOver and
    // OnGameNotContinuing.
    yield return new WaitForSeconds(TimeToWaitForThinkingAnimSecs);

    animations.PlayAnimation(opponent, CASAnimation.Type.Thinking);
  }
}
