/*
 * Runs the 2D gameplay HUD: it routes per-role calls to the player or opponent status box and
 * timer, positions the pot amount, and slides the action buttons and bet slider in and out with
 * iTween. Clicks from every button reach OnClickEvent, which forwards them through
 * OnButtonClickedEvent only while the buttons are fully shown and shouldResponse is set. The show
 * and hide steps clear shouldResponse and move animStatus through Showing or Hiding; the iTween
 * completion callbacks, called by name, set the final state and re-enable input. Start must run
 * before UpMyStatusBox so the box's home position is known.
 */
using System.Collections;
using UnityEngine;
using g = Game;
using P31RestKit;
using System.Collections.Generic;
using System.Linq;

using CAS;

public class CASMainGame2DViewController : HNViewController {
    public delegate void OnButtonClickedFunc(CASGamePlayButton button);
    /// <summary>
    /// Raised with the clicked CASGamePlayButton only when animStatus is Shown and shouldResponse
    /// is true.
    /// </summary>
    public OnButtonClickedFunc OnButtonClickedEvent;

    public delegate void OnNextTipClickedFunc();
    /// <summary>
    /// Raised from OnNextTip after the speech bubble has already been hidden.
    /// </summary>
    public OnNextTipClickedFunc OnNextTipClickedEvent;

    /// <summary>
    /// State of the buttonsContainer tween. None is the start value and is neither shown nor
    /// hidden, so the first call to either show or hide goes ahead.
    /// </summary>
    private enum AnimationStatus {
        None = 0,
        Shown = 1,
        Showing = 2,
        Hiding = 3,
        Hidden = 4,
    }

    public Camera nguiCamera;

    public CASBetSlider betSlider;
	public UILabel betAmountLabel;
	public GameObject sliderThumb;

	public UISprite buttonsDecorator;
	public UITexture buttonBackgroundSprite;

	public Transform potAmountObj;
	public UISprite potAmountBackgroundSprite;
	public UILabel potAmountLabel;
	public UISprite potAmountIconSprite;
	/// <summary>
	/// Fixed scale given to potAmountObj while it has no parent, when local scale equals world
	/// scale.
	/// </summary>
	private Vector3 potAmountObjLossyScale = new Vector3(.002f, .002f, .002f);
	/// <summary>
	/// Remembers the pot object's parent, so a second call made during the one-second detached
	/// window can still reparent it to the right transform.
	/// </summary>
	private Transform potAmountObjParent;

	public CASTimeoutTimer playerTimeoutTimer;
	public CASTimeoutTimer opponentTimeoutTimer;

	public GameObject buttonsContainer;
	public CASGamePlayButton leftButton;
	public CASGamePlayButton middleButton;
	public CASGamePlayButton rightButton;
	public CASGamePlayButton rightBigButton;
	public CASGamePlayButton bottomButton;

	public CASGamePlayStatusBox playerStatusBox;
	public CASGamePlayStatusBox opponentStatusBox;
    /// <summary>
    /// Home position of the player status box, read in Start; DownMyStatusBox returns the box here.
    /// </summary>
    private Vector3 playerStatusBoxOriginalPos;

	public UILabel playerCardTotalLabel;

    public CASSpeechBubble speechBubble;

	/// <summary>
	/// Durations in seconds, passed as iTween's "time".
	/// </summary>
	private readonly float buttonsAnimationDuration = 0.3f;
	private readonly float sliderAnimationDuration = 0.3f;

    /// <summary>
    /// Local positions of buttonsContainer: hidden is 127 units below shown.
    /// </summary>
    private static readonly Vector3 HiddenButtonsPosition = new Vector3(0, -127, 0);
	private static readonly Vector3 ShownButtonsPosition = new Vector3(0, 0, 0);
	private static readonly Vector3 HiddenSliderPosition = new Vector3(266, -641, -10);
	private static readonly Vector3 ShownSliderPosition = new Vector3(266, 153, -10);

    /// <summary>
    /// Changed only by the show and hide coroutines and AnimatingButtonsCompleted; OnClickEvent
    /// reads it.
    /// </summary>
    private AnimationStatus animStatus = AnimationStatus.None;
    /// <summary>
    /// Makes UpMyStatusBox and DownMyStatusBox do nothing when the box is already in the asked-for
    /// position.
    /// </summary>
    private bool isMyStatusBoxUp = false;

    [HideInInspector]
    public bool isSliderShown = false;

    public override void Awake () {
		// All five buttons share one handler; OnClickEvent tells them apart by the
		// CASGamePlayButton component on the clicked object.
		leftButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;
		middleButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;
		rightButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;
        rightBigButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;
		bottomButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;

		// The add-chips button goes through the same handler, so its clicks are also dropped
		// unless the action buttons are fully Shown.
		playerStatusBox.addChipsButton.gameObject.GetComponent<UIEventListener>().onClick = OnClickEvent;

        speechBubble.OnClickedEvent = OnNextTip;
	}

    void Start() {
        // Must be read before any Up/Down call. DownMyStatusBox then returns at once, because
        // isMyStatusBoxUp starts false.
        playerStatusBoxOriginalPos = playerStatusBox.transform.localPosition;

        DownMyStatusBox();
    }

    public override void OnClickEvent(GameObject go)
    {
        if (!shouldResponse) {
            return;
        }

        // Drops clicks while the buttons are None, Showing, Hiding or Hidden, so a press during a
        // slide is ignored.
        if (animStatus != AnimationStatus.Shown) {
            return;
        }

        CASGamePlayButton button = go.GetComponent<CASGamePlayButton>();

        if (button == null)
        {
            CASDebug.LogError("Click event occurred on a non-button object");
            return;
        }
        
        if (OnButtonClickedEvent != null) {
            OnButtonClickedEvent(button);
        }
    }
    
    //Timer Shared
    public void ResetTimer(Role role) {
        if (role == Role.Me) {
            playerTimeoutTimer.ResetTimer();
        } else if (role == Role.Opponent) {
            opponentTimeoutTimer.ResetTimer();
        }
    }

	public void StartTimer(Role role, float secs) {
		if (role == Role.Me) {
			playerTimeoutTimer.StartTimer(secs);
		} else if (role == Role.Opponent) {
			opponentTimeoutTimer.StartTimer(secs);
		}
	}

	/// <summary>
	/// Returns false for any role other than Me or Opponent.
	/// </summary>
	public bool IsTimerRunning(Role role) {
		if (role == Role.Me) {
			return playerTimeoutTimer.isRunning;
		} else if (role == Role.Opponent) {
			return opponentTimeoutTimer.isRunning;
		}

		return false;
	}
    
    //Pot Amount
    public void UpdatePotAmountLabel(string amount) {
        if (amount == string.Empty) {
            potAmountObj.gameObject.SetActive(false);
            return;
        }

        potAmountObj.gameObject.SetActive(true);
        HNLocalizationUtils.SetUILabelText(potAmountLabel, amount);

        AlignPotAmount();
    }

    /// <summary>
    /// Centers the icon, a 7-unit gap and the label as one group across the background width.
    /// Sprite widths are read from localScale.x. Example: background 200, icon 30, label 100 gives
    /// a total of 137 and a start of 31.5, so the icon sits at background.x + 31.5 and the label 37
    /// units to its right.
    /// </summary>
    private void AlignPotAmount() {
        float bottomSprWidth = potAmountBackgroundSprite.transform.localScale.x;
        float gap = 7;
        
        float labelSize = CASGameUtil.GetLabelPrintedSize(potAmountLabel).x;
        float total = labelSize + gap + potAmountIconSprite.transform.localScale.x;
        
        float startPoint = (bottomSprWidth - total) / 2;
        Vector3 tempPos = potAmountIconSprite.transform.localPosition;
        tempPos.x = potAmountBackgroundSprite.transform.localPosition.x + startPoint;
        potAmountIconSprite.transform.localPosition = tempPos;
        
        tempPos = potAmountLabel.transform.localPosition;
        tempPos.x = potAmountIconSprite.transform.localPosition.x + gap + potAmountIconSprite.transform.localScale.x;
        potAmountLabel.transform.localPosition = tempPos;
    }

    /// <summary>
    /// Moves the pot object to a viewport point as seen by nguiCamera. The object is detached and
    /// given a fixed scale, placed in world space keeping its own z, then reparented after one
    /// second. Assigning Transform.parent keeps the world position, so it stays at that point under
    /// its parent.
    /// </summary>
    public void UpdatePotAmountLabelPosition(Vector3 viewPortPoint) {
        Vector3 screenPoint = nguiCamera.ViewportToScreenPoint(viewPortPoint);
        Vector3 worldPoint = nguiCamera.ScreenToWorldPoint(screenPoint);

        // While detached the parent is null, so the stored parent is used instead.
        Transform parent = potAmountObj.transform.parent != null ? potAmountObj.transform.parent : potAmountObjParent;
        potAmountObjParent = parent;
        potAmountObj.parent = null;
        potAmountObj.transform.localScale = potAmountObjLossyScale;
        worldPoint.z = potAmountObj.position.z;
        potAmountObj.position = worldPoint;
        // Each call starts its own coroutine, so overlapping calls each reparent one second after
        // they were made.
        StartCoroutine(ReparentPotAmountObj(parent));
    }

    private IEnumerator ReparentPotAmountObj(Transform parent) {
        yield return new WaitForSeconds(1);
        potAmountObj.parent = parent;
    }
    
    //Card Status
    public void UpMyStatusBox() {
        if (isMyStatusBoxUp) { return; }
        
        Vector3 localPos = playerStatusBoxOriginalPos;
        localPos.y = playerCardTotalLabel.transform.parent.localPosition.y;
        playerStatusBox.transform.localPosition = localPos;

        isMyStatusBoxUp = true;
    }

    public void DownMyStatusBox() {
        if (!isMyStatusBoxUp) { return; }

        playerStatusBox.transform.localPosition = playerStatusBoxOriginalPos;
        
        isMyStatusBoxUp = false;
    }

    /// <summary>
    /// Role.None is ignored; any role other than Me goes to the opponent's box.
    /// </summary>
    public void ShowPlayerStatusBox(CAS.Role role, bool show, bool withAnimation = false) {
        if (role == CAS.Role.None) {
            return;
        }

        CASGamePlayStatusBox statusBox = role == CAS.Role.Me ? playerStatusBox : opponentStatusBox;

        if (show) {
            statusBox.Show(withAnimation);
        } else {
            statusBox.Hide(withAnimation);
        }
    }

	public void StopAnimatingPlayerStatusBox(CAS.Role role) {
		if (role == CAS.Role.Me) {
			playerStatusBox.StopAnimating();
		} else if (role == CAS.Role.Opponent) {
			opponentStatusBox.StopAnimating();
		}
	}
    
    public void UpdatePlayerNameLabel(string name, CAS.Role role) {
        if (role == CAS.Role.Me) {
            HNLocalizationUtils.SetUILabelText(playerStatusBox.playerNameLabel, name);
        } else if (role == CAS.Role.Opponent) {
            HNLocalizationUtils.SetUILabelText(opponentStatusBox.playerNameLabel, name);
        }
    }

    public void UpdatePlayerMoneyLabel(string amount, CAS.Role role) {
        if (role == CAS.Role.Me) {
            playerStatusBox.UpdateStackAmount(amount);
        } else if (role == CAS.Role.Opponent) {
            opponentStatusBox.UpdateStackAmount(amount);
        }
    }

    /// <summary>
    /// The dealer icon is exclusive: showing it on one box hides it on the other.
    /// </summary>
    public void ShowDealerIcon(Role role, bool withAnimation = false) {
        if (role == Role.Me) {
            playerStatusBox.ShowDealerIcon(withAnimation);
            opponentStatusBox.HideDealerIcon();
        } else if (role == Role.Opponent) {
            opponentStatusBox.ShowDealerIcon(withAnimation);
            playerStatusBox.HideDealerIcon();
        }
    }

	public void StopAnimatingDealerIcon(Role role) {
		if (role == Role.Me) {
			playerStatusBox.StopAnimatingDealerIcon();
		} else if (role == Role.Opponent) {
			opponentStatusBox.StopAnimatingDealerIcon();
		}
	}

    public void HideHandResults() {
        playerStatusBox.HideResultLabelAndBG();
        opponentStatusBox.HideResultLabelAndBG();
    }

    public void HideAddChipsButton() {
        playerStatusBox.HideAddChipsButton();
    }

    /// <summary>
    /// Lowers the player's box first so the result shows at its home position. A winner of
    /// Role.None is shown as a push on both boxes.
    /// </summary>
    public void ShowHandResults(Role winner, string playerResult, string opponentResult) {
        DownMyStatusBox();

        if (winner == Role.Me) {
			playerStatusBox.ShowResultLabelAndBG(Result.Win, playerResult);
			opponentStatusBox.ShowResultLabelAndBG(Result.Lose, opponentResult);
        } else if (winner == Role.Opponent) {
			playerStatusBox.ShowResultLabelAndBG(Result.Lose, playerResult);
			opponentStatusBox.ShowResultLabelAndBG(Result.Win, opponentResult);
        } else if (winner == Role.None) {
			playerStatusBox.ShowResultLabelAndBG(Result.Push, playerResult);
			opponentStatusBox.ShowResultLabelAndBG(Result.Push, opponentResult);
        }
    }

    public void ShowAddChipsButton() {
        playerStatusBox.ShowAddChipsButton();
    }
    
    public void UpdatePlayerStatusBoxWithIcon(CAS.Role role, StatusIcon icon) {
		if (role == CAS.Role.Me) {
			playerStatusBox.ShowStatusIcon(icon);
		} else if (role == CAS.Role.Opponent) {
			opponentStatusBox.ShowStatusIcon(icon);
		}
    }

	public void UpdatePlayerStatusBoxWithText(CAS.Role role, string status) {
		if (role == CAS.Role.Me) {
			playerStatusBox.ShowOneLineStatusText(status);
		} else if (role == CAS.Role.Opponent) {
			opponentStatusBox.ShowOneLineStatusText(status);
		}
	}

    public void UpdatePlayerStatusBoxWithText(CAS.Role role, string status1, string status2) {
		if (role == CAS.Role.Me) {
			playerStatusBox.ShowTwoLinesStatusTexts(status1, status2);
		} else if (role == CAS.Role.Opponent) {
			opponentStatusBox.ShowTwoLinesStatusTexts(status1, status2);
		}
    }

    public bool OpponentDisplayedStatus(string status) {
        return opponentStatusBox.StatusStringDisplayed(status);
    }

	public bool OpponentDisplayedHitIcon() {
		return opponentStatusBox.HitIconDisplayed();
	}

    /// <summary>
    /// A total of 0 hides the label's parent container. Otherwise the color depends on
    /// CASSettings.BlackJackValue: above it the label is red, equal to it gold, below it grey. For
    /// example, with a value of 21, a total of 22 turns red.
    /// </summary>
    public void UpdatePlayerCardTotal(int total)
    {
        if (total == 0) {
			playerCardTotalLabel.transform.parent.gameObject.SetActive(false);
            return;
        }

		playerCardTotalLabel.transform.parent.gameObject.SetActive(true);
		HNLocalizationUtils.SetUILabelText (playerCardTotalLabel, total.ToString ());

		if (total > CASSettings.BlackJackValue) {
			playerCardTotalLabel.color = new Color(1.0f, 0.1f, 0.1f);
		} else if(total == CASSettings.BlackJackValue) {
			playerCardTotalLabel.color = new Color (0.918f, 0.859f, 0.443f);
		} else {
			playerCardTotalLabel.color = new Color (0.8f, 0.8f, 0.8f);
		}
    }

    /// <summary>
    /// Uses localScale.y of the two sprites as their heights.
    /// </summary>
    public float GetBottomButtonsHeight()
    {
        return buttonsDecorator.transform.localScale.y + buttonBackgroundSprite.transform.localScale.y;
    }

    /// <summary>
    /// One type uses only the bottom button. Each overload hides the buttons it doesn't use, then
    /// slides the container in.
    /// </summary>
    public void SetButtonsWithTypes(CASButtonType type) {
        leftButton.Hide();
        middleButton.Hide();
        rightButton.Hide();
        rightBigButton.Hide();

        bottomButton.SetTypeAndShow(type);

		ShowButtonsWithAnimation ();
	}

    /// <summary>
    /// Two types go to the left and big right buttons.
    /// </summary>
    public void SetButtonsWithTypes(CASButtonType type1, CASButtonType type2) {
		middleButton.Hide();
		rightButton.Hide();
        bottomButton.Hide();

		leftButton.SetTypeAndShow(type1);
		rightBigButton.SetTypeAndShow(type2);

		ShowButtonsWithAnimation ();
	}

    /// <summary>
    /// Three types go to the left, middle and right buttons.
    /// </summary>
    public void SetButtonsWithTypes(CASButtonType type1, CASButtonType type2, CASButtonType type3) {
		rightBigButton.Hide();
        bottomButton.Hide();

		leftButton.SetTypeAndShow(type1);
		middleButton.SetTypeAndShow(type2);
		rightButton.SetTypeAndShow(type3);

		ShowButtonsWithAnimation ();
    }

    public void UpdateButtonType(ButtonArea area, CASButtonType type) {
        CASGamePlayButton button = GetButtonInArea(area);
        button.SetTypeAndShow(type);
    }

    public void UpdateButtonText(ButtonArea area, string mainText, string topText) {
        CASGamePlayButton button = GetButtonInArea(area);
        button.UpdateTexts(mainText, topText);
    }

	/// <summary>
	/// Does nothing while already showing or shown. If a hide is running, the coroutine waits for
	/// it to finish first.
	/// </summary>
	public void ShowButtonsWithAnimation() {
        if (animStatus == AnimationStatus.Showing || animStatus == AnimationStatus.Shown)
        {
            return;
        }

        StartCoroutine(ShowingButtonsCo());
	}

    private IEnumerator ShowingButtonsCo() {
        // Polls once per frame until the hide tween's callback has set Hidden.
        while (animStatus == AnimationStatus.Hiding) {
            yield return new WaitForEndOfFrame();
        }

        shouldResponse = false;
        animStatus = AnimationStatus.Showing;

        // iTween calls AnimatingButtonsCompleted on this gameObject by its name with true, so the
        // method name must match this string.
        Hashtable args = iTween.Hash("position", ShownButtonsPosition, "islocal", true, "time",
            this.buttonsAnimationDuration, "oncomplete", "AnimatingButtonsCompleted",
            "oncompletetarget", this.gameObject, "oncompleteparams", true);
        iTween.MoveTo(this.buttonsContainer, args);
    }

    /// <summary>
    /// Snaps both the buttons and the slider off-screen without tweening. It calls the completion
    /// handlers directly so the state ends Hidden, the slider is marked not shown and input is
    /// re-enabled.
    /// </summary>
    public void HideAllActionUIs() {
        buttonsContainer.transform.localPosition = HiddenButtonsPosition;
        betSlider.transform.localPosition = HiddenSliderPosition;

        AnimatingSliderCompleted(false);
        AnimatingButtonsCompleted(false);
    }

    /// <summary>
    /// Does nothing while already hidden or hiding.
    /// </summary>
    public void HideAllActionUIsWithAnimation() {
        if (animStatus == AnimationStatus.Hidden || animStatus == AnimationStatus.Hiding)
        {
            return;
        }
        
        StartCoroutine(HideAllActionUIsCo());
    }

    private IEnumerator HideAllActionUIsCo() {
        // Waits for a show to finish so the two tweens don't fight over buttonsContainer.
        while (animStatus == AnimationStatus.Showing) {
            yield return new WaitForEndOfFrame();
        }

        shouldResponse = false;
        // The slider tween and the buttons tween run together with equal durations; each callback
        // sets shouldResponse back to true.
        HideBetSliderWithAnimation();

        animStatus = AnimationStatus.Hiding;

        Hashtable args = iTween.Hash("position", HiddenButtonsPosition, "islocal", true, "time",
            this.buttonsAnimationDuration, "oncomplete", "AnimatingButtonsCompleted",
            "oncompletetarget", this.gameObject, "oncompleteparams", false);
        iTween.MoveTo(this.buttonsContainer, args);
    }
	
	/// <summary>
	/// Called by iTween when a buttons tween ends, and directly by HideAllActionUIs.
	/// </summary>
	private void AnimatingButtonsCompleted(bool shown) {
        animStatus = shown ? AnimationStatus.Shown : AnimationStatus.Hidden;
        shouldResponse = true;
	}

    public void EnableButton(ButtonArea area) {
        CASGamePlayButton button = GetButtonInArea(area);
        button.Enabled = true;
    }

    public void DisableButton(ButtonArea area) {
        CASGamePlayButton button = GetButtonInArea(area);
        button.Enabled = false;
    }

    public void HighlightButton(ButtonArea area) {
        CASGamePlayButton button = GetButtonInArea(area);
        button.Highlight();
    }

    /// <summary>
    /// Reports the button's Enabled flag.
    /// </summary>
    public bool IsButtonShownInArea(ButtonArea area) {
        CASGamePlayButton button = GetButtonInArea(area);
        return button.Enabled;
    }

    /// <summary>
    /// Any ButtonArea value not listed returns null.
    /// </summary>
    private CASGamePlayButton GetButtonInArea(ButtonArea area) {
        CASGamePlayButton button = null;
        switch (area) {
            case ButtonArea.Left: {
                    button = leftButton;
                    break;
                }
            case ButtonArea.Middle: {
                    button = middleButton;
                    break;
                }
            case ButtonArea.Right: {
                    button = rightButton;
                    break;
                }
            case ButtonArea.RightBig: {
                    button = rightBigButton;
                    break;
                }
            case ButtonArea.Bottom: {
                    button = bottomButton;
                    break;
                }
        }

        return button;
    }
				
	/// <summary>
	/// Non-null only while the slider-thumb pulse exists; HighlightSlider checks it to avoid
	/// starting a second tween.
	/// </summary>
	private TweenScale sliderScaleScript;

	public bool isSliderHighlighted {
		get {
			return sliderScaleScript != null && sliderScaleScript.enabled;
		}
	}

	/// <summary>
	/// Input stays off until AnimatingSliderCompleted(true) sets isSliderShown and restores
	/// shouldResponse.
	/// </summary>
	public void ShowBetSliderWithAnimation() {
        shouldResponse = false;

        Hashtable args = iTween.Hash("position", ShownSliderPosition, "islocal", true,
			"time", this.sliderAnimationDuration, "oncomplete", "AnimatingSliderCompleted",
            "oncompletetarget", this.gameObject, "oncompleteparams", true);
        iTween.MoveTo(this.betSlider.gameObject, args);
    }

    private void HideBetSliderWithAnimation() {
        shouldResponse = false;

        Hashtable args = iTween.Hash("position", HiddenSliderPosition, "islocal", true,
			"time", this.sliderAnimationDuration, "oncomplete", "AnimatingSliderCompleted",
            "oncompletetarget", this.gameObject, "oncompleteparams", false);
        iTween.MoveTo(this.betSlider.gameObject, args);
    }

    private void AnimatingSliderCompleted(bool shown) {
        isSliderShown = shown ? true : false;

        shouldResponse = true;
    }

    public void UpdateBetAmountIndicator(string amount) {
        HNLocalizationUtils.SetUILabelText(betAmountLabel, amount);
    }

    /// <summary>
    /// Pulses the thumb between its current scale and 1.3 times that scale, every 0.5 s, in
    /// ping-pong.
    /// </summary>
    public void HighlightSlider() {
		if (sliderScaleScript != null) {
			return;
		}
		sliderScaleScript = TweenScale.Begin(sliderThumb, .5f, sliderThumb.transform.localScale * 1.3f);
		sliderScaleScript.style = UITweener.Style.PingPong;
		sliderScaleScript.delay = 0f;
		sliderScaleScript.enabled = true;
    }

    /// <summary>
    /// Puts the thumb back to the tween's start scale and destroys the component. Clearing the
    /// field lets HighlightSlider start a new pulse.
    /// </summary>
    public void StopHighlightingSlider() {
		if (sliderScaleScript != null) {
			sliderScaleScript.enabled = false;
			sliderScaleScript.transform.localScale = sliderScaleScript.from;
			Destroy (sliderScaleScript);
			sliderScaleScript = null;
		}
    }
    
    //Speech Bubble
    private void OnNextTip() {
        HideSpeechBubble();

        if (OnNextTipClickedEvent != null) {
            OnNextTipClickedEvent();
        }
    }

    public void ShowSpeechBubble(string tip, bool showContinueButton, float delay)
    {
        speechBubble.Show(tip, showContinueButton, delay);
    }

    public void HideSpeechBubble()
    {
        speechBubble.Hide();
    }
}
