using UnityEngine;

/// <summary>
/// Where the player is: the scene entered last, the popup on top and the last action taken there.
/// Each change is logged through HNDebug.
/// </summary>
public static class GamePlayState
{
	public enum ACTION
	{
		CLICK,
		CONFIRM,
		CHALLENGE
	}

	private static string sceneName = string.Empty;
	private static string popupTitle;

	public static void EnterScene(MonoBehaviour scene)
	{
		sceneName = scene.GetType().Name;
		popupTitle = null;
		HNDebug.Log("[GamePlayState] scene " + sceneName);
	}

	public static void EnterPopup(AlertDialogData data)
	{
		popupTitle = data.title ?? string.Empty;
		HNDebug.Log("[GamePlayState] popup '" + popupTitle + "' in " + sceneName);
	}

	public static void OuterPopup()
	{
		popupTitle = null;
	}

	public static void UpdateAction(GameObject source, ACTION action)
	{
		string place = popupTitle != null ? "popup '" + popupTitle + "'" : sceneName;
		HNDebug.Log("[GamePlayState] " + action + " " + source.name + " in " + place);
	}
}
