/*
 * Shows chats as a scrolling list of message cells under three tabs: general, postmaster, and
 * headhunter (gang invitations or applications). Refresh splits the chats into postmaster and
 * general lists and picks a tab. The tab's cells are rebuilt, reusing existing cells keyed by chat
 * id, and stacked around one focused cell pinned at CELL_POSITION_BASE_Y. Each frame, Update marks
 * incoming unread chats that sit fully inside the clip window as read and queues their ids in
 * pendingReadChats. Checkbox callbacks do nothing until Refresh has run once. RemoveCell deletes a
 * cell from the current tab and restacks the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class TelegramListViewController : HNViewController
{
    public static readonly string SENDER_NAME_POSTMASTER = "POSTMASTER";
	private static readonly string RECEIVED_MESSAGE_PREFAB = "ReceivedMessagePrefab";
	private static readonly string SENT_MESSAGE_PREFAB = "SentMessagePrefab";
    private static readonly float CELL_POSITION_BASE_Y = -200;
    /// <summary>
    /// Negative on purpose: SortCells subtracts it going up and adds it going down, so either way
    /// neighbouring cells end up 20 units apart.
    /// </summary>
    private static readonly float CELL_VERTICAL_PADDING = -20;
    /// <summary>
    /// Height of the fixed header; the clip window starts this far below the top of the screen.
    /// </summary>
    private static readonly float TITLE_PART_HEIGHT = 185;

    public GameObject backButton;

    public UICheckbox filterPostmaster;
    public UICheckbox filterGeneral;
    public UICheckbox filterHeadhunter;
    public GameObject fixedUIPart;
    public Transform cellRoot;
    public UIPanel clippingPanel;
    public UIDraggablePanel draggablePanel;

    private bool dataLoadedFlag = false;
    /// <summary>
    /// Stays NONE until a tab is first shown; after that ClassifyChatsAndDecideInitFilter keeps
    /// returning it instead of choosing again.
    /// </summary>
    private TelegramListViewController.FilterType currentFilter = FilterType.NONE;
    private List<TChat> postmasterChats = new List<TChat>();
    private Dictionary<int, TelegramCellController> postmasterCells = new Dictionary<int, TelegramCellController>();
    private List<TChat> generalChats  = new List<TChat>();
    private Dictionary<int, TelegramCellController> generalCells = new Dictionary<int, TelegramCellController>();
    /// <summary>
    /// Headhunter cells are kept by position: cell i shows invitation or application i.
    /// </summary>
    private List<TelegramCellController> headhunterCells = new List<TelegramCellController>();

    /// <summary>
    /// Chat ids marked read locally. Each id appears once, because AddToPendingReadChats skips
    /// duplicates.
    /// </summary>
    public List<int> pendingReadChats;

    /// <summary>
    /// Set after each tab switch so the next Update changes the clip height once. The sign
    /// alternates, so the height goes +0.001 then -0.001 and ends where it started.
    /// </summary>
    private bool needModifyClipRange = false;
    private bool addClipRange = false;

    /// <summary>
    /// Fixes the visible area to a 640-wide virtual screen below the header. The height is scaled
    /// by aspect ratio using integer division. For a 640x1136 screen: height 1136, clippingHeight
    /// 951, centre y -660.5, so the window spans y -185 to -1136.
    /// </summary>
    private void InitClippingRange()
    {
        clippingPanel.transform.localPosition = Vector3.zero;
        float height = 640 * Screen.height / Screen.width;
        float clippingHeight = height - TITLE_PART_HEIGHT;
        float posY = -(clippingHeight / 2 + TITLE_PART_HEIGHT);
        clippingPanel.clipRange = new Vector4(0, posY, 640, clippingHeight);
    }

    #region LifeCycle

    public void Update()
    {
        if (needModifyClipRange)
        {
            clippingPanel.clipRange = new Vector4(0, clippingPanel.clipRange.y, 640, clippingPanel.clipRange.w + (addClipRange ? 0.001f : -0.001f));
            addClipRange = !addClipRange;
            needModifyClipRange = false;
        }

        // Reassigned every frame, so checkbox toggles always reach the three OnActivate handlers
        // on this object.
        filterGeneral.eventReceiver = gameObject;
        filterGeneral.functionName = "OnActivateGeneral";

        filterPostmaster.eventReceiver = gameObject;
        filterPostmaster.functionName = "OnActivatePostmaster";

        filterHeadhunter.eventReceiver = gameObject;
        filterHeadhunter.functionName = "OnActiveHeadhunter";

        Dictionary<int, TelegramCellController> cells;
        // Any tab other than POSTMASTER reads generalCells. Headhunter cells are not chats, so
        // read tracking is skipped for that tab.
        cells = currentFilter == FilterType.POSTMASTER ? postmasterCells : generalCells;
        if (currentFilter != FilterType.HEADHUNTER)
        {
            UpdateCellsReadStatus(cells);
        }
    }

    /// <summary>
    /// A cell counts as seen only when its top (py) is below the clip top and its bottom (py -
    /// height) is above the clip bottom. With the window -185..-1136, a cell at -200 with height
    /// 150 (bottom -350) is marked read.
    /// </summary>
    private void UpdateCellsReadStatus(Dictionary<int, TelegramCellController> cells)
    {
        float topBound = clippingPanel.clipRange.y + clippingPanel.clipRange.w / 2;
        float bottomBound = clippingPanel.clipRange.y - clippingPanel.clipRange.w / 2;

        foreach (TelegramCellController cell in cells.Values)
        {
            // skip cells sent by me, already read, or not laid out yet
            float height = cell.height;
			if (cell.chat.Is_send_from_me 
			    || cell.chat.Is_read
			    || height == 0)
			{
				continue;
			}

            float py = cell.transform.localPosition.y;
            float ny = py - height;
            if (py < topBound && ny > bottomBound)
            {
                AddToPendingReadChats(cell.chat.Chat_id);
                // Setting Is_read here keeps this chat from being counted again on later frames,
                // so the shared unread counter drops once per chat.
                cell.chat.Is_read = true;

                TelegramUpdater.instance.currentUnread--;
            }
        }
    }

    public void Reset()
    {
        pendingReadChats.Clear();
        // Makes the checkbox handlers ignore events again until the next Refresh.
        dataLoadedFlag = false;
    }
    #endregion

    #region Events

    private enum FilterType
    {
        NONE,
        GENERAL,
        POSTMASTER, 
        HEADHUNTER,
    }

    /// <summary>
    /// Chats the player has just sent force the general tab, focused on the latest one they sent;
    /// otherwise the classified default tab is shown.
    /// </summary>
    public void Refresh(List<TChat> chats, bool hasNewSendFromMe)
    {
        postmasterChats.Clear();
        generalChats.Clear();

        TelegramListViewController.FilterType defaultFilter = ClassifyChatsAndDecideInitFilter(chats);
        
        if (hasNewSendFromMe)
        {
            CheckOption(FilterType.GENERAL);
            InitForFocusOnLatestSent();
        }
        else
        {
            CheckOption(defaultFilter);
            SwitchTo(defaultFilter);
        }
        // Set only at the end, so any checkbox callback raised by CheckOption during the first
        // load returns early instead of switching tabs a second time.
        dataLoadedFlag = true;
    }

    private void CheckOption(TelegramListViewController.FilterType option)
    {
        filterGeneral.isChecked = option == FilterType.GENERAL;
        filterPostmaster.isChecked= option == FilterType.POSTMASTER;
        filterHeadhunter.isChecked = option == FilterType.HEADHUNTER;
    }

    /// <summary>
    /// Gang chats always count as postmaster. Personal chats count when the opponent name starts
    /// with the literal POSTMASTER or its localized string. Every other chat type is false.
    /// </summary>
    public static bool IsFromPostMaster(TChat chat)
    {
		if (chat.Chat_type == TChatType.gang) return true;
		
        if ((chat.Chat_type == TChatType.personal))
        {
            if (chat.Opponent_name.StartsWith(SENDER_NAME_POSTMASTER) 
                || chat.Opponent_name.StartsWith(HNStrings.Get("POSTMASTER")))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the two lists in input order. For postmaster chats any unread chat counts; for general
    /// chats only unread incoming ones do. Without a current tab, the priority is: new general
    /// message, then postmaster unread, then unhandled headhunter items, then general. For example,
    /// postmaster unread with no new general message gives POSTMASTER.
    /// </summary>
    private FilterType ClassifyChatsAndDecideInitFilter(List<TChat> chats)
    {
        bool hasNewMessage = false;
        bool hasPostmasterUnRead = false;
        for (int i = 0; i < chats.Count; ++i)
        {
            if (IsFromPostMaster(chats[i]))
            {
                postmasterChats.Add(chats[i]);
                if (!chats[i].Is_read)
                {
                    hasPostmasterUnRead = true;
                }
            }
            else
            {
                generalChats.Add(chats[i]);
                if (!chats[i].Is_read && !chats[i].Is_send_from_me)
                {
                    hasNewMessage = true;
                }
            }
        }

        if (currentFilter != FilterType.NONE)
        {
            return currentFilter;
        }

        bool hasHeadhunterUnHandled = UserContext.instance.unhandledHeadhunterMessageCount > 0;
        if (hasNewMessage)
        {
            return FilterType.GENERAL;
        }
        
        if (hasPostmasterUnRead)
        {
            return FilterType.POSTMASTER;
        }
        
        if (hasHeadhunterUnHandled)
        {
            return FilterType.HEADHUNTER;
        }

        return FilterType.GENERAL;
    }

    /// <summary>
    /// Returns cells in chat order; every chat id must have an entry in idToCells.
    /// </summary>
    private List<TelegramCellController> GetOrderedCells(List<TChat> chats, Dictionary<int, TelegramCellController> idToCells)
    {
        List<TelegramCellController> orderedCells = new List<TelegramCellController>();
        for (int i = 0; i < chats.Count; ++i)
        {
            orderedCells.Add(idToCells[chats[i].Chat_id]);
        }
        return orderedCells;
    }

    private void InitForFocusOnLatestSent()
    {
        InitClippingRange();
        DeactivateCells(postmasterCells);
        DeactivateCells(headhunterCells);
        // update generalCells & focus on latest send from me
        Dictionary<int, TelegramCellController> cells = UpdateTelegramCells(generalChats, generalCells);
        DestroyCells(generalCells);
        generalCells = cells;

        if (generalChats.Count > 0)
        {
            // The player's most recent sent chat is pinned at the base position, and the rest are
            // stacked around it.
            int focusIndex = GetLatestSentFromMeChatIndex();
            TelegramCellController targetCell = generalCells[generalChats[focusIndex].Chat_id];
            targetCell.transform.localPosition = new Vector3(-320f, CELL_POSITION_BASE_Y, 0f);

            List<TelegramCellController> sortedCells = GetOrderedCells(generalChats, generalCells);
            SortCells(sortedCells, focusIndex);
            CorrectPositions(sortedCells);
        }
        currentFilter = FilterType.GENERAL;
        needModifyClipRange = true;
    }

    private void SwitchTo(TelegramListViewController.FilterType targetFilter)
    {
        InitClippingRange();
        if (targetFilter == FilterType.HEADHUNTER)
        {
            ShowHeadhunterMessages(targetFilter);
        }
        else
        {
            ShowTelegramMessages(targetFilter);
        }
        currentFilter = targetFilter;
        needModifyClipRange = true;
    }

    private void ShowTelegramMessages(TelegramListViewController.FilterType targetFilter)
    {
        DeactivateCells(headhunterCells);

        List<TChat> chats = null;
        Dictionary<int, TelegramCellController> oldCells;
        // Any filter other than GENERAL shows the postmaster list.
        if (targetFilter == FilterType.GENERAL)
        {
            chats = generalChats;
            oldCells = generalCells;
            DeactivateCells(postmasterCells);
        }
        else
        {
            chats = postmasterChats;
            oldCells = postmasterCells;
            DeactivateCells(generalCells);
        }

        // reset the cell position 
        Dictionary<int, TelegramCellController> cells = UpdateTelegramCells(chats, oldCells);
        // Returns -1 for an empty list, which is why the layout below is guarded by the count
        // check.
        int focusIndex = GetFocusedCellIndex(chats);
        if (chats.Count > 0)
        {
            TelegramCellController targetCell = cells[chats[focusIndex].Chat_id];
            targetCell.transform.localPosition = new Vector3(-320f, CELL_POSITION_BASE_Y, 0f);

            List<TelegramCellController> sortedCells = GetOrderedCells(chats, cells);
            SortCells(sortedCells, focusIndex);
            CorrectPositions(sortedCells);
        }

        // Called after layout; by now oldCells holds only cells whose chats left this list.
        DestroyCells(oldCells);
        if (targetFilter == FilterType.GENERAL)
        {
            generalCells = cells;
        }
        else
        {
            postmasterCells = cells;
        }
    }

    /// <summary>
    /// The last cell is pinned at the base position, so every other headhunter cell is stacked
    /// above it.
    /// </summary>
    private void ShowHeadhunterMessages(TelegramListViewController.FilterType targetFilter)
    {
        DeactivateCells(postmasterCells);
        DeactivateCells(generalCells);

        headhunterCells = UpdateHeadhunterCells(headhunterCells);
        if (headhunterCells.Count > 0)
        {
            int index = headhunterCells.Count - 1;
            TelegramCellController targetCell = headhunterCells[index];
            targetCell.transform.localPosition = new Vector3(-320f, CELL_POSITION_BASE_Y, 0f);
            SortCells(headhunterCells, index);
            CorrectPositions(headhunterCells);
        }
    }

    /// <summary>
    /// Only hides cells; they stay in their collection so a later switch can reuse them.
    /// </summary>
    private void DeactivateCells(Dictionary<int, TelegramCellController> cells)
    {
        foreach (TelegramCellController cell in cells.Values)
        {
            NGUITools.SetActive(cell.gameObject, false);
        }
    }

    private void DeactivateCells(List<TelegramCellController> cells)
    {
        for (int i = 0; i < cells.Count; ++i)
        {
            NGUITools.SetActive(cells[i].gameObject, false);
        }
    }

    /// <summary>
    /// Builds a new map in chat order. Cells already in oldCells are shown, refreshed and moved out
    /// of oldCells; other chats get a cell from the sent or received prefab. A chat whose cell
    /// cannot be created gets no entry. For a repeated id, the earlier cell is destroyed and a new
    /// one replaces it.
    /// </summary>
    private Dictionary<int, TelegramCellController> UpdateTelegramCells(List<TChat> chats, Dictionary<int, TelegramCellController> oldCells)
    {
        Dictionary<int, TelegramCellController> cells = new Dictionary<int, TelegramCellController>();
        for (int i = 0; i < chats.Count; ++i)
        {
            TChat chat = chats[i];
            if (oldCells.ContainsKey(chat.Chat_id))
            {
                NGUITools.SetActive(oldCells[chat.Chat_id].gameObject, true);
                oldCells[chat.Chat_id].Refresh();
                if (cells.ContainsKey(chat.Chat_id))
                {
                    HNDebug.LogWarning("Duplicated chat id: " + chat.Chat_id.ToString());                
                    GameObject.Destroy(cells[chat.Chat_id].gameObject);
                    cells.Remove(chat.Chat_id);
                }
                cells.Add(chat.Chat_id, oldCells[chat.Chat_id]);
                oldCells.Remove(chat.Chat_id);
            }
            else
            {
                if (cells.ContainsKey(chat.Chat_id))
                {
                    HNDebug.LogWarning("Duplicated chat id: " + chat.Chat_id.ToString());                
                    GameObject.Destroy(cells[chat.Chat_id].gameObject);
                    cells.Remove(chat.Chat_id);
                }
                string prefabPath = chat.Is_send_from_me ?  SENT_MESSAGE_PREFAB : RECEIVED_MESSAGE_PREFAB;
                TelegramCellController cell = CreateCell(prefabPath);
                if (cell != null)
                {
                    cell.Init(chat);
                    cells.Add(chat.Chat_id, cell);
                }
            }
        }
        return cells;
    }

    /// <summary>
    /// Item count comes from invitations when the player can receive them, else from applications,
    /// else 0. The list grows by creating cells or shrinks by destroying cells from the end. Each
    /// cell i is then filled with item i. For example, 2 cells and 5 invitations creates 3 cells; 2
    /// cells and 1 item destroys cell 1.
    /// </summary>
    private List<TelegramCellController> UpdateHeadhunterCells(List<TelegramCellController> cells)
    {
        int expectCount = 0;
        if (UserContext.instance.canReceiveGangInvitations)
        {
            expectCount = UserContext.instance.GetReceivedGangInvitations().Count;
        }
        else if (UserContext.instance.canReceiveGangApplications)
        {
            expectCount = UserContext.instance.GetReceivedGangApplications().Count;
        }

        for (int i = 0; i < expectCount; ++i)
        {
            if (i >= cells.Count)
            {
                TelegramCellController cell = CreateCell(RECEIVED_MESSAGE_PREFAB);
                if (cell != null)
                {
                    cells.Add(cell);
                }
            }
        }

        if (cells.Count > expectCount)
        {
            for (int i = cells.Count - 1; i >= expectCount; i--)
            {
                DestroyImmediate(cells[i].gameObject);
                cells.RemoveAt(i);
            }
        }

        for (int i = 0; i < cells.Count; ++i)
        {
            if (UserContext.instance.canReceiveGangInvitations)
            {
                cells[i].UpdateContentForInvitation(UserContext.instance.GetReceivedGangInvitations()[i]);
            }
            else if (UserContext.instance.canReceiveGangApplications)
            {
                cells[i].UpdateContentForApplication(UserContext.instance.GetReceivedGangApplications()[i]);
            }
            NGUITools.SetActive(cells[i].gameObject, true);
        }
        return cells;
    }

    /// <summary>
    /// Focuses the first unread incoming chat, or the last chat when there is none.
    /// </summary>
    private int GetFocusedCellIndex(List<TChat> chats)
    {
        for (int i = 0; i < chats.Count; ++i)
        {
            if (!chats[i].Is_read && !chats[i].Is_send_from_me)
            {
                return i;
            }
        }
        return chats.Count - 1;
    }

    /// <summary>
    /// Scans from the end for the newest chat the player sent; falls back to index 0 when there is
    /// none.
    /// </summary>
    private int GetLatestSentFromMeChatIndex()
    {
        for (int i = generalChats.Count - 1; i >= 0; --i)
        {
            if (generalChats[i].Is_send_from_me)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Positions are cell tops, with y increasing upward. Above the focus, each top is the previous
    /// top + 20 + its own height. Below it, each top is the previous top - 20 - the previous cell's
    /// height. Focus at -200 with height 100: a cell of height 80 above goes to -100, and the cell
    /// below goes to -320.
    /// </summary>
    private void SortCells(List<TelegramCellController> cells, int focusIndex)
    {
        TelegramCellController focusCell = cells[focusIndex];
        TelegramCellController refCell = null;

        float currentHeight = focusCell.transform.localPosition.y;
        for (int i = focusIndex - 1; i >= 0; i--)
        {
            refCell = cells[i];
            currentHeight = currentHeight - CELL_VERTICAL_PADDING + refCell.height;
            refCell.transform.localPosition = new Vector3(-320f, currentHeight, 0f);
        }

        currentHeight = focusCell.transform.localPosition.y;
        float currentCellHeight = focusCell.height;
        for (int i = focusIndex + 1; i < cells.Count; i++)
        {
            refCell = cells[i];
            currentHeight = currentHeight + CELL_VERTICAL_PADDING - currentCellHeight;
            currentCellHeight = refCell.height;
            refCell.transform.localPosition = new Vector3(-320f, currentHeight, 0f);
        }
    }

    /// <summary>
    /// Requires at least one cell. When the first cell sticks out above the window (inset 15) and
    /// the last bottom leaves a gap at the bottom, every cell moves down by that gap, but never
    /// past the point where the first top reaches the top bound. With bounds -200/-1121, first at
    /// 100 and last bottom at -500, the offset 621 is cut to 300.
    /// </summary>
    private void CorrectPositions(List<TelegramCellController> cells)
    {
        float topBound = clippingPanel.clipRange.y + clippingPanel.clipRange.w / 2 - 15;
        float bottomBound = clippingPanel.clipRange.y - clippingPanel.clipRange.w / 2 + 15;
        
        TelegramCellController first = cells[0];
        float pyFirst = first.transform.localPosition.y;

        TelegramCellController last = cells[cells.Count - 1];
        float pyLast = last.transform.localPosition.y;
        float heightLast = last.height;

        if (pyFirst > topBound && pyLast - heightLast > bottomBound)
        {
            float offset = pyLast - heightLast - bottomBound;

            pyFirst -= offset;
            if (pyFirst < topBound)
            {
                offset -= topBound - pyFirst;
            }

            for (int i = 0; i < cells.Count; ++i)
            {
                TelegramCellController cell = cells[i];
                float cy = cell.transform.localPosition.y - offset;
                cell.transform.localPosition = new Vector3(-320f, cy, 0f);
            }
        }
    }

    private TelegramCellController CreateCell(string prefabPath)
    {
        Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", prefabPath);
        if (prefab == null)
        {
            return null;
        }

        GameObject cellGb = Object.Instantiate(prefab) as GameObject;
        // The prefab's own UIPanel is removed so the cell is drawn by the enclosing panel, and
        // that panel's clip range applies to it.
        UIPanel panel = cellGb.GetComponent<UIPanel>();

        if (panel)
        {
            GameObject.Destroy(panel);
        }

        cellGb.transform.parent = cellRoot;
        cellGb.transform.localScale = Vector3.one;

        TelegramCellController cell = cellGb.GetComponent<TelegramCellController>();
        return cell;
    }

    /// <summary>
    /// Destroys every cell's GameObject, then empties the map; null is ignored.
    /// </summary>
    private void DestroyCells(Dictionary<int, TelegramCellController> cells)
    {
        if (cells == null)
        {
            return;
        }
        int[] keys = new int[cells.Count];
        cells.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; ++i)
        {
            GameObject.Destroy(cells[keys[i]].gameObject);
        }
        cells.Clear();
    }

    #endregion

    #region Start View Behaviors
    protected override void AddUIEventListeners()
    {
        BoxCollider[] colliders = fixedUIPart.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            // Checkbox clicks are handled by the checkbox eventReceiver that Update sets, so they
            // get no click listener here.
            if (colliders[i].gameObject.name.StartsWith("Checkbox"))
            {
                continue;
            }
            UIEventListener.Get(colliders[i].gameObject).onClick = OnClickEvent;
        }
        shouldResponse = true;
    }

    public override void OnClickEvent(GameObject go)
    {
        if (go == backButton)
        {
            Messenger.Broadcast(MessengerEventType.TELEGRAM_LIST_BACK_EVENT);
        }
    }

    public void OnActivateGeneral(bool isChecked)
    {
        if (!dataLoadedFlag)
        {
            return;
        }

        // Only the tab being checked switches; the unchecked event from the tab being left is
        // ignored.
        if (isChecked)
        {
            SwitchTo(FilterType.GENERAL);
        }
    }

    public void OnActivatePostmaster(bool isChecked)
    {
        if (!dataLoadedFlag)
        {
            return;
        }

        if (isChecked)
        {
            SwitchTo(FilterType.POSTMASTER);
        }
    }

    public void OnActiveHeadhunter(bool isChecked)
    {
        if (!dataLoadedFlag)
        {
            return;
        }

        if (isChecked)
        {
            SwitchTo(FilterType.HEADHUNTER);
        }
    }
    #endregion

    #region Cell Behaviors

    /// <summary>
    /// Creates the list on first use and ignores ids already queued.
    /// </summary>
    private void AddToPendingReadChats(int chatId)
    {
        if (pendingReadChats == null)
        {
            pendingReadChats = new List<int>();
        }
        if (pendingReadChats.Contains(chatId))
        {
            return;
        }
        pendingReadChats.Add(chatId);
    }

    /// <summary>
    /// Any tab other than POSTMASTER is treated as general. chatId must be in both the tab's cells
    /// and its chats, otherwise the lookup or RemoveAt throws. The remaining cells are restacked
    /// from CELL_POSITION_BASE_Y downward, ignoring the earlier focus. The first remaining chat
    /// sits at -200, or -220 if the removed chat was first. Each later cell sits at the previous y
    /// minus that cell's height minus 20.
    /// </summary>
    public void RemoveCell(int chatId)
    {
        Dictionary<int, TelegramCellController> cells;
        List<TChat> chats = null;
        if (currentFilter == FilterType.POSTMASTER)
        {
            cells = postmasterCells;
            chats = postmasterChats;
        }
        else
        {
            cells = generalCells;
            chats = generalChats;
        }

        TelegramCellController cell = cells[chatId];
        cells.Remove(chatId);

        // 修正一下各个cell的纵坐标
        int cellIndex = -1;
        float currentCellY = CELL_POSITION_BASE_Y;
        float currentHeight = 0f;
        
        for (int i = 0; i < chats.Count; ++i)
        {
            if (chats[i].Chat_id == chatId)
            {
                cellIndex = i;
                continue;
            }

            TelegramCellController refCell = cells[chats[i].Chat_id];
            float y = currentCellY - currentHeight + (i == 0 ? 0 : CELL_VERTICAL_PADDING);
            refCell.transform.localPosition = new Vector3(-320f, y, 0f);
            currentHeight = refCell.height;
            currentCellY = y;
        }

        chats.RemoveAt(cellIndex);

        // A removed chat is also queued as read.
        AddToPendingReadChats(chatId);

        GameObject.Destroy(cell.gameObject);
    }

    #endregion
}
