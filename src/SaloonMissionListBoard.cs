/*
 * Parent board that holds the per-slot mission boards and a batch-buy board, and acts as a
 * listener of the mission manager. When the manager reports a change for a slot, only the matching
 * board is refreshed. The batch-buy visibility is then recomputed and the player's rank info is
 * pushed to the SaloonMissionListBoardController. Registration is left to callers, while
 * unregistering happens on destroy. Colliders on every board are switched back on at start and on
 * each enable.
 */
using UnityEngine;
using System.Collections;

public class SaloonMissionListBoard: HNNGUIiHud, IMissionUIListener
{
    protected SaloonMissionListBoardController controller;

    [SerializeField]
    protected SaloonMissionBoard[] missionBoards;
    [SerializeField]
    protected SaloonMissionBoard batchBuyMissisonBoard;

    public override void Awake()
    {
        base.Awake();
        controller = gameObject.GetComponent<SaloonMissionListBoardController>();
    }

    public override void Start()
    {
        ActiveBoardCollider();
    }

    public void OnEnable()
    {
        ActiveBoardCollider();
    }

    private void ActiveBoardCollider()
    {
        foreach (SaloonMissionBoard smb in missionBoards)
        {
            BoxCollider bc = smb.GetComponent<BoxCollider>();
            bc.enabled = true;
        }

        BoxCollider batcBc = batchBuyMissisonBoard.GetComponent<BoxCollider>();
        batcBc.enabled = true;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        UNRegisterFromMissionManager();
    }

    public void RegisterToMissionManager()
    {
        if(UserContext.instance == null)
            return;
        UserContext.instance.missionManager.RegisterListener(this);
    }

    public void UNRegisterFromMissionManager()
    {
        if(UserContext.instance == null)
            return;
        UserContext.instance.missionManager.UnRegisterListener(this);
    }

    public virtual void NotifyMissionInfoChanged(int missionid, int missionslot)
    {
        // Unity overloads == so a destroyed object compares equal to null, which makes
        // notifications that arrive after destruction return here.
        if(this == null)
            return;

        foreach (SaloonMissionBoard smb in missionBoards)
        {
            if (smb.GetMissionSlot() == missionslot)
            {
                RefreshMissionBoard(smb);
                // Only the first board whose slot matches is refreshed.
                break;
            }
        }

        UpdateBatchBuyState();
        RefreshRankInfo();
    }

    protected virtual void UpdateBatchBuyState()
    {
        // The flag stays true only when every board's mission is missing or NOTSTARTED, so an
        // all-empty list also counts. Example: NOTSTARTED, null, NOTSTARTED gives true, which
        // hides the slot boards and shows the batch-buy board. Any started mission gives false and
        // the reverse.
        bool allMissionCompleted = true;

        foreach (SaloonMissionBoard smb in missionBoards)
        {
            Mission m = smb.GetMission();
            if(m == null)
                continue;

            if (m.MissionState != MissionState.NOTSTARTED)
            {
                allMissionCompleted = false;
                break;
            }
        }

        if(allMissionCompleted)
        {
            foreach(SaloonMissionBoard smb in missionBoards)
            {
                smb.EnableShowAndEvent(false);
            }

            batchBuyMissisonBoard.EnableShowAndEvent(true);
        }
        else
        {
            foreach(SaloonMissionBoard smb in missionBoards)
            {
                smb.EnableShowAndEvent(true);
            }

            batchBuyMissisonBoard.EnableShowAndEvent(false);
        }
    }

    public void RefreshMissionListBoard()
    {
        foreach (SaloonMissionBoard smb in missionBoards)
        {
            RefreshMissionBoard(smb);
        }

        RefreshRankInfo();
    }


    protected void RefreshMissionBoard(SaloonMissionBoard smb)
    {
        smb.RefreshUI();
    }
    
    protected Hashtable PrepareBaseRankInfo()
    {
        // The current player is dereferenced without a check, so UserContext.instance.me must
        // already be set.
        HNPlayer p = UserContext.instance.me;
        Hashtable h = new Hashtable();

        h["ranktitle"] = p.RankTitle;
        h["ranklevel"] = p.RankLevel;

        h["currentrankpoints"] = p.CurrentRankPoints; 
        h["maxrankpoints"] = p.MaxRankPoints;
        return h;
    }

    public virtual void RefreshRankInfo()
    {
        Hashtable h = PrepareBaseRankInfo();
        if(h != null)
        {
            controller.LoadData(h);
        }
    }
}
