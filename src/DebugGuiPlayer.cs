/*
 * Fills a debug view with the current player's stats and the available option lists, then hands
 * the data to a stats view controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug screen's panel of the signed-in test player.
/// </summary>
public class DebugGuiPlayer : MonoBehaviour
{
	public DebugGuiPlayerStatsViewController viewController;

	public HNPlayer Player;

	/// <summary>
	/// Builds a Hashtable of string keys and passes it to viewController.LoadData. Player must be
	/// assigned before this is called, since its properties are read directly.
	/// </summary>
	public void UpdateView()
	{
		Hashtable data = new Hashtable();
		data["name"] = Player.Name;
		data["level"] = Player.Level;
		// The "reward" entry is filled from Player.Bounty.
		data["reward"] = Player.Bounty;
		data["gold"] = Player.Money;
		data["wampum"] = Player.Wampum;
		// The option lists are the enum member names, and the "itemSelection" default is the
		// NO_CHANGE name, so the default selection matches one of those names.
		data["itemOptions"] = new List<string>(Enum.GetNames(typeof(DEBUG_SET_ITEMS_CODE)));
		data["itemSelection"] = DEBUG_SET_ITEMS_CODE.NO_CHANGE.ToString();
		data["genderSelection"] = Player.Is_female ? "female" : "male";
		data["resetPlayer"] = false;
		data["tutorialOptions"] = new List<string>(Enum.GetNames(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS)));
		// Enum.GetName returns null if CurrentFixedStep names no TUTORIAL_FIXED_STEPS member.
		data["tutorialSelection"] = Enum.GetName(typeof(TutorialUtils.TUTORIAL_FIXED_STEPS), TutorialUtils.CurrentFixedStep);
		data["showTutorialOptions"] = !TutorialUtils.FixedStepsFinished;
		viewController.LoadData(data);
	}
}
