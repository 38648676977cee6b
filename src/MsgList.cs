/*
 * Caps a linked list at GangChatManager.maxHistoryMessageNum. When the list is full, AddFirst
 * drops the new item and returns null, while AddLast first removes the front item. With a cap of
 * 3, adding d to [a,b,c] with AddLast gives [b,c,d].
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgList<T> : LinkedList<T>
{
	/// <summary>
	/// These methods hide the base ones rather than override them, so calls through a
	/// LinkedList&lt;T&gt; reference skip the cap.
	/// </summary>
	public new LinkedListNode<T> AddFirst(T node)
	{
		if (Count >= GangChatManager.maxHistoryMessageNum)
		{
			HNDebug.Log(string.Format("[GangChatManager] AddFirst too many messages, ignore message : {0}", First.Value));
			return null;
		}

		return base.AddFirst(node);
	}

	public new LinkedListNode<T> AddLast(T node)
	{
		if (Count >= GangChatManager.maxHistoryMessageNum)
		{
			HNDebug.Log(string.Format("[GangChatManager] AddLast too many messages, remove the top : {0}", First.Value));
			RemoveFirst();
		}

		return base.AddLast(node);
	}
}
