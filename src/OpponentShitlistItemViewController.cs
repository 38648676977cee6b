/*
 * Renders one row of an opponent's lists. LoadData fills in the level, name, bounty and status
 * icon. Update activates the row's children only while the row's y position lies inside the parent
 * list's enableRange, and hides them once it leaves. SetBackground picks the local-player
 * highlight or the row's assigned background, and OnSelected switches to the selected look.
 */
using System;
using UnityEngine;
using System.Collections;

public class OpponentShitlistItemViewController : HNViewController
{
	public UISprite background;
	public UISprite backgroundMe;
	public UISlicedSprite backgroundOdd;
	public UILabel levelLabel;
	public UILabel nameLabel;
	public UILabel rewardLabel;
	public UISprite statusIcon;
	
	public long playerId;
	public bool selected;
	public string bgName;
	public OpponentShitlistViewController listController;
	
	private bool isActive = false;
	
	/// <summary>
	/// Names longer than 15 characters are cut to 12 characters plus "...". For example, a
	/// 20-character name becomes 15 characters in total.
	/// </summary>
	private int MAX_NAME_LENGHT = 15;
		
	public void Start()
	{
		CacheReferences();
		// Removes any UIPanel components under the row and hides its children. Update shows them
		// once the row is in range.
		UIPanel[] panels = objectRef.GetComponentsInChildren<UIPanel>();
		foreach(UIPanel pn in panels)
		{
			Destroy(pn);
		}
		NGUITools.SetActiveChildren(objectRef, false);
	}
	
	public void Update()
	{
		if(listController == null)
		{
			return;
		}
		
		if(isActive) // active
		{
			// enableRange.x is the upper bound and enableRange.y the lower bound. Example: with a
			// range of (520, -1700), a row at y=600 is hidden.
			if(transformRef.localPosition.y > listController.enableRange.x || // up
				transformRef.localPosition.y < listController.enableRange.y) // down
			{
				NGUITools.SetActiveChildren(objectRef, false);
				isActive = false;
				return;
			}
		}
		
		// After deactivating, the first block returns, so a row cannot be re-shown in the same
		// frame it was hidden.
		if(!isActive) // inactive
		{
			if(transformRef.localPosition.y <= listController.enableRange.x)
			{
				if(transformRef.localPosition.y >= listController.enableRange.y)
				{
					NGUITools.SetActiveChildren(objectRef, true);
					// The background is re-applied on every activation, which also clears the look
					// set by OnSelected.
					SetBackground();
					isActive = true;
				}
			}
		}
		
	}
	
	public override void LoadData(System.Collections.Hashtable data)
	{
		// The Id is read as a 64-bit long, matching the playerId field.
		playerId = Convert.ToInt64(data["id"]);
		
		SetBackground();
		
		HNLocalizationUtils.SetUILabelText(levelLabel, 
			string.Format( HNStrings.Get( HNString.OPPONENT_SHITLIST_LEVEL), Convert.ToInt32(data["level"])));
		
		string name = data["name"].ToString();
		HNLocalizationUtils.SetUILabelText(nameLabel, (name.Length > MAX_NAME_LENGHT) ? name.Substring(0, MAX_NAME_LENGHT - 3) + "..." : name);
		
		int bounty = Convert.ToInt32(data["bounty"]);
		// The "#,#" format adds group separators (12345 becomes "12,345"), but a bounty of 0 gives
		// an empty string.
		HNLocalizationUtils.SetUILabelText(rewardLabel, string.Format( HNStrings.Get( HNString.REWARD_FORMAT), bounty.ToString("#,#")));
		
		int state = Convert.ToInt32(data["state"]);
		// A state of 0 shows the gray icon, and any other value shows the green one.
		if(state == 0)
		{
			statusIcon.spriteName = "status-icon-gray";
		}
		else
		{
			statusIcon.spriteName = "status-icon-green";
		}
	}
	
	public void OnSelected()
	{
		selected = true;
		// Only backgroundOdd is left visible. SetBackground hides it again.
		NGUITools.SetActive(background.gameObject, false);
		NGUITools.SetActive(backgroundMe.gameObject, false);
		NGUITools.SetActive(backgroundOdd.gameObject, true);
	}
	
	public void SetBackground()
	{
		background.spriteName = bgName;
		
		// The row matching the local player's Id uses the backgroundMe sprite instead of the
		// regular one.
		if(playerId == UserContext.instance.me.Id)
		{
			NGUITools.SetActive(backgroundMe.gameObject, true);
			NGUITools.SetActive(background.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(background.gameObject, true);
			NGUITools.SetActive(backgroundMe.gameObject, false);
		}
		
		NGUITools.SetActive(backgroundOdd.gameObject, false);
	}
}
