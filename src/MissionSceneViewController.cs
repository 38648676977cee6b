/*
 * Shows the table built by MissionScene. It sets and centres the info label, shows the collect
 * button with up to three reward groups arranged by LayoutCollectButton, and toggles the continue
 * button. Both buttons stay hidden from Start until LoadData activates them.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissionSceneViewController : HNViewController
{
	/// <summary>
	/// Local x positions used by LayoutCollectButton to place the reward groups.
	/// </summary>
	protected const float LeftRewardPos = -215.0f;
	protected const float MidRewardPos = -95.0f;
	protected const float RightRewardPos = 0.0f;

	[SerializeField]
	private NGUIUtilScalableUIRoot scalableUIRoot;

	[SerializeField]
	private UILabel infoLabel;
	
	[SerializeField]
	private CustomUIButton collectRewardButton;
	
	[SerializeField]
	private CustomUIButton continueButton;

	[SerializeField]
	private RewardGroup expGroup;

	[SerializeField]
	private RewardGroup silverGroup;

	[SerializeField]
	private RewardGroup wampumGroup;
	
	[SerializeField]
	private UITexture missionBoardSprite;

	private void Start()
	{
		NGUITools.SetActive(collectRewardButton.gameObject, false);
		NGUITools.SetActive(continueButton.gameObject, false);
	}
	
	/// <summary>
	/// A null table is ignored. LayoutCollectButton must run after LoadDataForCollectButton,
	/// because it reads the activeSelf flags that the reward loaders set.
	/// </summary>
	public override void LoadData(Hashtable data)
	{
		if (data == null)
		{
			return;
		}
		LoadDataForInfo(data);
		LoadDataForCollectButton(data);
		LayoutCollectButton();
		LoadDataForContinueButton(data);
	}

	private void LoadDataForInfo(Hashtable data)
	{
		if (data.ContainsKey("Info"))
		{
			HNLocalizationUtils.SetUILabelText(infoLabel, data["Info"] as string);
			RepositionInfoLabel();
		}
		else
		{
			HNLocalizationUtils.SetUILabelText(infoLabel, string.Empty);
		}
	}
	
	private void RepositionInfoLabel()
	{
		// Places the label halfway between the board sprite's top edge and manualHeight. Example:
		// a sprite at y=100 with y-scale 200 has its top at 200; with manualHeight 640, the label
		// goes to (200+640)/2=420.
		float bottomEdge = scalableUIRoot.manualHeight;
		Transform missionBoardTransform = missionBoardSprite.transform;
		
		float spriteTopEdge = missionBoardTransform.localPosition.y + missionBoardTransform.localScale.y / 2;
		float spaceBetweenBottomandSpriteTop = spriteTopEdge + bottomEdge;
		float newY = spaceBetweenBottomandSpriteTop / 2.0f;
		
		infoLabel.transform.SetLocalPositionY(newY);
	}
	
	private void LoadDataForCollectButton(Hashtable data)
	{
		if (!data.ContainsKey("Collect"))
		{
			NGUITools.SetActive(collectRewardButton.gameObject, false);
			return;
		}

		NGUITools.SetActive(collectRewardButton.gameObject, true);

		Hashtable collectData = data["Collect"] as Hashtable;

		// If "Collect" is not a Hashtable, the button stays visible and the reward groups keep
		// their previous state.
		if (collectData == null)
			return;

		LoadDataForSilver(collectData);
		LoadDataForWampum(collectData);
		LoadDataForExp(collectData);

	}
	
	private void LoadDataForContinueButton(Hashtable data)
	{
		// If the "Continue" key is absent, the button keeps its current visibility.
		if (data.ContainsKey("Continue"))
		{
			NGUITools.SetActive(continueButton.gameObject, Convert.ToBoolean(data["Continue"]));
		}
	}
	
	private void LoadDataForSilver(Hashtable collectData)
	{
		LoadDataForRewardToCollect(collectData, "Silver", silverGroup);
	}
	
	private void LoadDataForWampum(Hashtable collectData)
	{
		LoadDataForRewardToCollect(collectData, "Wampum", wampumGroup);
	}
	
	private void LoadDataForExp(Hashtable collectData)
	{
		LoadDataForRewardToCollect(collectData, "Exp", expGroup);
	}
	
	/// <summary>
	/// The value is shown through plain ToString, with no number formatting.
	/// </summary>
	private void LoadDataForRewardToCollect(Hashtable collectData, string key, RewardGroup rewardGroup)
	{
		if (collectData.ContainsKey(key))
		{
			NGUITools.SetActive(rewardGroup.groupTrans.gameObject, true);
			HNLocalizationUtils.SetUILabelText(rewardGroup.valueLabel, collectData[key].ToString());
		}
		else
		{
			NGUITools.SetActive(rewardGroup.groupTrans.gameObject, false);
		}
	}

	/// <summary>
	/// If exp is shown, it goes right and silver (or, failing that, wampum) goes left. Exp alone is
	/// centred, and without exp a lone wampum is centred. Any other combination, including silver
	/// without exp or no group active, throws a UnityException. The method also runs when there is
	/// no "Collect" entry, using the groups' existing state.
	/// </summary>
	private void LayoutCollectButton()
	{
		if (expGroup.groupTrans.gameObject.activeSelf)
		{
			expGroup.groupTrans.SetLocalPositionX(RightRewardPos);
			if (silverGroup.groupTrans.gameObject.activeSelf)
			{
				silverGroup.groupTrans.SetLocalPositionX(LeftRewardPos);
				return;
			}
			
			if (wampumGroup.groupTrans.gameObject.activeSelf)
			{
				wampumGroup.groupTrans.SetLocalPositionX(LeftRewardPos);
				return;
			}

			expGroup.groupTrans.SetLocalPositionX(MidRewardPos);
			return;
		}

		if (wampumGroup.groupTrans.gameObject.activeSelf)
		{
			wampumGroup.groupTrans.SetLocalPositionX(MidRewardPos);
			return;
		}
		
		throw new UnityException("Should never reach here: silver? " + silverGroup.groupTrans.gameObject.activeSelf +
			                         ", exp? " + expGroup.groupTrans.gameObject.activeSelf + ", wampum? " + wampumGroup.groupTrans.gameObject.activeSelf);
	}
}
