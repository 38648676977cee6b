/*
 * Lets the player type a numeric id, adds that player to the shitlist over the socket connection,
 * and reports the result. Open loads and pushes the scene. Start marks the player busy and hands
 * the player's own id to AddFriendViewController. Enable stays false from the moment a request is
 * sent until OnShitlistAddPlayerResponseMessage re-enables the scene and clears the field.
 * OnDestroy clears the busy mark and unregisters the scene from SocketsManager.
 */
using System;
using System.Collections;
using UnityEngine;

public class AddFriendScene : HNNGUIScene
{
	public void OnBack()
	{
		Enable = false;
		HNSceneManager.instance.PopScene(this);
	}
	
	public void OnAddToShitlistBtn()
	{
		// Enable stays false after a successful send; only the response handler or the two
		// early-exit paths below set it back to true.
		Enable = false;
		string inputText = (viewController as AddFriendViewController).input.text;
		HNDebug.Log("[AddFriendScene OnAddToShitlistBtn] input text: " + inputText);
		
		if (string.IsNullOrEmpty(inputText))
		{
			// Do nothing if input is empty
			Enable = true;
			return;
		}
		
		int hnId;
		// Only text that Misc.ConvertToInt32 accepts becomes an id; anything else takes the
		// invalid-input branch.
		bool convertOk = Misc.ConvertToInt32(inputText, out hnId);
		if (convertOk == true)
		{
			ShitlistAddPlayerMessage msg = new ShitlistAddPlayerMessage();
			msg.Hn_id = hnId;
			SocketsManager.instance.Send(msg);
		}
		else
		{
			// Invalid input
			(viewController as AddFriendViewController).ResetInputText();
			AlertDialogModule.Alert(string.Empty, HNStrings.Get(HNString.AF_INVALID_INPUT), HNStrings.Get(HNString.OK), string.Empty);
			Enable = true;
			return;	
		}
		
	}
	
	public bool OnShitlistAddPlayerResponseMessage(ShitlistAddPlayerResponseMessage msg)
	{
		// Only success shows an alert, but the field is cleared and the scene re-enabled for every
		// result code.
		if (msg.Code == GENERIC_CODE.SUCCESS)
		{
			AlertDialogModule.Alert(null, string.Format(HNStrings.Get(HNString.AF_ADD_PLAYER_SUCCESS_FORMAT), msg.Shitlist_player.Name)
				, HNStrings.Get(HNString.OK), null);
		}
		
		(viewController as AddFriendViewController).ResetInputText();
			
		Enable = true;
		return false;
	}

    public override void Start() 
	{
        // Prevent battle request from showing while this scene is displayed.
        // Also prevent login info request.
        HNPlayerStateManager.MarkBusy();

        HNViewController viewController = this.viewController;

        Hashtable data = new Hashtable();

        data.Add("myHnId", UserContext.instance.me.Hn_id);

        // "myHnId" is the key that AddFriendViewController.LoadData reads.
        viewController.LoadData(data);
    }

    void OnDestroy()
    {
        HNPlayerStateManager.UnmarkBusy();
        SocketsManager.instance.UnregisterMessageHandler(this);
    }
			
	public static AddFriendScene Open()
	{
		UnityEngine.Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui","AddFriendScene");
		GameObject prefabGameObject = (prefab ? Instantiate(prefab) as GameObject : null);
        AddFriendScene tempInstance = prefabGameObject.GetComponent<AddFriendScene>();
		
		HNSceneManager.instance.PushScene(tempInstance, HNSceneManager.SCENE_TRANSITION.LEFT_IN_LEFT_OUT);
		
		return tempInstance;
	}
}
