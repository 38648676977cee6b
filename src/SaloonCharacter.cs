/*
 * Builds and drives one saloon avatar for a player: CreateCharacter resolves race, weapon and
 * dressing, creates the avatar and attaches this component, then stores player and tutorial data
 * before choosing animations. The tutorial level picks fixed clips, weapon animations and extra
 * dynamite and lasso props, while opening a detail page suppresses the weapon animation until it
 * closes. Highlighting gathers extra transforms to pass to the base highlight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaloonCharacter : PlayerCharacter
{
	#region constants
	public const int NOT_TUTORIAL_CHARACTER = -1;
	public const int TUTORIAL_CHARACTER_FIGHT_ONE = 0;
	public const int TUTORIAL_CHARACTER_FIGHT_TWO = 1;
	public const int TUTORIAL_CHARACTER_FIGHT_THREE = 2;
	#endregion
	
	#region instance variables
	protected HNPlayer playerData;
	public int indexInSaloon { get; set; }

	private GameObject dynamiteObj;
	private GameObject lassoObj;
	
	///<summary>If true, play weapon animation. The field menat for play weapon animation then open detail page.</summary>
	private bool playWeaponAnimation = true;
	
	///<summary>Tutorial level of character. Follows TUTORIAL_CHARACTER_FIGHT_*.</summary>
	private int tutorialLevel = NOT_TUTORIAL_CHARACTER;
	#endregion

	#region instance properties
	private SaloonScene saloon { get { return SaloonSceneManager.GetSaloonSceneController(); } }
	/// <summary>
	/// These overrides read the cached playerData and fall back to fixed defaults while it is null,
	/// so the base class can query them before data is attached.
	/// </summary>
	protected override bool isFemale { get { return playerData != null ? playerData.Is_female : false; } }
	protected override PLAYER_STATE playerState { get { return playerData != null ? playerData.State : PLAYER_STATE.IDLE; } }
	protected override Vector3 avatarLocalScale { get { return playerData != null ? CalculateScale(playerData.Is_female) : AVATAR_DEFAULT_SCALE; } }
	protected override bool isScrollingFast { get { return saloon != null ? saloon.IsScrollingFast() : false; } }
	#endregion

	#region static methods
	/// <summary>
	/// Returns null with a warning when the user context has no player with this id; otherwise
	/// delegates to the HNPlayer overload.
	/// </summary>
	public static SaloonCharacter CreateCharacter(long id, int index, int tutorialCharacterLevel, CharacterPhysicalCondition physicalCondition)
	{
		HNPlayer aPlayer = UserContext.instance.GetPlayer(id);
		if (aPlayer == null) {
			HNDebug.LogWarning("Warning, can't find character with id: " + id);
			return null;
		}
		return CreateCharacter(aPlayer, index, tutorialCharacterLevel, physicalCondition);
	}
	
	public static SaloonCharacter CreateCharacter(HNPlayer playerInfo, int index, int tutorialCharacterLevel, CharacterPhysicalCondition physicalCondition)
	{	
		// We force the gender always
		string race = null;
		string weaponName = null;
		Hashtable dressing = null;
		// If the stored dressing can't be parsed, a default dressing for the player's gender and a
		// default weapon are used instead.
		if(!GameUtils.RetrieveAvatarInfo(playerInfo.Dressing, out race, out weaponName, out dressing)) {
			HNDebug.Log("SaloonCharacter.CreateCharacter >> RetrieveAvatarInfo failed. Basically it's because the data is not in HN2 format. Currently use default avatar info with random dressing instead.");
			race = playerInfo.Is_female ? "female" : "male";
			dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
			weaponName = "rusty-revolver";
		}
		
		// A race that contradicts the player's gender is replaced, and the dressing is reset to
		// the gender default while keeping the resolved weapon under the "weapon" key.
		if(playerInfo.Is_female && race == "male" ||
			!playerInfo.Is_female && race == "female") {
			race = playerInfo.Is_female ? "female" : "male";
			dressing = GameUtils.GetDefaultDressing(playerInfo.Is_female);
			dressing["weapon"] = weaponName;
		}
		
		// A lying character in the first tutorial fight gets no weapon; the dressing was already
		// chosen above, so only the avatar weapon argument changes.
		if(tutorialCharacterLevel == TUTORIAL_CHARACTER_FIGHT_ONE &&
			physicalCondition == CharacterPhysicalCondition.LIE_ON_FLOOR) {
			weaponName = null;
		}
		
		// create avatar
		AvatarComponents avatar = null;
		// Tutorial characters (level 0 or above) load the extra "Tutorial" group so their tutorial
		// clips can be found.
		if(tutorialCharacterLevel < 0) {
			avatar = AvatarAssetManager.Instance.CreateAvatar(playerInfo.Id, race, weaponName, dressing, GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[]{"Shared", "Saloon"});
		}
		else {
			avatar = AvatarAssetManager.Instance.CreateAvatar(playerInfo.Id, race, weaponName, dressing, GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[]{"Shared", "Saloon", "Tutorial"});
		}
		
		// init character
		string goName = playerInfo.Id == UserContext.instance.me.Id ? "Me" : "Opponent_" + playerInfo.Id;
		GameObject parentGameObject = new GameObject(goName);
		SaloonCharacter character = parentGameObject.AddComponent<SaloonCharacter>();
		// Init runs first; tutorialLevel and physicalCondition must be set before
		// DecideAnimations, which reads both.
		character.Init(playerInfo.Id, avatar);
		character.indexInSaloon = index;
		character.playerData = playerInfo;
		character.tutorialLevel = tutorialCharacterLevel;
		character.physicalCondition = physicalCondition;
		character.DecideAnimations();
		character.AddBricks(playerInfo.Badge_info, playerInfo.Is_female);
		
		return character;
	}
	
	/// <summary>
	/// Replaces the cached data with the current entry from onlinePlayers when one exists for this
	/// id; otherwise the old data stays.
	/// </summary>
	public void UpdatePlayerData()
	{
		if (playerData != null && 
		    UserContext.instance.onlinePlayers.ContainsKey(playerData.Id)) {
			playerData = UserContext.instance.onlinePlayers[playerData.Id];
		}
	}

	// Decide animations.
	protected override void DecideAnimations()
	{
		base.DecideAnimations();
		// expressionClip is taken before the switch below overwrites expressionAnimClipKey, so
		// tutorial changes to that key don't reach expressionClip.
		if(tutorialLevel < 0) {
			expressionClip = expressionAnimClipKey;
		}
		else {
			expressionClip = "Shared_AvatarUseExpressionDefault";
		}
		
		// Fights one and two show a lying pose with no move or expression clip when on the floor,
		// else a fight-specific move clip; fight three always sets move, idle and challenge clips.
		switch(tutorialLevel) {
		case TUTORIAL_CHARACTER_FIGHT_ONE:
			if(physicalCondition == CharacterPhysicalCondition.LIE_ON_FLOOR) {
				moveAnimClipKey = null;
				expressionAnimClipKey = null;
				idleAnimClipKey = "Tutorial_DeadInSaloon1";
			}
			else {
				expressionAnimClipKey = "Shared_AvatarUseExpressionDefault";
				moveAnimClipKey = "Tutorial_Arming_";
			}
			break;
		case TUTORIAL_CHARACTER_FIGHT_TWO:
			if(physicalCondition == CharacterPhysicalCondition.LIE_ON_FLOOR) {
				moveAnimClipKey = null;
				expressionAnimClipKey = null;
				idleAnimClipKey = "Tutorial_DeadInSaloon2";
			}
			else {
				expressionAnimClipKey = "Shared_AvatarUseExpressionDefault";
				moveAnimClipKey = "Tutorial_Reload_";
			}
			break;
		case TUTORIAL_CHARACTER_FIGHT_THREE:
			moveAnimClipKey = "Tutorial_ThoughtReload_";
			idleAnimClipKey = "Tutorial_Fight3Idle";
			challengeAnimClipKey = "Tutorial_Fight3ChallengeBody";
			break;
		default:
			break;
		}
	}
	
	private void AddDynamiteAndLasso()
	{
		dynamiteObj = AddDynamite();
		lassoObj = AddLasso();
	}
	
	protected override void Setup()
	{
		base.Setup();
		
		// add dynamite and lasso when it's in fight three
		if(tutorialLevel == TUTORIAL_CHARACTER_FIGHT_THREE) {
			AddDynamiteAndLasso();
		}
	}
	#endregion
	
	#region instance methods
	protected override bool IsCharacterVisible()
	{
		// Always visible while setting up
		if(transform.parent == null) return true;
		// Always visible while not in detail scene
		if(SaloonCameraController.instance == null) return true;
		// Always visible while in detail
		if(isInDetailScene) return true;
		// Otherwise visibility is decided by the base class.
		return base.IsCharacterVisible();
	}
	#endregion
	
	#region methods overridden from character
	public override void OnOpenDetail() 
	{
		// Clearing this stops PlayMoveAnimation from starting weapon animations while the detail
		// page is open; OnCloseDetail sets it back.
		playWeaponAnimation = false;
		base.OnOpenDetail();
	}
	
	public override void OnCloseDetail(bool recoverIdle)
	{
		playWeaponAnimation = true;
		base.OnCloseDetail(recoverIdle);
	}

	public override void ShowStateBoard()
	{
		if(stateBoard == null) return;
	    HNPlayer player = UserContext.instance.GetPlayer(id);
	    if (player != null &&
			(player.State == PLAYER_STATE.ARRESTED || player.State == PLAYER_STATE.JAILED)) 
		{
			stateBoard.Hide = true;
		} 
		else 
		{
			stateBoard.Hide = false;
		}
	}
	#endregion
	
	#region methods overridden from HNCharacter
	protected override void UpdateExpressionAnimation(bool scrollingFast)
	{
		// Tutorial characters keep the fixed expression chosen in DecideAnimations.
		if(tutorialLevel >= 0) return;
		base.UpdateExpressionAnimation(scrollingFast);
	}
	#endregion
	
	#region methods overridden from BaseCharacter
	protected override void PlayMoveAnimation()
	{
		// Only fights two and three play a weapon animation; non-tutorial characters and fight one
		// go straight to the base move animation.
		if(tutorialLevel > TUTORIAL_CHARACTER_FIGHT_ONE && playWeaponAnimation) {
			switch(tutorialLevel) {
			case TUTORIAL_CHARACTER_FIGHT_TWO:
				avatarMisc.PlayWeaponAnimation("revolverReload");
				break;
			case TUTORIAL_CHARACTER_FIGHT_THREE:
				avatarMisc.PlayWeaponAnimation("revolverThrough");
				break;
			default:
				break;
			}
		}
		
		// Invoke super class method
		base.PlayMoveAnimation();
	}
	#endregion
	
	#region highlight
	
	public void PrepareHighlight() {
		var renderers = new List<Transform>();
		
		
		// Weapon and shadow are added only when present; fight three adds dynamite and lasso
		// created during Setup.
		GameObject weaponGameObject = avatarComponents.misc.WeaponObjectRef;
		if(weaponGameObject != null) {
			renderers.Add(weaponGameObject.transform);
		}
		
		GameObject shadowGameObject = avatarComponents.misc.ShadowObjectRef;
		if(shadowGameObject != null) {
			renderers.Add(shadowGameObject.transform);
		}
		
		if(tutorialLevel == TUTORIAL_CHARACTER_FIGHT_THREE) {
			renderers.Add(dynamiteObj.transform);
			renderers.Add(lassoObj.transform);
		}
		
		Highlight(renderers);
	}
	
	#endregion
	
	#region lifecycle		
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// Highlight is undone only if still active, after the base teardown.
		if(highlighted) {
			Unhighlight();
		}
	}
	#endregion
}
