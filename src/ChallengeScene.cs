/*
 * Runs the challenge screen, where the player picks a weapon and a secondary item before a duel,
 * or runs away. Start reads the countdown from DuelContext, and Update fills the fight button's
 * loader and fights automatically when time runs out. Clicks on child colliders go through
 * OnClickEvent, which parses the object's name and dispatches to the run, fight, selector,
 * candidate and background handlers. The status flag closes the screen to input once run, fight or
 * a duel result has been handled. Fight leads through FightButton to GoToFight, which stores the
 * chosen weapon, loads HolsterScene and sends the ready message; during the Wildcat tutorial it
 * plays a comic instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ChallengeScene : HN3DScene
{
	public GameObject part3D;
	public Camera closeShotCamera;
    public RunButtonScript runButton;
	public OpenSelectorButton openItemSelector;
    public OpenSelectorButton openWeaponSelector;
	public CandidateSelectController candidateSelector;
	public ObjectDisplayer itemDisplayer;
	public ObjectDisplayer weaponDisplayer;
	public FightButton fightButton;
    public BasePlayerNameInfo nameLabel;
	public UILabel challengeReasonLabel;
	public GameObject promptingIcon;
	public BoxCollider backgroundCollider;
	public ChallengeOpponent opponentController;			
    public Camera cameraRenderThird;//For Tutorial
	
    /// <summary>
    /// Set in Awake; ObjectDisplayer reaches both displayers and SpeedLoaderItemCheck through it.
    /// </summary>
    [HideInInspector]
	public static ChallengeScene instance = null;
    
    private float		challengeStartTime;
    private int			opponentNameLabelMaxWidth = 470;
	/// <summary>
	/// Default only; Start replaces it with the duel context's duelStartCountDown.
	/// </summary>
	private float		challengeTimeout = 10;
    /// <summary>
    /// True while the screen accepts input; OnRunButton, OnFightButton and OnDuelResult2Message
    /// clear it, and nothing here sets it back.
    /// </summary>
    private bool		status=true;
    
    // GYRO
    private GyroScript gyroScript;

    // Framework
    public override void Awake()
    {   
        base.Awake();
        instance = this;
        gyroScript = part3D.AddComponent<GyroScript>();
        
        // Avatar
        AvatarAssetManager.Instance.reduceUpdateFrequcy = false;

        // Starts loading the duel GUI now; OnRunButton ignores presses until DuelScene reports it
        // loaded.
        WWWResourceManager.Instance().LoadNGUIResources("DuelGui", new NGUILoader.OnGUILoaded(DuelScene.OnGUILoaded));
        nameLabel.Init();
    }
    
    public override void Start()
	{
	    SaloonAudioController.instance.Stop();
        ChallengeAudioController.instance.PlayChallengeSound();
        SocketsManager.instance.RegisterMessageHandler(this);
        // The countdown starts here; Update measures elapsed time against challengeStartTime.
        challengeTimeout = (float)DuelContext.instance.duelStartCountDown;
        challengeStartTime = Time.time;
        HNVibrator.Vibrate();

        InitCamera();
		
		// Set opponent name
        if (DuelContext.instance.opponent.Gang_info != null)
        {
            // Adds the gang tag to the name when the opponent has gang info.
            nameLabel.Refresh(DuelContext.instance.opponent.Name, DuelContext.instance.opponent.Gang_info.Tag);
        }
        else
        {
            nameLabel.Refresh(DuelContext.instance.opponent.Name);
        }

        nameLabel.SetMaxTotalWidth(opponentNameLabelMaxWidth);
        HNLocalizationUtils.SetUILabelText(challengeReasonLabel, DuelContext.instance.challengeReason);
		UpdatePromptingIcon();

        if (TutorialUtils.IsWildcat)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ATTACK_START, LogSystem.TUTORIAL_SUBSTAGE.SELECT_WEAPON_ITEM);
            StartCoroutine(ShowSelectorTutorialMask(true));
        }

        // A duel result may have arrived before this scene started; it is handled at once, which
        // closes the screen.
        if (DuelContext.instance.cachedDuelResultMessage != null)
        {
            OnDuelResult2Message(DuelContext.instance.cachedDuelResultMessage);
        }
	}
    
    public void OnDestroy()
    {
        // Unregisters so socket messages no longer reach this destroyed handler.
        TutorialMask.Instance.Hide();
		SocketsManager.instance.UnregisterMessageHandler(this);
    }
    
    public void InitCamera()
    {
        Misc.StandarizeCameraWithConstantHorFOV(part3D.camera);
        Misc.StandarizeCameraWithConstantHorFOV(closeShotCamera);
    }
    
    IEnumerator ShowFightButtonTutorialMask()
    {
        yield return 0;
        TutorialMask.Instance.Show(fightButton.gameObject, cameraRenderThird, true);
    }

    /// <summary>
    /// Waits one frame, then highlights the weapon selector when true or the item selector when
    /// false.
    /// </summary>
    IEnumerator ShowSelectorTutorialMask(bool weaponOrItem)
    {
        yield return 0;
        TutorialMask.Instance.Show(weaponOrItem ? openWeaponSelector.gameObject : openItemSelector.gameObject, cameraRenderThird, true);
    }
    
    public override void Update()
    {
        // Reassigns the click handler on each child collider every frame, so colliders that appear
        // later also route to OnClickEvent; assigning replaces the handler rather than adding
        // another.
        foreach (BoxCollider button in gameObject.GetComponentsInChildren<BoxCollider>())
        {
            UIEventListener.Get(button.gameObject).onClick = OnClickEvent;
        }
        // No countdown runs after the screen is closed or while the fixed tutorial steps are
        // unfinished, so those steps never fight automatically.
        if (!status || !TutorialUtils.FixedStepsFinished)
        {
            return;
        }
        // While disconnected the loader isn't updated, but elapsed time still counts from
        // challengeStartTime, so after reconnecting it jumps ahead.
        if (!SocketsManager.instance.IsConnected())
        {
            return;
        }
        
        // Example: with a 10 second timeout and 4 seconds passed, the loader is 0.4 full and 6
        // seconds show. At 10 seconds OnFightButton runs and clears status, so later frames return
        // early.
        float passed = Time.time - challengeStartTime;
        float timeRemaining = challengeTimeout - passed;
    	fightButton.UpdateLoader(passed / challengeTimeout);
		candidateSelector.UpdateTimeRemaining((int)timeRemaining);
		if (timeRemaining <= 0)
		{			
			OnFightButton();
		}
    }
    
// Activity control
    
	public void OnClickEvent(GameObject go)
    {
        GamePlayState.UpdateAction(go, GamePlayState.ACTION.CHALLENGE);
		// Names follow "prefix - Name suffix": "Button - Fight" yields "Fight", "Candidate -
		// Weapon 3" yields "Weapon", and "Background - Page" yields "Page". Names with no known
		// prefix are ignored.
		string fullName = go.name;
		string goType = string.Empty;
        if (fullName.StartsWith("Button"))
        {
            goType = "Button - ";
        }
        else if (fullName.StartsWith("Candidate"))
        {
            goType = "Candidate - ";
        }
        else if (fullName.StartsWith("Background - Page"))
        {
            goType = "Background - ";
        }
        else
        {
            return;
        }

        // Removes the prefix, then keeps the text before the first space.
        string goName = fullName.Replace(goType, string.Empty).Split(new char[] {' '})[0];
        switch (goName)
        {
            case "OpenItemSelector":
                OnOpenSelectorButton(false);
                break;
            case "OpenWeaponSelector":
                OnOpenSelectorButton(true);
                break;
            case "Run":
                OnRunButton();
                break;
            case "Weapon":
                OnSelectObject(go, true);
                break;
            case "Item":
                OnSelectObject(go, false);
                break;
            case "Fight":
                OnFightButton();
                break;
            case "Page":
                OnTapBackground();
                break;
            default:
                break;
        }
    }

	private void OnRunButton()
	{
        // Running is ignored until the duel GUI has loaded.
        if (!DuelScene.IsDuelGuiLoaded()) {
            return;
        }
       
		if (!status)
		{
			return;
		}
		// Clearing status first stops repeated taps, the fight button and the countdown from
		// acting afterwards.
		status = false;
		runButton.Execute();
	}
	
	private void OnFightButton()
	{
		if (!status)
		{
			return;
		}
		status = false;
        
		ChallengeAudioController.instance.PlayFightButtonSound();
        // Saves the gyro rotation at the moment of fighting into UserContext.
        UserContext.instance.gyroInitRotation = gyroScript.GetRotation();
	    CloseSelector();
		runButton.Hide();
		openWeaponSelector.Hide();
	    openItemSelector.Hide();
		promptingIcon.SetActive(false);
        if (TutorialUtils.IsWildcat)
        {
            TutorialMask.Instance.Hide();
        }
        // Animate shrinks the button and then sends GoToFight to its UI root.
        fightButton.Animate();
	}
    
	
	private void OnOpenSelectorButton(bool weaponOrItem)
	{
        if (!status)
        {
            return;
        }
	    // The enabled background collider makes a tap outside the selector arrive as "Background -
	    // Page" and close it; CloseSelector disables it again.
	    backgroundCollider.enabled = true;
		runButton.Hide();
		fightButton.Hide();
		openWeaponSelector.Hide();
	    openItemSelector.Hide();
        candidateSelector.Open(weaponOrItem);
	}
    
	private void OnSelectObject(GameObject go, bool weaponOrItem)
	{
        if (!status)
        {
            return;
        }
        string slug = go.GetComponent<SelectableCandidate>().slug;
        
        // During the tutorial an empty item choice is ignored, so a real item must be picked.
        if (TutorialUtils.IsWildcat && !weaponOrItem && string.IsNullOrEmpty(slug)) {
            return;
        }
        
        CloseSelector();
		
		if (weaponOrItem)
        {
			weaponDisplayer.Display(slug);
            // A changed weapon can invalidate a speedloader; the check clears it when the weapon
            // is no longer a revolver.
            SpeedLoaderItemCheck();
        }
		else
        {
			itemDisplayer.Display(slug);
        }
        
		ShowFightButton();
		UpdatePromptingIcon();
        
        // Tutorial guidance moves on: after the weapon, the mask highlights the item selector;
        // after the item, the fight button.
        if (TutorialUtils.IsWildcat) {
            if (weaponOrItem) 
            {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ATTACK_START, LogSystem.TUTORIAL_SUBSTAGE.SELECT_WEAPON_ITEM, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.CHOOSE_WEAPON);
                StartCoroutine(ShowSelectorTutorialMask(false));
            }
            else 
            {
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ATTACK_START, LogSystem.TUTORIAL_SUBSTAGE.SELECT_WEAPON_ITEM, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.CHOOSE_ITEM);
                StartCoroutine(ShowFightButtonTutorialMask());               
            }
        }
	}
    
	private void OnTapBackground()
	{
        if (!status)
        {
            return;
        }
		CloseSelector();
		ShowFightButton();
		UpdatePromptingIcon();
	}
    
	public void GoToFight()
	{
        // When a duel result is already cached, no fight starts.
        if (DuelContext.instance != null && DuelContext.instance.cachedDuelResultMessage != null)
        {
            return;
        }
        
        if (DuelContext.instance != null) HNDebug.Log("Lucky hp item!!! " + DuelContext.instance.myHPLuckItem);
        if (DuelContext.instance != null) HNDebug.Log("Lucky damage item!!! " + DuelContext.instance.myDamageLuckItem);

        // The tutorial plays a comic and loads HolsterScene from OnHolsterComicDidFinished; this
        // branch neither updates user data nor sends a DuelReadyMessage.
        if (TutorialUtils.IsWildcat)
        {
            LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ATTACK_START, LogSystem.TUTORIAL_SUBSTAGE.SHOW_COMICS);
            ComicScene.OpenSceneWithAnimation(
                ComicScene.ComicAnimationMode.AVATAR_RETREAT, 
                PAGE_LIST.WILDCAT1_P18, 
                false, 
                0.3f, 
                HNSceneManager.SCENE_TRANSITION.FADE, 
                this.OnHolsterComicDidFinished);
            return;
        }

        // Saves the choices and loads HolsterScene before the ready message is sent.
        UpdateUserData();
		HNSceneManager.instance.LoadLevel("HolsterScene");
	    SendDuelReadyMessage();
	}
    
	private void SendDuelReadyMessage()
	{			
	    DuelReadyMessage msg = new DuelReadyMessage();
	    msg.Weapon_slug = weaponDisplayer.currentSlug;
        // An empty weapon slug falls back to "rusty-shotgun".
        if (string.IsNullOrEmpty(msg.Weapon_slug))
        {
            msg.Weapon_slug = "rusty-shotgun";
        }
	    msg.Secondary_item_slug = itemDisplayer.currentSlug;
	    msg.Device_type = PLAYER_DEVICE_TYPE.OUYA2;
    	SocketsManager.instance.Send(msg);
    }
    
    private void UpdateUserData()
    {
        // ObjectDisplayer.Start reads latestUsedSecondary to preselect this item on the next
        // challenge.
        UserContext.instance.latestUsedSecondary = itemDisplayer.currentSlug;
        UserContext.instance.Save();

		string animName = null;
		string weapon = null;
		Hashtable dressingHashtable = null;
		if (GameUtils.RetrieveAvatarInfo(UserContext.instance.me.Dressing, out animName, out weapon, out dressingHashtable))
		{
		    // Sends a dressing change only when the displayed weapon differs from the weapon in
		    // the player's dressing.
		    if ((string)dressingHashtable["weapon"] != weaponDisplayer.currentSlug)
            {
                dressingHashtable["weapon"] = weaponDisplayer.currentSlug;
                HNMessageHandler.instance.SendChangeDressingMessage(dressingHashtable);
            }
		}
		else
		{
			HNDebug.Log("ChallengeScene.UpdateUserData >> RetrieveAvatarInfo failed.");
		}
    } 
    
    public bool OnDuelResult2Message(DuelResult2Message msg)
    {
        // Closes input, sets runFromChallenge, forwards the message, hides the Wildcat camera when
        // that scene exists, opens the result, and deactivates this screen and its 3D part.
        status = false;
        DuelContext.instance.runFromChallenge = true;
        HNMessageHandler.instance.OnDuelResult2Message(msg);
        if (WildcatScene.instance)
        {
            WildcatScene.instance.cameraObj.SetActive(false);
        }
        DuelResult.Open();
        Misc.SetActiveRecursively(this.gameObject, false);
        Misc.SetActiveRecursively(part3D, false);
        return true;
    }

	private void ShowFightButton()
	{
		// The fight button appears once an item is chosen; outside the Wildcat fixed step it
		// appears even with no item.
		if (!string.IsNullOrEmpty(itemDisplayer.currentSlug) || TutorialUtils.CurrentFixedStep != (int)TutorialUtils.TUTORIAL_FIXED_STEPS.WILDCAT)
		{
			fightButton.Show();
		}
	}
	
	private void UpdatePromptingIcon()
	{
		// The prompting icon shows exactly while no item is selected.
		if (string.IsNullOrEmpty(itemDisplayer.currentSlug))
		{
			promptingIcon.SetActive(true);
		}
		else
		{
			promptingIcon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Restores the run and selector buttons; the fight button is shown separately by
	/// ShowFightButton.
	/// </summary>
	private void CloseSelector()
	{
		candidateSelector.Close();
		runButton.Show();
		openWeaponSelector.Show();
       	openItemSelector.Show();		
		backgroundCollider.enabled = false;
	}
	
	public void OnHolsterComicDidFinished(string lastPageName)
    {
        LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ATTACK_START, LogSystem.TUTORIAL_SUBSTAGE.SHOW_COMICS, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.COMIC);
        HNSceneManager.instance.LoadLevel("HolsterScene");
    }
    
    public bool CurrentWeaponIsRevolver()
    {
        return weaponDisplayer.CurrentWeaponIsRevolver();
    }
    
    public bool SpeedLoaderItemCheck()
    {
        // Returns true only for a revolver paired with a speedloader. A speedloader with any other
        // weapon is cleared through SetNullItem and returns false, as does every other case.
        bool weaponIsRevolver = weaponDisplayer.CurrentWeaponIsRevolver();
        bool itemIsSpeedLoader = itemDisplayer.CurrentItemIsSpeedLoader();
        
        if (!weaponIsRevolver)
        {
            if (itemIsSpeedLoader)
            {
                itemDisplayer.SetNullItem();
                return false;
            }
        }
        else if (itemIsSpeedLoader)
        {
            return true;
        }
        return false;
    }
}
