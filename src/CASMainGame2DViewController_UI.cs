/*
 * Shows one player's panel: name, stack amount, dealer icon, a win, lose or push result banner,
 * and a status area that holds either text or a round icon. The background is resized between
 * three fixed scales depending on whether a result or the add-chips button is showing. Status text
 * and status icons turn each other off, which lets StatusStringDisplayed and HitIconDisplayed
 * answer by reading enabled flags. The pulse animations keep their TweenScale handles so the stop
 * methods can reset the scale and destroy them.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable, so its sprites and labels are set in the inspector as one nested group on the
/// status box.
/// </summary>
[Serializable]
public class ActionBox {
    public UILabel middleLineLabel;
    public UILabel topLineLabel;
    public UILabel bottomLineLabel;

    public UISprite bottomLineIconSprite;
    public UISprite hitRoundSprite;
    public UISprite betRoundSprite;
}

public class CASGamePlayStatusBox : HNBaseBehaviour {
    public CASGamePlayButton addChipsButton;

    public UISprite dealerIconSprite;
    public UISlicedSprite backgroundSprite;

    public UILabel resultLabel;
    public UISlicedSprite resultBGSprite;

    public UILabel playerNameLabel;
    public UILabel stackAmountLabel;
    public UISprite stackAmountIconSprite;

    public ActionBox actionBox;

    public Color loseResultLabelColor;
    public Color normalResultLabelColor;

    /// <summary>
    /// Background sizes for the plain panel, the panel with a result, and the panel with the
    /// add-chips button.
    /// </summary>
    private static readonly Vector3 NormalScale = new Vector3(206, 142, 1);
    private static readonly Vector3 WithResultScale = new Vector3(206, 184, 1);
    private static readonly Vector3 WithAddChipButtonScale = new Vector3(318, 182, 1);

    private TweenScale scaleScript;
    private TweenScale dealerIconScaleScript;

    private static readonly string winnerBGSpriteName = "game_play_info_greenbg";
    private static readonly string loserBGSpriteName = "game_play_info_redbg";
    private static readonly string pushedBGSpriteName = "game_play_info_brownbg";

    /// <summary>
    /// Starts with the dealer icon and every status label and icon hidden. addChipsButton may be
    /// null, so it is checked before use.
    /// </summary>
    private void Awake()
    {
        dealerIconSprite.enabled = false;

        HideStatusLabels();
        HideStatusIcons();

        if (addChipsButton != null) {
            addChipsButton.buttonType = CASButtonType.AddChips;
        }
    }

	/// <summary>
	/// Resets the scale to one, which undoes Hide's zero scale; with animation it also pulses
	/// between 1 and 1.1.
	/// </summary>
	public void Show(bool withAnimation) {
        TransformRef.localScale = Vector3.one;

		if (withAnimation) {
			scaleScript = TweenScale.Begin(gameObject, .5f, Vector3.one * 1.1f);
			scaleScript.style = UITweener.Style.PingPong;
			scaleScript.delay = 0f;
			scaleScript.enabled = true;
		}
	}

	public void StopAnimating() {
		if (scaleScript != null) {
			scaleScript.enabled = false;
			scaleScript.transform.localScale = Vector3.one;
			Destroy (scaleScript);
			scaleScript = null;
		}
	}

    /// <summary>
    /// Hides by collapsing the scale to zero.
    /// </summary>
    public void Hide(bool withAnimation)
    {
        TransformRef.localScale = Vector3.zero;
    }

    public void ShowDealerIcon(bool withAnimation) {
        dealerIconSprite.enabled = true;

		if (withAnimation) {
			// If a pulse is already running it is kept, and no second tween is added.
			if (dealerIconScaleScript != null) {
				return;
			}
			dealerIconScaleScript = TweenScale.Begin(dealerIconSprite.gameObject, .5f, dealerIconSprite.transform.localScale * 1.4f);
			dealerIconScaleScript.style = UITweener.Style.PingPong;
			dealerIconScaleScript.delay = 0f;
			dealerIconScaleScript.enabled = true;
		}
    }

	public void StopAnimatingDealerIcon() {
		if (dealerIconScaleScript != null) {
			dealerIconScaleScript.enabled = false;
			dealerIconScaleScript.transform.localScale = dealerIconScaleScript.from;
			Destroy (dealerIconScaleScript);
			dealerIconScaleScript = null;
		}
	}

    public void HideDealerIcon() {
        dealerIconSprite.enabled = false;
    }

    public void ShowAddChipsButton() {
        backgroundSprite.transform.localScale = WithAddChipButtonScale;
        addChipsButton.Show();
    }

	public void ShowResultLabelAndBG(Result result, string text) {
        backgroundSprite.transform.localScale = WithResultScale;

        resultLabel.enabled = true;
        resultBGSprite.enabled = true;

        if (result == Result.Push) {
            resultBGSprite.spriteName = pushedBGSpriteName;
            resultLabel.color = normalResultLabelColor;
        } else if (result == Result.Win) {
            resultBGSprite.spriteName = winnerBGSpriteName;
            resultLabel.color = normalResultLabelColor;
        } else if (result == Result.Lose) {
            resultBGSprite.spriteName = loserBGSpriteName;
            resultLabel.color = loseResultLabelColor;
        }

        HNLocalizationUtils.SetUILabelText(this.resultLabel, text);
    }

    public void HideResultLabelAndBG()
    {
        resultLabel.enabled = false;
        resultBGSprite.enabled = false;

        backgroundSprite.transform.localScale = NormalScale;
        if (addChipsButton != null) {
            addChipsButton.Hide();
        }
    }

    /// <summary>
    /// Hiding the button leaves a panel at the plain size unchanged; any other size becomes the
    /// result size.
    /// </summary>
    public void HideAddChipsButton() {
        addChipsButton.Hide();

        if (backgroundSprite.transform.localScale != NormalScale) {
            backgroundSprite.transform.localScale = WithResultScale;
        }
    }

	private void HideStatusLabels() {
		actionBox.middleLineLabel.enabled = false;
		actionBox.topLineLabel.enabled = false;
		actionBox.bottomLineLabel.enabled = false;

        actionBox.bottomLineIconSprite.enabled = false;
	}

	private void HideStatusIcons() {
		actionBox.hitRoundSprite.enabled = false;
		actionBox.betRoundSprite.enabled = false;
	}

	public void ShowOneLineStatusText(string text) {
		HideStatusIcons();

		actionBox.topLineLabel.enabled = false;
		actionBox.bottomLineLabel.enabled = false;
        actionBox.bottomLineIconSprite.enabled = false;

        actionBox.middleLineLabel.enabled = true;
		HNLocalizationUtils.SetUILabelText(this.actionBox.middleLineLabel, text);
	}

    public void ShowTwoLinesStatusTexts(string topLineText, string bottomLineText) {
        HideStatusIcons();

        actionBox.middleLineLabel.enabled = false;

        actionBox.topLineLabel.enabled = true;
        actionBox.bottomLineLabel.enabled = true;
        actionBox.bottomLineIconSprite.enabled = true;

        HNLocalizationUtils.SetUILabelText(this.actionBox.topLineLabel, topLineText);
        HNLocalizationUtils.SetUILabelText(this.actionBox.bottomLineLabel, bottomLineText);

        AlignSpriteAndLabel(actionBox.bottomLineIconSprite, 5, actionBox.bottomLineLabel);
    } 

    /// <summary>
    /// At most one round icon is enabled; any other StatusIcon value hides both.
    /// </summary>
    public void ShowStatusIcon(StatusIcon icon) {
		HideStatusLabels();

		actionBox.hitRoundSprite.enabled = icon == StatusIcon.HitIcon;
		actionBox.betRoundSprite.enabled = icon == StatusIcon.BetIcon;
    }

    /// <summary>
    /// True only in one-line mode, when the middle label's text exactly equals status.
    /// </summary>
    public bool StatusStringDisplayed(string status) {
        if (!actionBox.topLineLabel.enabled && !actionBox.bottomLineLabel.enabled && actionBox.middleLineLabel.enabled) {
            return actionBox.middleLineLabel.text == status;
        }

        return false;
    }

	public bool HitIconDisplayed() {
		if (actionBox.hitRoundSprite.enabled && !actionBox.betRoundSprite.enabled) {
			return true;
		}

		return false;
	}

    public void UpdateStackAmount(string amount) {
        HNLocalizationUtils.SetUILabelText(stackAmountLabel, amount);

        AlignSpriteAndLabel(stackAmountIconSprite, 5, stackAmountLabel);
    }

    /// <summary>
    /// Centers the sprite, gap and label around local x = 0. Example: sprite 20, gap 5, label 75
    /// gives a total of 100, so the sprite goes to -50 and the label to -25.
    /// </summary>
    private float AlignSpriteAndLabel(UISprite sprite, float gap, UILabel label) {
		float labelSize = CASGameUtil.GetLabelPrintedSize(label).x;
		float spriteSize = sprite.transform.localScale.x;
		
		float total = spriteSize + gap + labelSize;
		float startPoint = -total / 2;
		
		Vector3 tempPos = sprite.transform.localPosition;
        tempPos.x = startPoint;
		sprite.transform.localPosition = tempPos;
		
		tempPos = label.transform.localPosition;
		tempPos.x = sprite.transform.localPosition.x + spriteSize + gap;
		label.transform.localPosition = tempPos;

        return total;
	}
}
