// Stands in for unity-webview's WebViewObject: no web view exists here, so the URL it is asked to
// show is kept in LoadedUrl and printed.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string LoadedUrl { get; private set; }

	public void Init(Action<string> callback) { }

	public void LoadURL(string url)
	{
		LoadedUrl = url;
		Debug.Log("WebViewObject shows " + url);
	}

	public void SetVisibility(bool visibility) { }
}
