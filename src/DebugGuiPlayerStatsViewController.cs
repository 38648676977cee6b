/*
 * Fills the debug player-stats panel from a Hashtable. It rebuilds the item and tutorial popup
 * lists, sets the stat labels, and shows or hides the cover textures and the help label according
 * to flags in the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DebugGuiPlayerStatsViewController : HNViewController
{
  public UILabel helpMessage;
  public UILabel playerName;
  public UILabel playerLevel;
  public UILabel playerGold;
  public UILabel playerWampum;
  public UILabel playerReward;
  public UIPopupList itemOptions;
  public UIPopupList genderOptions;
  public UITexture playerCover;
  public UITexture level1PlayerCover;
  public UIPopupList tutorialStartOptions;
  public UITexture tutorialCover;

  public override void LoadData(Hashtable data)
  {
    List<string> optionData = data["itemOptions"] as List<string>;
    itemOptions.items.Clear();
    foreach(string op in optionData)
    {
      itemOptions.items.Add(op);
    }
    itemOptions.selection = data["itemSelection"] as string;
    genderOptions.selection = data["genderSelection"] as string;

    string newLabel = data["name"] as string;
    // Names over 18 characters are cut to 15 plus an ellipsis, so a 20-character name shows as its
    // first 15 characters followed by ..., 18 characters in all.
    playerName.text = newLabel.Length > 18 ? newLabel.Substring(0,15) + "..." : newLabel;
    playerLevel.text = "Lvl:" + data["level"];
    playerReward.text = "Reward:" + data["reward"];
    playerGold.text = "Silver:" + data["gold"];
    playerWampum.text = "Wampum:" + data["wampum"];
    playerCover.gameObject.active = Convert.ToBoolean(data["resetPlayer"]);

    int level = Convert.ToInt32(data["level"]);
    // Convert.ToInt32 turns a null level into 0, so levels 0 and 1 both show the level-1 cover.
    level1PlayerCover.gameObject.active = (level < 2);
    
    List<string> tutorialOptionData = data["tutorialOptions"] as List<string>;
    tutorialStartOptions.items.Clear();
    foreach(string op in tutorialOptionData)
    {
      tutorialStartOptions.items.Add(op);
    }
    tutorialStartOptions.selection = data["tutorialSelection"] as string;
    // Tutorial options stay covered unless showTutorialOptions converts to true.
    tutorialCover.gameObject.active = !Convert.ToBoolean(data["showTutorialOptions"]);
    
    string helpString = data["helpString"] as string;
    // Only null hides the help label; an empty string still shows it.
    if(helpString == null)
    {
      helpMessage.gameObject.active = false;
    }
    else
    {
      helpMessage.gameObject.active = true;
      helpMessage.text = helpString;      
    }
  }
}
