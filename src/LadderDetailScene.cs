/*
 * Shows a ladder for one range in either player or gang mode; gang mode is chosen by a non-null
 * gangInfo. The Open overloads instantiate the scene prefab, set its context and push it. On
 * appearance, the scene requests the selected filter's ladder over the socket and sets up the
 * view. Successful responses are cached per filter. Switching filters either redraws from the
 * cache, or disables the scene and sends a request, and the scene is re-enabled when any response
 * arrives. Tapping a row opens a hideout in gang mode, or a player detail scene otherwise.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LadderDetailScene : HNNGUIScene
{
    LADDER_RANGE range;
    HNPlayer playerInfo;
    /// <summary>
    /// Each Open overload sets only one of playerInfo and gangInfo, so the other stays null.
    /// </summary>
    TGangBrief gangInfo;
    LadderDetailSceneViewController vc;

    [HideInInspector]
    public bool showMenuButton = true;

    private class LadderSet
    {
        public LadderSet(List<TLadderInfo> topLadders, List<TLadderInfo> ladders)
        {
            this.topLadders = topLadders;
            this.ladders = ladders;
        }

        public List<TLadderInfo> topLadders;
        public List<TLadderInfo> ladders;
    }

    /// <summary>
    /// Holds the last successful response for each filter. Entries are replaced on each new
    /// response and are not cleared here.
    /// </summary>
    private Dictionary<LADDER_FILTER, LadderSet> filterToLadderMap = new Dictionary<LADDER_FILTER, LadderSet>();
    LADDER_FILTER mSelectedFilter = LADDER_FILTER.MOST_WANTED; // The initial filter type
    /// <summary>
    /// Maximum number of rows kept when a shitlist ladder is trimmed.
    /// </summary>
    static readonly int LADDER_ITEM_MAX_LIMIT = 20;


    /// <summary>
    /// The row to highlight: the gang's id in gang mode, otherwise the player's id.
    /// </summary>
    long highlightId
    {
        get
        {
            return IsGangLadder() ? gangInfo.Id : playerInfo.Id;
        }
    }


    /// <summary>
    /// Setting the same filter does nothing. A cached filter is redrawn at once. An uncached filter
    /// disables the scene until OnLadderResponseMessage re-enables it.
    /// </summary>
    private LADDER_FILTER selectedFilter
    {
        get
        {
            return mSelectedFilter;
        }
        set
        {
            if (mSelectedFilter == value)
                return;

            mSelectedFilter = value;

            if (filterToLadderMap.ContainsKey(mSelectedFilter))
            {
                string text = GetTextForFilterType(mSelectedFilter);

                LadderSet ls = filterToLadderMap[mSelectedFilter];

                vc.RefreshLadderContent(ls.topLadders, ls.ladders, highlightId, text, IsGangLadder());
            }
            else
            {
                this.Enable = false;
                SendLadderMessage(mSelectedFilter);
            }
        }
    }
    
    public override void Start()
    {
        vc = viewController as LadderDetailSceneViewController;
    }

    bool IsGangLadder()
    {
        return gangInfo != null;
    }

    /// <summary>
    /// True only in gang mode when the local player's gang id equals the shown gang's id.
    /// </summary>
    bool IsMyGangLadder()
    {
        if (IsGangLadder())
        {
            TPlayerGangBrief playerGangInfo = UserContext.instance.me.Gang_info;
            if (playerGangInfo != null && playerGangInfo.Id == gangInfo.Id)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the gang's id in gang mode; both of the other branches send the player's id.
    /// </summary>
    void SendLadderMessage(LADDER_FILTER filter)
    {
        LadderMessage msg = new LadderMessage();
        msg.Range = range;
        msg.Filter = filter;
        if (IsGangLadder())
        {
            msg.Request_id = gangInfo.Id;
        }
        else if (msg.Range == LADDER_RANGE.GANGMATES)
        {
            msg.Request_id = playerInfo.Id;
        }
        else
        {
            msg.Request_id = playerInfo.Id;
        }
        SocketsManager.instance.Send(msg);
    }

    /// <summary>
    /// A null list becomes empty. Only shitlists with more than 20 rows are cut to a window of 20
    /// around centeredId. With 30 rows, index 3 gives rows 0–19, index 25 (above 19) gives rows
    /// 10–29, and index 15 gives rows 5–24. An id that is not found yields -1 and the first 20
    /// rows.
    /// </summary>
    List<TLadderInfo> LimitLength(List<TLadderInfo> theLadder, long centeredId)
    {
        if (theLadder == null)
        {
            return new List<TLadderInfo>();
        }

        if (range != LADDER_RANGE.SHITLIST || theLadder.Count <= LADDER_ITEM_MAX_LIMIT)
        {
            return theLadder;
        }

        int centeredIdx = theLadder.FindIndex(delegate(TLadderInfo info) { return info.Id == centeredId; });

        if (centeredIdx < LADDER_ITEM_MAX_LIMIT / 2)
        {
            return theLadder.GetRange(0, LADDER_ITEM_MAX_LIMIT);
        }
        else if (centeredIdx > theLadder.Count - 1 - LADDER_ITEM_MAX_LIMIT / 2)
        {
            return theLadder.GetRange(theLadder.Count - LADDER_ITEM_MAX_LIMIT, LADDER_ITEM_MAX_LIMIT);
        }
        else
        {
            return theLadder.GetRange(centeredIdx - LADDER_ITEM_MAX_LIMIT / 2, LADDER_ITEM_MAX_LIMIT);
        }
    }

    public void OnMostWanted()
    {
        selectedFilter = LADDER_FILTER.MOST_WANTED;
    }

    public void OnMostWealthy()
    {
        selectedFilter = LADDER_FILTER.MOST_WEALTHY;
    }
    
    public void OnMostCrooked()
    {
        selectedFilter = LADDER_FILTER.MOST_CROOKED;
    }
    
    public void OnHighRoller()
    {
        selectedFilter = LADDER_FILTER.HIGH_ROLLER;
    }

    /// <summary>
    /// Senders without a LadderItem are ignored.
    /// </summary>
    public override void HandleUIEventWithObject(string eventName, GameObject sender)
    {
        LadderItem item = sender.GetComponent<LadderItem>();
        if (item)
        {
            OnLadderItemClicked(item);
        }
    }

    /// <summary>
    /// In gang mode the row id is passed to HideoutScene, including the player's own gang.
    /// </summary>
    void OnLadderItemClicked(LadderItem item)
    {
        // Open player detail scene when player clicks on an item.
        // No need to process for my player item.
        if (IsGangLadder())
        {
            HideoutScene.Open(item.Id);
        }
        else if (item.Id != playerInfo.Id)
        {
            OpenPlayerDetailScene(item.Id);
        }
    }

    /// <summary>
    /// Disables this scene before leaving it. The local player's id opens their own detail scene.
    /// </summary>
    void OpenPlayerDetailScene(long playerId)
    {
        this.Enable = false;
        if (playerId == UserContext.instance.me.Id)
        {
            MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.MOVE_RIGHT);
        }
        else
        {
            OpponentDetailScene.PrepareToOpen(playerId, HNSceneManager.SCENE_TRANSITION.MOVE_RIGHT);
        }
    }

    /// <summary>
    /// Opens the opponent scene with the received player and copies the shitlist flag onto it.
    /// </summary>
    public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
    {
        OpponentDetailScene opponentScene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.MOVE_RIGHT, false);
        opponentScene.shitlisted = msg.Is_in_shitlist;
        return true;
    }

    public void OnMenu()
    {
        HNScene prevScene = HNSceneManager.instance.GetPrevScene();
        //If user came here from ladder home page, go back to ladder home page scene
        if (prevScene != null && prevScene.GetType() == typeof(LadderHomePageScene))
        {
            OnBack();
        }
        else
        {
            LadderHomePageScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.MOVE_RIGHT);
        }
    }

    public void OnBack()
    {
        HNSceneManager.instance.PopScene(this);
    }

    /// <summary>
    /// Re-enables first, so a response for another range or a failed one still unlocks the scene.
    /// Failures show the server description and cache nothing. A successful response is drawn only
    /// if its filter is still the selected one, since the user may have switched meanwhile.
    /// </summary>
    public void OnLadderResponseMessage(LadderResponseMessage msg)
    {
        Enable = true;

        if (msg.Range != range)
            return;

        if (msg.Code != LADDER_CODE.SUCCESS)
        {
            AlertDialogModule.Alert(string.Empty, msg.Desc, HNStrings.Get(HNString.OK));
            return;
        }
        
        LadderSet ls = new LadderSet(msg.Top10, msg.Ladder);
        // Both ranges go through LimitLength centred on the player, but it only trims shitlists.
        if (range == LADDER_RANGE.SHITLIST)
        {
            ls.ladders = LimitLength(ls.ladders, playerInfo.Id);
        }
        else if (range == LADDER_RANGE.GANGMATES)
        {
            ls.ladders = LimitLength(ls.ladders, playerInfo.Id);
        }
        filterToLadderMap[msg.Filter] = ls;

        if (msg.Filter == selectedFilter)
        {
            string text = GetTextForFilterType(selectedFilter);
            vc.RefreshLadderContent(ls.topLadders, ls.ladders, highlightId, text, IsGangLadder());
        }

        // When world ladder's filter is national, we should update the range name.
        // That range name is a country name, so we have to get it from ladder response.
        if (msg.Range == LADDER_RANGE.NATIONAL && !string.IsNullOrEmpty(msg.Country_name))
        {
            vc.SetRangeNameText(msg.Country_name);
        }
    }

    public static LadderDetailScene Open(LADDER_RANGE range, HNPlayer playerInfo, HNSceneManager.SCENE_TRANSITION transition)
    {
        LadderDetailScene scene = InstantiateScene();
        scene.range = range;
        scene.playerInfo = playerInfo;

        HNSceneManager.instance.PushScene(scene, transition);
        return scene;
    }

    public static LadderDetailScene Open(LADDER_RANGE range, TGangBrief gangInfo, HNSceneManager.SCENE_TRANSITION transition, bool showMenuButton = true)
    {
        LadderDetailScene scene = InstantiateScene();
        scene.range = range;
        scene.gangInfo = gangInfo;
        scene.showMenuButton = showMenuButton;

        HNSceneManager.instance.PushScene(scene, transition);
        return scene;
    }

    /// <summary>
    /// Loads the scene prefab from the SaloonGui group, clones it and returns its LadderDetailScene
    /// component.
    /// </summary>
    static LadderDetailScene InstantiateScene()
    {
        GameObject prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "LadderDetailScene");
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        LadderDetailScene scene = go.GetComponent<LadderDetailScene>();
        return scene;
    }

    /// <summary>
    /// Requests data and builds the basic view only while the selected filter has nothing cached.
    /// Appearing again after a pushed scene therefore keeps the existing content.
    /// </summary>
    public override void SceneDidAppear()
    {
        base.SceneDidAppear();

        if (!filterToLadderMap.ContainsKey(mSelectedFilter))
        {
            SendLadderMessage(selectedFilter);
            InitBasicUI();
        }
    }

    /// <summary>
    /// Collects the keys the view controller reads in LoadData. The GANGMATES path reads
    /// playerInfo.Gang_info.Name, so the player must have gang info.
    /// </summary>
    void InitBasicUI()
    {
        Hashtable args = new Hashtable();
        args.Add("range", range);
        args.Add("showMenuButton", showMenuButton);
        if (IsGangLadder())
        {
            args["isGangLadder"] = true;
            args["gangName"] = gangInfo.Name;
        }
        else if (range == LADDER_RANGE.GANGMATES)
        {
            args["isGangLadder"] = false;
            args["playerName"] = playerInfo.Name;
            args["gangName"] = playerInfo.Gang_info.Name;
            string rangeTitle = GetTextForIndividualRangeType(range);
            args["rangeName"] = rangeTitle;
        }
        else
        {
            args["isGangLadder"] = false;
            args["playerName"] = playerInfo.Name;
            string rangeTitle = GetTextForIndividualRangeType(range);
            args["rangeName"] = rangeTitle;
        }
        vc.LoadData(args);
    }
    /// <summary>
    /// Ranges not listed return an empty string. GANGMATES uses the player's gang name instead of a
    /// localized label.
    /// </summary>
    string GetTextForIndividualRangeType(LADDER_RANGE range)
    {
        string text = string.Empty;
        switch (range)
        {
            case LADDER_RANGE.GANG:
                text = HNStrings.Get("GangRankButtonText");
                break;

            case LADDER_RANGE.WORLD:
                text = HNStrings.Get("WorldRankButtonText");
                break;

            case LADDER_RANGE.NATIONAL:
                text = HNStrings.Get("NationalRankButtonText");
                break;

            case LADDER_RANGE.NEARBY:
                text = HNStrings.Get("NearbyRankButtonText");
                break;

            case LADDER_RANGE.SHITLIST:
                text = HNStrings.Get("ShitlistRankButtonText");
                break;

            case LADDER_RANGE.GANGMATES:
                text = playerInfo.Gang_info.Name;
                break;
        }

        return text;
    }

    /// <summary>
    /// GANG gets the gang heading; every other range gets the gunslinger heading.
    /// </summary>
    string GetTextForRangeType(LADDER_RANGE range)
    {
        if (range == LADDER_RANGE.GANG)
        {
            return HNStrings.Get("TopGangs");
        }
        else
        {
            return HNStrings.Get("TopGunslingers");
        }
    }

    /// <summary>
    /// Maps a filter to the heading of its value column. Unlisted filters give an empty string.
    /// </summary>
    string GetTextForFilterType(LADDER_FILTER filter)
    {
        string text = string.Empty;
        switch (filter)
        {
            case LADDER_FILTER.MOST_WANTED:
                text = HNStrings.Get("REWARD");
                break;

            case LADDER_FILTER.MOST_WEALTHY:
                text = HNStrings.Get("SILVER1");
                break;

            case LADDER_FILTER.MOST_CROOKED:
                text = HNStrings.Get("STOLEN");
                break;

            case LADDER_FILTER.HIGH_ROLLER:
                text = HNStrings.Get("TOTAL_CHIPS");
                break;
        }

        return text;
    }

    /// <summary>
    /// Builds a successful response from generated data after 0.1 seconds and feeds it through the
    /// normal response handler.
    /// </summary>
    IEnumerator MockLadderResponseMessage(LADDER_RANGE range, LADDER_FILTER filter)
    {
        yield return new WaitForSeconds(0.1f);

        LadderResponseMessage msg = new LadderResponseMessage();
        msg.Range = range;
        msg.Filter = filter;
        LadderSet ls = GetMockLadderData(filter);
        msg.Top10 = ls.topLadders;
        msg.Ladder = ls.ladders;
        msg.Code = LADDER_CODE.SUCCESS;

        OnLadderResponseMessage(msg);
    }

    /// <summary>
    /// Outside SHITLIST and GANGMATES, the top list and ladder both get 1–10 rows, because the
    /// integer Random.Range excludes its max. Those two ranges get 0–24 ladder rows and an empty
    /// top list. Values fall with rank: size 3 gives top values 3703701, 2469134 and 1234567. Rank
    /// and id start at 0.
    /// </summary>
    LadderSet GetMockLadderData(LADDER_FILTER filter)
    {
        List<TLadderInfo> top10 = new List<TLadderInfo>();
        int size = 0;

        if (range != LADDER_RANGE.SHITLIST && range != LADDER_RANGE.GANGMATES)
        {
            size = Random.Range(1, 11);
            for (int i = 0; i < size; ++i)
            {
                TLadderInfo info = new TLadderInfo();
                info.Rank = i;
                info.Id = i;
                info.Name = filter.ToString() + i.ToString();
                info.Value = (size - i) * 1234567;

                top10.Add(info);
            }
        }
        else
        {
            size = Random.Range(0, 25);
        }

        List<TLadderInfo> ladder = new List<TLadderInfo>();
        for (int i = 0; i < size; ++i)
        {
            TLadderInfo info = new TLadderInfo();
            info.Rank = i;
            info.Id = i;
            info.Name = filter.ToString() + i.ToString();
            info.Value = (size - i) * 654321;

            ladder.Add(info);
        }

        return new LadderSet(top10, ladder);
    }
}
