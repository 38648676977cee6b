// Stands in for unity-webview's WebViewObject: no web view exists here, so the URL it is asked to
// show is kept in LoadedUrl and printed. While it shows, the page's back link is a touchable
// `PageBack` that sends the game's callback what the page's script sends ("onBack").
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	GameObject pageBack;

	public string LoadedUrl { get; private set; }

	public void Init(Action<string> callback) { this.callback = callback; }

	public void LoadURL(string url)
	{
		LoadedUrl = url;
		Debug.Log("WebViewObject shows " + url);
	}

	public void SetVisibility(bool visibility)
	{
		if (pageBack == null)
		{
			pageBack = new GameObject("PageBack");
			pageBack.transform.parent = transform;
			pageBack.AddComponent<BoxCollider>();
			pageBack.AddComponent<PageLink>().Init(this, "onBack");
		}
		pageBack.SetActive(visibility);
	}

	/// <summary>A link of the page: a touch sends its message to the game's callback.</summary>
	public class PageLink : MonoBehaviour
	{
		WebViewObject page;
		string message;

		public void Init(WebViewObject page, string message) { this.page = page; this.message = message; }

		void OnClick() { if (page.callback != null) page.callback(message); }
	}
}
