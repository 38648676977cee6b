/*
 * Shows an opponent's lists. Open sets the opponent and pushes the scene. Start registers for
 * socket messages and marks the player busy, and OnDestroy undoes both. The first SceneDidAppear
 * sends the list request, and its response is decoded from JSON and loaded into the view
 * controller. gotShitlists stops the request from repeating and lets later appearances reset the
 * selected rows. Tapping a row opens the local player's detail scene or prepares the opponent's
 * detail scene.
 */
using UnityEngine;
using System.Collections;

public class OpponentShitlistScene : HNNGUIScene {
	private HNPlayer opponent;
	/// <summary>
	/// Stays false until the list response arrives, so each appearance before that sends the
	/// request again.
	/// </summary>
	private bool gotShitlists;

	public override void Start()
	{
		SocketsManager.instance.RegisterMessageHandler(this);
		HNPlayerStateManager.MarkBusy();
	}

	private void SendMessageToGetShitlists()
	{
		PlayerGetAllShitlistsMessage message = new PlayerGetAllShitlistsMessage();
		message.Player_id = opponent.Id;
		SocketsManager.instance.Send(message);
	}

	public static OpponentShitlistScene Open(HNPlayer opponent, HNSceneManager.SCENE_TRANSITION transition)
	{
		GameObject prefab = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "OpponentShitlistScene")) as GameObject;
		OpponentShitlistScene scene = prefab.GetComponent<OpponentShitlistScene>();
		// The opponent is assigned before PushScene, because SendMessageToGetShitlists reads
		// opponent.Id when the scene appears.
		scene.opponent = opponent;
		HNSceneManager.instance.PushScene(scene, transition);
		return scene;
	}

	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

	public void OnBack()
	{
		Enable = false;
		HNSceneManager.instance.PopScene(this);
	}

	public void OnOpponentShitlistItem(GameObject sender)
	{
		Enable = false;
		OpponentShitlistItemViewController vc = sender.GetComponent<OpponentShitlistItemViewController>();
		vc.OnSelected();
		long playerId = vc.playerId;
		
		// A row holding the local player's Id opens the player's own detail scene instead of an
		// opponent detail scene.
		if(playerId == UserContext.instance.me.Id)
		{
			MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.ANIMATED);
		}
		else
		{
			OpponentDetailScene.PrepareToOpen(playerId, HNSceneManager.SCENE_TRANSITION.ANIMATED);
		}
	}
	
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		
		// Before the lists have loaded there are no rows to reset.
		if (!gotShitlists)
		{
			return;
		}
		
		(viewController as OpponentShitlistViewController).ResetBackground();
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();
		if (!gotShitlists)
		{
			SendMessageToGetShitlists();
		}
	}

	public bool OnPlayerGetAllShitlistsResponseMessage(PlayerGetAllShitlistsResponseMessage msg) {
		// A null decode, or a decode that is not a Hashtable, is replaced with an empty table, so
		// LoadData lays out no rows.
		Hashtable data = MiniJSON.JsonDecodeFromBinary(msg.Shitlists) as Hashtable;
		
		if(data == null)
		{
			data = new Hashtable();
		}
			
		(viewController as OpponentShitlistViewController).oppName = opponent.Name;
		(viewController as OpponentShitlistViewController).LoadData(data);
		gotShitlists = true;
		return true;
	}
	
	public bool OnGetPlayerResponseMessage(GetPlayerResponseMessage msg) {
		// Opens the opponent detail scene from the received player and copies the Is_in_shitlist
		// flag onto it.
		OpponentDetailScene scene = OpponentDetailScene.Open(new HNPlayer(msg.Player), HNSceneManager.SCENE_TRANSITION.ANIMATED, false);
		scene.shitlisted = msg.Is_in_shitlist;
		return true;
	}
}
