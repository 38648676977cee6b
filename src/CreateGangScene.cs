/*
 * Drives the gang-creation screen. It checks the name and tag held by its view controller, asks
 * the player to confirm, then sends a creation request with a fixed motto and gang type and
 * handles the server's reply. Open instantiates the prefab and pushes the scene. Start marks the
 * player busy and OnDestroy clears that mark, so the two bracket the scene's life. A successful
 * reply records the new membership and opens the hideout. A failed reply shows the server's dialog
 * and re-enables the input that the confirm step disabled.
 */
using System.Collections;

using UnityEngine;

public class CreateGangScene : HNNGUIScene
{
	private CreateGangSceneViewController vc;

    private static string CreateGangScenePrefabPath = "CreateGangScene";

    /// <summary>
    /// Every request from this scene carries this motto and DefaultGangType, so the player supplies
    /// only the name and tag.
    /// </summary>
    private static readonly string DefaultMotto = "We\'re sure to be the best in the gulch!";
	private static readonly GANG_TYPE DefaultGangType = GANG_TYPE.SELECTIVE;


    public override void Start()
    {
		HNPlayerStateManager.MarkBusy();
        vc = viewController as CreateGangSceneViewController;
    }
	
	private void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
	}

	private void SendCreateGangMessage(string gangName, string gangTag)
	{
		GangCreationMessage msg = new GangCreationMessage();
		msg.Gang_name = gangName;
		msg.Gang_tag = gangTag;
		msg.Gang_motto = DefaultMotto;
		msg.Gang_type = DefaultGangType;
		
		SocketsManager.instance.Send(msg);
	}

    public bool OnGangCreationResponseMessage(GangCreationResponseMessage msg)
    {
        // Only the OK code builds a gang brief from the reply and opens the hideout by its id. Any
        // other code shows the reply's dialog and sets Enable back to true, which undoes the
        // Enable = false set before sending.
        if (msg.Result_code == GANG_CREATION_CODE.OK)
        {
			TPlayerGangBrief gi = new TPlayerGangBrief();
			gi.Id = msg.Gang_data.Id;
			gi.Name = msg.Gang_data.Name;
			gi.Tag = msg.Gang_data.Tag;
			gi.Gang_type = msg.Gang_data.Gang_type;
			UserContext.instance.BecomeGangMember(gi);	
		
            HideoutScene.Open(gi.Id);
			return true;
        }
        else
        {
            AlertDialogModule.Alert(msg.Dialog);
            Enable = true;
			return false;
        }
    }
    

	public void OnCreateGang()
	{
		// These are the trimmed values, so a name made only of spaces counts as empty.
		if(string.IsNullOrEmpty(vc.gangName) || string.IsNullOrEmpty(vc.gangTag)){
			Enable = true;
            string message = HNStrings.Get("InputNameAndTagHint");
            AlertDialogModule.Alert(string.Empty, message, HNStrings.Get("OK"), string.Empty);
			return;
		}
        else
        {
			// The tag limit comes from the server settings. For example, with a limit of 4 the tag
			// "ABCDE" has length 5 and stops here with an alert.
			int MaxValidLength = AppController.instance.gangServerSettings.Gang_tag_max_length;            
            if (vc.gangTag.Length > MaxValidLength)
            {
                string message = HNStrings.Get("GangMaxLengthAlert");
                AlertDialogModule.Alert(null, message, HNStrings.Get(HNString.OK));
                return;
            }
		}
        string desc = HNStrings.Get("CreateGangConfirmMsg");		
        AlertDialogModule.Alert(string.Empty, desc, HNStrings.Get("NO"), HNStrings.Get("YES"),ConfirmCreateDialogCallback);		
	}

    private void ConfirmCreateDialogCallback( string buttonIdentifier, string inputText, System.Object context ) {
        // Any button whose identifier is not the localized YES title closes the dialog without
        // sending anything.
        if(buttonIdentifier != HNStrings.Get("YES")) {
           return;
        }
        string gangName = vc.gangNameInput.text;
        string gangTag = vc.gangTagInput.text;
        
        // Input stays disabled until OnGangCreationResponseMessage handles the reply.
        Enable = false;
        SendCreateGangMessage(gangName, gangTag);	
    }
    
    public void OnJoinGang()
    {
        SelectGangScene.Open();
    }


	public void OnBack()
	{
		HNSceneManager.instance.PopScene(this);
	}
	
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		// The price and the name limit both come from the server settings. They reach the view
		// controller in a Hashtable under the keys its LoadData reads. vc is the reference
		// assigned in Start.
		int price = AppController.instance.gangServerSettings.Create_gang_needed_wampum;
        int maxNameLength = AppController.instance.gangServerSettings.Gang_name_max_length;
        Hashtable temp = new Hashtable();
        temp["price"] = price;
        temp["maxNameLength"] = maxNameLength;
		vc.LoadData(temp);
	}
	
    public static CreateGangScene Open() {
        GameObject go = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", CreateGangScenePrefabPath)) as GameObject;

        CreateGangScene scene = go.GetComponent<CreateGangScene> ();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.NORMAL);
        return scene;
    }

}
