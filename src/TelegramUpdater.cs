using UnityEngine;

/// <summary>
/// Keeps the unread telegram count fresh while the saloon shows: every UPDATE_INTERVAL seconds
/// it takes the count of the chats fetched so far and asks the server for the chats not fetched
/// yet; the navigation bar merges the answer into the chat log and takes the new count. The
/// telegram list lowers the count itself as chats are read.
/// </summary>
public class TelegramUpdater : MonoBehaviour
{
	private const float UPDATE_INTERVAL = 30f;

	public static TelegramUpdater instance;

	public int currentUnread;

	public static void CreateInstance()
	{
		if (instance != null)
		{
			return;
		}
		GameObject go = new GameObject("TelegramUpdater");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<TelegramUpdater>();
	}

	public void StartUpdate()
	{
		CancelInvoke("UpdateTelegrams");
		InvokeRepeating("UpdateTelegrams", 0f, UPDATE_INTERVAL);
	}

	public void StopUpdate()
	{
		CancelInvoke("UpdateTelegrams");
	}

	private void UpdateTelegrams()
	{
		if (UserContext.instance != null)
		{
			UserContext.instance.UpdateLocalUnreadMsgCount();
			currentUnread = UserContext.instance.localUnreadChatMsgCount;
			if (SocketsManager.instance != null && SocketsManager.instance.IsConnected())
			{
				SocketsManager.instance.Send(new ListChatMessage());
			}
		}
	}
}
