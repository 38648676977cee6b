/*
 * A detail scene for another player. It fills its view controller from playerInfo and sends socket
 * messages when the user shitlists, blocks, challenges, steals, invites, applies or kicks. Most
 * actions set Enable to false, and the matching response handler sets it back to true and updates
 * both the local flags and the view. Two fields carry state from a request to its reply.
 * waitingChallenge gates the state-change and challenged handlers. waitingGangRespGangId matches a
 * gang-info reply to the request that OnGoToHideout sent. The static PrepareToOpen and Open
 * methods create the scene from a prefab and push it onto the scene manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpponentDetailScene : PlayerDetailScene
{
	/// <summary>
	/// Open sets this from UserContext.instance.shitlistIdSet unless a boss scene is being opened;
	/// after that only the shitlist response handlers change it.
	/// </summary>
	public bool shitlisted = false;
	public bool blocked = false;

	/// <summary>
	/// Set by OnChallenge and cleared by OnChallengeFailedMessage. While it is true, state-change
	/// messages are ignored, and OnChallengedMessage uses it to decide whether this player started
	/// the duel.
	/// </summary>
	bool waitingChallenge = false;
	/// <summary>
	/// -1 means no gang-info request is pending. OnGoToHideout stores the requested gang id here,
	/// and OnGangInfoResponseMessage ignores any reply for a different id.
	/// </summary>
	long waitingGangRespGangId = -1;

	/// <summary>
	/// Holds the last value passed to EnableChallenge; OnChallenge reads it to choose between
	/// sending a challenge and showing the busy dialog.
	/// </summary>
	bool ChallengeEnabled = true;
	
	/// <summary>
	/// Because of the "as" cast, this is null whenever viewController is not an
	/// OpponentDetailSceneViewController.
	/// </summary>
	OpponentDetailSceneViewController vc
	{
		get
		{
			return viewController as OpponentDetailSceneViewController;
		}
	}
	
	#region utility methods
	protected override void UpdatePlayerInfo ()
	{
		base.UpdatePlayerInfo ();

		blocked = playerInfo.Is_blocked;

		string oppOpenUDID = playerInfo.Openudid;
		if(oppOpenUDID == null || !oppOpenUDID.StartsWith("npc")) {
			if(TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD)) {
			}
		}

		// Each "...Locked" flag is the negation of TutorialUtils.ButtonCanBeUnlocked. Viewing the
		// rank or shitlist is also locked for players that are not real players, and the telegram
		// lock depends only on IsRealPlayer.
		Hashtable data = new Hashtable
		{
			{ "playerName", playerInfo.Name },
			{ "level", playerInfo.Level },
			{ "reward", playerInfo.Bounty },
			{ "gold", playerInfo.Money },
			{ "wampum", playerInfo.Wampum},
			{ "ranktitle", playerInfo.RankTitle },
			{ "ranklevel", playerInfo.RankLevel },
			{ "blocked", blocked },
			{ "shitlisted", shitlisted},
			{ "trophyPoints", playerInfo.Trophy_points},
			{ "blockOppLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.BLOCK)},
			{ "shitlistLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.SHITLIST)},
			{ "stealLocked", !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD)},
			{ "viewOppRankLocked", (!playerInfo.IsRealPlayer || !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_RANK))},
			{ "viewOppShitlistLocked",  (!playerInfo.IsRealPlayer || !TutorialUtils.ButtonCanBeUnlocked(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_SHITLIST))},
			{ "telegramLocked",  !playerInfo.IsRealPlayer},
		};
		if(vc)
		{
			vc.LoadData(data);
			
			HNPlayerGangBrief playerGangBrief = playerInfo.Gang_info;
			// The gang-mate footer is used only when the local user is in a gang, the opponent has
			// a gang brief, and the two gang ids match. Otherwise the opponent footer gets the
			// brief, which may be null.
			if(UserContext.instance.me.IsInAGang && playerGangBrief != null
				&& UserContext.instance.me.Gang_info.Id == playerGangBrief.Id)
			{
				vc.RefreshFooterBarForGangMate(playerGangBrief);
			}
			else
			{
				vc.RefreshFooterBarForOpponent(playerGangBrief, playerInfo.Id);
			}
			
			vc.UpdatePlayerAttributes(GetPlayerAttributesData());
		}
	}
	#endregion
	
	#region Unity methods
	/// <summary>
	/// Challenging is allowed only when the opponent is IDLE or OFF_LINE. The shitlist and block
	/// flags are then pushed to the view.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
		EnableChallenge ((playerInfo.State == PLAYER_STATE.IDLE || playerInfo.State == PLAYER_STATE.OFF_LINE));
		vc.SetShitlistStatus (shitlisted);
		vc.SetBlockStatus (blocked);
	}

	/// <summary>
	/// Resets the challenged-opponent id that OnChallenge stores, so it does not outlive the scene.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		// this is for tutorial
		UserContext.instance.challengedOpponentId = -1;
	}
	#endregion

	#region action methods
	
	#region bottom bar button methods
	/// <summary>
	/// Sends add or remove depending on the current flag, and leaves input disabled until the
	/// matching response arrives. The shitlisted flag itself changes only in the response handlers.
	/// </summary>
	public void OnShitlist (GameObject go)
	{
		this.Enable = false;
		if(!shitlisted)
		{
			ShitlistAddPlayerMessage msg = new ShitlistAddPlayerMessage();
			msg.Player_id = playerInfo.Id;
			SocketsManager.instance.Send(msg);
		}
		else
		{
			ShitlistRemovePlayerMessage msg = new ShitlistRemovePlayerMessage();
			msg.Player_id = playerInfo.Id;
			SocketsManager.instance.Send(msg);
		}
		
	}
	
	/// <summary>
	/// Works the same way as OnShitlist, using block and unblock messages; blocked and
	/// playerInfo.Is_blocked change only when a successful response arrives.
	/// </summary>
	public void OnBlock(GameObject go)
	{
		this.Enable = false;
		if(!blocked)
		{
			BlockPlayerMessage msg = new BlockPlayerMessage();
			msg.Player_id = playerInfo.Id;
			SocketsManager.instance.Send(msg);
			if(!UserContext.isFirstTimeMute)
			{
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.SALOON, LogSystem.TUTORIAL_SUBSTAGE.OPPONENT_DETAIL, LogSystem.TUTORIAL_ACTION.SHOW_FEATURE, LogSystem.TUTORIAL_CLICK_TYPE.BLOCK_BUTTON, false);
				UserContext.isFirstTimeMute = false;
			}
		}
		else
		{
			UnblockPlayerMessage msg = new UnblockPlayerMessage();
			msg.Player_id = playerInfo.Id;
			SocketsManager.instance.Send(msg);
		}
	}
	
	/// <summary>
	/// Each navigation handler below disables input before opening the next scene with a
	/// transition.
	/// </summary>
	public void OnViewShitlist (GameObject go)
	{
		this.Enable = false;
		OpponentShitlistScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.RIGHT);
	}
	
	public void OnSendTelegram (GameObject go)
	{
		this.Enable = false;
		HNDebug.Log("OpponentDetailScene.OnSendTelegram");
		TelegramComposeScene.OpenScene(HNSceneManager.SCENE_TRANSITION.BOTTOM, playerInfo.Id, playerInfo.Name);
	}
	
	public void OnViewRanking(GameObject go)
	{
		this.Enable = false;
		LadderHomePageScene.Open(playerInfo, HNSceneManager.SCENE_TRANSITION.RIGHT);
	}
	#endregion
	
	/// <summary>
	/// When allowed, the handler marks a challenge as pending, stops the character's state board
	/// from updating, sends the challenge and records the opponent id. A ChallengeFailedMessage
	/// undoes these steps.
	/// </summary>
	public void OnChallenge(GameObject go)
	{
		if(ChallengeEnabled)
		{
			this.Enable = false;
			waitingChallenge = true;
			character.shouldUpdateStateBoard = false;
			SendChallengeMessage(playerInfo.Id);
			UserContext.instance.challengedOpponentId = playerInfo.Id;
		}
		else
		{
			// The busy dialog is skipped when the state equals the enum's default value.
			if(playerInfo.State != default(PLAYER_STATE))
			{
				AlertDialogModule.Alert(new AlertDialogData(null, ShowBusyHintDialog) {
				                                    title = HNStrings.Get("BUSYHINT_TITLE"), message = HNStrings.Get("BUSYHINT_MESSAGE"), confirmButtonTitle = HNStrings.Get("BUSYHINT_OK"),
				                                    cancelButtonTitle = HNStrings.Get("BUSYHINT_CANCEL"), buttonLayout = TDIALOG_STYLE.TOW_BUTTONS});
			}
		}
	}
	
	/// <summary>
	/// Only a button id equal to the localized BUSYHINT_OK string loads "WildcatScene"; any other
	/// button just closes the dialog.
	/// </summary>
	private void ShowBusyHintDialog(string buttonId, string inputText, object context)
	{
		if(buttonId == HNStrings.Get("BUSYHINT_OK"))
		{
			HNSceneManager.instance.LoadLevel("WildcatScene");
		}
	}
	
	/// <summary>
	/// The request always carries status IDLE and the in-game scenario. OnStealMoneyResponseMessage
	/// re-enables input.
	/// </summary>
	public void OnStealGold (GameObject go)
	{
		this.Enable = false;
		StealMoneyMessage stealMoneyMsg = new StealMoneyMessage();
		stealMoneyMsg.Opponent_id = playerInfo.Id;
		stealMoneyMsg.Status = PLAYER_STATUS.IDLE;
		stealMoneyMsg.Scenario = STEAL_MONEY_SCENARIO.IN_SCENARIO_GAME;
		SocketsManager.instance.Send(stealMoneyMsg);
	}
	
	/// <summary>
	/// Only acts before the fixed tutorial reaches END. The locked feature is chosen from the
	/// clicked object's parent name; for example, a lock under "BlockButton" prompts BLOCK, and an
	/// unknown name prompts nothing.
	/// </summary>
	public void OnLock(GameObject go) {
		if(TutorialUtils.currentFixedStep != (int)TutorialUtils.TUTORIAL_FIXED_STEPS.END) {
			if(go.transform.parent.name == "StealGoldButton") {
				TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.STEAL_GOLD);	
			}
			else if(go.transform.parent.name == "ShitlistButton") {
				TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.SHITLIST);	
			}
			else if(go.transform.parent.name == "ViewRankingButton") {
				TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_RANK);	
			}
			else if(go.transform.parent.name == "BlockButton") {
				TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.BLOCK);	
			}
			else if(go.transform.parent.name == "ViewShitlistButton") {
				TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.VIEW_OPP_SHITLIST);	

			}
		}
	}

	/// <summary>
	/// Shows an information dialog only; input stays enabled.
	/// </summary>
	public void OnTrophy (GameObject go)
	{
		AlertDialogModule.Alert(HNStrings.Get("TROPHYDESC_TITLE"), HNStrings.Get("TROPHYDESC_MESSAGE"), HNStrings.Get("TROPHYDESC_OK"), null, null, null);
	}

	/// <summary>
	/// Does nothing if the opponent has no gang. If the previous scene is already a HideoutScene,
	/// it goes back instead of stacking a second one; otherwise it requests the gang info and
	/// remembers the requested id.
	/// </summary>
	public void OnGoToHideout(GameObject go)
	{
		if(playerInfo.Gang_info == null) return;

		HNScene prevScene = HNSceneManager.instance.GetPrevScene();
		if(prevScene != null && prevScene.GetType() == typeof(HideoutScene))
		{
			OnBack(null);
		}
		else
		{
			this.Enable = false;
			
			// send message to get gang info
			GangInfoMessage msg = new GangInfoMessage();
			msg.Gang_id = playerInfo.Gang_info.Id;
			SocketsManager.instance.Send(msg);
			waitingGangRespGangId = playerInfo.Gang_info.Id;
		}
	}
	#endregion
	
	#region invite/apply related methods
	/// <summary>
	/// A reply with no gang data, or for a gang that was not requested, returns false and leaves
	/// the pending id unchanged.
	/// </summary>
	public bool OnGangInfoResponseMessage(GangInfoResponseMessage msg)
	{
		if(msg.Gang_data == null || waitingGangRespGangId != msg.Gang_data.Id)
			return false;
		
		this.Enable = true;
		if(msg.Result_code == GANG_INFO_CODE.SUCCESS)
		{
			// On success the method returns before waitingGangRespGangId is reset to -1.
			HideoutScene.Open(msg);
			return true;
		}
		else if(msg.Result_code == GANG_INFO_CODE.GANG_NON_EXIST)
		{
			// The gang no longer exists, so it is cleared on the cached player and on playerInfo
			// before the footer is rebuilt with the now-null gang.
			HNPlayer player = UserContext.instance.GetPlayer(playerInfo.Id);
			if(player != null && player.Gang_info != null)
			{
				player.Gang_info = null;	
			}
			if(playerInfo.IsInAGang)
			{
				playerInfo.Gang_info = null;
			}
			string title = HNStrings.Get("InvalidGangNotificationTitle");
			string message = HNStrings.Get("InvalidGangNotificationMsg");
			AlertDialogModule.Alert(title, message, HNStrings.Get("OK"), null, null, null);
			vc.RefreshFooterBarForOpponent(playerInfo.Gang_info, playerInfo.Id);
		}
		else
		{
			HNDebug.LogError("Failed to get gang information. Resp: "+msg); // this should not happpen
		}
		waitingGangRespGangId = -1;
		return false;
	}
	
	/// <summary>
	/// OnGangInviteResponseMessage handles the reply and re-enables input.
	/// </summary>
	public void OnSendInvitation(GameObject go)
	{
		this.Enable = false;
		GangInviteMessage msg = new GangInviteMessage();
		msg.Target_player_id = playerInfo.Id;
		SocketsManager.instance.Send(msg);
	}

	public void OnJoinGang(GameObject go)
	{
		// With no gang, or an invitation-only gang, the handler logs and returns without disabling
		// input.
		if(playerInfo.Gang_info == null || playerInfo.Gang_info.Gang_type == GANG_TYPE.INVITATION_ONLY)
		{
			HNDebug.LogError("Can't send join gang request! Opponent's gang info: "+playerInfo.Gang_info);
			return;
		}
		
		this.Enable = false;
		GangApplyMessage msg = new GangApplyMessage();
		msg.Gang_id = playerInfo.Gang_info.Id;
		SocketsManager.instance.Send(msg);
	}


	public void OnPromote(GameObject go)
	{
		HNDebug.LogError("On Promote");
	}

	public void OnDemote(GameObject go)
	{
		HNDebug.LogError("On Demote");
	}
	
	/// <summary>
	/// "NO" is passed as the first button and "YES" as the second; the callback compares the
	/// pressed id with the localized YES string.
	/// </summary>
	public void OnKick(GameObject go)
	{
		this.Enable = false;
		string msg = HNStrings.Get("KickOutPlayerConfirmMsg");
		string title = HNStrings.Get("KickOutPlayerConfirmTitle");
		AlertDialogModule.Alert(title, msg, HNStrings.Get("NO"), HNStrings.Get("YES"), KickOutPlayerPopupCallback, this);
	}
	
	/// <summary>
	/// If this scene is no longer on top, the callback returns and input is not re-enabled. On YES,
	/// input stays disabled until OnGangKickResponseMessage runs.
	/// </summary>
	void KickOutPlayerPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		if(!IsCurrentScene()) return;
		if(buttonIdentifier == HNStrings.Get("YES"))
		{
			GangKickMessage msg = new GangKickMessage();
			msg.Target_player_id = playerInfo.Id;
			SocketsManager.instance.Send(msg);
		}
		else
		{	//NO
			this.Enable = true;
		}
	}
	#endregion

	#region first run load
	/// <summary>
	/// Challenge availability is checked again each time the scene appears. In tutorial level 1 a
	/// mask then highlights the challenge button.
	/// </summary>
	public override void SceneDidAppear ()
	{
		base.SceneDidAppear ();
		
		EnableChallenge ((playerInfo.State == PLAYER_STATE.IDLE || playerInfo.State == PLAYER_STATE.OFF_LINE));


		if(TutorialUtils.IsLevel1) {
			TutorialMask.Instance.Show(((OpponentDetailSceneViewController)viewController).challengeButton.gameObject, null, TutorialMask.PIVOT.TOP_LEFT, true); 
		}
	}
	#endregion

	#region notification methods
	public bool OnGangInviteResponseMessage(GangInviteResponseMessage msg)
	{
		this.Enable = true;
		// GANG_WAITING_JOIN is treated like success: the invitation-sent marker is shown. Any
		// other code shows the server's dialog.
		if(msg.Result_code == GANG_INVITE_CODE.SUCCESS || msg.Result_code == GANG_INVITE_CODE.GANG_WAITING_JOIN)
		{
			vc.ShowInvitationSentObject();
			AppController.instance.StartRefreshHeadhunterMessages();
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return false;
	}
	
	public bool OnGangApplyResponseMessage(GangApplyResponseMessage msg)
	{
		this.Enable = true;

		
		// An automatic join makes the user a member, opens the hideout and returns true. Otherwise
		// the application is pending, so the sent marker is shown.
		if(msg.Result_code == GANG_APPLY_CODE.SUCCESS)
		{
			if(msg.Auto_joined)
			{
				UserContext.instance.BecomeGangMember(msg.Player_gang_info);
				HideoutScene.Open(msg.Gang_id);
				return true;
			}
			else
			{
				AppController.instance.StartRefreshHeadhunterMessages();
				vc.ShowApplicationSentObject();
			}
		}
		else if(msg.Result_code == GANG_APPLY_CODE.ALREADY_SENT_INVITATION)
		{
			vc.ShowApplicationSentObject();
		}
		else if(msg.Result_code == GANG_APPLY_CODE.TARGET_GANG_NOT_FOUND)
		{
			// The gang is cleared only if it is the one the server could not find; the footer is
			// then rebuilt from whatever gang is left.
			if(playerInfo.IsInAGang && playerInfo.Gang_info.Id == msg.Gang_id)
				playerInfo.Gang_info = null;
			vc.RefreshFooterBarForOpponent(playerInfo.Gang_info, playerInfo.Id);
			AlertDialogModule.Alert(msg.Dialog);
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		
		return false;
	}

	public bool OnGangKickResponseMessage(GangKickResponseMessage msg)
	{
		this.Enable = true;
		// After a successful kick the opponent is shown with no gang. If the hideout level is
		// loaded, the member is also removed from HideoutContext.
		if(msg.Result_code == GANG_OPERATE_CODE.SUCCESS)
		{
			playerInfo.Gang_info = null;
			vc.RefreshFooterBarForOpponent(null, playerInfo.Id);
			if(AppController.instance.currentLevel == "HideoutScene")
				HideoutContext.GetInstance().RemoveGangMember(playerInfo.Id);
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return false;
	}
	
	public bool OnPlayerStateChangeMessage(PlayerStateChangeMessage msg)
	{
		// Replies are ignored when the scene is not on top, when they are for another player, or
		// while a challenge is pending.
		if(!IsCurrentScene())
			return false;

		if(msg.Player_id != playerInfo.Id) return false;
		if(waitingChallenge) return false;

		if(!msg.Is_registered)
		{
			SendRegisterPlayerStateMessage();
		}
		
		// playerInfo is replaced by the cached player when one exists. If that record's Version is
		// newer than the message, the method stops without applying it; for example, local version
		// 5 and message version 4 return true with the state unchanged, while equal versions are
		// applied.
		HNPlayer oppPlayer = UserContext.instance.GetPlayer(playerInfo.Id); // oppPlayer is localPlayerInfo
		if(oppPlayer != null)
			playerInfo = oppPlayer;
		if(playerInfo.Version > msg.Version) return true;
		
		if(playerInfo.State != msg.State)
		{
			playerInfo.State = msg.State;
			playerInfo.In_duel_start_time = msg.In_duel_start_time;
			playerInfo.Away_start_time = msg.Away_start_time;
			playerInfo.Opp_name_in_duel = msg.Opp_name_in_duel;
		}
		// After the block above, playerInfo.State equals msg.State, so both checks read the same
		// state.
		EnableChallenge(msg.State == PLAYER_STATE.IDLE || playerInfo.State == PLAYER_STATE.OFF_LINE);
		return false;
	}

	#region Shitlist/Block

	/// <summary>
	/// Any failure code sets the flag to false, whatever it was before, and the view is updated
	/// either way.
	/// </summary>
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{
		this.Enable = true;
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			shitlisted = true;
		}
		else
		{
			shitlisted = false;
		}
		(viewController as OpponentDetailSceneViewController).SetShitlistStatus(shitlisted);
		return false;
	}
	
	/// <summary>
	/// On failure the flag and the view stay as they were; only input is re-enabled.
	/// </summary>
	public bool OnShitlistRemovePlayerResponseMessage(ShitlistRemovePlayerResponseMessage msg)
	{
		this.Enable = true;
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			shitlisted = false;
			(viewController as OpponentDetailSceneViewController).SetShitlistStatus(shitlisted);
		}
		return false;
	}
	
	/// <summary>
	/// Success updates the local flag, the view and playerInfo.Is_blocked, and then shows the
	/// "blocked" dialog; on failure only input is re-enabled.
	/// </summary>
	public bool OnBlockPlayerResponseMessage(BlockPlayerResponseMessage msg)
	{
		this.Enable = true;
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			blocked = true;
			(viewController as OpponentDetailSceneViewController).SetBlockStatus(blocked);
			playerInfo.Is_blocked = true;
			AlertDialogModule.Alert(new TDialog{Desc = HNStrings.Get(HNString.BLOCK_DESC),
												No_btn = HNStrings.Get(HNString.GENERAL_OK),
												Title = HNStrings.Get(HNString.TITLE_BLOCKED)});
		}
		return false;
	}
	
	/// <summary>
	/// On success, both the local flag and playerInfo.Is_blocked are set to false before the view
	/// is updated.
	/// </summary>
	public bool OnUnblockPlayerResponseMessage(UnblockPlayerResponseMessage msg)
	{
		this.Enable = true;
		if(msg.Code == GENERIC_CODE.SUCCESS)
		{
			blocked = false;
			playerInfo.Is_blocked = false;
			(viewController as OpponentDetailSceneViewController).SetBlockStatus(blocked);
		}
		return false;
	}

	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		if(!IsCurrentScene()) {
			return false;
		}
		// Any item config carried by the challenge is applied before the duel is prepared.
		if(msg.Item_config_update != null)
		{
			ItemConfigManager.OnGetItemConfigResponseMessage(msg.Item_config_update);
		}
        
		this.Enable = false;
		
		// The duel counts as started by this player only if a challenge is pending and the
		// incoming opponent is the player shown here.
		bool initiatedDuel = waitingChallenge && msg.Opponent.Id == playerInfo.Id;

		// Any open alert is closed so that it does not stay over the duel transition.
		if(AlertDialogModule.CurrentDialog != null) //close alert dailog
		{
			AlertDialogModule.CurrentDialog.PopOff();
		}
		
		StartCoroutine(PrepareGoToChallengeCo(msg, initiatedDuel));
		
		return true;
	}
	
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		// Reverses every step OnChallenge took, and then checks again whether a new challenge is
		// allowed.
		this.Enable = true;
		
		character.shouldUpdateStateBoard = true;
		waitingChallenge = false;
		
		EnableChallenge ((playerInfo.State == PLAYER_STATE.IDLE || playerInfo.State == PLAYER_STATE.OFF_LINE));
		
		return false;
	}
	
	public bool OnStealMoneyResponseMessage(StealMoneyResponseMessage msg)
	{
		this.Enable = true;
		
		// The global handler processes the reply first. The opponent's money is updated only when
		// either amount is non-zero; if both are 0 the label keeps its old value.
		HNMessageHandler.instance.OnStealMoneyResponseMessage(msg);
		if(msg.Steal_money != 0 || msg.Opponent_money != 0) {
			playerInfo.Money = msg.Opponent_money;
			(viewController as OpponentDetailSceneViewController).UpdateSilverLabel(msg.Opponent_money);
		}
		
		if(msg.Is_cost_energy)
		{
			(viewController as OpponentDetailSceneViewController).ShowLoseEnergyEffect();
		}
		
		return true;
	}
	#endregion
	#endregion
	
	
	#region static methods
	#region utility methods
	/// <summary>
	/// Re-registers the opponent using the state fields held locally; OnPlayerStateChangeMessage
	/// calls this when the server reports the player as unregistered.
	/// </summary>
	public void SendRegisterPlayerStateMessage()
	{
		RegisterPlayerStateMessage rpsmsg = new RegisterPlayerStateMessage();
		rpsmsg.Player_id = playerInfo.Id;
		rpsmsg.State = playerInfo.State;
		rpsmsg.In_duel_start_time = playerInfo.In_duel_start_time;
		rpsmsg.Away_start_time = playerInfo.Away_start_time;
		rpsmsg.Opp_name_in_duel = playerInfo.Opp_name_in_duel;
		SocketsManager.instance.Send(rpsmsg);
	}
	
	public void SendChallengeMessage(long opponentId)
	{
		ChallengeMessage challengeMessage = new ChallengeMessage();
		challengeMessage.Opponent_id = opponentId;
		SocketsManager.instance.Send(challengeMessage);
	}
	#endregion
	
	/// <summary>
	/// Used by PrepareToOpen when the player has to be fetched from the server.
	/// </summary>
	private static void SendGetPlayerMessage(long id)
	{
		GetPlayerMessage msg = new GetPlayerMessage();
		msg.Player_id = id;
		SocketsManager.instance.Send(msg);
	}
	
	/// <summary>
	/// StartCoroutine runs the code before the first yield at once, so the character detail is
	/// closed and PrepareChallenge is called in the same frame; the coroutine then finishes one
	/// frame later.
	/// </summary>
	public IEnumerator PrepareGoToChallengeCo(ChallengedMessage msg, bool initiatedDuel)
	{
		if(character != null)
			character.OnCloseDetail(false);
		AppController.instance.PrepareChallenge(msg, initiatedDuel);
		yield return null;
	}

	public void EnableChallenge (bool enabled)
	{
		// Challenging is always off inside "DuelScene", whatever the caller passed; the view and
		// ChallengeEnabled are updated with the same value.
		if(AppController.instance.currentLevel == "DuelScene") enabled = false;
		(viewController as OpponentDetailSceneViewController).EnableChallenge(enabled);
		ChallengeEnabled = enabled;
	}
	
	public static void PrepareToOpen(long id, HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.NONE)
	{
		// In "DuelScene" the player is always requested from the server, even when cached.
		// Elsewhere the cached player opens the scene directly, and only a cache miss sends a
		// request.
		if(AppController.instance.currentLevel == "DuelScene") {
			SendGetPlayerMessage(id);
		}
		else {
			HNPlayer player = UserContext.instance.GetPlayer(id);
			if(player != null)
				OpponentDetailScene.Open(player, transition);
			else
				SendGetPlayerMessage(id);
		}
	}
	
	public static OpponentDetailScene Open(HNPlayer player, HNSceneManager.SCENE_TRANSITION transition = HNSceneManager.SCENE_TRANSITION.NONE, bool isBossScene = false)
	{
		// The scene is created from the "OpponentDetailScene" prefab in "SaloonGui". For boss
		// scenes shitlisted keeps its default of false, and isReadyToShow is cleared before the
		// scene is pushed.
		GameObject obj = Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "OpponentDetailScene")) as GameObject;
		OpponentDetailScene scene = obj.GetComponent<OpponentDetailScene>();
		scene.playerInfo = player;
		if(!isBossScene)
			scene.shitlisted = UserContext.instance.shitlistIdSet.Contains(player.Id);
		scene.isReadyToShow = false;
		HNSceneManager.instance.PushScene(scene, transition);
		return scene;
	}
	#endregion
}
