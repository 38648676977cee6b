/*
 * Fills the game with fixed sample mission data whenever a duel result is cached. It first
 * replaces the mission list with three generated missions. It then rewrites the cached duel result
 * message so that its mission progress, reward and rank-up sections hold sample values. Nothing
 * runs if the duel context, its cached result or the user context is missing.
 */
using System.Collections.Generic;

public static class MissionDataMocker {
	public static void		MockInDuelResult() {
		if (DuelContext.instance == null)
			return;
		
		if (DuelContext.instance.cachedDuelResultMessage == null)
			return;

		if (UserContext.instance == null)
			return;
		
		MockMissions();
		MockPendingMissionProgress();
		MockPendingMissionReward();
		MockPendingRankUpData();
	}
	
	private static void		MockMissions() {
		MissionManager instance = UserContext.instance.missionManager;
		List<TMissionInfo>	mockMInfoList = new List<TMissionInfo>();
		List<MissionRewardMessage>	mockMRwdList = new List<MissionRewardMessage>();
		
		// Slots 0 to 2 get missions whose ids equal their slot. Slot 1 is NOT_ACTIVATED and the
		// others are ACTIVATED, and each mission gets a generated boss and an empty reward.
		for (int i = 0; i <= 2; ++i) {
			TMissionInfo mInfo = new TMissionInfo();
			MissionRewardMessage mReward = new MissionRewardMessage();
			
			mInfo.Mission_id = i;
			mInfo.Mission_slot = i;
			mInfo.Mission_state = i == 1 ? MissionState.NOT_ACTIVATED : MissionState.ACTIVATED;
			mInfo.Mission_step_type = i == 3 ? MissionStepType.BOSS : MissionStepType.NORMAL;
			
			MockMissionStepDesc(mInfo);
			mInfo.Mission_boss_desc = MockMissionBoss(i);
			
			mockMInfoList.Add(mInfo);
			mockMRwdList.Add(mReward);
		}
		
		// ClearOldData empties the old-mission snapshot before the sample list is merged into the
		// live missions by slot.
		instance.UpdateMissionInfo(mockMInfoList, mockMRwdList,
		                           MissionManager.UpdateMissionOption.ClearOldData);
	}
	
	private static void 	MockMissionStepDesc(TMissionInfo m) {
		if (m.Mission_state == MissionState.NOT_ACTIVATED) {
			m.Mission_step_desc = "Steal 1500 silver";
			m.Mission_step_progress_desc = "Stolen 0 silver";
			// Only not-activated missions get an activation countdown, here 300.
			m.Mission_activate_count_time = 300;
		} else if (m.Mission_state == MissionState.ACTIVATED) {
			if (m.Mission_step_type == MissionStepType.NORMAL) {
				m.Mission_step_desc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				m.Mission_step_progress_desc = "Collected 50 of 100 reward";
			} else {
				m.Pre_mission_step_desc = "Collect 100 reward, with a rifle, using 10 wampum, wearing T-shirt.";
				m.Mission_step_progress_desc = "Beat Angry Developer in Saloon!";
			}
		}
	}
	
	private static TMissionBossDesc	MockMissionBoss(int missionId) {
		return new TMissionBossDesc {
			Mission_id = missionId,
			Boss_dress_desc = MiniJSON.JsonEncodeToBinary(GameUtils.GetRandomDressing()),
			Name = "Boss " + missionId,
		};
	}
	
	private static void		MockPendingMissionProgress() {
		DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
		MissionProgressMessageList m = msg.Mission_progress == null ?
		new MissionProgressMessageList() : msg.Mission_progress;
		
		// The existing progress object is reused and only its mission list is replaced, so a
		// reward set earlier is kept. MockPendingMissionReward also reuses the object, so neither
		// step erases the other's field.
		m.Mission_list = new List<TMissionInfo>(); //reset this list
		
		TMissionInfo mInfo = new TMissionInfo();
		// Id and slot 3 lie outside the 0 to 2 range that MockMissions uses.
		mInfo.Mission_id = 3;
		mInfo.Mission_slot = 3;
		mInfo.Mission_step_type = MissionStepType.BOSS;
		mInfo.Mission_state = MissionState.COMPLETED;
		mInfo.Mission_step_progress_desc = string.Empty;
		
		m.Mission_list.Add(mInfo);
		msg.Mission_progress = m;
	}
	
	private static void 	MockPendingMissionReward() {
		DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
		MissionProgressMessageList m = msg.Mission_progress == null ?
		new MissionProgressMessageList() : msg.Mission_progress;
		
		m.Mission_reward = new MissionRewardMessage();
		m.Mission_reward.Mission_id = 1;
		m.Mission_reward.Mission_curstep_reward_money = 400;
		m.Mission_reward.Mission_curstep_reward_bounty = 500;
		
		msg.Mission_progress = m;
	}
	
	private static void	MockPendingRankUpData() {
		DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
		MissionRankUpRewardMessage rankUp = new MissionRankUpRewardMessage();
		
		// Sample rank-up: level 3, 0 of 5 points, plus a 30 wampum reward.
		rankUp.Rank_info = new TMissionRankInfo { 
			Current_points = 0, Max_points = 5, Rank_level = 3, Rank_title = "Hahahaha" 
		};
		rankUp.Rankup_reward_wampum = 30;
		
		msg.Mission_rankup_reward = rankUp;
	}
	
	private static void	MockMissionLevelUp() {
		DuelResult2Message msg = DuelContext.instance.cachedDuelResultMessage;
		LevelUpMessage levelUp = new LevelUpMessage { Level = 25, Hp_increase = 5 };
		MissionProgressMessageList m = msg.Mission_progress == null ?
			new MissionProgressMessageList() : msg.Mission_progress;
		
		m.Level_info = levelUp;
	}
}
