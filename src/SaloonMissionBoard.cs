/*
 * Represents one mission slot on the saloon board and reads that slot's mission from the mission
 * manager. It feeds the mission to the SaloonMissionBoardController on the same object. RefreshUI
 * first switches the controller's post by mission type, then hands it a Hashtable whose keys
 * depend on the mission state. EnableShowAndEvent toggles the panel, the collider and the object
 * together, and for an empty-slot controller it also restarts the waiting countdown.
 */
using UnityEngine;
using System.Collections;

public class SaloonMissionBoard : HNNGUIiHud
{
    [SerializeField]
    protected int missionBoardSlot;
    protected SaloonMissionBoardController controller;
    protected bool initiatedDisplay = false;
    /// <summary>
    /// Stays -1 until PrepareBasicData finds a mission in the slot.
    /// </summary>
    protected int missionGUID = -1;

    public override void Awake()
    {
        base.Awake();
        // The cast yields null if the view controller here is not a SaloonMissionBoardController,
        // and later members use controller without a null check.
        controller = GetComponent<HNViewController>() as SaloonMissionBoardController;
    }

    public bool IsEmptyViewController()
    {
        return controller is EmptyMissionBoardController;
    }

    public int GetMissionSlot()
    {
        return missionBoardSlot;
    }

    public virtual void RefreshUI()
    {
        ChangePost();
        controller.LoadData(PrepareBasicData());
    }

    protected void ChangePost()
    {
        Mission data = GetMission();
        if (data != null)
        {
            controller.ChangePost(data.MissionType);
        }
    }

    public virtual Mission GetMission()
    {
        Mission m = UserContext.instance.missionManager.GetMissionBySlot(missionBoardSlot);
        return m;
    }

    protected virtual Hashtable PrepareBasicData()
    {
        Mission m = UserContext.instance.missionManager.GetMissionBySlot(missionBoardSlot);
        Hashtable h = new Hashtable();

        // The table takes one of three shapes: no mission gives only noMission; a not-started
        // mission gives only activationTime; any other mission gives the boss, progress and hint
        // keys, plus progressBoss for a kill-boss step.
        if(m == null)
        {
            h["noMission"] = true;
            return h;
        }

        this.missionGUID = m.MissionGUID;

        if(m.MissionState == MissionState.NOTSTARTED)
        {
            h["activationTime"] = m.MissionActivateCountTime;
            return h;
        }

        h["bossSlug"] = m.MissionBossImgSlug;
        h["bossName"] = m.BossName;
        h["progress"] = m.MissionStepProgressDesc;

        h["hintText"] = m.MissionStepDesc;
        if(m.MissionStepType == MissionStepType.KILLBOSS)
            h["progressBoss"] = m.MissionStepDesc;

        return h;
    }

    public UITexture FetchBossImage()
    {
        return controller.FetchBossTexture();
    }

    public void EnableShowAndEvent(bool flag)
    {
        UIPanel p = GetComponent<UIPanel>();
        BoxCollider bc = GetComponent<BoxCollider>();
        p.enabled = flag;
        bc.enabled = flag;
        // The object's active state is set after the components, so the empty controller's
        // countdown coroutine restarts only if the object ends up active.
        this.gameObject.SetActive(flag);
        if(controller is EmptyMissionBoardController)
        {
            EmptyMissionBoardController emptyController = controller as EmptyMissionBoardController;
            emptyController.UpdateWaiting();
        }
    }
}
