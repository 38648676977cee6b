/*
 * Drives the mission results screen. On its first appearance it builds a Hashtable of what to show
 * (info text, rewards to collect, continue button, rank progress) from the mission manager's
 * pending reward, rank-up or old mission data and the last duel result. It passes that table to
 * the view controller and the mission list board. The collect button applies the cached rewards to
 * the user context, can play a rank-up sound and a reward animation, and then calls
 * ProceedMission. ProceedMission consumes pending items and either opens a level-up scene,
 * rebuilds the UI, or moves on to the saloon. Returning from level-up re-enters ProceedMission
 * through SceneDidAppear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionScene : HNNGUIScene
{
	private const string MainPrefabPath = "MissionScene";

	public AudioClip rankUpSound;
	
	[SerializeField]
	private MissionListBoard missionListBoardScript;

	/// <summary>
	/// Static, so it is shared by every MissionScene instance. AskForNewMissions clears it, and
	/// nothing in this class sets it back to true.
	/// </summary>
	public static bool needAskForNewMissions = true;
	/// <summary>
	/// Set when ProceedMission pushes LevelUpScene on top of this scene. The next SceneDidAppear
	/// reads it to resume the mission flow.
	/// </summary>
	private bool coveredByLevelUp = false;

	private MissionSceneViewController vc;

	private bool firstAppear = true;
	/// <summary>
	/// Holds the "Collect" table from the last GenerateDataForVC call that had one.
	/// OnCollectRewardBtn reads it and CollectRewards clears it afterwards.
	/// </summary>
	private Hashtable cachedCollectData = new Hashtable();

	public override void Awake()
	{
		base.Awake();

		bDisableAutoDeleted = true;
		needMyDetailTab = true;

		// A typed reference kept so DisableUIEvent and EnableUIEvent can toggle ShouldResponse.
		vc = viewController as MissionSceneViewController;
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		// The UI is built only on the first appearance. Later appearances only resume the flow,
		// and only if a level-up scene covered this one.
		CheckFirstAppear();
		CheckComeBackFromLevelUp();
	}

	public void DisableUIEvent()
	{
		vc.ShouldResponse = false;
	}
	
	public void EnableUIEvent()
	{
		vc.ShouldResponse = true;
	}

	public void OnCollectRewardBtn()
	{
		// Rewards are added to the user context before the coroutine starts, because
		// CollectRewards clears cachedCollectData.
		UpdateUserContext(cachedCollectData);
		StartCoroutine(CollectRewards());
	}

	/// <summary>
	/// The rank-up sound plays only if the cached data holds a "newRank" entry equal to true.
	/// Waiting for the clip's length lets the sound finish before the flow continues.
	/// </summary>
	IEnumerator CollectRewards() {
		bool hasNewRank = false;
		if(cachedCollectData.ContainsKey("newRank")) {
			hasNewRank = (bool)cachedCollectData["newRank"];

			if(hasNewRank) {
				AudioController.PlaySoundClip(rankUpSound, gameObject, true);
				yield return new WaitForSeconds(rankUpSound.length);
			}
		}

		cachedCollectData.Clear();

		// UpdateUserContext sets this flag when any reward amount is positive. In that case
		// ProceedMission is handed over as the animation callback instead of being called
		// directly.
		if (UserContext.instance.needToPlayRewardAnim)
		{
			DoCollectRewardAnim(ProceedMission);
		}
		else
		{
			ProceedMission();
		}	
	}
	
	public void OnContinueBtn()
	{
		ProceedMission();
	}

	private void CheckFirstAppear()
	{
		if (!firstAppear)
		{
			return;
		}
		firstAppear = false;
		UpdateUIStatus();
	}

	private void CheckComeBackFromLevelUp()
	{
		if (!coveredByLevelUp)
		{
			return;
		}
		// The flag is reset before ProceedMission runs, because ProceedMission sets it again if
		// another level-up is still pending.
		coveredByLevelUp = false;
		UserContext.instance.needsUpdate = true;
		ProceedMission();
	}

	/// <summary>
	/// This method does not call onAnimFinished itself. It only stores the callback on the
	/// MyDetailTab, so ProceedMission runs when that tab calls collectAnimCallback.
	/// </summary>
	private void DoCollectRewardAnim(RewardAnimController.OnAnimFinished onAnimFinished)
	{
		UserContext.instance.needsUpdate = true;
		(mMyDetailTab as MyDetailTab).collectAnimCallback = onAnimFinished;
	}

	/// <summary>
	/// Builds the view data in one of three branches. Old mission data shows either a completed
	/// reward or the wanted list. A pending rank-up shows promotion rewards. Otherwise new missions
	/// are requested once. Each branch adds "RankInfo" only when DuelContext.instance exists.
	/// </summary>
	private Hashtable GenerateDataForVC()
	{
		Hashtable viewControllerData = new Hashtable();
		viewControllerData["newRank"] = true;

		if (UserContext.instance.missionManager.hasOldMissionData)
		{
			if (UserContext.instance.missionManager.pendingMissionRewardInfo != null)
			{
				PendingMissionRewardInfo pendingMissionReward = UserContext.instance.missionManager.pendingMissionRewardInfo;
				viewControllerData["Info"] = HNStrings.Get("MISSION_COMPLETE");
				viewControllerData["Collect"] = GenerateCollectDataForMission(pendingMissionReward);
				viewControllerData["Continue"] = false;
			}
			else
			{
				viewControllerData["Info"] = HNStrings.Get("WANTED_MISSIONS");
				viewControllerData["Continue"] = true;
			}
			DuelContext duelContext = DuelContext.instance;
			if(duelContext != null) {
				// Despite its name, winner holds the duel result entry whose Id matches the local
				// player. That is Winner if the local player won, otherwise Loser, so it is the
				// player's own post-duel record.
				TPlayer winner = ((TPlayer) duelContext.me).Id == duelContext.cachedDuelResultMessage.Winner.Id ? 
						duelContext.cachedDuelResultMessage.Winner : duelContext.cachedDuelResultMessage.Loser;

				TMissionRankInfo tempRankInfo = new TMissionRankInfo();
				tempRankInfo.Rank_title = duelContext.me.RankTitle;
				tempRankInfo.Rank_level = duelContext.me.RankLevel;
				tempRankInfo.Max_points = duelContext.me.MaxRankPoints;

				// The star animation runs only when the points changed. Example: before the duel
				// the player is at level 2 with 30 of 100 points. If the result reaches level 3,
				// AnimateCnt is 100-30=70 and the bar is shown full. If the result stays at level
				// 2 with 55 points, AnimateCnt is 25 and Current_points is 55.
				if(duelContext.me.CurrentRankPoints != winner.Mission_rank_info.Current_points) {
					viewControllerData["AnimateRankStar"] = true;
					if(winner.Mission_rank_info.Rank_level > duelContext.me.RankLevel) {
						viewControllerData["AnimateCnt"] = duelContext.me.MaxRankPoints - duelContext.me.CurrentRankPoints;
						tempRankInfo.Current_points = tempRankInfo.Max_points;
					} else {
						viewControllerData["AnimateCnt"] = winner.Mission_rank_info.Current_points - duelContext.me.CurrentRankPoints;
						tempRankInfo.Current_points = winner.Mission_rank_info.Current_points;
					}
				} else {
					tempRankInfo.Current_points = duelContext.me.CurrentRankPoints;
				}
				viewControllerData["RankInfo"] = tempRankInfo;
				// The last* keys carry the values from before the duel and the temp* keys the
				// values from after it, so the board can animate between them.
				viewControllerData["lastLevel"] = duelContext.me.RankLevel;
				viewControllerData["tempLevel"] = winner.Mission_rank_info.Rank_level;
				viewControllerData["lastPoints"] = duelContext.me.CurrentRankPoints;
				viewControllerData["tempPoints"] = winner.Mission_rank_info.Current_points;
				viewControllerData["lastMaxPoints"] = duelContext.me.MaxRankPoints;
				viewControllerData["tempMaxPoints"] = winner.Mission_rank_info.Max_points;
			} else {
				HNDebug.Log("invalid duel context");
			}
		}
		else if (UserContext.instance.missionManager.pendingMissionRankUpInfo != null)
		{
			PendingMissionRankUpInfo pendingMissionRankUpInfo = UserContext.instance.missionManager.pendingMissionRankUpInfo;
			viewControllerData["Info"] = HNStrings.Get("PROMOTED");
			viewControllerData["Collect"] = GenerateCollectDataForRankUp(pendingMissionRankUpInfo);
			viewControllerData["newRank"] = true;
			viewControllerData["Continue"] = false;
			viewControllerData["AnimateRankTitle"] = true;

			DuelContext duelContext = DuelContext.instance;
			if(duelContext != null) {
				TPlayer winner = ((TPlayer) duelContext.me).Id == duelContext.cachedDuelResultMessage.Winner.Id ? 
					duelContext.cachedDuelResultMessage.Winner : duelContext.cachedDuelResultMessage.Loser;

				viewControllerData["RankInfo"] = winner.Mission_rank_info;
			} else {
				HNDebug.Log("invalid duel context");
			}
		}
		else
		{
			viewControllerData["Continue"] = true;
			// New missions are requested only while the static flag is still set, and "Info" is
			// set only in that case.
			if (needAskForNewMissions)
			{
				viewControllerData["Info"] = HNStrings.Get("NEW_MISSION");
				AskForNewMissions();
			}

			HNDebug.Log("~~~~Get new mission list");
			DuelContext duelContext = DuelContext.instance;
			if(duelContext != null) {
				TPlayer winner = ((TPlayer) duelContext.me).Id == duelContext.cachedDuelResultMessage.Winner.Id ? 
					duelContext.cachedDuelResultMessage.Winner : duelContext.cachedDuelResultMessage.Loser;
				viewControllerData["RankInfo"] = winner.Mission_rank_info;
				HNDebug.Log("~~~~ new mission rank info is " + winner.Mission_rank_info.Rank_title);
			} else {
				HNDebug.Log("~~~~invalid duel context");
			}
		}
		
		// When the built data has no "Collect" entry, cachedCollectData keeps its previous
		// contents.
		if (viewControllerData.ContainsKey("Collect"))
		{
			cachedCollectData = viewControllerData["Collect"] as Hashtable;
		}
		
		return viewControllerData;
	}
	
	/// <summary>
	/// Only positive amounts get a key, so a zero reward hides its reward group. Example: bounty
	/// 50, money 0 and wampum 3 give {Exp:50, Wampum:3}.
	/// </summary>
	private Hashtable GenerateCollectDataForMission(PendingMissionRewardInfo pendingMissionReward)
	{
		Hashtable collectData = new Hashtable();
		if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_bounty > 0)
		{
			collectData["Exp"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_bounty;
		}
		if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_money > 0)
		{
			collectData["Silver"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_money;
		}
		if (pendingMissionReward.missionRewardMessage.Mission_curstep_reward_wampum > 0)
		{
			collectData["Wampum"] = pendingMissionReward.missionRewardMessage.Mission_curstep_reward_wampum;
		}
		return collectData;
	}
	
	private Hashtable GenerateCollectDataForRankUp(PendingMissionRankUpInfo rankUpInfo)
	{
		Hashtable collectData = new Hashtable();
		if (rankUpInfo.missionRankUpInfo.Rankup_reward_bounty > 0)
		{
			collectData["Exp"] = rankUpInfo.missionRankUpInfo.Rankup_reward_bounty;
		}
		if (rankUpInfo.missionRankUpInfo.Rankup_reward_money > 0)
		{
			collectData["Silver"] = rankUpInfo.missionRankUpInfo.Rankup_reward_money;
		}
		if (rankUpInfo.missionRankUpInfo.Rankup_reward_wampum > 0)
		{
			collectData["Wampum"] = rankUpInfo.missionRankUpInfo.Rankup_reward_wampum;
		}
		return collectData;
	}

	/// <summary>
	/// Clears at most one pending item per call, with the reward taking precedence over the
	/// rank-up. If both are pending, the rank-up is left for a later pass, where
	/// NeedToUpdateUIStatus shows it.
	/// </summary>
	private void ProceedMission()
	{
		if (UserContext.instance.missionManager.pendingMissionRewardInfo != null)
		{
			HNDebug.Log("[MissionScene ProceedMission] Reset pending missiong reward");
			UserContext.instance.missionManager.pendingMissionRewardInfo = null;
		}
		else if (UserContext.instance.missionManager.pendingMissionRankUpInfo != null)
		{
			HNDebug.Log("[MissionScene ProceedMission] Reset pending missiong rank up");
			UserContext.instance.missionManager.pendingMissionRankUpInfo = null;
		}
		
		// Level-up takes priority. The pending level-up info is cleared once LevelUpScene opens,
		// so coming back does not open it again.
		if (NeedToGoToLevelUpScene())
		{
			HNDebug.Log("[MissionScene ProceedMission] Need level up");
			LevelUpScene.Open(UserContext.instance.missionManager.pendingMissionLevelUpInfo.levelUpInfo, LevelUpScene.YeeHawExit.PopSelf);
			UserContext.instance.missionManager.pendingMissionLevelUpInfo = null;
			coveredByLevelUp = true;
		}
		else if (NeedToUpdateUIStatus())
		{
			HNDebug.Log("[MissionScene ProceedMission] Need update ui");
			UpdateUIStatus();
		}
		else if (needAskForNewMissions) {
			HNDebug.Log("[MissionScene ProceedMission] Need ask new missions");
			UpdateUIStatus();
		}
		else
		{
			HNDebug.Log("[MissionScene ProceedMission] Go to saloon");
			SaloonScene.Open();
		}
	}

	/// <summary>
	/// Adds each present amount to the local player's totals. Convert.ToInt32 accepts whatever
	/// boxed numeric type the table holds. Example: {Silver:200, Exp:50} adds 200 to Money and 50
	/// to Collected_level_bounty.
	/// </summary>
	private void UpdateUserContext(Hashtable collectData)
	{
		int collectSilver = 0;
		if (collectData.ContainsKey("Silver"))
		{
			collectSilver = Convert.ToInt32(collectData["Silver"]);
			UserContext.instance.me.Money = UserContext.instance.me.Money + collectSilver;
		}

		int collectWampum = 0;
		if (collectData.ContainsKey("Wampum"))
		{
			collectWampum = Convert.ToInt32(collectData["Wampum"]);
			UserContext.instance.me.Wampum = UserContext.instance.me.Wampum + collectWampum;
		}

		int collectExp = 0;
		if (collectData.ContainsKey("Exp"))
		{
			collectExp = Convert.ToInt32(collectData["Exp"]);
			UserContext.instance.me.Collected_level_bounty = UserContext.instance.me.Collected_level_bounty + collectExp;
		}

		if (collectSilver > 0 || collectWampum > 0 || collectExp > 0)
		{
			UserContext.instance.needToPlayRewardAnim = true;
		}
	}
	
	private void AskForNewMissions()
	{
		// The flag is cleared before sending so later calls do not send the request again. The
		// board registers with the mission manager before the request goes out.
		needAskForNewMissions = false;
		HNDebug.Log("[MissionScene AskForNewMissions]");
		missionListBoardScript.RegisterToMissionManager();
		UserContext.instance.missionManager.SendGetMissionInfoListMessage();
	}

	private bool NeedToGoToLevelUpScene()
	{
		return UserContext.instance.missionManager.pendingMissionLevelUpInfo != null;
	}
	
	private bool NeedToUpdateUIStatus()
	{
		return UserContext.instance.missionManager.hasOldMissionData ||
			   UserContext.instance.missionManager.pendingMissionRewardInfo != null ||
				 UserContext.instance.missionManager.pendingMissionRankUpInfo != null;
	}

	/// <summary>
	/// The data is built before ClearOldMissionData runs, because GenerateDataForVC branches on
	/// hasOldMissionData. After the clear, the next build takes one of the other branches.
	/// </summary>
	private void UpdateUIStatus() {
		Hashtable data = GenerateDataForVC();
		viewController.LoadData(data);
		if (UserContext.instance.missionManager.hasOldMissionData) {
			missionListBoardScript.RefreshMissionListBoard();
			HNDebug.Log("[MissionScene UpdateUIStatus] Clear old mission data");
			UserContext.instance.missionManager.ClearOldMissionData();
		}

		missionListBoardScript.AnimateRankInfo(data);
	}

	/// <summary>
	/// Instantiates the scene prefab from the "DuelGui" group and pushes it with a fade transition.
	/// </summary>
	public static MissionScene Open()
	{
		GameObject prefab = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", MainPrefabPath)) as GameObject;
		MissionScene scene = prefab.GetComponent<MissionScene>();
		HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.FADE);
		return scene;
	}
}
