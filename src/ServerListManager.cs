using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class Server
{
	public Server(string _addr)
	{
		Addr = _addr;
	}
	
	public string Addr { get; set; }
	
	public override int GetHashCode()
	{
		return Addr.GetHashCode();
	}
}

public class ServerListManager : MonoBehaviour
{
	private static readonly int WWW_TIMEOUT = 20;		// seconds
	private static readonly int DEFAULT_TTL = 5;			// seconds, if remote control header is not availabe
	private ConsistentHash<Server> ch;
	private Server currentServer;
	
	private Action<Server> fetchListCallback;

	public bool NeedFetchList()
	{
		if (!ConsistentHashIsEmpty())
		{
			return false;
		}

		Hashtable savedBrokerList = UserContext.GetServerList();
		long savedExpires = UserContext.GetServerListExpires();

		if (savedExpires < System.DateTime.Now.Ticks || savedBrokerList.Count == 0)
		{
			UserContext.DeleteServerListData();
			return true;
		}
		else
		{
			InitConsistentHash(savedBrokerList);

			return false;
		}
	}

	public void FetchList()
	{
		FetchList(null);
	}

	public void FetchList(Action<Server> callback)
	{		
		HNDebug.Log("===== fetching server list =====");
		
		CancelInvoke ("FetchList");

		string serverListUrl = Settings.ServerListUrl;
		#if UNITY_EDITOR || FORCE_TESTING_TOOL
		if (Settings.enableTestingTools)
		{
			string customUrl = PlayerPrefs.GetString (GenericTestingTools.TESTING_TOOLS_URLS);
			if (!string.IsNullOrEmpty(customUrl) && customUrl.StartsWith ("http://"))
			{
				serverListUrl = customUrl;
			}
		}
		#endif
		
		Debug.Log (string.Format ("==============Connet to {0}===============", serverListUrl));
		WWW www = new WWW(serverListUrl);
		StartCoroutine(WaitForRequest(www, callback));
	}
	
	public Server GetNode()
	{
		if(currentServer != null)
			return currentServer;
		
		if (ch == null)
		{
			return null;			
		}
		
		string deviceId = SystemInfo.deviceUniqueIdentifier;		
				
		try
		{
			currentServer = ch.GetNode(deviceId);			
		}
		catch(IndexOutOfRangeException)
		{
			ch = null;
			// force the server list to be fetched again
			currentServer = null;
			return null;
		}			
		
		return currentServer;
	}
	
	public void RemoveNode()
	{
		if(currentServer == null)
			return;
	
		Hashtable brokerList = UserContext.GetServerList();	
		if(brokerList.ContainsKey(currentServer.Addr))
		{
			brokerList.Remove(currentServer.Addr);
		}
		
		if(brokerList.Count == 0)
		{
			UserContext.DeleteServerListData();
		}
		else
		{
			UserContext.SaveServerListData(brokerList);
		}
		HNDebug.Log("======= remove node ====="+ currentServer.Addr);
		
		ch.Remove (currentServer);
		currentServer = null;
	}
	
	public bool ConsistentHashIsEmpty()
	{
		return ch == null;
	}
	
	private void InitConsistentHash(Hashtable brokerList)
	{
		List<Server> serverList = new List<Server>();
		foreach (DictionaryEntry entry in brokerList)
		{
			serverList.Add(new Server(entry.Key.ToString()));
		}		
				
		ch = new ConsistentHash<Server>();
		ch.Init(serverList);
	}
		
	IEnumerator WaitForRequest(WWW www, Action<Server> callback)
	{
		float timeoutTime = Time.time + WWW_TIMEOUT;
		while(!www.isDone && timeoutTime > Time.time)
		{
			yield return 0;
		}
		
		Hashtable resp = ValidateResponse(www);
		if(!www.isDone)
			www.Dispose();
		
		if(resp.ContainsKey("error"))
		{
			string error = (string)resp["error"];
			if (SocketsManager.instance.IsConnected ())
			{
				Invoke("FetchList", DEFAULT_TTL);
			}
			else
			{
				string title;
				string message;
				string buttonText;
				
				if (error == "no_connection")
				{
					title = HNStrings.Get(HNString.TITLE_NO_CONNECTION);
					message = HNStrings.Get(HNString.MESSAGE_NO_CONNECTION);
					buttonText = HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
				}
				else if (error == "connection_refused")
				{
					title = HNStrings.Get(HNString.TITLE_CONNECTION_REFUSED);
					message = HNStrings.Get(HNString.MESSAGE_CONNECTION_REFUSED);
					buttonText = HNStrings.Get(HNString.RETRY_NOW_MESSAGE);
				}
				else
				{
					title = HNStrings.Get(HNString.TITLE_OTHER);
					message = HNStrings.Get(HNString.MESSAGE_OTHER);
					buttonText = HNStrings.Get(HNString.BTN_TEXT_OTHER);
				}				

				AlertDialogModule.Alert(title, message, null, buttonText, Retry, null);

				fetchListCallback = callback;
			}

			yield break;
		}
		
		Hashtable brokerList = (Hashtable)resp["brokerList"];
		InitConsistentHash(brokerList);
		
		int ttl = (int)resp["ttl"];
		Invoke("FetchList", ttl);
		
		long expires = System.DateTime.Now.AddSeconds(ttl).Ticks;
		UserContext.SaveServerListDataAndExpires(brokerList, expires);
		 
		if (callback != null)
		{
			Server server = this.GetNode();
			callback(server);			
		}
	}

	private void Retry(string identifier, string inputText, object obj)
	{
		HNDebug.Log("====   Retry Fetch List   ====");

		FetchList(fetchListCallback);
		fetchListCallback = null;
	}

	Hashtable ValidateResponse(WWW www)
	{		
		Hashtable resp = new Hashtable();
		
		if(!www.isDone || www.error != null || www.bytes == null || www.bytes.Length == 0)
		{			
			if(www.isDone)
			{
				// no internet connection
				if(www.error != null && (www.error.Contains("No route to host") || www.error.Contains("Could not contact DNS servers")))
				{
					resp["error"] = "no_connection";
				}
				// host does not response
				else if(www.error != null && www.error.Contains("couldn't connect to host"))
				{
					resp["error"] = "connection_refused";
				}
				else
				{
					resp["error"] = "other";
				}
				HNDebug.Log("===== server list response ERROR: " + www.error);
			}
			else //time out
			{
				resp["error"] = "connection_timeout";
				HNDebug.Log("===== connection time out ERROR, timeout value: " + WWW_TIMEOUT);
			}
			
			return resp;
		}
		
		string webRespText = System.Text.Encoding.UTF8.GetString(www.bytes);
		HNDebug.Log("===== server list response =====" + webRespText);
		
		Hashtable decoded = (Hashtable)MiniJSON.JsonDecode(webRespText);	
		if (decoded == null || !decoded.ContainsKey ("brokerList"))
		{
			HNDebug.Log("===== brokerlist null ERROR =====");
			resp["error"] = "other";
			return resp;
		}
		string cacheControl;
		int ttl;
		if (www.responseHeaders == null || !www.responseHeaders.TryGetValue("CACHE-CONTROL", out cacheControl) || cacheControl == null || !int.TryParse(cacheControl.Replace("max-age=", string.Empty).Trim(), out ttl))
		{
			ttl = DEFAULT_TTL;
		}
		decoded["ttl"] = ttl;
		return decoded;
	}
}
