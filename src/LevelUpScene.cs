/*
 * Runs the level-up screen. Open stores the level message and exit choice in statics and loads the
 * LevelUpGui resources; OnGUILoaded then instantiates the prefab, hands those statics to the new
 * scene and pushes it. On Start the scene builds a Hashtable of rewards and unlocks for its view
 * controller and writes the new level, bounty and energy into the player. While the scene exists
 * the player is marked busy and resume navigation is suppressed; OnDestroy reverses both and
 * unloads the GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using P31RestKit;

public partial class LevelUpScene : HNNGUIScene 
{
	public LevelUpAnimController animController;
	
	public enum YeeHawExit
	{
		PopSelf,
		OpenNewScene
	}
	
	Hashtable unlockedDressesData;
	/// <summary>
	/// Shared by all instances and built once, on the first Awake.
	/// </summary>
	private static List<TutorialUtils.LOCKED_BUTTONS> funcsToLocalize;
	
	private void PrepareStaticData()
	{
		if (funcsToLocalize != null)
		{
			return;
		}
		funcsToLocalize = new List<TutorialUtils.LOCKED_BUTTONS> ();
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.MISSIONS);
		funcsToLocalize.Add(TutorialUtils.LOCKED_BUTTONS.DASHBOARD_DO_GAMBLE);
	}
	
	public override void Awake ()
	{
		base.Awake ();
		
		AppController.instance.dontNavigateWhenGameResumed = true;
		
		PrepareStaticData();
		HNPlayerStateManager.MarkBusy ();
	}
	
	public void OnDestroy ()
	{
		// levelUpTo is also cleared in OnYeeHaw; clearing it here also covers a scene destroyed
		// without that button being pressed.
		UserContext.instance.levelUpTo = 0;
		
		AppController.instance.dontNavigateWhenGameResumed = false;
		HNPlayerStateManager.UnmarkBusy ();
		
		WWWResourceManager.Instance ().UnloadUI ("LevelUpGui");
	}
	
	public override void Start ()
	{
		LogTutorial();
		
		viewController.LoadData (PopulateData ());
		
		UpdateUserContext();
		
		SaloonAudioController.instance.Stop ();
	}
	
	public override void SceneWillAppear ()
	{
		// Shows the previous level first; SceneDidAppear then animates to levelInfo.Level.
		animController.UpdateLevelNumber (levelInfo.Level - 1);
	}
	
	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();
		
		animController.StartAnimation (levelInfo.Level);
	}

	void  LogTutorial()
	{
		if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.MESSAGE_1)
		{
			LogSystem.LogTutorialStage (LogSystem.TUTORIAL_STAGE.LEVEL_UP, LogSystem.TUTORIAL_SUBSTAGE.LEVEL_UP_OK_CLICK);
		}
	}
	
	void UpdateUserContext ()
	{
		((TPlayer)UserContext.instance.me).Level = (int)levelInfo.Level;
		((TPlayer)UserContext.instance.me).Collected_level_bounty = levelInfo.Collected_bounty;
		((TPlayer)UserContext.instance.me).Energy = (int)levelInfo.Current_energy;
	}
	
	Hashtable PopulateData ()
	{
		Hashtable data = new Hashtable {
			{"level", levelInfo.Level},
		};
		
		data ["unlocked_items"] = InitUnlockedItemsData ();
		data ["unlocked_dresses"] = InitUnlockedDressesData ();
		data ["unlocked_funcs"] = InitUnlockedFuncsData (data);
		
		data ["funcs_to_localize"] = funcsToLocalize;
		
		data ["hp_key"] = levelInfo.Hp_increase;
		data ["silver_key"] = levelInfo.Money_increase;
		data ["wampum_key"] = levelInfo.Wampum_increase;
		
		return data;
	}
	
	Hashtable InitUnlockedItemsData ()
	{
		// Undecodable or absent slugs give an empty table, so CreateGroup skips the group instead
		// of reading a null.
		Hashtable data = MiniJSON.JsonDecodeFromBinary (levelInfo.Equip_slugs) as Hashtable;
		if (null == data) {
			data = new Hashtable ();
		}
		return data;
	}

	Hashtable InitUnlockedDressesData ()
	{
		Hashtable data = MiniJSON.JsonDecodeFromBinary (levelInfo.Wear_slugs) as Hashtable;
		if (null == data) {
			data = new Hashtable ();
		}
		unlockedDressesData = new Hashtable ();
		
		// Keeps only keys for the player's gender: a female player drops keys starting with
		// "male", and a male player drops those starting with "female"; "female_hat" does not
		// start with "male", so it is kept for a female player.
		foreach (string key in data.Keys)
		{
			if (((TPlayer)UserContext.instance.me).Is_female && key.StartsWith("male")) {
				continue;
			}
			if (!((TPlayer)UserContext.instance.me).Is_female && key.StartsWith("female")) {
				continue;
			}
			unlockedDressesData.Add(key,data[key]);
		}
		
		return unlockedDressesData;
	}
	
	LevelUpMessage levelInfo;
    YeeHawExit exit;
	
	public void OnYeeHaw ()
	{
        Enable = false;
		UserContext.instance.levelUpTo = 0;
        
        // PopSelf returns to the scene below; otherwise the mission or saloon scene is opened.
        if (exit == YeeHawExit.PopSelf)
        {
            HNSceneManager.instance.PopScene(this);
        }
        else
        {
            OpenNextScene();
        }
	}
	
	private void OpenNextScene()
	{
		if (this.NeedToGoToMissionScene())
		{
			MissionScene.Open();
		}
		else
		{
			SaloonScene.Open();
		}
	}
	
	private bool NeedToGoToMissionScene()
	{
		// Without either context the saloon is chosen; otherwise any leftover mission data,
		// pending reward or rank-up, or a request for new missions sends the player to missions.
		if (UserContext.instance == null || DuelContext.instance == null)
		{
			return false;
		}
		
		MissionManager missionManager = UserContext.instance.missionManager;
		
		return missionManager.hasOldMissionData	||
	          missionManager.pendingMissionRewardInfo != null ||
			  missionManager.pendingMissionRankUpInfo != null ||
			  MissionScene.needAskForNewMissions;
	}

	#region Tutemp
	public static void OnGUILoaded (AssetBundle ab)
	{
		GameObject levelUpObject = 
			Instantiate (WWWResourceManager.Instance ().GetNGUIPrefab ("LevelUpGui", "LevelUpPrefab")) as GameObject;
		LevelUpScene levelUpScene = levelUpObject.GetComponent<LevelUpScene> ();
		// The statics set by Open are copied here because this callback receives only the bundle.
		levelUpScene.levelInfo = _slevelInfo;
		levelUpScene.exit = _sYeeHawExit;
		HNSceneManager.instance.PushScene(levelUpScene, HNSceneManager.SCENE_TRANSITION.Fade);
	}
	
	static LevelUpMessage _slevelInfo;
	static YeeHawExit _sYeeHawExit;

    public static void Open (LevelUpMessage levelInfo, YeeHawExit exit = YeeHawExit.OpenNewScene)
	{
		_slevelInfo = levelInfo;
        _sYeeHawExit = exit;
        
		WWWResourceManager.Instance ().LoadNGUIResources ("LevelUpGui", OnGUILoaded);
	}
	#endregion
	
}
