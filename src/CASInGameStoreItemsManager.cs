/*
 * Keeps the in-game store state in step with the server through SocketsManager. Start requests the
 * store list; when the response arrives, InitData waits for the info manager's local data, builds
 * per-category item lists and merged info per slug, and then sets hasData. One timed item is
 * tracked for the local player and one for the opponent. Each slot setter drops zero-time items,
 * raises OnItemStatusChangedEvent only when the slot goes between empty and filled, and restarts a
 * one-second countdown coroutine. The local countdown reports remaining time to the server; the
 * opponent's runs only locally. The public OnBJ handlers update this state from server messages
 * and re-raise events for the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This script:
///   1. sends messages to the server to request data for initiating the in-game store items;
///   2. handles responses from the server for the in-game store items' states and re-dispatch events for interested parties;
///   3. provides useful functions to retrieve item info and changes their states.
/// </summary>
public class CASInGameStoreItemsManager : MonoBehaviour
{
    /// <summary>
    /// Raised after every buy response, whether the owner is the local player, the opponent or
    /// neither.
    /// </summary>
    public delegate void NewItemBought(long buyerId, long ownerId, string itemSlug);
    public NewItemBought OnNewItemBoughtEvent;
    
    /// <summary>
    /// Raised with myId or opponentId, only when a slot empties or fills, not when one item
    /// replaces another.
    /// </summary>
    public delegate void ItemStatusChanged(long ownerId);
    public ItemStatusChanged OnItemStatusChangedEvent;

    public delegate void OpponentLeft();
    public OpponentLeft OnOpponentLeftEvent;

    private static CASInGameStoreItemsManager _instance;
    /// <summary>
    /// Lazy singleton like the info manager's; a newly created instance starts with hasData false.
    /// </summary>
    public static CASInGameStoreItemsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CASInGameStoreItemsManager)) as CASInGameStoreItemsManager;
                if (_instance == null)
                {
                    var go = new GameObject("InGameStoreItemsManger");
                    _instance = go.AddComponent<CASInGameStoreItemsManager>();

                    // should be set to false by default, but make sure it is
                    _instance.hasData = false;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// The item associated with current user, the one next with the card.
    /// </summary>
    private BJPlayerItem _myItem;
    public BJPlayerItem myItem
    {
        get
        {
            return _myItem;
        }
        private set
        {
            // An item with Left_time 0 is stored as null, so a zero-time item never occupies the
            // slot.
            if ((value != null) && value.Left_time == 0)
            {
                value = null;
            }

            BJPlayerItem lastItem = _myItem;
            _myItem = value;
            

            // For example, replacing one running item with another raises nothing, since both are
            // non-null; listeners hear only empty/filled transitions.
            if (lastItem == null && _myItem != null || lastItem != null && _myItem == null)
            {
                // just make sure we have a null pointer check
                if (OnItemStatusChangedEvent != null)
                {
                    OnItemStatusChangedEvent(CASGameContext.myId);
                }
            }

            // Stopping by name before restarting keeps one countdown per slot; with a null value
            // the new timer exits at once.
            StopCoroutine("RestartMyItemTimer");
            StartCoroutine("RestartMyItemTimer");
        }
    }

    /// <summary>
    /// The item associated with the opponent, the one next with the card.
    /// </summary>
    private BJPlayerItem _opponentItem;
    public BJPlayerItem opponentItem
    {
        get
        {
            return _opponentItem;
        }
        private set
        {
            if ((value != null) && value.Left_time == 0)
            {
                value = null;
            }

            BJPlayerItem lastItem = _opponentItem;
            _opponentItem = value;

            if (lastItem == null && _opponentItem != null || lastItem != null && _opponentItem == null)
            {
                // just make sure we have a null pointer check
                if (OnItemStatusChangedEvent != null)
                {
                    OnItemStatusChangedEvent(CASGameContext.opponentId);
                }
            }

            StopCoroutine("RestartOpponentItemTimer");
            StartCoroutine("RestartOpponentItemTimer");
        }
    }

    /// <summary>
    /// Filled by InitData. Slugs with no local category are grouped under the empty-string key,
    /// because GetItemCategoryName returns empty for them.
    /// </summary>
    private Dictionary<string, List<BJDurationItem>> categoryToItemsMap = new Dictionary<string, List<BJDurationItem>>();
    private Dictionary<string, CASInGameStoreItemInfo> itemsSlugToInfoMap = new Dictionary<string, CASInGameStoreItemInfo>();

    private CASInGameStoreItemsInfoManager itemsInfoManager;

    /// <summary>
    /// Registered only while enabled, and removed again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        SocketsManager.instance.RegisterMessageHandler(this);
    }

    void Start()
    {
        SendGetStoreItemsMessage();
        itemsInfoManager = CASInGameStoreItemsInfoManager.instance;
    }

    void OnDisable()
    {
        SocketsManager.instance.UnregisterMessageHandler(this);
    }

    public bool hasData { get; private set; }

    public void RefreshPlayersItems()
    {
        StartCoroutine(RefreshPlayersItemsCo());
    }

    /// <summary>
    /// Waits frame by frame for the store data, then asks the server for both players' items.
    /// </summary>
    private IEnumerator RefreshPlayersItemsCo()
    {
        while (!hasData)
        {
            yield return new WaitForEndOfFrame();
        }

        List<long> ids = new List<long>() { CASGameContext.myId, CASGameContext.opponentId };
        SendGetPlayersItemsMessage(ids);
    }

    /// <summary>
    /// Lets the user buy the given item
    /// </summary>
    /// <param name="itemSlug">The slug of the item</param>
    /// <param name="ownerId">If ownerId is the logged user, the item will be owned by the logged user, 
    /// if ownerId is the opponent the item will be owner by the opponent.</param>
    public void BuyItem(string itemSlug, long ownerId)
    {
        // The chip amount comes from GetItemInfo, so an unknown slug sends the placeholder price
        // of 100. The outcome arrives as a buy response or an error message.
        BJBuyItemMessage buyMsg = new BJBuyItemMessage();
        buyMsg.Buyer_id = CASGameContext.myId;
        buyMsg.Owner_id = ownerId;
        buyMsg.Slug = itemSlug;
        buyMsg.Chips = GetItemInfo(itemSlug).price;
        buyMsg.GameId = CASGameContext.currentGameId;
        SocketsManager.instance.Send(buyMsg);
    }

    #region Send messages

    private void SendGetStoreItemsMessage()
    {
        BJListStoreMessage getItemsMsg = new BJListStoreMessage();
        SocketsManager.instance.Send(getItemsMsg);
    }

    private void SendGetPlayersItemsMessage(List<long> ids)
    {
        BJGetPlayersItemMessage getPlayersItemsMsg = new BJGetPlayersItemMessage();
        getPlayersItemsMsg.Player_list = ids;
        SocketsManager.instance.Send(getPlayersItemsMsg);
    }

    private void SendUpdateMyItemMessage()
    {
        BJUpdateDurationItemMessage updateMyItemMessage = new BJUpdateDurationItemMessage();
        // Reads the current local item, so the slot must be non-null here; the timer calls this
        // only before clearing it.
        updateMyItemMessage.Player_id = myItem.Player_id;
        updateMyItemMessage.Slug = myItem.Slug;
        updateMyItemMessage.Left_time = myItem.Left_time;
        updateMyItemMessage.GameId = CASGameContext.currentGameId;
        SocketsManager.instance.Send(updateMyItemMessage);
    }
    
    #endregion

    #region start and restart item timers

    /// <summary>
    /// Decrements the local item once per second and reports it every updateDurationItemInterval
    /// ticks, plus at expiry. For example, with interval 10 and Left_time 25, reports go out at 15
    /// and 5, then at 0, when the slot is cleared.
    /// </summary>
    private IEnumerator RestartMyItemTimer()
    {
        if (myItem == null)
        {
            yield break;
        }

        int timeCount = 0;

        // The scene is read once when the timer starts. If it is null or not a CASMainGameScene,
        // the first loop pass reports the current time and clears the slot.
        HNScene curScene = HNSceneManager.instance.currentScene;

        while (true)
        {
            // current scene changed, need reset my item left_time on the server
            if (curScene == null || curScene.GetType() != typeof(CASMainGameScene))
            {
                SendUpdateMyItemMessage();
                myItem = null;
                break;
            }

            yield return new WaitForSeconds(1.0f);

            // The slot can be emptied during the wait, so the loop stops instead of touching a
            // null item.
            if (myItem == null)
            {
                break;
            }

            --myItem.Left_time;
            ++timeCount;
            if (timeCount == CASUserContext.updateDurationItemInterval)
            {
                SendUpdateMyItemMessage();
                timeCount = 0;
            }

            if (myItem.Left_time == 0)
            {
                SendUpdateMyItemMessage();                
                myItem = null;                
                break;
            }
        }
    }

    /// <summary>
    /// Counts the opponent's item down locally with no server reports; a time at or below zero
    /// clears the slot.
    /// </summary>
    private IEnumerator RestartOpponentItemTimer()
    {
        if (opponentItem == null)
        {
            yield break;
        }

        while (true)
        {
            if (opponentItem.Left_time <= 0)
            {
                opponentItem = null;
                break;
            }

            yield return new WaitForSeconds(1.0f);

            if (opponentItem == null)
            {
                break;
            }

            --opponentItem.Left_time;
        }
    }
    
    #endregion

    #region Message handlers

    public void OnBJListStoreResponseMessage(BJListStoreResponseMessage msg)
    {
        StartCoroutine(InitData(msg));
    }

    private IEnumerator InitData(BJListStoreResponseMessage msg)
    {
        // must wait until item info is loaded
        while (!itemsInfoManager.hasData)
        {
            yield return new WaitForEndOfFrame();
        }

        // The maps are cleared before the empty-list check, so an empty response leaves no items
        // and hasData unchanged.
        categoryToItemsMap.Clear();
        itemsSlugToInfoMap.Clear();

        if (msg.Duration_items.Count == 0)
        {
            CASDebug.LogError("Server returns 0 in-game store items, check it!");
            yield break;
        }

        for (int i = 0; i < msg.Duration_items.Count; ++i)
        {
            BJDurationItem item = msg.Duration_items[i];
            // A slug missing from local items.xml gets an empty category name.
            string categoryName = itemsInfoManager.GetItemCategoryName(item.Slug);
            if (categoryToItemsMap.ContainsKey(categoryName))
            {
                categoryToItemsMap[categoryName].Add(item);
            }
            else
            {
                categoryToItemsMap[categoryName] = new List<BJDurationItem>() { item };
            }

            // Merges the local display name with the server's price and the duration from
            // Expire_time.
            CASInGameStoreItemInfo itemInfo = new CASInGameStoreItemInfo()
            {
                slug = item.Slug,
                name = itemsInfoManager.GetItemName(item.Slug),
                price = item.Chips,
                duration = item.Expire_time
            };

            itemsSlugToInfoMap[item.Slug] = itemInfo;
        }

        // set this at the last step
        hasData = true;
    }

    /// <summary>
    /// Entries for other ids are ignored. Each assignment runs the slot setter, so zero-time items
    /// become null and timers restart.
    /// </summary>
    public void OnBJGetPlayersItemResponseMessage(BJGetPlayersItemResponseMessage msg)
    {
        for (int i = 0; i < msg.Players_item_list.Count; ++i)
        {
            BJPlayerItem playerItem = msg.Players_item_list[i];
            if (playerItem.Player_id == CASGameContext.myId)
            {
                myItem = playerItem;
            }
            else if (playerItem.Player_id == CASGameContext.opponentId)
            {
                opponentItem = playerItem;
            }
        }
    }

    public void OnBJBuyItemResponseMessage(BJBuyItemResponseMessage msg)
    {
        BJPlayerItem newPlayerItem = new BJPlayerItem();
        newPlayerItem.Slug = msg.Slug;
        // The duration comes from store info, not the message; an unknown slug gives 0, which the
        // setter turns into an empty slot.
        newPlayerItem.Left_time = GetItemInfo(msg.Slug).duration;

        // buy item for myself
        if (msg.Owner_id == CASGameContext.myId)
        {
            if (msg.Buyer_id == CASGameContext.myId)
            {
                // The chip balance is updated only when the local player paid.
                CASUserContext.chips = msg.Buyer_left_chips;
            }

            newPlayerItem.Player_id = CASGameContext.myId;
            myItem = newPlayerItem;
        }
        // buy item for the opponent
        else if (msg.Owner_id == CASGameContext.opponentId)
        {
            if (msg.Buyer_id == CASGameContext.myId)
            {
                CASUserContext.chips = msg.Buyer_left_chips;
            }
            
            newPlayerItem.Player_id = CASGameContext.opponentId;
            opponentItem = newPlayerItem;
        }

        if (OnNewItemBoughtEvent != null)
        {
            OnNewItemBoughtEvent(msg.Buyer_id, msg.Owner_id, msg.Slug);
        }
    }

    public void OnBJErrorMessage(BJErrorMessage msg)
    {
        bool expectedError = true;

        // An undefined-item error triggers a fresh store list request, whose response rebuilds the
        // maps through InitData. Only the four listed errors are logged; others pass silently
        // here.
        switch (msg.Error)
        {
            case BJError.BUY_UNDEFINED_DURATION_SHOP_ITEM:
                SendGetStoreItemsMessage();
                break;
            case BJError.PLAYER_HAS_NO_ENOUGH_CHIPS:
                break;
            case BJError.GIVE_GIFT_CAN_NOT_BUY_ITEM_BY_SELF:
                break;
            case BJError.GIVE_GIFT_FAIL_WHEN_ALREADY_GIVEN:
                break;
            default:
                expectedError = false;
                break;
        }

        if (expectedError)
            CASDebug.LogError("Received error when buying item: " + msg.Error);
    }

    /// <summary>
    /// Requests only the opponent's item, since the local item is already tracked by its own slot.
    /// </summary>
    public void OnBJStartGameMessage(BJStartGameMessage msg)
    {
        // we don't know the opponent's item yet, get it from the server
        List<long> ids = new List<long>() { CASGameContext.opponentId };
        SendGetPlayersItemsMessage(ids);
    }

    public void OnBJGroupGameResultMessage(BJGroupGameResultMessage msg)
    {
        // clear the other player's item when he leaves the game
        if (msg.LeavingPlayerId == CASGameContext.opponentId)
        {
            // Clearing the slot raises status-changed for the opponent if it held an item.
            // OnOpponentLeftEvent then lets the button container disable the gift button.
            opponentItem = null;

            if (OnOpponentLeftEvent != null)
            {
                OnOpponentLeftEvent();
            }
        }
    }

    #endregion

    #region data accessors

    /// <summary>
    /// Builds a new list on each call; an unknown category logs an error and returns an empty list.
    /// </summary>
    public List<string> GetItemSlugsForCategory(string categoryName)
    {
        if (categoryToItemsMap.ContainsKey(categoryName))
        {
            List<BJDurationItem> items = categoryToItemsMap[categoryName];
            List<string> itemSlugs = new List<string>();
            for (int i = 0; i < items.Count; ++i)
            {
                itemSlugs.Add(items[i].Slug);
            }
            return itemSlugs;
        }
        
        CASDebug.LogError("No items for category: " + categoryName);
        return new List<string>();
    }

    /// <summary>
    /// Unknown slugs get a placeholder with an empty slug, price 100 and duration 0, so their
    /// iconName and prefabName are empty.
    /// </summary>
    public CASInGameStoreItemInfo GetItemInfo(string slug)
    {
        if (itemsSlugToInfoMap.ContainsKey(slug))
        {
            return itemsSlugToInfoMap[slug];
        }

        // return default value
        return new CASInGameStoreItemInfo
        {
            name = "Placeholder",
            price = 100,
            duration = 0
        };
    }
    
    #endregion
}
