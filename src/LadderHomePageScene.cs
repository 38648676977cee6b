using UnityEngine;


/// <summary>
/// Ladder home scene for playerInfo, either the local player or another player.
/// </summary>
public class LadderHomePageScene : HNNGUIScene
{
	private HNPlayer playerInfo;

	private LadderHomePageViewController vc {
		get {
			return viewController as LadderHomePageViewController;
		}
	}
	
	// Scenario: View other player's ladder (hide competition ladder and Wins&Losses), or view your own ladder.
	private bool IsMyLadder()
	{
		// Any other player's ladder hides competition data and nearby.
		return UserContext.instance.me.Id == this.playerInfo.Id;
	}

	private bool IsPlayerAGangMember()
	{
		//I (me) know if I'm in a gang, except my loading info is not complete, so check the gang status
		//here as a backup for a player with uncompleted info
		return this.playerInfo.IsInAGang;
	}

	private void ShowJoinGangPrompt()
	{
		if(IsMyLadder())
		{
			string alertMessage = HNStrings.Get("NotInGangPromptJoinMsg");
			string alertTitle = HNStrings.Get("NotInGangPromptJoinTitle");

			AlertDialogModule.Alert(alertTitle, alertMessage, 
			                        HNStrings.Get("NO"),
			                        HNStrings.Get("YES"),
			                        JoinGangPopupCallback, this);
		}
		else
		{
			string alertMessage = HNStrings.Get("PlayerNotInAGangMsg");
			AlertDialogModule.Alert(string.Empty, 
			                        alertMessage, 
			                        HNStrings.Get("OK"),
			                        (string) null, 
			                        null, null);
		}

	}

	private void JoinGangPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		// The dialog can close after this scene stops being current; the answer is then ignored.
		if (!IsCurrentScene())
		{
			return;
		}

		// Matched by localized button text, so it must use the same "YES" string passed to Alert.
		if( buttonIdentifier == HNStrings.Get("YES") )
		{
			SelectGangScene.Open();
		}
	}
	
	public override void Start()
	{
		// Busy: Crazy eyes and block scene pop.
		HNPlayerStateManager.MarkBusy();
	}
	
	/// <summary>
	/// Paired with MarkBusy in Start; each scene marks once and unmarks once.
	/// </summary>
	void OnDestroy()
	{
		// Busy: End.
		HNPlayerStateManager.UnmarkBusy();
	}

	private void OpenPlayerLadderDetailScene(LADDER_RANGE range)
	{
		//userinfo.id is overridden and cannot use
		//for gang ladders
		LadderDetailScene.Open( range, this.playerInfo, 
		                       HNSceneManager.SCENE_TRANSITION.FADE);
	}
	
	private void OpenGangLadderDetailScene(LADDER_RANGE range)
	{
		// Only Id and Name are copied into the brief passed to the detail scene.
		TPlayerGangBrief playerGangInfo = this.playerInfo.Gang_info;
		TGangBrief gangInfo = new TGangBrief();
		gangInfo.Id = playerGangInfo.Id;
		gangInfo.Name = playerGangInfo.Name;
		LadderDetailScene.Open( range, gangInfo, 
		                       HNSceneManager.SCENE_TRANSITION.FADE, true );
	}
	
	public void OnGangLadder()
	{

		if( !IsPlayerAGangMember() )
		{
			ShowJoinGangPrompt();
			return;
		}
		
		OpenGangLadderDetailScene(LADDER_RANGE.GANG);
	}
	
	public void OnWorldwideLadder()
	{
		OpenPlayerLadderDetailScene(LADDER_RANGE.WORLD);
	}
	
	public void OnNationalLadder()
	{
		OpenPlayerLadderDetailScene(LADDER_RANGE.COUNTRY);
	}
	
	public void OnNearbyLadder()
	{
		// SceneDidAppear also disables this button; this return covers clicks that still arrive.
		if( !IsMyLadder() )
		{
			//If a user is looking at another user's ladder, don't let them see nearby 
			//because it is based off them based off OUR location and not theirs. 
			return;
		}
		
		OpenPlayerLadderDetailScene(LADDER_RANGE.FRIEND);
	}
	
	public void OnShitlistLadder()
	{
		OpenPlayerLadderDetailScene(LADDER_RANGE.SHAME);
	}

	/// <summary>
	/// Needs gang membership but opens a per-player ladder.
	/// </summary>
	public void OnGangRosterLadder()
	{
		if( !IsPlayerAGangMember() )
		{
			ShowJoinGangPrompt();
			return;
		}

		//so the mixed ladder is also a per player one
		OpenPlayerLadderDetailScene(LADDER_RANGE.MIXED);
	}

	public void OnBack()
	{
		HNSceneManager.instance.PopScene( this );
	}
	
	public void OnWinsLosses()
	{
		// Returns to an existing competition scene instead of pushing a second one.
		if (HNSceneManager.instance.GetPrevScene() is LadderCompetitionScene)
		{
			HNSceneManager.instance.PopScene( this );
		}
		else
		{
			//even if you go to someone elses competition ladder, you will have to get your 
			//own info first, as the competition wins and such is based on you not someone else.
			LadderCompetitionScene.Open(UserContext.instance.me, 
				HNSceneManager.SCENE_TRANSITION.SLIDE_RIGHT_TO_LEFT);
		}
	}
	
	// static
	public static LadderHomePageScene Open(HNPlayer playerInfo, HNSceneManager.SCENE_TRANSITION transition)
	{
		GameObject tmp = Instantiate( WWWResourceManager.Instance().GetNGUIPrefab( "SaloonGui", "LadderHomePageScene" ) ) as GameObject;
		
		LadderHomePageScene scene = tmp.GetComponent<LadderHomePageScene>();
		// Set before pushing, since IsMyLadder and SceneWillAppear read it.
		scene.playerInfo = playerInfo;
		
		HNSceneManager.instance.PushScene( scene, transition );
		
		return scene;
	}

	public override void SceneWillAppear ()
	{
		base.SceneWillAppear();
		vc.UpdateCountryName(HNStrings.Get("NationalRankButtonText"));
		
		// The own ladder shows an empty name.
		string playerName = this.IsMyLadder() ? string.Empty :
			string.Format( HNStrings.Get( "PlayerNameWithParenthesis" ),
			              this.playerInfo.Name );	
		vc.UpdatePlayerName(playerName);
		
		GetCompetitionInfoResponseMessage currentCompInfo = null;
		GetCompetitionInfoResponseMessage previousCompInfo = null;

		// Without a user context both infos stay null, which gives the locked layout on the own
		// ladder.
		if (UserContext.instance != null)
		{
			currentCompInfo = UserContext.instance.currentCompetitionInfo;
			previousCompInfo = UserContext.instance.previousCompetitionInfo;
		}

		// Revise the competition ladder link rule.
		bool isMyLadder = this.IsMyLadder();
		vc.UpdateCompetitionsInfo(currentCompInfo, previousCompInfo, isMyLadder);
	}

	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();

		if(!this.IsMyLadder())
		{
			// If we are looking at someone else's ladder we can disable nearby ladder because it is based off of our location, but it might not be ours. 
			this.vc.DisableButton(LADDER_RANGE.FRIEND);
		}
	}
}
