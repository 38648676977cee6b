/*
 * Draws a toggle button for a static head-shot flag, but only during a non-practice duel. The
 * shared testing-tools button is hidden while this component is enabled and shown again when it is
 * disabled. The flag is static, so its value outlives this component and stays readable through
 * enableHeadShot.
 */
using UnityEngine;

public class DuelTool : MonoBehaviour {
	private static string HEAD_SHOT_ON_STR = "Head Shot On";
	private static string HEAD_SHOT_OFF_STR = "Head Shot Off";
	/// <summary>
	/// Computed once from the screen size when the class is initialized, so later resolution
	/// changes do not move the button.
	/// </summary>
	private static Rect HEAD_SHOT_BOTTON_RECT = new Rect(Screen.width * 0.8f, Screen.height * 0.2f, Screen.width * 0.2f, 100);

	private enum STATUS{
		NONE,
		DUEL,
	};
	/// <summary>
	/// Starts as NONE and only becomes DUEL in OnEnable, so in practice duels OnGUI draws nothing.
	/// </summary>
	private STATUS status;
	
	private static bool _enableHeadShot = false;
	
	public static bool enableHeadShot {
		get {
			return _enableHeadShot;
		}
		set {
			_enableHeadShot = value;
		}
	}
	
	void OnEnable()
	{
		GenericTestingTools.instance.HideButton();
		if (!DuelManager.isPractice)
		{
			status = STATUS.DUEL;
		}
	}

	private void OnDisable()
	{
		GenericTestingTools.instance.ShowButton();
	}
	
	protected void OnGUI()
	{
		if(status == STATUS.DUEL)
		{
			DrawHeadShotToggleButton();
		}
	}
	
	private void DrawHeadShotToggleButton () {
		GUILayout.BeginArea(HEAD_SHOT_BOTTON_RECT);
		if (enableHeadShot) {
			if (GUILayout.Button(HEAD_SHOT_ON_STR, GUILayout.Width(GenericTestingTools.BUTTON_WIDTH), GUILayout.Height(GenericTestingTools.BUTTON_HEIGHT))) {
				enableHeadShot = false;
			}
		}
		else {
			if (GUILayout.Button(HEAD_SHOT_OFF_STR, GUILayout.Width(GenericTestingTools.BUTTON_WIDTH), GUILayout.Height(GenericTestingTools.BUTTON_HEIGHT))) {
				enableHeadShot = true;
			}
		}
		GUILayout.EndArea();
	}
}
