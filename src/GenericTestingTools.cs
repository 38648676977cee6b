using UnityEngine;

/// <summary>
/// The testing tools' button, drawn in a corner: it opens the server choice. Each open tool hides
/// it while it draws its own buttons.
/// </summary>
public class GenericTestingTools : MonoBehaviour
{
	/// <summary>
	/// The PlayerPrefs key of the server list address chosen in the tools.
	/// </summary>
	public const string TESTING_TOOLS_URLS = "TestingToolsUrls";

	public static readonly float BUTTON_WIDTH = Screen.width * 0.2f;
	public static readonly float BUTTON_HEIGHT = 100f;

	private static GenericTestingTools mInstance;

	private bool showButton = true;

	public static GenericTestingTools instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("GenericTestingTools");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<GenericTestingTools>();
			}
			return mInstance;
		}
	}

	public void ShowButton()
	{
		showButton = true;
	}

	public void HideButton()
	{
		showButton = false;
	}

	private void OnGUI()
	{
		if (showButton && GUI.Button(new Rect(Screen.width - BUTTON_WIDTH, 0f, BUTTON_WIDTH, BUTTON_HEIGHT), "Server"))
		{
			gameObject.AddComponent<ServerIPConfig>();
		}
	}
}
