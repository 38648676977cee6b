/// <summary>
/// Three small holders, each wrapping one server message (level-up, rank-up or mission reward)
/// behind a read-only property set in its constructor; MissionManager keeps one of each in its
/// pending fields.
/// </summary>
public class PendingMissionLevelUpInfo {
	public PendingMissionLevelUpInfo(LevelUpMessage levelUpInfo) {
		this.levelUpInfo = levelUpInfo;
	}

	public LevelUpMessage levelUpInfo { get; private set; }
}

public class PendingMissionRankUpInfo {
	public PendingMissionRankUpInfo(MissionRankUpRewardMessage missionRankUpInfo) {
		this.missionRankUpInfo = missionRankUpInfo;
	}
	
	public MissionRankUpRewardMessage missionRankUpInfo { get; private set; }
}

public class PendingMissionRewardInfo {
	public PendingMissionRewardInfo(MissionRewardMessage missionRewardMessage) {
		this.missionRewardMessage = missionRewardMessage;
	}

	public MissionRewardMessage missionRewardMessage { get; private set; }
}
