/*
 * Drives the two buy buttons ("for me" and "as gift") that all store entries share, based on the
 * selected entry and the manager's per-player items. While enabled it listens to the items
 * manager's status-changed and opponent-left events. When an owner already has an item with time
 * left, that owner's button is disabled and a once-per-second coroutine writes the countdown into
 * its label. Coroutines are started and stopped by string name, so each refresh stops the old
 * countdown before it may start a new one.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This script controls two buttons: buy for me and buy for opponent.
/// These two buttons are shared by all the in-game store items.
/// </summary>
public class CASBuyItemButtonContainer : MonoBehaviour
{
    public GameObject container;
    public CustomUIButton buyForMeButton;
    public CustomUIButton buyForOpponentButton;
    public UILabel buyForMeLabel;
    public UILabel buyForOpponentLabel;

    /// <summary>
    /// These keys are looked up through HNStrings to get the localized idle captions of the two
    /// buttons.
    /// </summary>
    private static readonly string buyForMeKey = "CASINO_BUY";
    private static readonly string buyAsGiftKey = "CASINO_GIFT";
    
    private CASInGameStoreItemsManager itemsManager
    {
        get
        {
            return CASInGameStoreItemsManager.instance;
        }
    }

    private CASInGameStoreItem mCurrentSelectedItem;
    /// <summary>
    /// Setting this re-evaluates both buttons, since each refresh checks the selected item's price;
    /// store entries set it on Select and clear it to null on DeSelect.
    /// </summary>
    public CASInGameStoreItem currentSelectedItem
    {
        get
        {
            return mCurrentSelectedItem;
        }
        set
        {
            mCurrentSelectedItem = value;
            RefreshForOpponentButton();
            RefreshForMeButton();
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled container off the events,
    /// and the refresh catches up on anything missed while it was disabled.
    /// </summary>
    void OnEnable()
    {
        itemsManager.OnItemStatusChangedEvent += OnItemStatusChanged;
        itemsManager.OnOpponentLeftEvent += OnOpponentLeft;
        if (itemsManager != null)
        {
            RefreshForMeButton();
            RefreshForOpponentButton();
        }
    }

    void OnDisable()
    {
        itemsManager.OnItemStatusChangedEvent -= OnItemStatusChanged;
        itemsManager.OnOpponentLeftEvent -= OnOpponentLeft;
        StopCoroutine("StartRefreshingForMeLabelCo");
        StopCoroutine("StartRefreshingForOpponentLabelCo");
    }

    /// <summary>
    /// Routes a status change to the button of the player whose item changed; ids matching neither
    /// player are ignored.
    /// </summary>
    void OnItemStatusChanged(long ownerId)
    {
        if (ownerId == CASGameContext.myId)
        {
            RefreshForMeButton();
        }
        else if (ownerId == CASGameContext.opponentId)
        {
            RefreshForOpponentButton();
        }
    }

    /// <summary>
    /// The gift button gets its idle caption and stays disabled until some later refresh re-enables
    /// it.
    /// </summary>
    void OnOpponentLeft()
    {
        StopCoroutine("StartRefreshingForOpponentLabelCo");
        HNLocalizationUtils.SetUILabelText(buyForOpponentLabel, HNStrings.Get(buyAsGiftKey));
        buyForOpponentButton.isEnabled = false;
    }

    /// <summary>
    /// A running item (Left_time above 0) disables the button and shows a countdown. Otherwise the
    /// caption is reset and the button is enabled, unless the selected item costs more than the
    /// available chips. With no item selected, the button is enabled.
    /// </summary>
    public void RefreshForMeButton()
    {
        StopCoroutine("StartRefreshingForMeLabelCo");
        BJPlayerItem myItem = itemsManager.myItem;
        if (myItem != null && myItem.Left_time > 0)
        {
            buyForMeButton.isEnabled = false;
            // Unity can't start a coroutine on an inactive object, so the countdown only starts
            // while active; the refresh in OnEnable starts it later.
            if (gameObject.activeSelf)
            {
                StartCoroutine("StartRefreshingForMeLabelCo");
            }
        }
        else
        {
            HNLocalizationUtils.SetUILabelText(buyForMeLabel, HNStrings.Get(buyForMeKey));

            if (currentSelectedItem != null)
            {
                // For example, a price of 500 with 300 chips available disables the button and
                // returns before it is re-enabled.
                if (currentSelectedItem.itemInfo.price > CASUserContext.availableChips)
                {
                    buyForMeButton.isEnabled = false;
                    return;
                }
            }
            
            buyForMeButton.isEnabled = true;
        }
    }

    /// <summary>
    /// Each tick reads the remaining time that the manager's own timer decrements. At 0 it hands
    /// back to RefreshForMeButton, which restores the caption and button state.
    /// </summary>
    IEnumerator StartRefreshingForMeLabelCo()
    {
        while (true)
        {
            int leftTime = itemsManager.myItem.Left_time;
            if (leftTime == 0)
            {
                RefreshForMeButton();
                break;
            }
            else
            {
                HNLocalizationUtils.SetUILabelText(buyForMeLabel, FormatTimeFromSeconds(leftTime));
                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    public void RefreshForOpponentButton()
    {
        StopCoroutine("StartRefreshingForOpponentLabelCo");
        BJPlayerItem opponentItem = itemsManager.opponentItem;
        if (opponentItem != null && opponentItem.Left_time > 0)
        {
            buyForOpponentButton.isEnabled = false;
            if (gameObject.activeSelf)
            {
                StartCoroutine("StartRefreshingForOpponentLabelCo");
            }
        }
        else
        {
            HNLocalizationUtils.SetUILabelText(buyForOpponentLabel, HNStrings.Get(buyAsGiftKey));

            // && binds tighter than ||, so the button is disabled when the selected item is too
            // expensive, or whenever there is no valid current game even with no item selected.
            if (currentSelectedItem != null && currentSelectedItem.itemInfo.price > CASUserContext.availableChips || 
                CASGameContext.currentGameId == CASGameContext.InvalidGameId)
            {
                buyForOpponentButton.isEnabled = false;
            }
            else
            {
                buyForOpponentButton.isEnabled = true;
            }
        }
        
    }

    IEnumerator StartRefreshingForOpponentLabelCo()
    {
        while (true)
        {
            int leftTime = itemsManager.opponentItem.Left_time;
            if (leftTime == 0)
            {
                RefreshForOpponentButton();
                break;
            }
            else
            {
                HNLocalizationUtils.SetUILabelText(buyForOpponentLabel, FormatTimeFromSeconds(leftTime));
                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    /// <summary>
    /// Gives minutes:seconds with two-digit seconds, for example 125 gives "2:05", 600 gives
    /// "10:00" and 75 gives "1:15".
    /// </summary>
    private string FormatTimeFromSeconds(int secs)
    {
        int mins = secs / 60;
        int remainSecs = secs % 60;

        if (remainSecs == 0)
        {
            return mins + ":00";
        }
        else if (remainSecs < 10)
        {
            return mins + ":0" + remainSecs;
        }
        else
        {
            return mins + ":" + remainSecs;
        }
    }
}
