/*
 * Dispatches in-app URL strings by their scheme: redirect, setvalue, nav, ads and androidmarket
 * are handled here, and any other scheme is handed to the operating system. The host picks the
 * action and the path segments carry its arguments. fromScene names the caller and is used as a
 * tag, a GameObject name or a flag depending on the action. Strings that fail to parse as a Uri
 * are logged and dropped.
 */
using UnityEngine;
using System;

public class GenericUrlHandler {
	public GenericUrlHandler()
	{
	}

	public static void HandleUrl(string urlString, string fromScene)
	{
		if (String.IsNullOrEmpty(urlString))
		{
			return;
		}

		Uri urlPath;
		try 
		{
			// The Uri constructor throws on malformed input, which is caught below so a bad link
			// only produces a warning.
			urlPath = new Uri(urlString);
		} 
		catch (Exception e)
		{
			HNDebug.LogWarning(e);
			return;
		}

		string scheme = urlPath.Scheme;
		string host = urlPath.Host;
		string localPath = urlPath.LocalPath;
		string[] segments = localPath.Split('/');

		if ("redirect" == scheme)
		{
			HandleRedirect(host, segments, fromScene);
		}
		else if ("setvalue" == scheme)
		{
			if ("can_set_free" == host)
			{
				HNPlayerStateManager.UnmarkBusy();
			}
		}
		else if ("nav" == scheme)
		{
			if ("back" == host)
			{
				// fromScene is looked up as a tag here, and the matched object is asked to close
				// itself.
				GameObject selfGO = GameObject.FindWithTag(fromScene);
				if (selfGO != null)
				{
					selfGO.SendMessage("CloseScene");
				}
			}
		}
		else if ("ads" == scheme)
		{
			HandleAds(host, segments, fromScene);
		}
		else if ("androidmarket" == scheme)
		{
			// when clicking the Play Store button, only launch the Market if paying is enabled
			if (Application.platform == RuntimePlatform.Android && Settings.enableGoogleIAB)
			{
				// http://developer.android.com/distribute/googleplay/marketing/marketing-linking.html
				Application.OpenURL("market://details" + urlPath.Query);
			}
		}
		else
		{
			// delegating to the system for urls that are not recoganized by our application
			Application.OpenURL(urlString);
		}
	}

	private static void HandleRedirect(string host, string[] segments, string fromScene)
	{
		if ("quit" == host)
		{
			// quit the game
			AppController.instance.QuitGame();
		}
		else if ("screen" == host)
		{
			string screen = segments[1];
			if ("GetWampumScene" == screen)
			{
				if (HNSceneDelegates.openGetWampumScene != null)
				{
					// The flag passed on is true only when the request came from
					// "CustomAlertView"; nothing happens if no handler is registered.
					HNSceneDelegates.openGetWampumScene(fromScene == "CustomAlertView");
				}
			}
			// example: happyneko://redirect/screen/Saloon
			else if ("Saloon" == segments[1] && "TelegramListScene" == fromScene)
			{
				GameObject selfGO = GameObject.Find(fromScene);
				if (selfGO != null)
				{
				}
			}

		}
	}

	private static void HandleAds(string host, string[] segments, string fromScene) 
	{
		string kind = segments[1]; // "ad/app" or "ad/video"
		if ("app" == kind) 
		{
		} 
		else if ("video" == kind) 
		{
		}
	}
}
