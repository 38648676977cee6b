/*
 * Shared store for the gang shown in the hideout. UpdateGangInfo requests member data over the
 * socket. OnGangInfoResponseMessage checks the reply, moves the local player to index 0 in their
 * own hideout, and passes the data to UpdateGangData, which rebuilds the id lookup and bumps
 * lastUpdatedVersion. Page, member, total and cache queries return null, zero or nothing until a
 * response has set dataIsReady. Role changes and removals edit the same gangData list in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class HideoutContext
{
    /// <summary>
    /// Set by both the constructor and GetInstance; Reset clears it so the next GetInstance builds
    /// a fresh, not-ready context.
    /// </summary>
    private static HideoutContext instance;

    private Dictionary<long, TGangPlayerBrief> idToGangPlayer = new Dictionary<long, TGangPlayerBrief>();
    private Dictionary<long, HNPlayer> idToCachedHNPlayer = new Dictionary<long, HNPlayer>();

    #region get set
    public TGang gangData { get; private set; }
    public bool dataIsReady { get; private set; }
    /// <summary>
    /// Incremented on each gang data replacement and each member removal, so a changed value
    /// signals that the member list changed.
    /// </summary>
    public int lastUpdatedVersion { get; private set; }
    public bool isRealPlayerGang { get { return dataIsReady && gangData != null && gangData.Gang_category == GANG_CATEGORY.GAME_GANG; } }
    #endregion

    #region event
    public delegate void OnGangMemberStatusChanged(GangPlayerStatusChangedMessage msg);
    public OnGangMemberStatusChanged onGangMemberStatusChangedEvent;
    #endregion

    #region Interface Methods

    public HideoutContext()
    {
        instance = this;
        this.dataIsReady = false;
        this.lastUpdatedVersion = 0;
    }
    public static HideoutContext GetInstance()
    {
        if (instance == null)
        {
            instance = new HideoutContext();
        }
        return instance;
    }

    public void Reset()
    {
        instance = null;
    }

    public void UpdateGangInfo(long gangId)
    {
        GangInfoMessage msg = new GangInfoMessage();
        msg.Gang_id = gangId;
        msg.List_type = GANG_LIST_MEMBER_TYPE.ALL;
        SocketsManager.instance.Send(msg);
    }

    public int GetGangTotalReward()
    {
        // Returns 0 until data has arrived; otherwise it sums every member's Bounty.
        if (!this.dataIsReady || this.gangData == null || this.gangData.Members == null)
        {
            return 0;
        }
        int ret = 0;
        for (int i = 0; i < this.gangData.Members.Count; ++i)
        {
            ret += this.gangData.Members[i].Bounty;
        }
        return ret;
    }
    /**
     * countPerPage doesn't take gang visit mode into consideration
     */
    public int GetMaxPage(int countPerPage)
    {
        if (!this.dataIsReady || this.gangData == null)
        {
            return 0;
        }
        int count = this.gangData.Members.Count;
        // my hideout exclude myself
        if (HideoutScene.instance.IsMyHideout())
        {
            // In the player's own hideout, the player at index 0 is left out of both the count and
            // the page size. Example: 10 members at 5 per page becomes 9 and 4, giving 3 pages;
            // elsewhere 10 and 5 give 2.
            count--;
            countPerPage--;
            // A lone member, or a page size of one, yields a single page.
            if (count == 0 || countPerPage == 0)
            {
                return 1;
            }
        }
        // Ceiling division: any remainder adds one more page.
        int ret = count / countPerPage;
        if (count % countPerPage > 0)
        {
            ret++;
        }
        return ret;
    }

    /**
     * @param page - 1 based page num
     */
    public ReadOnlyCollection<TGangPlayerBrief> GetPlayersForPage(int page, int countPerPage)
    {
        if (!this.dataIsReady || this.gangData == null)
        {
            return null;
        }
        int totalPage = GetMaxPage(countPerPage);
        if (page > totalPage)
        {
            HNDebug.LogError("Invalid Request: page - " + page + " avatar per page: " + countPerPage + " total players in this gang" + gangData.Members.Count);
            // An out-of-range page is logged and clamped to the last page.
            page = totalPage;
        }
        List<TGangPlayerBrief> ret = new List<TGangPlayerBrief>();
        int startPos = countPerPage * (page - 1);
        // my hideout, remove myself
        if (HideoutScene.instance.IsMyHideout())
        {
            // In the player's own hideout, every page starts with the local player, whom
            // OnGangInfoResponseMessage keeps at index 0.
            ret.Add(this.gangData.Members[0]);
            countPerPage--;
            // Example: page 2 at 5 per page in the player's own hideout uses 4 per page, so
            // startPos is 5 and members 5 to 8 follow member 0; elsewhere page 2 returns members 5
            // to 9.
            startPos = countPerPage * (page - 1) + 1;
        }
        for (int i = startPos; i < startPos + countPerPage; ++i)
        {
            if (i < this.gangData.Members.Count)
            {
                ret.Add(this.gangData.Members[i]);
            }
            else {
                break;
            }
        }
        return ret.AsReadOnly();
    }

    public ReadOnlyCollection<TGangPlayerBrief> GetAllGangMembers()
    {
        if (!this.dataIsReady || this.gangData == null)
        {
            return null;
        }
        return this.gangData.Members.AsReadOnly();
    }

    public TGangPlayerBrief GetGangPlayer(long id)
    {
        if (this.dataIsReady && this.idToGangPlayer.ContainsKey(id))
        {
            return this.idToGangPlayer[id];
        }
        return null;
    }

    public void UpdatePlayerGangMembership(long playerId, GANG_ROLE gangRole)
    {
        if (!this.dataIsReady || this.gangData == null || this.gangData.Members == null)
        {
            return;
        }
        for (int i = 0; i < this.gangData.Members.Count; ++i)
        {
            if (this.gangData.Members[i].Id == playerId)
            {
                // Only the first member with a matching id is changed.
                this.gangData.Members[i].Gang_role = gangRole;
                break;
            }
        }
    }

    public void RemoveGangMember(long playerId)
    {
        if (!this.dataIsReady || this.gangData == null || this.gangData.Members == null)
        {
            return;
        }
        for (int i = 0; i < this.gangData.Members.Count; ++i)
        {
            if (this.gangData.Members[i].Id == playerId)
            {
                // Removal also drops the id lookup entry and the cached player, resets
                // Member_count from the list size and bumps lastUpdatedVersion; an id not in the
                // list changes nothing.
                this.gangData.Members.RemoveAt(i);
                if (this.idToGangPlayer.ContainsKey(playerId))
                {
                    this.idToGangPlayer.Remove(playerId);
                }
                this.gangData.Member_count = (byte)this.gangData.Members.Count;
                this.lastUpdatedVersion++;

                // remove cached HNPlayer
                this.idToCachedHNPlayer.Remove(playerId);
                break;
            }
        }
    }

    /**
     * It supposed to cache full HNPlayer, even it's only partial from the backend server
     * It means, when getting this partial HNPlayer from cache, it's up to caller to check and send request to
     * the backend server to get full data
     */
    public void CacheHNPlayerInfo(HNPlayer player)
    {
        // Players are only cached once gang data has arrived, so earlier calls are ignored. A
        // newer entry for the same id replaces the old one.
        if (this.dataIsReady)
        {
            this.idToCachedHNPlayer[player.Id] = player;
        }
    }

    /**
     * Get Cached HNPlayer, it will be partial HNPlayer type if from the backend server
     */
    public HNPlayer GetCachedHNPlayerInfo(long id)
    {
        if (this.dataIsReady && this.idToCachedHNPlayer.ContainsKey(id))
        {
            return this.idToCachedHNPlayer[id];
        }
        return null;
    }


    /*** Event Handlers ***/
    public void OnGangInfoResponseMessage(GangInfoResponseMessage msg)
    {
        // A reply with no gang data, or for a gang other than HideoutScene.gangId, is logged and
        // dropped, so it cannot overwrite the current gang.
        if (msg.Gang_data == null || HideoutScene.gangId != msg.Gang_data.Id)
        {
            HNDebug.LogError("[HideoutContext] Something is wrong! Received msg: " + msg + " Gang Id: " + HideoutScene.gangId);
            return;
        }

        if (msg.Result_code == GANG_INFO_CODE.SUCCESS)
        {
            //index 0 is reserved for me in my gang
            if (HideoutScene.instance.IsMyHideout())
            {
                int myIndex = -1;
                for (int i = 0; i < msg.Gang_data.Members.Count; ++i)
                {
                    if (msg.Gang_data.Members[i].Id == UserContext.instance.me.Id)
                    {
                        myIndex = i;
                        break;
                    }
                }
                // When myIndex is 0 the player is already first, and when it is -1 the player was
                // not found; in both cases the order is left as it is.
                if (myIndex > 0)
                {
                    //Move my entry to the front of the list
                    TGangPlayerBrief pBriefInfo = msg.Gang_data.Members[myIndex];
                    msg.Gang_data.Members.RemoveAt(myIndex);
                    msg.Gang_data.Members.Insert(0, pBriefInfo);
                }
            }
            this.UpdateGangData(msg.Gang_data);
        }
        else
        {
            HNDebug.LogError("Failed to get gang info for gang: " + HideoutScene.gangId + ". Error code: " + msg.Result_code);
            // GANG_NO_EXIST clears the data to null but still marks it ready; any other error code
            // keeps the previous data.
            if (msg.Result_code == GANG_INFO_CODE.GANG_NO_EXIST)
            {
                // now means this gang has been removed
                this.UpdateGangData(null);
            }
        }
    }

    public bool OnGangPlayerStatusChangedMessage(GangPlayerStatusChangedMessage msg)
    {
        // The global handler runs before local subscribers, and the method returns true in every
        // case.
        HNMessageHandler.instance.OnGangPlayerStatusChangedMessage(msg);
        if (this.onGangMemberStatusChangedEvent != null)
        {
            this.onGangMemberStatusChangedEvent(msg);
        }
        return true;
    }
    #endregion

    #region internal methods
    private void UpdateGangData(TGang gangData)
    {
        this.gangData = gangData;
        // dataIsReady becomes true even for null data, so queries then rely on their gangData null
        // checks to return empty results.
        this.lastUpdatedVersion++;
        this.dataIsReady = true;
        this.idToGangPlayer.Clear();

        if (gangData == null)
        {
            return;
        }

        // update id to gang player mapping
        for (int i = 0; i < gangData.Members.Count; ++i)
        {
            TGangPlayerBrief player = gangData.Members[i];
            // If an id appears more than once, the lookup keeps the last entry.
            this.idToGangPlayer[player.Id] = player;
        }
    }
    #endregion
}
