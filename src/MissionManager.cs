/*
 * Singleton component that holds the player's missions, a snapshot of their earlier state, the
 * bosses tied to missions and two listener lists. Server replies arrive through SocketsManager
 * handlers, and a mission list reply is merged into mMissions by slot before list listeners are
 * notified. Before a merge, the update option can copy the current missions into mOldMissions or
 * discard that copy. Replacing the mission in a slot also drops the boss stored under the replaced
 * mission's id.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour {
	/// <summary>
	/// WithInsertion has the same value as Default, and SendSignal has the same value as
	/// ReserveOldData, so ProcessUpdateMissionOption treats SendSignal as a request to snapshot.
	/// </summary>
	public enum 		UpdateMissionOption { Default = 0, ReserveOldData, ClearOldData, WithInsertion = Default, SendSignal = ReserveOldData }

	private const int 				MISSIONSLOTCNT = 3;
	private List<Mission>			mMissions = new List<Mission>();
	private List<Mission>      		mOldMissions = new List<Mission>(); //old copy of mission before before submission/abandon
	private MissionBossManager		mMissionBossManager;
	private List<IMissionUIListener>		mMissionUIListeners = new List<IMissionUIListener>();
	private List<IMissionListListener>		mMissionListListeners = new List<IMissionListListener>();

	// Record uncomplete rank up info, if the results opens before duel result opens.
	// Access with outer instance !
	public PendingMissionRankUpInfo pendingMissionRankUpInfo;
	public PendingMissionLevelUpInfo pendingMissionLevelUpInfo;
	public PendingMissionRewardInfo pendingMissionRewardInfo;
	
	/// <summary>
	/// Static, so it is shared by all instances; it is set from each mission list response.
	/// </summary>
	public static int Max_daily_finished_mission_num;
	
	// Unique Singleton class instance.
	public static MissionManager instance = null;
	// Awake is called when the script instance is being loaded.
	private void Awake()
	{
		mMissionBossManager = new MissionBossManager ();
		// If SocketsManager does not exist yet when Awake runs, registration is skipped without
		// any message.
		instance = this;
		RegisterIntoSocketsManager();
	}

	/// <summary>
	/// Clear also replaces the boss manager and drops every listener, so UI and list listeners must
	/// register again afterwards.
	/// </summary>
	public void	Clear() {
		mMissions.Clear();
		mOldMissions.Clear();
		mMissionBossManager = new MissionBossManager();
		mMissionUIListeners.Clear();
		mMissionListListeners.Clear();
		pendingMissionRankUpInfo = null;
		pendingMissionLevelUpInfo = null;
		pendingMissionRewardInfo = null;
	}

	/// <summary>
	/// Matches against the BossID of stored bosses, not against mission ids.
	/// </summary>
	public bool	IsBoss(long playerid) {
		return mMissionBossManager.IsBoss(playerid);
	}

	//Don't use this function. for Boss VIP only.
	public	void	CreateBoss(MissionBossDesc bossDesc) {		
		mMissionBossManager.CreateBoss(bossDesc);

	}

	public void	RemoveBoss(int missionId) {
		mMissionBossManager.RemoveBoss (missionId);
	}

	public void RemoveAllBosses(){
		mMissionBossManager.RemoveAllBosses ();
	}
	// for Boss VIP only.
	public void				RemoveBoss(MissionBossDesc bossDesc) {
		mMissionBossManager.RemoveBoss (bossDesc.MissionGUID);
	}

	// for testting only.
	public int	GetCurrentBossesCount() {
		return mMissionBossManager.currentBosses.Count;
	}

	public List<MissionBossDesc> GetCurrentBossesDesc() {
		return mMissionBossManager.currentBosses;
	}

	public MissionBossDesc	GetBossDesc(int missionGUID) {
		return mMissionBossManager.GetBossDesc(missionGUID);
	}

	/// <summary>
	/// These four lookups return null when no mission matches.
	/// </summary>
	public Mission	GetMissionByID(int missionId) {
		return mMissions.FirstOrDefault(mission => {
			return mission.MissionGUID == missionId;
		});
	}
	
	public Mission	GetOldMissionById(int missionId) {
		return mOldMissions.FirstOrDefault(mission => {
			return mission.MissionGUID == missionId;
		});
	}

	public Mission	GetMissionBySlot(int missionSlot) {
		return mMissions.FirstOrDefault(mission => {
			return mission.MissionSlot == missionSlot;
		});
	}
	
	public Mission	GetOldMissionBySlot(int missionSlot) {
		return mOldMissions.FirstOrDefault(mission => {
			return mission.MissionSlot == missionSlot;
		});
	}

	public List<Mission>	Missions {
		get { return mMissions; }
	}
	
	public List<Mission>	OldMissions {
		get { return mOldMissions; }
	}

	public void				RegisterListener(IMissionUIListener listener) {
		if (listener == null) {
		    HNDebug.Log("Null ui listener to be registered");
		    return;
		}
		
		// Null and duplicate registrations are logged and ignored, so each listener is notified at
		// most once per event.
		if (mMissionUIListeners.Contains(listener)) {
		    HNDebug.Log("Duplicate ui listener");
		    return;
		}
		
		mMissionUIListeners.Add(listener);
	}

	public void				UnRegisterListener(IMissionUIListener listener) {
		if (listener == null) {
		    HNDebug.Log("Null ui listener to be unregistered");
		    return;
		}
		
		if (!mMissionUIListeners.Contains(listener)) {
		    HNDebug.Log("UI Listener list does not contain this listener");
		    return;
		}
		
		mMissionUIListeners.Remove(listener);
	}

	public void				SendGetMissionInfoListMessage() {
		GetMissionInfoListMessage msg = new GetMissionInfoListMessage();
		SocketsManager.instance.Send(msg);
	}

	public void				OnGetMissionInfoListResponseMessage(GetMissionInfoListResponseMessage msg) {
		if (msg == null) {
			HNDebug.Log("Got null mission info list");
			return;
		}
		
		// The missions and the daily limit are both updated before list listeners run.
		UpdateMissionInfo(msg.Mission_info_list, msg.Mission_reward, UpdateMissionOption.Default);
		MissionManager.Max_daily_finished_mission_num =
			msg.Max_daily_finished_mission_num;
		
		NotifyGetMissionList();
	}
	
	private void NotifyGetMissionList()
	{
		foreach (var listener in mMissionListListeners) {
			if (listener != null)
				listener.NotifyGetMissionList();
		}
	}

	public void RegisterMissionListListener(IMissionListListener listener)
	{
		if (listener == null) {
			HNDebug.Log("Null list listener to be registered");
			return;
		}
		
		if (mMissionListListeners.Contains(listener)) {
			HNDebug.Log("Duplicate list listener");
			return;
		}
		
		mMissionListListeners.Add(listener);
	}

	public void UnRegisterMissionListListener(IMissionListListener listener)
	{
		if (listener == null) {
			HNDebug.Log("Null list listener to be unregistered");
			return;
		}
		
		if (!mMissionListListeners.Contains(listener)) {
			HNDebug.Log("Mission list Listener list does not contain this listener");
			return;
		}
		
		mMissionListListeners.Remove(listener);
	}

	public void				SendValidateMissionStateMessage(int missionid) {
		var msg = new ValidateMissionStateMessage();
		msg.Mission_id = missionid;
		SocketsManager.instance.Send(msg);
	}

	public void				OnValidateMissionStateResponseMessage(ValidateMissionStateResponseMessage msg) {
		if (msg == null) {
			HNDebug.Log("Can not get mission state valid response info");
			return;
		}
		
		// An expired mission triggers a full mission list request; any other state is ignored.
		if(msg.Mission_state == MissionState.EXPIRED) {
			SendGetMissionInfoListMessage();
		}
	}
	
	/// <summary>
	/// Pairs tMissionInfoList[i] with tRewardList[i], so the reward list must be at least as long
	/// as the info list. For each entry, the mission already in that slot is kept and reparsed when
	/// its id matches. Otherwise a new Mission fills the slot, replacing the old one, and the boss
	/// stored for the old mission's id is removed. Missions in slots that are absent from the list
	/// stay unchanged.
	/// </summary>
	public void UpdateMissionInfo(List<TMissionInfo> tMissionInfoList, List<MissionRewardMessage> tRewardList,
	                              UpdateMissionOption option = UpdateMissionOption.Default)
	{
		ProcessUpdateMissionOption(option);
		
		for (int i = 0; i < tMissionInfoList.Count; ++i) {
			TMissionInfo tMissionInfo = tMissionInfoList[i];
			MissionRewardMessage tRewardInfo = tRewardList[i];
			Mission mission = GetMissionBySlot(tMissionInfo.Mission_slot);
			if (mission == null || mission.MissionGUID != tMissionInfo.Mission_id) {
				Mission newMission = CreateNewMission();
				if (mission != null) {
					mMissionBossManager.RemoveBoss(mission.MissionGUID);
				}
				// Removing a null mission is a no-op, so an empty slot simply gets the new mission
				// appended.
				mMissions.Remove(mission);
				mMissions.Add(newMission);
				newMission.ParseInfo(tMissionInfo, tRewardInfo);
			}
			else
				mission.ParseInfo(tMissionInfo, tRewardInfo);
		}
	}

	/// <summary>
	/// Uses the same slot merge as the overload above, but passes null as the reward to ParseInfo.
	/// </summary>
	public void UpdateMissionInfo(List<TMissionInfo> tMissionInfoList,
	                              UpdateMissionOption option = UpdateMissionOption.Default)
	{
		ProcessUpdateMissionOption(option);
		for (int i = 0; i < tMissionInfoList.Count; ++i)
		{
			TMissionInfo tMissionInfo = tMissionInfoList[i];
			Mission mission = GetMissionBySlot(tMissionInfo.Mission_slot);
			if (mission == null || mission.MissionGUID != tMissionInfo.Mission_id)
			{
				Mission newMission = CreateNewMission();
		
				if (mission != null) {
					mMissionBossManager.RemoveBoss(mission.MissionGUID);
				}
				mMissions.Remove(mission);
				mMissions.Add(newMission);
				
				newMission.ParseInfo(tMissionInfo, null);
			}
			else
				mission.ParseInfo(tMissionInfo, null);
		}
	}

	public void ProcessUpdateMissionOption(UpdateMissionOption option)
	{
		// Default changes nothing, so any earlier snapshot stays in place.
		switch (option) {
		case UpdateMissionOption.ReserveOldData:
			ReserveOldMission();
			break;
				
		case UpdateMissionOption.ClearOldData:
			ClearOldMissionData();
			break;
				
		default:
			break;
		}
	}

	public void ClearOldMissionData()
	{
		mOldMissions.Clear();
	}
	
	private void ReserveOldMission()
	{
		// Clearing first keeps repeated snapshots from piling up duplicates.
		ClearOldMissionData();
		foreach (Mission value in mMissions) {
			mOldMissions.Add(value.Clone());
		}
	}

	public bool hasOldMissionData
	{
		get {
			return mOldMissions.Count > 0;
		}
	}

	private Mission		CreateNewMission()
	{
		return new Mission(this);
	}

	/// <summary>
	/// Null entries in the listener list are skipped.
	/// </summary>
	public void				NotifyMissionInfoChanged(int missionid, int missionslot) {
		foreach (IMissionUIListener listener in mMissionUIListeners) {
			if (listener != null)
				listener.NotifyMissionInfoChanged(missionid, missionslot);
		}
	}

	private void			RegisterIntoSocketsManager() {
		if (SocketsManager.instance == null)
			return;
		
		SocketsManager.instance.RegisterMessageHandler(this);
	}
	
	private void			UnregisterFromSocketsManager() {
		if (SocketsManager.instance == null)
			return;
		
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

	// OnDestroy is called when the MonoBehaviour will be destroyed.
	private void OnDestroy ()
	{      
		// Singleton pattern implement.
		instance = null;
		if (SocketsManager.instance)
			SocketsManager.instance.UnregisterMessageHandler(this);
	}

	/// <summary>
	/// Returns the activation countdown of the first not-activated mission in list order. It
	/// returns 0 when the list is empty or every mission is activated.
	/// </summary>
	public double GetMissionActivationTime()
	{
		for (int i=0; i<mMissions.Count; i++)
		{
			if(mMissions[i].MissionState == MissionState.NOT_ACTIVATED)
				return mMissions[i].MissionActivateCountTime;
		}
		return 0;
	}
}
