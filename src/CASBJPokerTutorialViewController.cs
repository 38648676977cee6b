/*
 * Runs the tutorial table scene. SceneDidAppear builds a CASBJPokerTutorialLogic, hooks its seven
 * events to handlers here and registers it with SocketsManager, and the logic then drives the hand
 * by raising those events. The handlers turn each event into HUD, animation and sound changes.
 * ButtonClicked sends the player's choices back through PlayerBet, SendCommand or NextHand, and
 * after a short coroutine wait it calls PlayerActionFinished. Shared state is the tutorial logic,
 * the dealer copied from it at each hand start, and two fields that record which tip highlight
 * must be stopped next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CAS;

public class CASBJPokerTutorialViewController : CASBJPokerViewController
{
	/// <summary>
	/// Created anew in SceneDidAppear and unregistered in SceneDidDisappear; the handlers and
	/// ReadyToStart all call into it, so they need it set.
	/// </summary>
	private CASBJPokerTutorialLogic tutorialLogic;
	
	private static readonly long opponentId;
	/// <summary>
	/// Status box left animating by the last tip, or Role.None; the next tip stops it first, so at
	/// most one box animates.
	/// </summary>
	private Role animatingStatusBox;
	/// <summary>
	/// Set by a HighlightDealerIcon tip and cleared in OnNextTip, which stops the icon animation
	/// when the player moves on.
	/// </summary>
	private bool isDealerIconAnimating;
	private static readonly string opponentName = "Rosie";
	
	protected override bool canAddChips
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// WorldToViewportPoint maps the pot indicator into the main camera's 0-to-1 viewport space,
	/// which is what the HUD takes to place the pot amount label.
	/// </summary>
	void Start()
	{
		Camera c = Camera.main;
		
		Vector3 hudViewportPos = c.WorldToViewportPoint(potIndicator.position);
		hudViewController.UpdatePotAmountLabelPosition(hudViewportPos);
		
		hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_WAITING"));
		hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_WAITING"));
	}
	
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
	}
	
	/// <summary>
	/// All seven handlers are assigned before the logic is registered with SocketsManager and
	/// before ReadyToStart hands it the players.
	/// </summary>
	public override void SceneDidAppear()
	{
		tutorialLogic = new CASBJPokerTutorialLogic();
		tutorialLogic.OnNewTutorialTipEvent = OnNewTutorialTip;
		tutorialLogic.OnNewHandStartEvent = OnNewHandStart;
		tutorialLogic.OnPlayerBetEvent = OnPlayerBet;
		tutorialLogic.OnOneBetRoundEndEvent = OnBetRoundOver;
		tutorialLogic.OnEnabledActionChangedEvent = OnEnabledActionChanged;
		tutorialLogic.OnOpponentDoesActionEvent = OnOpponentDoesAction;
		tutorialLogic.OnShowHandResultEvent = OnShowHandResult;
		
		gameLogic = new CASBJPokerGameLogic(player, opponent);
		gameLogic.SetBetRange(tutorialLogic.Ante, 0);
		
		
		SocketsManager.instance.RegisterMessageHandler(tutorialLogic);
	}
	
	public override void SceneWillDisappear()
	{
	}
	
	/// <summary>
	/// Reverses the subscriptions made in Init and Setup, and unregisters the logic that
	/// SceneDidAppear registered.
	/// </summary>
	public override void SceneDidDisappear()
	{
		hudViewController.OnButtonClickedEvent = null;
		animations.CardAnimationDoneEvent -= OnCardAnimationDone;
		opponent.ReceivedCardEvent -= OnReceivedCard;
		player.ReceivedCardEvent -= OnReceivedCard;
		
		SocketsManager.instance.UnregisterMessageHandler(tutorialLogic);
	}
	
	/// <summary>
	/// Reached only through Invoke by name from Init, so renaming it breaks the call with no
	/// compile error. It tells the logic the view is ready once the walk-in ends.
	/// </summary>
	private void ReadyToStart()
	{
		opponent.RestartIdleLoop(animations);
		tutorialLogic.ViewIsReady(player, opponent);
	}
	
	/// <summary>
	/// Takes the opponent from CASMainGameScene, wires card-received events for both players, and
	/// hides every HUD element so the table starts empty.
	/// </summary>
	protected override void Setup()
	{
		CASSound.instance.PlayBackground();
		
		opponent = CASMainGameScene.opponentObj;
	
		UpdateChairTransform();
		
		opponent.Setup(opponentParent.transform, animations);
		opponent.chipStackObject = new CASChipStack(opponentsChipsContainer, chipTemplate);
		opponent.chipStackObject.layout = CASChipLayout.Decreasing;
		
		opponent.ReceivedCardEvent += OnReceivedCard;
		player.ReceivedCardEvent += OnReceivedCard;
		
		UIEventListener.Get(hudViewController.sliderThumb).onPress = OnSliderThumbPressed;
		hudViewController.betSlider.ValueChangedEvent += OnBetChanged;
		//close out any previous round
		hudViewController.HideHandResults();
		
		// Hide the button panel and background.
		hudViewController.HideAllActionUIs();
		
		// Hide the player status boxes.
		hudViewController.ShowPlayerStatusBox(Role.Me, false, false);
		hudViewController.ShowPlayerStatusBox(Role.Opponent, false, false);
		
		// Hide the speech bubble.
		hudViewController.HideSpeechBubble();
		
        hudViewController.ResetTimer(Role.Me);
        hudViewController.ResetTimer(Role.Opponent);
        
        hudViewController.UpdatePlayerCardTotal(0);
	}
	
	protected override void Init()
	{
		// Set the callback for when a button is clicked.
		hudViewController.OnButtonClickedEvent = ButtonClicked;
		hudViewController.OnNextTipClickedEvent = OnNextTip;
		
		UpdatePlayerIdentifier(CASUserContext.id, CASUserContext.name, Role.Me);
		UpdatePlayerIdentifier(opponentId, opponentName, Role.Opponent);
		
		animations.CardAnimationDoneEvent += OnCardAnimationDone;
		
		//get rid of the store 
		storeViewController.DestroyUI();
		
		CASAnimState animState = animations.PlayAnimation(opponent, CASAnimation.Type.WalkIn, 1, -1);
		// The delay is the walk-in animation's length, so the tutorial starts only after the
		// opponent has arrived.
		Invoke("ReadyToStart", animState.animLength);
		Invoke("ReadyToShowAvatar", 0.1f);
	}
	
	/// <summary>
	/// A tip may set one highlight (a status box or the dealer icon) before its text is shown; a
	/// tip with null text hides the bubble instead.
	/// </summary>
	private void OnNewTutorialTip(CASTutorialTip tip)
	{
		if (animatingStatusBox != Role.None)
		{
			hudViewController.StopAnimatingPlayerStatusBox(animatingStatusBox);
			animatingStatusBox = Role.None;
		}
		
		switch (tip.tipEvent)
		{
		case CASTipEvent.ShowOpponentStatusBox:
			hudViewController.ShowPlayerStatusBox(Role.Opponent, true, withAnimation:true);
			animatingStatusBox = Role.Opponent;
			break;
		case CASTipEvent.ShowPlayerStatusBox:
			hudViewController.ShowPlayerStatusBox(Role.Me, true, withAnimation:true);
			animatingStatusBox = Role.Me;
			break;
		case CASTipEvent.HighlightDealerIcon:
			// When the player deals, as in levels 3 and 4, the Me icon gets the highlight.
			hudViewController.ShowDealerIcon(dealer == player ? Role.Me : Role.Opponent, true);
			isDealerIconAnimating = true;
			break;
		}
		
		if (tip.tip != null)
		{
			hudViewController.ShowSpeechBubble(tip.tip, tip.showContinueButton, tip.delay);
		}
		else
		{
			hudViewController.HideSpeechBubble();
		}
	}
	
	/// <summary>
	/// Copies the dealer from the logic and resets money, status boxes and action UI. DoCleanUp
	/// then clears the last hand's cards and bets before the deal coroutine adds new cards.
	/// </summary>
	private void OnNewHandStart()
	{
		hudViewController.HideSpeechBubble();
		UpdatePlayerMoney(player.money, Role.Me, instant:true);
		UpdatePlayerMoney(opponent.money, Role.Opponent, instant:true);
		dealer = tutorialLogic.dealer;
		opponent.isDealer = (dealer == opponent);
		opponent.RestartIdleLoop(animations);
		hudViewController.ShowDealerIcon(dealer == opponent ? Role.Opponent : Role.Me, false);
		
		hudViewController.ShowPlayerStatusBox(Role.Me, true, false);
		hudViewController.ShowPlayerStatusBox(Role.Opponent, true, false);
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_WAITING"));
        hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_WAITING"));
        hudViewController.HideHandResults();
		hudViewController.HideAllActionUIs();
		
		// Makes the bet slider move in ante-sized steps.
		hudViewController.betSlider.minimumIncrement = tutorialLogic.Ante;
		
		DoCleanUp();
		StartCoroutine(DealFirstFourCards());
	}
	
	/// <summary>
	/// Adds two cards of unknown value to each player and animates them from the dealer's side. The
	/// 3.5 s wait is a fixed time, not tied to the animation's end, and FirstFourCardsDealt is
	/// called after it.
	/// </summary>
	private IEnumerator DealFirstFourCards()
	{
		opponent.AddUnknownCard(false);
		opponent.AddUnknownCard(true);
		
		player.AddUnknownCard(true);
		player.AddUnknownCard(true);
		animations.DealFirstFourCards(player == dealer ? player : opponent, 
										playerCardsContainer, player.GetCards(), 
										opponentCardsContainer, opponent.GetCards(),
										(player == dealer) ? playerDealStartPos.position : opponentDealStartPos.position);
		float animationDelay = 3.5f;
		
		yield return new WaitForSeconds(animationDelay);
		
		tutorialLogic.FirstFourCardsDealt();
	}
	
	/// <summary>
	/// The parameter player shadows the field, so player == opponent tests who made the bet.
	/// enabledAction is cleared before the base handling. An opponent call of 0 is labelled Check,
	/// and any positive call is labelled Call.
	/// </summary>
	protected override void OnPlayerBet(CASPlayer player, long betAmount, bool isCall, bool isAnte)
	{
		gameLogic.enabledAction = BJAction.None;
		base.OnPlayerBet(player, betAmount, isCall, isAnte);
		if (player == opponent && isCall)
		{
			if (betAmount > 0)
			{
				hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_CALL"));
			}
			else
			{
				hudViewController.UpdatePlayerStatusBoxWithText(Role.Opponent, HNStrings.Get("CASINO_CHECK"));
			}
		}
	}
	
	/// <summary>
	/// Shared wait before the logic is told the player's move is done: 2 s for most buttons and 3.5
	/// s after Call.
	/// </summary>
	private IEnumerator StartPlayerActionCo(float duration)
	{
		yield return new WaitForSeconds(duration);
		tutorialLogic.PlayerActionFinished();
	}
	
	/// <summary>
	/// Bet reads opponent.bet, so the logic must record the bet before raising this event. Bet,
	/// Call and Fold play no animation, and Fold plays no sound.
	/// </summary>
	private void OnOpponentDoesAction(CASGameCommand command)
	{
		Role role = Role.Opponent;
		if (command == CASGameCommand.Hit)
		{
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_HIT"));
			animations.PlayAnimation(opponent, CASAnimation.Type.Hit, 1, -1);
			CASSound.instance.Play(CASSound.Type.OpponentHits);
		}
		else if (command == CASGameCommand.Stand)
		{
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_STAND"));
			animations.PlayAnimation(opponent, CASAnimation.Type.Stand, 1, -1);
			CASSound.instance.Play(CASSound.Type.OpponentStands);
		}
		else if (command == CASGameCommand.Bet)
		{
			string betStr = NumberToString(opponent.bet);
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_BET"), betStr);
			CASSound.instance.Play(CASSound.Type.OpponentBets);
		}
		else if (command == CASGameCommand.Check)
		{
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_CHECK"));
			animations.PlayAnimation(opponent, CASAnimation.Type.Check, 1, -1);
			CASSound.instance.Play(CASSound.Type.OpponentChecks);
		}
		else if (command == CASGameCommand.Call)
		{
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_CALL"));
			CASSound.instance.Play(CASSound.Type.OpponentCalls);
		}
		else if (command == CASGameCommand.Fold)
		{
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_FOLD"));
		}
	}
	
	private void OnShowHandResult(Role winner, string playerResult, string opponentResult)
	{
		hudViewController.ShowHandResults(winner, playerResult, opponentResult);
	}
	
	/// <summary>
	/// Stops a dealer-icon highlight left by the last tip before asking the logic for the next tip.
	/// </summary>
	private void OnNextTip()
	{
		if (isDealerIconAnimating)
		{
			hudViewController.StopAnimatingDealerIcon(dealer == player ? Role.Me : Role.Opponent);
			isDealerIconAnimating = false;
		}
		tutorialLogic.GetNextTipAndHandle();
	}
	
	/// <summary>
	/// Pressing the thumb ends the slider highlight. Releasing it enables and highlights the Right
	/// button, which ButtonClicked turned into a confirm button and disabled.
	/// </summary>
	private void OnSliderThumbPressed(GameObject go, bool isDown)
	{
		if (isDown)
		{
			hudViewController.StopHighlightingSlider();
		}
		else 
		{
			hudViewController.EnableButton(ButtonArea.Right);
			hudViewController.HighlightButton(ButtonArea.Right);
		}
	}
	
	/// <summary>
	/// Dragging the slider unlocks the confirm button the same way, but only while the slider is
	/// shown and still highlighted.
	/// </summary>
	protected override void OnBetChanged(float amount, float delta)
	{
		base.OnBetChanged(amount, delta);
		if (hudViewController.isSliderShown && hudViewController.isSliderHighlighted)
		{
			hudViewController.StopHighlightingSlider();
			hudViewController.EnableButton(ButtonArea.Right);
			hudViewController.HighlightButton(ButtonArea.Right);
		}
	}
	/// <summary>
	/// Betting takes two clicks. Bet or Raise opens the slider and turns the Right button into a
	/// disabled confirm button, then ConfirmBet or ConfirmRaise sends the slider value. Only that
	/// first click keeps the speech bubble open.
	/// </summary>
	public override void ButtonClicked(CASGamePlayButton button)
	{
		button.CancelHighlight();
		CASButtonType type = button.buttonType;
		Role role = Role.Me;
		bool shouldHideSpeechBubble = true;
		switch (type)
		{
		case CASButtonType.Bet:
		case CASButtonType.Raise:
			if (type == CASButtonType.Bet)
			{
				hudViewController.betSlider.Value = tutorialLogic.Ante;
				hudViewController.UpdateButtonType(ButtonArea.Right, CASButtonType.ConfirmBet);
				hudViewController.UpdateButtonText(ButtonArea.Right, HNStrings.Get("CASINO_CONFIRM_BET"), NumberToString(tutorialLogic.Ante));
			}
			else
			{
				// A raise starts at the larger of the slider minimum and its current value; for
				// example, minimum 150 and value 100 give 150.
				long minimum = (long)Mathf.Max(hudViewController.betSlider.minimum, hudViewController.betSlider.Value);
                hudViewController.betSlider.Value = minimum;
				hudViewController.UpdateButtonType(ButtonArea.Right, CASButtonType.ConfirmRaise);
				hudViewController.UpdateButtonText(ButtonArea.Right, HNStrings.Get("CASINO_CONFIRM_RAISE"), NumberToString(minimum));
			}
			
			hudViewController.DisableButton(ButtonArea.Right);
			hudViewController.UpdateBetAmountIndicator(NumberToString((long)hudViewController.betSlider.Value));
			hudViewController.ShowBetSliderWithAnimation();
			hudViewController.HighlightSlider();
			
			playerBetView.Update((long)hudViewController.betSlider.Value, "");
			
			shouldHideSpeechBubble = false;
			break;
		case CASButtonType.ConfirmBet:
		case CASButtonType.ConfirmRaise:
			hudViewController.HideAllActionUIsWithAnimation();
			
			long bet = (long)hudViewController.betSlider.Value;
			tutorialLogic.PlayerBet(bet, false);
			// Read after PlayerBet. A nonzero opponent bet marks the move as a raise, as with the
			// opponent's 150 bet in level 4.
			bool isRaised = (opponent.bet != 0);
			string statusIconStr = isRaised ? HNStrings.Get("CASINO_RAISE") : HNStrings.Get("CASINO_BET");
            string str = NumberToString(bet);
			
			hudViewController.UpdatePlayerStatusBoxWithText(role, statusIconStr, str);
            // A player.money of 0 after the bet plays the all-in sound in place of the bet or
            // raise sound.
            if (player.money == 0)
            {
				CASSound.instance.Play(CASSound.Type.PlayerGoesAllIn);
			}
			else
			{
				CASSound.instance.Play(isRaised ? CASSound.Type.PlayerRaises : CASSound.Type.PlayerBets);
			}
			StartCoroutine(StartPlayerActionCo(2f));
			break;
		case CASButtonType.Call:
			gameLogic.enabledAction = BJAction.None;
			hudViewController.HideAllActionUIsWithAnimation();
			// With nothing to call, no bet is sent and the move is labelled Check.
			if (opponent.bet > 0)
			{
				tutorialLogic.PlayerBet(opponent.bet, true);
				hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_CALL"));
			}
			else
			{
				hudViewController.UpdatePlayerStatusBoxWithText(Role.Me, HNStrings.Get("CASINO_CHECK"));
			}
			CASSound.instance.Play(CASSound.Type.PlayerCalls);
			StartCoroutine(StartPlayerActionCo(3.5f));
			break;
		case CASButtonType.Hit:
			gameLogic.enabledAction = BJAction.None;
			hudViewController.HideAllActionUIsWithAnimation();
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_HIT"));
			tutorialLogic.SendCommand(CASGameCommand.Hit);
			CASSound.instance.Play(CASSound.Type.PlayerHits);
			StartCoroutine(StartPlayerActionCo(2f));
			break;
		// Stand and Check send no command; the logic learns of them only through
		// PlayerActionFinished after the wait.
		case CASButtonType.Stand:
			gameLogic.enabledAction = BJAction.None;
			hudViewController.HideAllActionUIsWithAnimation();
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_STAND"));
			CASSound.instance.Play(CASSound.Type.PlayerStands);
			StartCoroutine(StartPlayerActionCo(2f));
			break;
		case CASButtonType.Check:
			gameLogic.enabledAction = BJAction.None;
			hudViewController.HideAllActionUIsWithAnimation();
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_CHECK"));
			CASSound.instance.Play(CASSound.Type.PlayerChecks);
			StartCoroutine(StartPlayerActionCo(2f));
			break;
		// Fold does not use StartPlayerActionCo: OpponentCollectWinningsCo reports the move
		// finished once the opponent has taken the chips.
		case CASButtonType.Fold:
			gameLogic.enabledAction = BJAction.None;
			hudViewController.HideAllActionUIsWithAnimation();
			hudViewController.UpdatePlayerStatusBoxWithText(role, HNStrings.Get("CASINO_FOLD"));
			tutorialLogic.SendCommand(CASGameCommand.Fold);
			
			StartCoroutine(OpponentCollectWinningsCo());
			break;
		case CASButtonType.CollectWinnings:
			hudViewController.HideAllActionUIsWithAnimation();
			StartCoroutine(PlayerCollectWinningsCo());
			CASSound.instance.Play(CASSound.Type.CollectChips);
			break;
		case CASButtonType.NextHand:
			hudViewController.HideAllActionUIsWithAnimation();
			tutorialLogic.NextHand();
			break;
		case CASButtonType.EndGame:
			// Leaves the tutorial by loading the lobby scene by name.
			HNSceneManager.instance.LoadLevel("CASLobbyScene");
			break;
		}
		
		if (shouldHideSpeechBubble)
		{
			hudViewController.HideSpeechBubble();
		}
	}
	
	private void CleanUpPlayersBets()
	{
		player.bet = 0;
		opponent.bet = 0;
		playerBetView.Update(0, "");
		opponentBetView.Update(0, "");
	}
	
	/// <summary>
	/// Winnings are the pot plus both outstanding bets; for example, a pot of 300 with bets of 150
	/// and 150 adds 600. Money is set before the chips are given and before the logic is told.
	/// </summary>
	private IEnumerator PlayerCollectWinningsCo()
	{
		player.money = player.money + pot.amount + player.bet + opponent.bet;
		GivePlayerChips();
		tutorialLogic.WinningsCollected();
		yield return new WaitForSeconds(1.5f);
		
		tutorialLogic.PlayerActionFinished();
	}
	
	/// <summary>
	/// Credits the same sum to the opponent, with a 2 s wait in place of 1.5 s.
	/// </summary>
	private IEnumerator OpponentCollectWinningsCo()
	{
		opponent.money = opponent.money + pot.amount + player.bet + opponent.bet;
		GiveOpponentChips(true);
		tutorialLogic.WinningsCollected();
		yield return new WaitForSeconds(2f);
		tutorialLogic.PlayerActionFinished();
	}
	
	protected override void OnGaveOpponentChips()
	{
		ClearPotLabel ();
		UpdatePlayerMoney(player.money, Role.Me, instant:true);
		UpdatePlayerMoney(opponent.money, Role.Opponent, instant:true);
	}
	
	/// <summary>
	/// Also resets nPlayersCardsDealt and zeroes both bets and their labels, so each hand starts
	/// with no cards and no bets.
	/// </summary>
	protected override void DoCleanUp()
	{
		player.ClearCards();
		opponent.ClearCards();
		hudViewController.UpdatePlayerCardTotal(0);
		nPlayersCardsDealt = 0;
		
		CleanUpPlayersBets();
	}
	
	protected override void OnReceivedCard (CASPlayer player, CASCard c)
	{
		// Here too player is the parameter, the player who got the card. Each card is dealt with
		// no callback, no delay and no sound.
		DealCard(player, c, null, 0f, CASSound.Type.None);
	}
	
	#region tutorial changes
	
	/// <summary>
	/// Button layout follows the count: one button goes to Bottom, two go to Left and RightBig, and
	/// three go to Left, Middle and Right. Each index maps through those areas, so an index past
	/// the button count throws KeyNotFoundException. In level 3's first step, Fold, Check and Bet
	/// with disabled {0,2} and highlight {1} leave only Middle (Check) lit.
	/// </summary>
	private void OnEnabledActionChanged(BJAction action, CASButtonType[] buttonTypes, int[] disabledButtonIndexes, int[] highlightButtonIndexes)
	{
		gameLogic.enabledAction = action;
		Role role = Role.Me;
		switch (action)
		{
		case BJAction.CheckCallBet:
		case BJAction.CallRaiseFold:
			// Both bet actions refresh the bet wheel before the bet icon is shown.
			UpdateBetWheel();
			hudViewController.UpdatePlayerStatusBoxWithIcon(role, StatusIcon.BetIcon);
			break;
		case BJAction.HitStay:
			hudViewController.UpdatePlayerStatusBoxWithIcon(role, StatusIcon.HitIcon);
			break;
		}
		
		if (buttonTypes.Length == 1)
		{
			hudViewController.SetButtonsWithTypes(buttonTypes[0]);
			// With one button, only the first entry of each list counts, and only when it is 0.
			if (disabledButtonIndexes.Length > 0 && disabledButtonIndexes[0] == 0)
			{
				hudViewController.DisableButton(ButtonArea.Bottom);
			}
			if (highlightButtonIndexes.Length > 0 && highlightButtonIndexes[0] == 0)
			{
				hudViewController.HighlightButton(ButtonArea.Bottom);
			}
			if (buttonTypes[0] == CASButtonType.CollectWinnings)
			{
				// The label shows the pot plus both bets, the same total that
				// PlayerCollectWinningsCo credits.
				string str = NumberToString(pot.amount + opponent.bet + player.bet);
				hudViewController.UpdateButtonText(ButtonArea.Bottom, HNStrings.Get("CASINO_COLLECT_WINNINGS") + " " + str, "");
                // The shuffle animation and sound play only when the opponent deals.
                if (dealer == opponent)
                {
                    animations.PlayAnimation(dealer, CASAnimation.Type.Shuffle, 1f, -1);
                    CASSound.instance.Play(CASSound.Type.Shuffle);
                }
			}
			
		}
		else if (buttonTypes.Length == 2)
		{
			hudViewController.SetButtonsWithTypes(buttonTypes[0], buttonTypes[1]);
			Dictionary<int, ButtonArea> dic = new Dictionary<int, ButtonArea>(){ {0, ButtonArea.Left}, {1, ButtonArea.RightBig}};
			foreach (int i in disabledButtonIndexes)
			{
				hudViewController.DisableButton(dic[i]);
			}
			
			foreach (int i in highlightButtonIndexes)
			{
				hudViewController.HighlightButton(dic[i]);
			}
			
		}
		else if (buttonTypes.Length == 3)
		{
			hudViewController.SetButtonsWithTypes(buttonTypes[0], buttonTypes[1], buttonTypes[2]);
			Dictionary<int, ButtonArea> dic = new Dictionary<int, ButtonArea>(){	{0, ButtonArea.Left},
																					{1, ButtonArea.Middle},
																					{2, ButtonArea.Right}	};
			foreach (int i in disabledButtonIndexes)
			{
				hudViewController.DisableButton(dic[i]);
			}
			
			foreach (int i in highlightButtonIndexes)
			{
				hudViewController.HighlightButton(dic[i]);
			}
			
			// A Call in the middle slot shows the amount to match, which is the opponent's current
			// bet.
			if (buttonTypes[1] == CASButtonType.Call)
			{
				string str = NumberToString(opponent.bet);
				hudViewController.UpdateButtonText(ButtonArea.Middle, HNStrings.Get("CASINO_CALL"), str);
			}
		}
	}
	
	#endregion
}
