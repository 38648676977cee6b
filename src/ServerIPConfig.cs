/*
 * Testing screen that lists candidate server URLs and lets the tester type in and add another.
 * Picking one stores it in PlayerPrefs and quits the application. While enabled, it hides the
 * testing-tools button and marks the player busy, undoing both on disable. Back reconnects to the
 * server and destroys this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerIPConfig : MonoBehaviour {
    private static readonly float BUTTON_HEIGHT = Screen.height * 0.1f;
	
	private static readonly float TOP_PART_HEIGHT = Screen.height * 0.1f;
	private static readonly float CONTENT_PART_HEIGHT = Screen.height * 0.6f;
	
	private string choice;
	private List<string> ipCandidate;

	private Vector2 scorllPos;	

	private string serverString = "http://";

	protected void OnEnable()
	{
		GenericTestingTools.instance.HideButton();
		HNPlayerStateManager.MarkBusy();
		
		if (Settings.IPCandidate != null)
		{
			// Copies the candidates into a new list, so added entries do not change
			// Settings.IPCandidate.
			ipCandidate = new List<string>(Settings.IPCandidate);
		}
	}
	
	protected void OnDisable()
	{
		HNPlayerStateManager.UnmarkBusy();
		GenericTestingTools.instance.ShowButton();
	}

	protected void OnGUI()
	{
		DrawTopPart();
		DrawContentPart();
	}
	
	private void DrawTopPart()
	{
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, TOP_PART_HEIGHT));
		
		if (GUILayout.Button("Back", GUILayout.Width(100), GUILayout.Height(TOP_PART_HEIGHT)))
		{
			AppController.instance.ReconnectToServer();
			Destroy(this);
		}
		
		GUILayout.EndArea();

		serverString = GUI.TextField(new Rect(0, TOP_PART_HEIGHT + 5f, 200, 30), serverString);
		if (GUI.Button(new Rect(205f, TOP_PART_HEIGHT + 5f, 50f, 30f), "Add"))
		{
			ipCandidate.Add(serverString);
			DrawContentPart();
		}
	}
	
	private void DrawContentPart()
	{
		GUILayout.BeginArea(new Rect(0, TOP_PART_HEIGHT * 2, Screen.width, CONTENT_PART_HEIGHT));

        if (ipCandidate != null)
        {
		    DrawIPList(ipCandidate);
        }
		
		GUILayout.EndArea();
	}

	private void DrawIPList(List<string> urls)
	{
		if (urls == null)
		{
			HNDebug.LogError("cannot find ip candidate list in LocalSettings");
			return;
		}


		// This is the skin's shared style object, so setting fixedWidth widens the vertical
		// scrollbar for every GUI drawn with that skin.
		var horStyle = GUI.skin.verticalScrollbar;
		horStyle.fixedWidth = Screen.width * 0.2f;
		scorllPos = GUILayout.BeginScrollView(scorllPos, GUIStyle.none, horStyle);
		for (var i = 0; i < urls.Count; ++i)
		{
			if (GUILayout.Button(urls[i], GUILayout.Height(BUTTON_HEIGHT)))
			{
                choice = urls[i];
			}
		}
		GUILayout.EndScrollView();
		// A chosen URL triggers the restart in the same GUI pass that recorded the click.
		if (!string.IsNullOrEmpty(choice))
		{
			RestartGame(choice);
		}
	}

	private void RestartGame(string url)
	{
		// All saved preferences are wiped before the chosen URL is stored, leaving
		// TESTING_TOOLS_URLS as the only saved key when the app quits.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString(GenericTestingTools.TESTING_TOOLS_URLS, url);
		choice = null;	
		Application.Quit();
	}
}
