// Stands in for unity-webview's WebViewObject: no web view exists here, so the URL it is asked to
// show is kept in LoadedUrl and printed. While the page shows, its back link is a touchable child
// named "Back" that sends the game's callback "onBack", as the page's JavaScript does.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string LoadedUrl { get; private set; }

	GameObject back;

	public void Init(Action<string> callback)
	{
		back = new GameObject("Back");
		back.transform.parent = transform;
		back.AddComponent<BoxCollider>();
		back.AddComponent<WebViewStandIn.PageLink>().Init(callback, "onBack");
		back.SetActive(false);
	}

	public void LoadURL(string url)
	{
		LoadedUrl = url;
		Debug.Log("WebViewObject shows " + url);
	}

	public void SetVisibility(bool visibility)
	{
		if (back != null) back.SetActive(visibility);
	}
}

namespace WebViewStandIn
{
	/// <summary>A link of the shown page: a touch sends its message to the game's callback.</summary>
	public class PageLink : MonoBehaviour
	{
		Action<string> callback;
		string message;

		public void Init(Action<string> callback, string message)
		{
			this.callback = callback;
			this.message = message;
		}

		void OnClick()
		{
			if (callback != null) callback(message);
		}
	}
}
