using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gang chat of the player's gang: the channel joined, the recent messages and the count not
/// yet seen. New messages go out to listeners as GANGCHAT_PUSH_MESSAGE; the testing tool's mock
/// messages arrive the same way.
/// </summary>
public class GangChatManager : MonoBehaviour
{
	public static int maxHistoryMessageNum = 100;

	/// <summary>
	/// Role ids in the gang chat's player info, to the string keys of the role names.
	/// </summary>
	public static readonly Dictionary<int, string> VALUES_TO_ROLE = new Dictionary<int, string>
	{
		{ (int)GANG_ROLE.LEADER, "LEADER" },
		{ (int)GANG_ROLE.VETERAN, "VETERAN" },
		{ (int)GANG_ROLE.REGULAR_MEMBER, "REGULAR_MEMBER" },
	};

	private static GangChatManager mInstance;

	private long channelId;
	private int unreadMessageNum;
	private MsgList<TChatMessage> history = new MsgList<TChatMessage>();

	public static GangChatManager instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("GangChatManager");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<GangChatManager>();
			}
			return mInstance;
		}
	}

	public void Awake()
	{
		Messenger.AddListener<string>(MessengerEventType.MOCK_GANG_CHAT_MESSAGE, new Callback<string>(OnMockMessage));
	}

	public void OnDestroy()
	{
		Messenger.RemoveListener<string>(MessengerEventType.MOCK_GANG_CHAT_MESSAGE, new Callback<string>(OnMockMessage));
	}

	/// <summary>
	/// Joining another gang's channel starts with an empty history; the same channel is joined
	/// again only when forced.
	/// </summary>
	public void JoinChannel(long gangId, bool forceRejoin)
	{
		if (gangId == channelId && !forceRejoin)
		{
			return;
		}
		channelId = gangId;
		history.Clear();
		unreadMessageNum = 0;
	}

	/// <summary>
	/// The channel's recent messages, oldest first.
	/// </summary>
	public MsgList<TChatMessage> History
	{
		get { return history; }
	}

	public int GetUnreadMessageNum()
	{
		return unreadMessageNum;
	}

	public void resetUnreadMessageNum()
	{
		unreadMessageNum = 0;
	}

	private void OnMockMessage(string content)
	{
		TChatMessage msg = new TChatMessage();
		msg.Creator_name = UserContext.instance.me.Name;
		msg.Content = content;
		OnMessagesReceived(new List<TChatMessage> { msg });
	}

	private void OnMessagesReceived(List<TChatMessage> msgs)
	{
		foreach (TChatMessage msg in msgs)
		{
			history.AddLast(msg);
		}
		unreadMessageNum += msgs.Count;
		Messenger.Broadcast<List<TChatMessage>>(MessengerEventType.GANGCHAT_PUSH_MESSAGE, msgs);
	}
}
