/*
 * Chooses between a normal and a practice duel scene component when the duel scene object wakes
 * up, and exposes it through the static duelScene. The static isPractice flag must be set before
 * the scene loads: OpenPractice sets it and builds a practice duel context, and OpenAsync clears
 * it and loads the duel scene additively.
 */
using UnityEngine;
public class DuelManager : HNBaseBehaviour
{
	public static bool isPractice = false;
	public static DuelScene duelScene;

	public GameObject dustEffectPrefab;
	public AudioClip bellSound;

	public void Awake()
	{
		DuelScene scene;
		// Awake reads the flag left by OpenPractice or OpenAsync, so it must be set before the
		// scene is loaded.
		if (DuelManager.isPractice)
		{
			scene = this.gameObject.AddComponent<PracticeDuelScene>();
		}
		else
		{
			scene = this.gameObject.AddComponent<DuelScene>();
		}
		// The scene component is added at runtime, so the prefab-assigned assets are copied over
		// here.
		scene.bellSound = this.bellSound;
		scene.dustEffectPrefab = this.dustEffectPrefab;
		DuelManager.duelScene = scene;
	}
	
	static public void OpenPractice()
	{
		DuelManager.isPractice = true;
		string holdingWeaponSlug = UserContext.instance.me.HoldingWeaponSlug;
		// With no held weapon slug, practice falls back to "rusty-revolver".
		if (string.IsNullOrEmpty(holdingWeaponSlug))
		{
			holdingWeaponSlug = "rusty-revolver";
		}
		TPlayerItem weapon = UserContext.instance.GetWeapon(holdingWeaponSlug);
		DuelManager.MockDuelContextForPractice(weapon);
		HNSceneManager.instance.LoadLevel("DuelScene");
	}
	
	static public AsyncOperation OpenAsync()
	{
		DuelManager.isPractice = false;
		HNSceneManager.instance.levelBeingLoaded = "DuelScene";
		return HNSceneManager.instance.LoadLevelAdditiveAsync("DuelScene");
	}
	
	static protected void MockDuelContextForPractice(TPlayerItem weapon = null)
	{
		// Practice replaces any existing context with a fresh one that holds only the player's
		// mocked data.
		DuelContext.instance = new DuelContext();
		DuelContext.instance.myData = TutorialUtils.MockPlayerData(weapon);
		DuelContext.instance.duelType = DuelContext.DuelType.PRACTICE;
	}
}
