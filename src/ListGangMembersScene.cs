/*
 * Lists one gang's members and lets the player open a member's details or apply to join. Open
 * stores the gang before Unity calls Start, and SceneDidAppear builds the list once. A member tap
 * either reuses a cached HNPlayer or goes through OpponentDetailScene.PrepareToOpen, and
 * OnGetPlayerResponseMessage fills that cache. Joining disables the scene until a
 * GangApplyResponseMessage for the same gang re-enables it and shows the result dialog.
 */
using UnityEngine;
using P31RestKit;
using System.Collections.Generic;

public class ListGangMembersScene : HNNGUIScene
{
	private static string ScenePrefabPath = "ListGangMembersScene";
	
	ListGangMembersSceneViewController vc;
	TGang gangData;
	/// <summary>
	/// Stops the rows from being rebuilt each time the scene reappears, for example after a detail
	/// scene is popped.
	/// </summary>
	bool uiUpdated = false;
	Dictionary<long, HNPlayer> cachedPlayerData = new Dictionary<long,HNPlayer>();
	
	public override void Start()
	{
		// Paired with UnmarkBusy in OnDestroy.
		HNPlayerStateManager.MarkBusy();
		vc = viewController as ListGangMembersSceneViewController;	
	}
	
	void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
	}
	
	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		
		if (!uiUpdated) {
			vc.UpdateContent(gangData);
			uiUpdated = true;
		}
	}
	
	public void OnBack()
	{
		HNSceneManager.instance.PopScene(this);
	}
	
	public override void HandleUIEventWithObject (string eventName, GameObject sender)
	{
		GangMemberItem item = sender.GetComponent<GangMemberItem>();
		if (item == null) return;
		
		this.Enable = false;
		long playerId = item.playerId;
		
		// Players fetched earlier in this scene open at once, with no new request.
		if (cachedPlayerData.ContainsKey(playerId))
		{
			HNPlayer player = cachedPlayerData[playerId];
			OpponentDetailScene.Open(player);
		}
		else
		{
			OpponentDetailScene.PrepareToOpen(playerId);
		}
	}
	
	public void OnJoin()
	{
		this.Enable = false;
		
		var msg = new GangApplyMessage();
		msg.Gang_id = gangData.Id;
		SocketsManager.instance.Send(msg);	
	}
	
	public void OnGetPlayerResponseMessage(GetPlayerResponseMessage msg)
	{
		var player = new HNPlayer(msg.Player);
		cachedPlayerData[player.Id] = player;
		
		OpponentDetailScene.Open(player);
	}
	
	public void OnGangApplyResponseMessage(GangApplyResponseMessage msg)
	{
		// Responses for another gang are ignored and leave the scene disabled.
		if (msg.Gang_id != gangData.Id) return;
		this.Enable = true;
		
		if (msg.Result_code == GANG_APPLY_CODE.SUCCEED)	
		{
			if (msg.Auto_joined)
			{
				// 加入成功
				UserContext.instance.BecomeGangMember(msg.Player_gang_info);
				
				var content = HNStrings.Get("JoinedGangSuccessfullyMsg");
				// Passing this as the context lets the callback's null check pass; the callback
				// also acts only if this scene is still current.
				AlertDialogModule.Alert(string.Empty, content, string.Empty, HNStrings.Get("OK"), JoinedGangPopupCallback, this);
			}
			else
			{
				// 加入申请发送成功
				var content = HNStrings.Get("ApplicationSentMsg");
				var title = HNStrings.Get("ApplicationSentTitle");
				AlertDialogModule.Alert(title, content, string.Empty, HNStrings.Get("OK"), ApplicationSentPopupCallback, this);
				AppController.instance.StartRefreshHeadhunterMessages();
			}
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
	}
	
	private void JoinedGangPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		if (context != null && this.IsCurrentScene())
		{
			HideoutScene.Open(UserContext.instance.me.Gang_info.Id);
		}
	}
	
	private void ApplicationSentPopupCallback(string buttonIdentifier, string inputText, object context)
	{
		if (context != null && this.IsCurrentScene())
		{
			HNSceneManager.instance.PopScene(this);
		}
	}
	
	public static ListGangMembersScene Open(TGang gangData)
	{
		var prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", ScenePrefabPath);
		var sceneObj = MonoBehaviour.Instantiate(prefab) as GameObject;

		var script = sceneObj.GetComponent<ListGangMembersScene>();

		// Set here, right after instantiation, so it is in place before Start and SceneDidAppear
		// use it.
		script.gangData = gangData;

		HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.FADE);
		
		return script;
	}
}
