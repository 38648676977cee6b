/*
 * Holds one mission's counters, state, descriptive text, boss description and reward. ParseInfo
 * pushes a TMissionInfo through the private setters, hands the boss description to the manager
 * when the mission is an activated boss step, rebuilds the description list and reports the change
 * through the manager last. Clone gives a manager-less copy for callers that need a snapshot. The
 * static commonPrice is the one value shared across instances.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Client copy of one server mission. Setters set a dirty flag, and ParseInfo sends a single UI
/// notification per update when something changed.
/// </summary>
public class Mission
{
	/// <summary>
	/// Used by ParseInfo for CreateBoss and NotifyMissionInfoChanged; only the one-argument
	/// constructor sets it.
	/// </summary>
	private MissionManager mMgr;
	/// <summary>
	/// The -1 defaults on these counters and on the slot and price show up as-is in ToString until
	/// the first ParseInfo replaces them.
	/// </summary>
	private Int32 mMissionID = -1;
	private Int32 mCurrentCount = -1;
	private Int32 mLastCount = -1;
	private Int32 mTotalCount = -1;
	private Int32 mMissionSlot = -1;
	private Boolean mIsBeginner;
	private String mBossName = string.Empty;
	private MISSION_TYPE mMissionType;
	private int mMissionPrice = -1;
	private MissionState mMissionState;
	private MissionStepType mMissionStepType;
	private String mMissionStepDesc = string.Empty;
	private String mMissionStepProgressDesc = string.Empty;
	private String mPreMissionStepDesc = string.Empty;
	private String mMissionBossImgSlug = string.Empty;
	private long mMissionActivateCountTime = 0;
	private long mMissionExpireCountTime = 0;
	/// <summary>
	/// Raised by any setter and cleared only in NotifyUIRefresh. Clone fills its copy through the
	/// setters, so a fresh clone starts with this flag already true.
	/// </summary>
	private Boolean mbChanged = false;
	/// <summary>
	/// This default instance is replaced on the first ParseInfo, by null when no reward argument is
	/// given, which is why ToString checks Reward for null.
	/// </summary>
	private MissionRewardMessage mReward = new MissionRewardMessage();
	private MissionBossDesc mBossDesc = new MissionBossDesc();
	/// <summary>
	/// Public and mutable, but ParseInfo clears and refills it on each call, so entries added from
	/// outside are lost on the next parse.
	/// </summary>
	public List<MissionDescription> Descriptions = new List<MissionDescription>();
    /// <summary>
    /// Shared by all missions. The most recently parsed mission overwrites it.
    /// </summary>
    public static int commonPrice = -1;

	public Mission(MissionManager mgr)
	{
		mMgr = mgr;
	}

	/// <summary>
	/// Leaves mMgr null, so a mission built this way, as Clone does, must not call ParseInfo.
	/// </summary>
	public Mission()
	{
	
	}
	
	/// <summary>
	/// Setters without an equality check mark the mission changed on every parse, so any ParseInfo
	/// call will notify.
	/// </summary>
	public Int32 MissionGUID
	{
		get{ return mMissionID; }
		private set{ mMissionID = value; MarkAsChanged(); }
	}
	
	public Boolean IsBeginner
	{
		get{ return mIsBeginner; }
		private set{ mIsBeginner = value; MarkAsChanged(); }
	}

	public Int32 CurrentCount
	{
		get{ return mCurrentCount; }
		private set{ mCurrentCount = value; MarkAsChanged(); }
	}
	
	public Int32 LastCount
	{
		get{ return mLastCount; }
		private set{ mLastCount = value; MarkAsChanged(); }
	}
	
	public Int32 TotalCount
	{
		get{ return mTotalCount; }
		private set{ mTotalCount = value; MarkAsChanged(); }
	}
	
	public Int32 MissionSlot
	{
		get{ return mMissionSlot; }
		// From here down the setters compare first, so assigning an equal value leaves mbChanged
		// as it was. Strings compare by value, so the same text from a new message does not count
		// as a change.
		private set{ if (mMissionSlot != value) { mMissionSlot = value; MarkAsChanged(); } }
	}

	public String BossName
	{
		get{ return mBossName; }
		private set{ if (mBossName != value) { mBossName = value; MarkAsChanged(); } }
	}
	
	public MISSION_TYPE MissionType
	{
		get{ return mMissionType; }
		private set{ if (mMissionType != value) { mMissionType = value; MarkAsChanged(); } }
	}
	
	public Int32 MissionPrice
	{
		get{ return mMissionPrice; }
		private set{ if (mMissionPrice != value) { mMissionPrice = value; MarkAsChanged(); } }
	}

	public MissionState MissionState
	{
		get{ return mMissionState; }
		private set{ if (mMissionState != value) { mMissionState = value; MarkAsChanged(); } }
	}
	
	public MissionStepType MissionStepType
	{
		get{ return mMissionStepType; }
		private set{ if (mMissionStepType != value) { mMissionStepType = value; MarkAsChanged(); } }
	}
	
	public String MissionStepDesc
	{
		get{ return mMissionStepDesc; }
		private set{ if (mMissionStepDesc != value) { mMissionStepDesc = value; MarkAsChanged(); }	}
	}
	
	public String MissionStepProgressDesc	
	{
		get{ return mMissionStepProgressDesc; }
		private set{ if (mMissionStepProgressDesc != value) { mMissionStepProgressDesc = value; MarkAsChanged(); } }
	}
	
	public String PreMissionStepDesc	
	{
		get{ return mPreMissionStepDesc; }
		private set{ if (mPreMissionStepDesc != value) { mPreMissionStepDesc = value; MarkAsChanged(); } }
	}
	
	public String MissionBossImgSlug	
	{
		get{ return mMissionBossImgSlug; }
		private set{ if (mMissionBossImgSlug != value) { mMissionBossImgSlug = value; MarkAsChanged(); } }
	}

	public long MissionActivateCountTime	
	{
		get{ return mMissionActivateCountTime; }
		private set{ if (mMissionActivateCountTime != value) { mMissionActivateCountTime = value; MarkAsChanged(); } }
	}

	public long MissionExpireCountTime
	{
		get{ return mMissionExpireCountTime; }
		private set{ if (mMissionExpireCountTime != value) { mMissionExpireCountTime = value; MarkAsChanged(); } }
	}

	public MissionRewardMessage Reward
	{
		get{ return mReward; }
		// No equality check here: assigning the same reference, or null again, still marks the
		// mission changed.
		private set{ mReward = value; MarkAsChanged(); }
	}
	
	public MissionBossDesc BossDesc
	{
		get{ return mBossDesc; }
		private set{ mBossDesc = value; MarkAsChanged(); }
	}

	private void MarkAsChanged()
	{
		mbChanged = true;
	}

	/// <summary>
	/// The order matters. Fields are set first so the boss check and the log see the new values,
	/// and the notification comes last.
	/// </summary>
	public void ParseInfo(TMissionInfo tMissionInfo, MissionRewardMessage rewardMessage = null)
	{
		LastCount = tMissionInfo.Mission_last_count;
		CurrentCount = tMissionInfo.Mission_current_count;
		TotalCount = tMissionInfo.Mission_total_count;
		MissionGUID = tMissionInfo.Mission_id;
		MissionSlot = tMissionInfo.Mission_slot;
		BossName = tMissionInfo.Boss_name;
		MissionState = tMissionInfo.Mission_state;
		MissionStepType = tMissionInfo.Mission_step_type;
		MissionStepDesc = tMissionInfo.Mission_step_desc;
		MissionPrice = tMissionInfo.Mission_price;
        // Read back through the property after the setter above, so it matches this mission's
        // MissionPrice even when that setter skipped an equal value.
        commonPrice = MissionPrice;
		MissionType = tMissionInfo.Type;
		MissionStepProgressDesc = tMissionInfo.Mission_step_progress_desc;
		PreMissionStepDesc = tMissionInfo.Pre_mission_step_desc;
		MissionBossImgSlug = tMissionInfo.Mission_boss_img_slug;
		MissionActivateCountTime = tMissionInfo.Mission_activate_count_time;
		MissionExpireCountTime = tMissionInfo.Mission_expire_count_time;
		// Fills the existing BossDesc in place, so the BossDesc != null check below is always true
		// unless Reward or Clone replaced it.
		BossDesc.ParseInfo(tMissionInfo.Mission_boss_desc);
		IsBeginner = tMissionInfo.Is_beginner;
		// A missing reward argument clears any earlier reward to null.
		Reward = rewardMessage;
		
		// 보스미션이면 미리 보스매니져를 초기화.
		if( this.MissionState == MissionState.ACTIVATED &&
			this.MissionStepType == MissionStepType.BOSS &&
			this.BossDesc != null )
		{
			// Passes this mission's own BossDesc reference, not a copy, to the manager.
			mMgr.CreateBoss(this.BossDesc);
		}

		// Logged before Descriptions is rebuilt; ToString prints none of the descriptions in any
		// case.
		HNDebug.Log("Mission dump: " + this.ToString());

		// Copies each entry rather than keeping tMissionInfo's objects, so later changes to the
		// message list don't reach this mission. A null Descriptions list on the message would
		// throw here, before the notification.
		Descriptions.Clear();
		for (int i = 0; i < tMissionInfo.Descriptions.Count; ++i)
		{
			Descriptions.Add(CloneMissionDesc(tMissionInfo.Descriptions[i]));
		}
		
		// Because several setters above mark the mission changed without comparing, this runs the
		// notification on every ParseInfo call.
		NotifyUIRefresh();
	}

	public MissionDescription CloneMissionDesc(MissionDescription description)
	{
		// Only Description and Slug are carried to the new object; changing the copy leaves the
		// source entry untouched.
		MissionDescription newDesc = new MissionDescription();
		newDesc.Description = description.Description;
		newDesc.Slug = description.Slug;
		return newDesc;
	}

	/// <summary>
	/// Reward and MissionPrice are not copied. The copy keeps the default price of -1 and the
	/// default reward.
	/// </summary>
	public Mission Clone()
	{
		// The parameterless constructor leaves the copy without a manager, so it is only for
		// reading.
		Mission newMission = new Mission();
		newMission.LastCount = LastCount;
		newMission.CurrentCount = CurrentCount;
		newMission.TotalCount = TotalCount;
		newMission.MissionGUID = MissionGUID;
		newMission.MissionSlot = MissionSlot;
		newMission.BossName = BossName;
		newMission.MissionState = MissionState;
		newMission.MissionStepType = MissionStepType;
		newMission.MissionStepDesc = MissionStepDesc;
		newMission.MissionStepProgressDesc = MissionStepProgressDesc;
		newMission.PreMissionStepDesc = PreMissionStepDesc;
		newMission.MissionBossImgSlug = MissionBossImgSlug;
		newMission.MissionActivateCountTime = MissionActivateCountTime;
		newMission.MissionExpireCountTime = MissionExpireCountTime;
		// The boss description is cloned rather than shared, so a later ParseInfo on the original
		// does not reach the copy's BossDesc.
		newMission.BossDesc = BossDesc.Clone();
		newMission.IsBeginner = IsBeginner;
		newMission.MissionType = MissionType;
		// Each description is copied through CloneMissionDesc, so the two missions' lists hold
		// separate objects.
		for (int i = 0; i < Descriptions.Count; ++i)
		{
			newMission.Descriptions.Add(CloneMissionDesc(Descriptions[i]));
		}
		return newMission;
	}

	public override String ToString()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.Append("Mission:\n");
		builder.Append("ID: " + MissionGUID + "\n");
		builder.Append("Slot: " + MissionSlot + "\n");
		builder.Append("LastCount: " + LastCount + "\n");
		builder.Append("CurrentCount: " + CurrentCount + "\n");
		builder.Append("TotalCount: " + TotalCount + "\n");
		builder.Append("MissionPrice: " + MissionPrice + "\n");
		builder.Append("MissionState: " + MissionState + "\n");
		builder.Append("MissionStepType: " + MissionStepType + "\n");
		builder.Append("MissionStepDesc: " + MissionStepDesc + "\n");
		builder.Append("MissionStepProgressDesc: "		+ (MissionStepProgressDesc != null ? MissionStepProgressDesc : String.Empty) + "\n");
		builder.Append("PreMissionStepDesc: "			+ (PreMissionStepDesc != null ? PreMissionStepDesc : String.Empty) + "\n");
		builder.Append("MissionBossImgSlug: "			+ (MissionBossImgSlug != null ? MissionBossImgSlug : String.Empty) + "\n");
		builder.Append("MissionActivateCountTime: " 	+ MissionActivateCountTime + "\n");
		builder.Append("MissionExpireCountTime: "		+ MissionExpireCountTime + "\n");
		builder.Append("BossDesc: "						+ (BossDesc != null ? BossDesc.ToString() : String.Empty) + "\n");
		builder.Append("isBeginner: "					+ IsBeginner.ToString() + "\n");
		builder.Append("MissionType: "					+ MissionType.ToString() + "\n");
		builder.Append("MissionPrice: "					+ MissionPrice.ToString() + "\n");
			
		// Reward is null after any ParseInfo call made without a reward argument, and then no
		// reward lines are written.
		if( Reward != null )
		{
			builder.Append("Reward.Mission_curstep_reward_bounty: " + Reward.Mission_curstep_reward_bounty.ToString() + "\n");
			builder.Append("Reward.Mission_curstep_reward_money: " + 	Reward.Mission_curstep_reward_money.ToString() + "\n");
			builder.Append("Reward.Mission_curstep_reward_wampum: " + 	Reward.Mission_curstep_reward_wampum.ToString() + "\n");
			builder.Append("Reward.Mission_rankup_reward_wampum: " + 	Reward.Mission_rankup_reward_wampum.ToString() + "\n");
			builder.Append("Reward.Mission_rankup_star: " + 			Reward.Mission_rankup_star.ToString() + "\n");
		}
		
		return builder.ToString();
	}
	
	private void NotifyUIRefresh()
	{
		// Only one notification goes out per parse, and the flag is cleared so the next parse
		// begins clean.
		if (mbChanged)
		{
			// Sends the GUID and slot as they stand after this parse, so a slot change is reported
			// under the new slot.
			mMgr.NotifyMissionInfoChanged( MissionGUID, MissionSlot );
			mbChanged = false;
		}
	}
	
}
