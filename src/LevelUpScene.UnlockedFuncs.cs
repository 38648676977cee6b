using System;
using System.Collections;

public partial class LevelUpScene
{
	/// <summary>
	/// The features that unlock at the new level and are announced on level up, each with its
	/// description.
	/// </summary>
	private Hashtable InitUnlockedFuncsData(Hashtable data)
	{
		int level = Convert.ToInt32(data["level"]);
		Hashtable funcs = new Hashtable();
		foreach (DictionaryEntry entry in TutorialUtils.NEW_FUNC_UNLOCKED_LEVELS)
		{
			if (Convert.ToInt32(entry.Value) == level && TutorialUtils.NEW_FUNC_NEED_TO_SHOW_IN_LEVEL_UP.ContainsKey(entry.Key))
			{
				funcs[entry.Key] = TutorialUtils.GetNewFuncDesc((TutorialUtils.LOCKED_BUTTONS)entry.Key);
			}
		}
		return funcs;
	}
}
