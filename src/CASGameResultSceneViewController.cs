/*
 * Fills the stat labels for both players and switches the top of the result screen between rematch
 * states. Each state method first hides every button and indicator, so exactly one is left visible
 * after a call.
 */
using UnityEngine;

public class CASGameResultSceneViewController : HNViewController {
  [System.Serializable]
  public class PlayerInfo {
    public UILabel nameLabel;
    public UILabel handsWonLabel;
    public UILabel blackjackCountLabel;
    public UILabel biggestWonLabel;
    public UILabel stackLabel;
    public UILabel moneyLabel;

    /// <summary>
    /// Stats come from CASGameContext maps keyed by player id. For the local user, the chip total
    /// is read from CASUserContext.chips instead of the player object.
    /// </summary>
    public void FeedData(CASPlayer player) {
      HNLocalizationUtils.SetUILabelText(nameLabel, player.playerName);
      HNLocalizationUtils.SetUILabelText(handsWonLabel, CASGameContext.handsWonMap[player.id].ToString());
      HNLocalizationUtils.SetUILabelText(blackjackCountLabel,
          NumberToString(CASGameContext.blackJackCountMap[player.id]));
      HNLocalizationUtils.SetUILabelText(biggestWonLabel,
          NumberToString(CASGameContext.biggestWonMap[player.id]));
      HNLocalizationUtils.SetUILabelText(stackLabel, NumberToString(player.money));

      long totalChips = player.totalChips;

      if (player.id == CASUserContext.id) {
        totalChips = CASUserContext.chips;
      }

      HNLocalizationUtils.SetUILabelText(moneyLabel, NumberToString(totalChips));
    }

    private string NumberToString(long number) {
      return CASNumberUtil.FormatNumber(number, CASNumberFormat.NormalUntilMillion);
    }
  }

  public CustomUIButton rematchButton;
  public CustomUIButton acceptRematchButton;
  public GameObject preparingTableIndicator;
  public GameObject opponentLeftIndicator;
  public GameObject noMoneyIndicator;
  public GameObject waitingIndicator;

  public PlayerInfo playerInfo;
  public PlayerInfo opponentInfo;

  public void LoadData(CASPlayer me, CASPlayer opponent,
                       bool outOfMoney, bool opponentLeft) {
    playerInfo.FeedData(me);
    opponentInfo.FeedData(opponent);
    
    HideTopButtonsAndIndicators();

    // The opponent-left indicator wins over out of money, which wins over the rematch button.
    if (opponentLeft) {
      opponentLeftIndicator.SetActive(true);
    } else if (outOfMoney) {
      noMoneyIndicator.SetActive(true);
    } else {
      SetButtonActive(rematchButton, true);
    }
  }

  public void Rematch() {
    HideTopButtonsAndIndicators();
    waitingIndicator.SetActive(true);
  }

  /// <summary>
  /// A yes offer shows the accept button, and a no is shown as the opponent having left.
  /// </summary>
  public void OpponentWantsRematch(bool want) {
    HideTopButtonsAndIndicators();
    if (want) {
      SetButtonActive(acceptRematchButton, true);
    } else {
      opponentLeftIndicator.SetActive(true);
    }
  }

  public void Rematched() {
    HideTopButtonsAndIndicators();
    preparingTableIndicator.SetActive(true);
  }

  private void HideTopButtonsAndIndicators() {
    SetButtonActive(rematchButton, false);
    SetButtonActive(acceptRematchButton, false);
    preparingTableIndicator.SetActive(false);
    opponentLeftIndicator.SetActive(false);
    waitingIndicator.SetActive(false);
    noMoneyIndicator.SetActive(false);
  }

  /// <summary>
  /// Hides or shows the button's children and toggles its enabled flag, while the button's own
  /// GameObject stays active.
  /// </summary>
  private void SetButtonActive(CustomUIButton button, bool state) {
    NGUITools.SetActiveChildren(button.gameObject, state);
    button.isEnabled = state;
  }
}
