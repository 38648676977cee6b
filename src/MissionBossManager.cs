/*
 * Keeps boss descriptors keyed by mission id, with at most one boss per mission.
 */
using System.Linq;
using System.Collections.Generic;

public class MissionBossManager {
	private Dictionary<int, MissionBossDesc>	mMissionBosses =
		new Dictionary<int, MissionBossDesc>();

	public				MissionBossManager() {

	}

	public List<MissionBossDesc>	currentBosses {
		get {
			// Builds a new list on each read, so callers can change that list without touching the
			// dictionary.
			return mMissionBosses.Select(b => {
				return b.Value;
			}).ToList();
		}
	}

	public MissionBossDesc	GetBossDesc(int GUID) {
		// Throws KeyNotFoundException when the mission has no boss.
		return mMissionBosses[GUID];
	}

	public MissionBossDesc	mockBoss(int _missionId) {
		UnityEngine.Debug.Log ("mockBoss");
		TMissionBossDesc tBossDesc = new TMissionBossDesc ();
		tBossDesc.Mission_id = _missionId;
		tBossDesc.Boss_dress_desc = MiniJSON.JsonEncodeToBinary (GameUtils.GetRandomDressing ());
		tBossDesc.Name = "Boss " + _missionId.ToString ();

		MissionBossDesc bossDesc = new MissionBossDesc ();
		bossDesc.ParseInfo (tBossDesc);

		// Add throws if a boss already exists for this mission id, whereas CreateBoss overwrites
		// it.
		mMissionBosses.Add (_missionId, bossDesc);
		return bossDesc;
	}

	public void RemoveBoss(int missionID){
		HNDebug.Log ("MissionBossManager remove boss");
		if(mMissionBosses.ContainsKey(missionID)){
			mMissionBosses.Remove (missionID);
		}
	}

	public void RemoveAllBosses() {
		mMissionBosses.Clear();
	}
		
	public void CreateBoss(MissionBossDesc desc) {
		HNDebug.Log ("MissionBossManager CreateBoss");
		this.mMissionBosses[desc.MissionGUID] = desc;
	}

	public bool IsBoss(long id) {
		// A linear scan that compares BossID, not the mission id key.
		foreach (MissionBossDesc desc in mMissionBosses.Values) {
			if (desc.BossID == id)
				return true;
		}
		return false;
	}
}
