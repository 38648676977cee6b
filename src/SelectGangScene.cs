/*
 * Lists gangs from the weekly gang ladder and opens a gang's member list on tap. Start disables
 * input and sends a LadderMessage, and OnLadderResponseMessage fills the list. A tap reuses cached
 * gang data or sends a GangInfoMessage. A successful reply is cached and opens
 * ListGangMembersScene, while a failed reply re-enables input and shows an alert.
 */
using UnityEngine;
using P31RestKit;
using System.Collections.Generic;

public class SelectGangScene : HNNGUIScene
{
	private static string ScenePrefabPath = "SelectGangScene";
	
	SelectGangSceneViewController vc;
	Dictionary<long, TGang> cachedGangData = new Dictionary<long, TGang>();
	
	public override void Start()
	{
		// Paired with UnmarkBusy in OnDestroy.
		HNPlayerStateManager.MarkBusy();
		vc = viewController as SelectGangSceneViewController;
		SocketsManager.instance.RegisterMessageHandler(this);
		
		this.Enable = false;
		
		MessageObject msg = new LadderMessage() {
			Range = LADDER_RANGE.WEEK,
			Filter = LADDER_FILTER.GANG,
			Request_id = UserContext.instance.me.Id
		};
		SocketsManager.instance.Send(msg);	
	}
	
	void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
	}
	
	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();
		// Input is turned off while another scene covers this one.
		this.Enable = false;
	}
	
	public void OnLadderResponseMessage(LadderResponseMessage msg)
	{
		// A failed, missing or empty ladder leaves the list untouched.
		if (msg.Code == LADDER_CODE.SUCCEED && 
			msg.Ladder != null &&
			msg.Ladder.Count > 0)
		{
			vc.UpdateList(msg.Ladder);
		}
	}
	
	public override void HandleUIEventWithObject (string eventName, GameObject sender)
	{
		SelectGangItem item = sender.GetComponent<SelectGangItem>();
		if (item == null) return;
		
		this.Enable = false;
		long gangId = item.gangId;
		
		// Gangs opened earlier reopen without a new request.
		if (cachedGangData.ContainsKey(gangId)) 
		{
			ListGangMembersScene.Open(cachedGangData[gangId]);
		}
		else
		{
			var msg = new GangInfoMessage();
			msg.Gang_id = gangId;
			msg.List_type = GANG_LIST_MEMBER_TYPE.TOP;
			SocketsManager.instance.Send(msg);	
		}
	}
	
	public void OnGangInfoResponseMessage(GangInfoResponseMessage msg)
	{
		if (msg.Result_code != GANG_INFO_CODE.SUCCEED)
		{
			this.Enable = true;
			
			var title = HNStrings.Get("InvalidGangNotificationTitle");
			var content = HNStrings.Get("InvalidGangNotificationMsg");
			AlertDialogModule.Alert(title, content, 
				HNStrings.Get("OK"), null, null, this);
			
			return;
		}
		
		// Cached by gang id so a later tap on the same row skips the request.
		cachedGangData[msg.Gang_data.Id] = msg.Gang_data;
		ListGangMembersScene.Open(msg.Gang_data);
	}
	
	public void OnBack()
	{
		HNSceneManager.instance.PopScene(this);
	}
	
	public static SelectGangScene Open()
	{
		var prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", ScenePrefabPath);
		var sceneObj = MonoBehaviour.Instantiate(prefab) as GameObject;

		var script = sceneObj.GetComponent<SelectGangScene>();

		HNSceneManager.instance.PushScene(script, HNSceneManager.SCENE_TRANSITION.FADE);
		
		return script;
	}
}
