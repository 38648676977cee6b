// Stands in for Prime31's Facebook plugin (Facebook, FacebookAndroid, Prime31.FacebookManager,
// Prime31.P31Error). No Facebook is reached: login hands back a local token and opens the session,
// graph requests answer an empty "data" list, but a friends request answers the graph's friends list
// kept in facebook-friends.json in the player's data folder (empty when absent), dialogs report cancel.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Prime31;

/// <summary>
/// Every call answers before it returns: get goes through graphRequest, which passes the handler a
/// null error and the result, while login and dialogs reach the game only through FacebookManager's
/// static events, which fire only if something has subscribed.
/// </summary>
public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void get(string path, Action<string, object> completionHandler)
	{
		graphRequest(path, completionHandler);
	}

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		JsonObject result = new JsonObject();
		JsonArray data = new JsonArray();
		string friends = Path.Combine(UnityEngine.Application.persistentDataPath, "facebook-friends.json");
		if (path.Contains("friends") && File.Exists(friends))
			foreach (JObject friend in JObject.Parse(File.ReadAllText(friends))["data"])
			{
				JsonObject entry = new JsonObject();
				foreach (JProperty field in friend.Properties()) entry[field.Name] = ((JValue)field.Value).Value;
				data.Add(entry);
			}
		result["data"] = data;
		completionHandler(null, result);
	}
}

public static class FacebookAndroid
{
	const string LocalAccessToken = "local-facebook-token";

	static string accessToken = string.Empty;

	public static void init(bool printDebug) { }

	public static void loginWithReadPermissions(string[] permissions)
	{
		accessToken = LocalAccessToken;
		FacebookManager.OpenSession();
	}

	public static void logout()
	{
		accessToken = string.Empty;
	}

	public static string getAccessToken()
	{
		return accessToken;
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		FacebookManager.FailDialog(new P31Error("dialog " + dialogType + " cancelled"));
	}
}

namespace Prime31
{
	public class P31Error
	{
		readonly string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}

	public class FacebookManager : UnityEngine.MonoBehaviour
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<object> graphRequestCompletedEvent;
		public static event Action<P31Error> graphRequestFailedEvent;
		public static event Action<bool> facebookComposerCompletedEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action reauthorizationSucceededEvent;

		internal static void OpenSession()
		{
			if (sessionOpenedEvent != null)
				sessionOpenedEvent();
		}

		internal static void FailDialog(P31Error error)
		{
			if (dialogFailedEvent != null)
				dialogFailedEvent(error);
		}
	}
}
