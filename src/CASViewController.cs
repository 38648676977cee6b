using System;
using System.Collections.Generic;
using UnityEngine;
using CAS;

/**
 * Abstract base class for view controllers that interact with the Blackjack
 * game engine (CASBJPokerGameLogic).
 */
public abstract class CASViewController : HNBaseBehaviour
{
    public CASMainGame2DViewController hudViewController;
    public CASInGameStorePopOverViewController storeViewController;
    public Transform playerDealStartPos;
    public Transform opponentDealStartPos;
    public GameObject playerCardsContainer;
    public GameObject playerBetContainer;
    public Transform playerItemLocation;
    public GameObject opponentCardsContainer;
    public GameObject opponentBetContainer;
    public GameObject opponentsChipsContainer;
    public GameObject opponentParent;
    public Transform opponentItemLocation;
    public Transform chair;
    public CASChip chipTemplate;
    public CASStackedPot pot;
    public Transform potIndicator;

    public CASPlayer player;
    protected CASPlayer opponent;
    protected CASPlayer dealer;
    protected BetView playerBetView;
    protected BetView opponentBetView;
    protected CASAnimation animations;
    protected CASBJPokerGameLogic gameLogic;

    protected int nPlayersCardsDealt;
    protected bool loadingResultScene;
    protected bool isAddingChips;

    protected CASInGameStoreItemsManager itemsManager {
        get {
            return CASInGameStoreItemsManager.instance;
        }
    }

    /// <summary>
    /// A player sitting exactly at the threshold still qualifies. Nobody qualifies once the
    /// opponent has left.
    /// </summary>
    protected virtual bool canAddChips {
        get {
            // We should only offer rebuys to those who have yet to earn a considerable
            // amount of chips, but are running low on their existing chipstack. Immediately
            // after a savepot, a player may not have many chips left, but it is unfair to
            // have them re-stack.
            return !opponent.leftTable && !(player.money > gameLogic.reBuyInThreshold);
        }
    }

    public virtual void SceneWillAppear() {
        loadingResultScene = false;
        isAddingChips = false;
    }

    public virtual void SceneDidAppear() {
    }

    public virtual void SceneWillDisappear() {
    }

    public virtual void SceneDidDisappear() {
    }

    void Awake()
    {
        // The pot is handed to the animations here, before any bet can be moved to it.
        animations = gameObject.AddComponent<CASAnimation>();
        animations.SetPot(pot);

        playerBetView
            = new BetView(playerBetContainer,chipTemplate,CASChipLayout.Decreasing);
        opponentBetView
            = new BetView(opponentBetContainer,chipTemplate,CASChipLayout.HighValuesInCenter);

        // Update player card total
        hudViewController.UpdatePotAmountLabel(String.Empty);
        hudViewController.UpdatePlayerCardTotal(0);
    }

    /// <summary>
    /// Callback received when anything that triggers paused mode occurs. The
    /// default settings for ordering in the menu causes certain instances in
    /// which the menu automatically trigger the app to pause. When pluagin is
    /// closed, then it should reconnect, and close the menu.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    void OnApplicationPause(Boolean paused) {
        // Only on resume, and only while disconnected with an alert up, is the alert's data
        // removed.
        if (!paused && !SocketsManager.instance.IsConnected() &&
            AlertDialogModule.Alerting) {
            AlertDialogModule.RemoveData();
        }
    }

    public virtual void Finish()
    {
    }

    public virtual void UnloadLevel()
    {
        if (opponent != null)
            opponent.DestroyAvatar();
    }

    protected virtual void Setup()
    {
        // The handed-over opponent is taken once and the static is cleared. Without one, the
        // opponent already assigned is kept, and one must exist by this point.
        if(CASMainGameScene.opponentObj != null)
        {
            opponent = CASMainGameScene.opponentObj;
            CASMainGameScene.opponentObj = null;
        }

        opponent.Setup(opponentParent.transform, animations);

        UpdateChairTransform();

        // Start background music.
        CASSound.instance.PlayBackground();

        // Handlers
        player.ReceivedCardEvent += OnReceivedCard;

        // Count of cards already dealt
        nPlayersCardsDealt = 0;
    }

    protected abstract void ShowBetUI(bool show);

    protected void DealCard(CASPlayer player, CASCard c,
        GameObject cardsContainer = null,
        float delaySecs = 0f,
        CASSound.Type sound = CASSound.Type.None)
    {
        // Cards fly from the player's side when the player deals, otherwise from the opponent's
        // side.
        Vector3 pos = this.player == dealer? playerDealStartPos.position
            : opponentDealStartPos.position;
        if (player == this.player)
        {
            animations.DealCardAnimation(dealer,
                CASAnimation.Type.DealOneCardToPlayer,
                cardsContainer == null ? playerCardsContainer : cardsContainer,
                c, pos, sound, delaySecs);
        }
        else
        {
            animations.DealCardAnimation(dealer,
                CASAnimation.Type.DealOneCardToDealer,
                cardsContainer == null ? opponentCardsContainer : cardsContainer,
                c, pos, sound, delaySecs);
        }
    }

    protected virtual void DoHit()
    {
        // Unknown card
        player.AddUnknownCard(true);
        // Deal the new card (the last in current hand)
        List<CASCard> currentHand = gameLogic.currentHand;
        // Deals the last card of gameLogic.currentHand, so that hand must already hold the new
        // card before Hit is sent.
        DealCard(player, currentHand[currentHand.Count-1], playerCardsContainer);
        gameLogic.SendCommand(CASGameCommand.Hit);
        CASSound.instance.Play(CASSound.Type.PlayerHits);
    }

    protected virtual void DoStand()
    {
        gameLogic.SendCommand(CASGameCommand.Stand);
        CASSound.instance.Play(CASSound.Type.PlayerStands);
    }

    /// <summary>
    /// Clears bets and the pot. Only the dealer restarts the game here, with the opponent listed
    /// first.
    /// </summary>
    protected virtual void DoCleanUp()
    {
        // Clear the cards and bets
        player.ClearCards();
        opponent.ClearCards();
        hudViewController.UpdatePlayerCardTotal(0);
        nPlayersCardsDealt = 0;
        pot.CleanUp();
        player.bet = 0;
        opponent.bet = 0;
        playerBetView.Update(0);
        opponentBetView.Update(0);
        UpdatePotLabel();

        // Enable bet UI if not dealer
        if (player != dealer)
        {
            ShowBetUI(true);
        }
        else
        {
            ShowBetUI(false);
        }

        // If the player is the dealer, then after clearing the cards, do the animations to
        // deal new ones.
        if (player == dealer)
        {
            // Clear up game logic
            gameLogic.StartGame(new List<CASPlayer>{
                opponent, player
            });
        }
    }

    protected void LoadGameResultScene(bool opponentAlreadyLeft = false)
    {
        // necessary due to different flows with opponent already gone
        // causing multiple loads of Result
        if(loadingResultScene)
            return;

        // Set before the cleanup so any re-entry from the opponent-left paths returns early.
        loadingResultScene = true;
        DoCleanUp();
        CASSound.instance.StopBackground();
        CASGameResultScene scene = CASGameResultScene.Open();

        // If either id is not positive, both players are refilled from the user context and the
        // opponent from CASMainGameScene.
        if(player.id<=0||opponent.id<=0)
        {
            player.id = CASUserContext.id;
            player.playerName = CASUserContext.name;
            player.totalChips = CASUserContext.chips;
            opponent.id = CASMainGameScene.opponent.Id;
            opponent.playerName = CASMainGameScene.opponent.Name;
        }
        
        List<CASPlayer> players = new List<CASPlayer>{
            player, opponent
        };

        scene.InitData(players, gameLogic.buyIn, opponentAlreadyLeft);
        HNSceneManager.instance.PushScene(scene,
            HNSceneManager.SCENE_TRANSITION.kTransitionCrossFade);
    }

    protected virtual void UpdatePlayerIdentifier(long id, string name, Role role)
    {
        if (role == Role.Me)
        {
            player.id = id;
            player.playerName = name;
            hudViewController.UpdatePlayerNameLabel(name, Role.Me);
        }
        else
        {
            opponent.id = id;
            opponent.playerName = name;
            hudViewController.UpdatePlayerNameLabel(name, Role.Opponent);
        }
    }

    protected virtual void UpdatePlayerMoney(long money, Role role, bool instant=true)
    {
        string str = NumberToString(money);
        if (role == Role.Me)
        {
            player.money = money;
            if(player.chipStackObject!=null && instant)
                player.chipStackObject.Update(money);
            hudViewController.UpdatePlayerMoneyLabel(str, Role.Me);
        }
        else if(opponent != null)
        {
            opponent.money = money;
            if(opponent.chipStackObject!=null && instant)
                opponent.chipStackObject.Update(money);
            hudViewController.UpdatePlayerMoneyLabel(str, Role.Opponent);
        }
    }

    protected virtual void UpdateChairTransform()
    {
        if (opponent.isFemale)
        {
            chair.localPosition = CASSettings.FemaleChairPosition;
            chair.localScale = CASSettings.FemaleChairScale;
        }
        else
        {
            chair.localPosition = CASSettings.MaleChairPosition;
            chair.localScale = CASSettings.MaleChairScale;
        }
    }

    protected virtual void UpdatePotLabel()
    {
        if (pot == null || player == null || opponent == null)
            return;
        
        // Counts bets not yet moved into the pot. A total of zero leaves the label empty rather
        // than showing "0".
        long amount = pot.amount + player.bet + opponent.bet ;
        
        string str;
        if (amount == 0)
        {
            str = string.Empty;
        }
        else
        {
            str = NumberToString(amount);
        }
        hudViewController.UpdatePotAmountLabel(str);
    }

    protected virtual void ClearPotLabel()
    {
        hudViewController.UpdatePotAmountLabel(string.Empty);
    }

    /// <summary>
    /// If the user isn't the dealer, clear everything after a bit (when all animations
    /// should be complete), and then give the win to the user.
    /// </summary>
    protected virtual void GivePlayerChips()
    {
        // Bets are folded into the pot first so the win animation pays out the full amount.
        MoveBetsToPotNoAnimation();

        // Give the win to the user after a delay.
        animations.GivePlayerChips(player, player.transform,
            playerBetView, opponentBetView,OnGavePlayerChips);
    }

    protected virtual void OnGavePlayerChips()
    {
        ClearPotLabel();
        UpdatePlayerMoney(player.money, Role.Me);
        UpdatePlayerMoney(opponent.money, Role.Opponent);

        if (canAddChips)
            hudViewController.ShowAddChipsButton();
    }

    protected virtual void GiveOpponentChips(bool doPlayerAnimation)
    {
        MoveBetsToPotNoAnimation();

        animations.GiveOpponentChips(opponent, opponentsChipsContainer.transform,
            playerBetView, opponentBetView, doPlayerAnimation,
            OnGaveOpponentChips);
    }

    protected virtual void OnGaveOpponentChips()
    {
        ClearPotLabel();
        UpdatePlayerMoney(player.money, Role.Me);
        UpdatePlayerMoney(opponent.money, Role.Opponent);

        if(!opponent.leftTable)
        {
            hudViewController.SetButtonsWithTypes(
                CASButtonType.EndGame, 
                CASButtonType.NextHand);

            // if player has gone bust
            if(player.money <= 0) {
                // With no chips left the player cannot start another hand.
                hudViewController.DisableButton(ButtonArea.RightBig);
            }
        }

        if (canAddChips)
            hudViewController.ShowAddChipsButton();
    }

    protected virtual void ReturnEachPlayersChips(bool doPlayerAnimation)
    {
        animations.ReturnEachPlayersChips(player, opponent, 
            player.transform,opponentsChipsContainer.transform,
            doPlayerAnimation,
            OnReturnedEachPlayersChips);
    }
    protected virtual void OnReturnedEachPlayersChips()
    {
        ClearPotLabel();
        UpdatePlayerMoney(player.money, Role.Me);
        UpdatePlayerMoney(opponent.money, Role.Opponent);
        
        if(!opponent.leftTable)
        {
            hudViewController.SetButtonsWithTypes(
                CASButtonType.EndGame, 
                CASButtonType.NextHand);
        }

        if (canAddChips)
            hudViewController.ShowAddChipsButton();
    }

    protected virtual void OnPlayerBet(CASPlayer player, long betAmount, bool isCall, bool isAnte)
    {
        if (player == null)
            return; 
        
        // Update money: take money off player.
        // NOTE:  If the user is already at 0 and goes "all in", then what's missing is equal
        // to the last bet, which is 0, so this is fine.
        long delta = betAmount - player.bet;
        if (delta < 0)
            CASDebug.LogError("Bug:  bet amount decreased!");
        
        // When we are betting, we only need to remove chips that are different than
        // the old value.
        Role r = player == this.player ? Role.Me : Role.Opponent;

        // Only the local player's chip stack is redrawn here. The opponent's chips are moved by
        // the animations below.
        UpdatePlayerMoney(player.money - delta, r, player==this.player);

        player.bet = betAmount;
        
        // Adding chips if the other players bets, or we are calling
        if (player == opponent)
        {
            if (betAmount > 0 && opponentBetView != null) 
            {   
                // A call animates only the added delta into the pot. A bet or ante moves the whole
                // amount to the bet area.
                if (isCall)
                {
                    animations.AddOpponentCalledChipsToPot(player, delta, opponentBetView);                    
                }
                else
                {
                    animations.MoveChipsToOpponentBetArea(player,betAmount, isAnte, opponentBetView);
                    if(!isAnte)
                        CASSound.instance.Play(CASSound.Type.OpponentBets);
                }
            }
        }
        else if(playerBetView != null)
        {
            playerBetView.Show(true);
            playerBetView.Update(betAmount);
        }

        UpdatePotLabel();
    }

    protected virtual void MoveBetsToPot(bool isAnte)
    {
        if (!isAnte && player.bet + opponent.bet > 0)
            CASSound.instance.Play(CASSound.Type.ChipsToPot);

        // The opponent is moves first in order to provide relief to the eyes.
        // Make it 50% slower, so that the two players look differently paced
        // in their actions.
        float doubleDurationFactor = 0.5f; 
        if (opponent.bet > 0)
        {
            animations.MoveOpponentBetToPot(opponent, isAnte, 
                opponentBetView, doubleDurationFactor);
        }

        if (player.bet > 0)
        {
            float playerDoubleDurationFactor = !isAnte? 0.8f : doubleDurationFactor; 
            animations.MovePlayerBetToPot(player, isAnte, 
                playerBetView, playerDoubleDurationFactor);
        }

        // Move their chips to the pot.
        MoveBetsToPotNoAnimation();
    }

    protected void MoveBetsToPotNoAnimation()
    {
        // Add chips to pot
        pot.amount += player.bet +opponent.bet;
        // Zeroed after adding so UpdatePotLabel does not count the same chips twice.
        player.bet = opponent.bet = 0;
    }
    
    protected abstract void OnReceivedCard(CASPlayer player, CASCard c);

    protected void UpdatePlayerCardTotal(bool isFirstCard)
    {
        List<CASCard> cards = player.GetCards();
        int val = gameLogic.CalculateHandValues(cards).bestValue;
        // For the first card only its own value is shown, with an ace counted as 11. This needs at
        // least one card in hand.
        if (isFirstCard)
        {
            val = cards[0].cardValue;
            if (cards[0].type == CASCardType.Ace)
                val = 11;
        }
        hudViewController.UpdatePlayerCardTotal(val);
    }

    protected string NumberToString(long amount)
    {
        return CASNumberUtil.FormatNumber(amount,
            CASNumberFormat.NormalUntilMillion);
    }
}
