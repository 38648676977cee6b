using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gang chat screen: the gang chat's recent messages, oldest first, one row each (sender and
/// text), and every new one as GangChatManager pushes it; while it shows, nothing counts as
/// unread. The code has no transport for gang chat (no protocol message carries it): messages
/// reach the manager from the testing tools, whose GangChatTool the screen holds when they are on.
/// </summary>
public class GangChatScene : HNNGUIScene
{
	private float nextRowY;

	public static GangChatScene Open(HNSceneManager.SCENE_TRANSITION transition, string[] guiAsset)
	{
		GameObject go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab(guiAsset, "GangChatScene")) as GameObject;
		GangChatScene scene = go.GetComponent<GangChatScene>();
		HNSceneManager.instance.PushScene(scene, transition);
		return scene;
	}

	public override void Start()
	{
		HNPlayerStateManager.MarkBusy();
		foreach (TChatMessage msg in GangChatManager.instance.History)
		{
			AddRow(msg);
		}
		if (Settings.enableTestingTools && GetComponent<GangChatTool>() == null)
		{
			gameObject.AddComponent<GangChatTool>();
		}
		Messenger.AddListener<List<TChatMessage>>(MessengerEventType.GANGCHAT_PUSH_MESSAGE, OnGangChatPushMessage);
	}

	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
		Messenger.RemoveListener<List<TChatMessage>>(MessengerEventType.GANGCHAT_PUSH_MESSAGE, OnGangChatPushMessage);
	}

	public void OnBack()
	{
		Enable = false;
		HNSceneManager.instance.PopScene(this);
	}

	private void OnGangChatPushMessage(List<TChatMessage> msgs)
	{
		foreach (TChatMessage msg in msgs)
		{
			AddRow(msg);
		}
		GangChatManager.instance.resetUnreadMessageNum();
	}

	private void AddRow(TChatMessage msg)
	{
		GameObject row = NGUITools.AddChild(viewController.gameObject, WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "GangChatUserMsg"));
		GangChatUserMsgViewController rowController = row.GetComponent<GangChatUserMsgViewController>();
		rowController.UpdatePlayerName(msg.Creator_name);
		rowController.UpdateContent(msg.Content);
		row.transform.localPosition = new Vector3(0f, nextRowY, 0f);
		nextRowY -= rowController.Height;
	}
}
