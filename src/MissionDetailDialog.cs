/*
 * Shows a normal mission's details (rewards, progress, condition checkmarks, goal and boss lines)
 * and lets the player jump to a store for an unmet condition, abandon the mission, or challenge
 * its boss. MissionPopUpDialog.Open fills in the board and mission, then Init runs InitUILayout
 * and InitUIEvent; Start runs afterwards and swaps in the boss image when the mission is at its
 * boss step. Abandon and challenge each disable the dialog's colliders, send a socket message, and
 * re-enable or close when the matching response handler runs. The static deletedMissionID is read
 * by MissionPopUpDialog.Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionDetailDialog : MissionPopUpDialog
{
		[SerializeField]
		protected UITexture textureBossImage;
		
		[SerializeField]
		protected UISprite normalBackground;
		
		[SerializeField]
		protected UISprite unknownBossBackground;
		
		[SerializeField]
		protected GameObject abandonButton;
		
		[SerializeField]
		protected GameObject challengeButton;		
		
		[SerializeField]
		protected UILabel HorseshoeNum;

		[SerializeField]
		protected UILabel SilverNum;

		[SerializeField]
		protected UILabel xpNum;

		[SerializeField]
		protected UISlider progress;

		[SerializeField]
		protected UITexture bossImage;

		[SerializeField]
		protected List<UILabel> conditionDescs;

		[SerializeField]
		protected List<UISprite> conditionUnchecks;

		[SerializeField]
		protected List<UISprite> conditionChecks;
		
		[SerializeField]
		protected List<UISprite> conditionArrows;

		[SerializeField]
		protected UILabel goalDesc;

		[SerializeField]
		protected UISprite goalUncheck;

		[SerializeField]
		protected UISprite goalCheck;

		[SerializeField]
		protected UILabel bossDesc;

		[SerializeField]
		protected UISprite bossUncheck;

		[SerializeField]
		protected UISprite bossCheck;
	
		[SerializeField]
		protected Transform group; 

		/// <summary>
		/// Holds -1 until an abandon succeeds, then the abandoned mission's ID;
		/// MissionPopUpDialog.Open refuses to open a board whose mission GUID equals it.
		/// </summary>
		public static int deletedMissionID = -1;
		
		/// <summary>
		/// Open calls Init synchronously after instantiating, so this runs later, after the layout
		/// is built.
		/// </summary>
		void Start()
		{
			Mission mission = boardScript.GetMission();
			if(mission != null && mission.MissionStepType == MissionStepType.Boss)
			{
				textureBossImage.mainTexture = boardScript.FetchBossImage().mainTexture;
				normalBackground.gameObject.SetActive(false);
				unknownBossBackground.gameObject.SetActive(false);
				// Enabling the boss image's collider lets clicks reach ChallengeButtonClick, which
				// InitUIEvent has already subscribed.
				BoxCollider coll = bossImage.gameObject.GetComponent<BoxCollider>();
				coll.enabled = true;
			}
		}
		
		/// <summary>
		/// Expects mission to be set by Open before Init. The last two Descriptions entries are the
		/// goal and the boss; every earlier entry is a condition. For example, 5 descriptions give
		/// conditions at indices 0 to 2, the goal at 3 and the boss at 4.
		/// </summary>
		protected override void InitUILayout()
		{
				if(mission.Reward != null)
				{
				
				HorseshoeNum.text = mission.Reward.Mission_rankup_star.ToString();
				SilverNum.text = mission.Reward.Mission_curstep_reward_money.ToString();
				xpNum.text = mission.Reward.Mission_curstep_reward_bounty.ToString();

				}
				
				// Both operands are cast to float to avoid integer division; for example, 3 of 10
				// gives 0.3.
				progress.sliderValue = (float)mission.CurrentCount/(float)mission.TotalCount;
				//set the boss's status.
				bossCheck.enabled = false;
				bossUncheck.enabled = true;
				int descriptionCount = mission.Descriptions.Count;
				//hide all conditions.
				for(int index = 0; index < conditionChecks.Count; index++)
				{
					conditionUnchecks[index].enabled = false;	
					conditionChecks[index].enabled = false;
					conditionArrows[index].enabled = false;
				}
				

				//set the conditions correctly.
				for(int index = 0; index < descriptionCount - 2; index++)
				{
						HNLocalizationUtils.SetUILabelText(conditionDescs[index], mission.Descriptions[index].Description);
						bool check = CheckCondition(mission.Descriptions[index].Slug);

						if(check)
						{
							//this condition has meet.
							conditionUnchecks[index].enabled = false;
							conditionChecks[index].enabled = true;
						}
						else
						{
							conditionUnchecks[index].enabled = true;
							conditionChecks[index].enabled = false;
							conditionArrows[index].enabled = true;
							// Only unmet conditions get their label's collider switched on, which
							// lets the click reach JumpButtonClick; met conditions keep the
							// collider state they already had.
							BoxCollider boxCollider = conditionDescs[index].gameObject.GetComponent<BoxCollider>();
							if(boxCollider!=null)
							{
								boxCollider.enabled = true;
							}
						}
						
				}
				//set the goal.
				HNLocalizationUtils.SetUILabelText(goalDesc, mission.Descriptions[descriptionCount - 2].Description);
				//set the boss.
				HNLocalizationUtils.SetUILabelText(bossDesc, mission.Descriptions[descriptionCount - 1].Description);
				
				// Reaching the boss step counts as the goal being met.
				if(mission.MissionStepType == MissionStepType.Boss)
				{
					goalUncheck.enabled = false;
					goalCheck.enabled = true;
				}
				else{
					goalUncheck.enabled = true;
					goalCheck.enabled = false;
				}
			
			// With fewer than five descriptions (fewer than three conditions), the group moves up
			// to the y of the slot just past the last condition minus half the first label's
			// scale. For example, 4 descriptions use slot 2's y.
			if(descriptionCount < 5)
			{
				//shift up the group.
				float height = (conditionDescs[descriptionCount - 2].transform.localPosition.y - conditionDescs[0].transform.localScale.y / 2.0f);
				
				group.localPosition = new Vector3(group.position.x,height,group.position.z);
			}		
		}

		//operation
		private bool CheckCondition(string slug)
		{
		    string dressingType = GameUtils.GetDressingCategory(slug);
            string avatar, weaponSlugs;
            Hashtable items;
            long playerId = UserContext.instance.me.Id;
            // Only weaponSlugs and items from the current player's avatar info are used below.
            GameUtils.RetrieveAvatarInfo(playerId, out avatar, out weaponSlugs, out items);
            if (dressingType == "weapon")
			{
				//check weapon.
				if(weaponSlugs.Contains(slug))
				{
					return true;
				}
				return false;
			}
			else if (string.IsNullOrEmpty(dressingType))
			{
				//check item.
				//尽量不要用这种方式 extremely slow
				
				foreach(KeyValuePair<string,TPlayerItem> kvp in UserContext.mySecondaryItems)
				{
					if(kvp.Key.Contains(slug))
					{
						return true;
					}
				}
				
				return false;
				
			}
			else {
				//check cloth.
				foreach(DictionaryEntry entry in items)
				{
					string value = entry.Value.ToString();
					if(value.Contains(slug))
					{
						return true;
					}
				}
					
				return false;
			}

		}

		/// <summary>
		/// Calling base first keeps the close button wired. Every condition label is subscribed,
		/// but a click only arrives where InitUILayout enabled its collider.
		/// </summary>
		protected override void InitUIEvent()
		{
			base.InitUIEvent();
			UIEventListener.Get(abandonButton).onClick+= AbandonButtonClick;
			foreach(UILabel desc in conditionDescs)
			{
				UIEventListener.Get(desc.gameObject).onClick+= JumpButtonClick;
			}
			UIEventListener.Get(bossImage.gameObject).onClick+= ChallengeButtonClick;

		}

		/// <summary>
		/// Mirrors InitUIEvent; Close calls it so the handlers are removed before the object is
		/// destroyed.
		/// </summary>
		protected override void EndUIEvent()
		{
			base.EndUIEvent();
			UIEventListener.Get(abandonButton).onClick-= AbandonButtonClick;
			foreach(UILabel desc in conditionDescs)
			{
				UIEventListener.Get(desc.gameObject).onClick-= JumpButtonClick;
			}
			UIEventListener.Get(bossImage.gameObject).onClick-= ChallengeButtonClick;
		}

		/// <summary>
		/// Maps the clicked label back to its description index, then opens the store matching the
		/// slug's category (gun shop with a "rusty-" prefix, general store, or western wear),
		/// closing this dialog while letting the back scene resume input.
		/// </summary>
		private void JumpButtonClick(GameObject button)
		{
			int index = GetIndex(button);
			string slug = mission.Descriptions[index].Slug;
			//query the type of this slug.
			string dressingType = GameUtils.GetDressingCategory(slug);
			if(dressingType == "weapon")
			{
				slug = "rusty-"+slug;
				StoreScene.OpenWithNoAnim("gun-shop-popup?slug="+slug,false,true);	
				Close(true);
			}
			else if(string.IsNullOrEmpty(dressingType))
			{
				StoreScene.Open("general-store-popup?slug="+slug);
				Close(true);
				
			}
			else {
				StoreScene.OpenWithNoAnim("western-wear-popup?slug="+slug,true,true);
				Close(true);
			}
			
		}
		

		/// <summary>
		/// Linear search over the condition labels by GameObject identity; returns -1 when none
		/// matches.
		/// </summary>
		private int GetIndex(GameObject button)
		{
			for(int index = 0; index < conditionDescs.Count; index++)
			{
				if(conditionDescs[index].gameObject == button)
				{
					return index;
				}
			}
			return -1;
		}
		
		

		/// <summary>
		/// Colliders stay disabled while the alert is up; passing this as context is what lets
		/// AbandonPopupCallback act.
		/// </summary>
		private void AbandonButtonClick(GameObject button)
		{
			EnableUI(false);
			AlertDialogModule.Alert(String.Empty,HNStrings.Get("AbandonMissionPopupHint"), HNStrings.Get("CANCEL"),HNStrings.Get("OK"),  AbandonPopupCallback, this);
		}
		
		/// <summary>
		/// The abandon request is sent when the identifier equals the OK string, the title of the
		/// alert's confirm button.
		/// </summary>
		private void AbandonPopupCallback(string buttonIdentifier, string inputText, System.Object context)
		{
			if (context != null)
			{
				if(buttonIdentifier == HNStrings.Get("OK"))
				{
					// The UI stays disabled here until OnAbandonMissionResponseMessage re-enables
					// it.
					AbandonMissionMessage message = new AbandonMissionMessage();
					message.MissionID = mission.MissionGUID;
					SocketsManager.instance.Send(message);
					
				}
				else 
				{
					// Any button other than OK restores input and leaves the mission as it is.
					EnableUI(true);
				}
			}
		}
		
		/// <summary>
		/// On success, clears every boss, records the ID so Open will not reopen it, asks for a
		/// fresh mission list and closes. On failure, input is restored and the dialog stays open.
		/// </summary>
		public void OnAbandonMissionResponseMessage(AbandonMissionResponseMessage msg)
		{
			if(msg == null)
			{
				HNDebug.Log("Got null mission info list");
				return;
			}
			EnableUI(true);
			if(msg.Success_code == true)
			{
				//clear all bosses.
				ClearMissionBoss();
				deletedMissionID = msg.MissionID;
					
				UserContext.instance.missionManager.SendGetMissionInfoListMessage();
				Close(true);
			}
			
		}
		
		/// <summary>
		/// Input stays disabled until OnChallengedMessage or OnChallengeFailedMessage runs.
		/// </summary>
		private void ChallengeButtonClick(GameObject button)
		{
			EnableUI(false);
			SendChallengeBossMessage(mission.BossDesc.MissionGUID,mission.BossDesc.BossID);
		}
		
		/// <summary>
		/// Applies any item config update before the challenge is prepared, and closes the dialog
		/// before handing off to PrepareChallenge.
		/// </summary>
		public bool OnChallengedMessage(ChallengedMessage msg)
		{
			if (null != msg.Item_config_update)
			{
				ItemConfigManager.OnGetItemConfigResponseMessage(msg.Item_config_update);
			}//if this player is a robot.
			// Opponent IDs of 1,000,000,000 or more are treated as robots.
			bool isRobot = msg.Opponent.Id >= 1000000000L ? true : false;
			Close(true);
			AppController.instance.PrepareChallenge(msg,isRobot,false);
			return true;
		}

		/// <summary>
		/// An exhausted-type failure closes the dialog; EnableUI still runs on the same frame
		/// because Unity defers Destroy until the end of the frame.
		/// </summary>
		public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
		{
			if(AlertDialogModule.IsExhaustedMessage(msg.Dialog.Slug))
			{
				Close(true);
			}
			EnableUI(true);
			return false;	
		}



		/// <summary>
		/// Packs the mission ID and boss ID into a ChallengeMissionBossMessage and sends it through
		/// SocketsManager.
		/// </summary>
		public void SendChallengeBossMessage(int missionID, long bossID)
		{
			//send the message to server.
			ChallengeMissionBossMessage message = new ChallengeMissionBossMessage();
			message.Mission_id = missionID;
			message.Mission_boss_id = bossID;
			SocketsManager.instance.Send(message);
		}
		
		
}
