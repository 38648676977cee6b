/*
 * Creates and identifies a saloon character for a mission boss. CreateCharacter builds a
 * GameObject named after the mission GUID, creates its avatar, attaches this component, and stores
 * the GUID with a minimal HNPlayer. It then parents the character and picks its animations.
 * RetrieveDesc looks up the boss description from the mission manager by that GUID.
 */
using UnityEngine;

public class SaloonMissionBossCharacter : SaloonCharacter
{
	/// <summary>
	/// Stays -1 until CreateCharacter assigns the boss's MissionGUID.
	/// </summary>
	private int mGUID = -1;

	public int MissionGUID
	{
		get { return mGUID; }
		set { mGUID = value; }
	}

	public MissionBossDesc RetrieveDesc()
	{
		return UserContext.instance.missionManager.GetBossDesc(MissionGUID);
	}

	public static SaloonMissionBossCharacter CreateCharacter(MissionBossDesc boss, Transform parentTransform, int index)
	{
		string charID = "Boss_"+ boss.MissionGUID;
		GameObject bossCharObj = new GameObject(charID);

		AvatarComponents avatar = AvatarAssetManager.Instance.CreateAvatar(
			boss.BossID, boss.AvatarType, boss.WeaponSlug, boss.Dressing, 
			GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[]{"Shared", "Saloon"});

		SaloonMissionBossCharacter bossChar = bossCharObj.AddComponent<SaloonMissionBossCharacter>();
		bossChar.Init(boss.BossID, avatar);
		bossChar.MissionGUID = boss.MissionGUID;
		bossChar.playerData = new HNPlayer();
		bossChar.playerData.Id = boss.BossID;
		// The player is marked female only when AvatarType is exactly "female".
		bossChar.playerData.Is_female = (boss.AvatarType == "female");
		bossChar.TransformRef.parent = parentTransform;
		
		bossChar.DecideAnimations();

		return bossChar;
	}
}
