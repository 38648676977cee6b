/*
 * Lets the player change the gang's join type or leave the gang, with a server request for each.
 * selectedGangType copies the stored gang type at start and is set to the requested type when an
 * edit is sent. If the server refuses, it is reset from the stored gang info and the checkboxes
 * are redrawn to match. Input is disabled while a request or confirmation is pending, and a reply
 * handler or a NO answer enables it again. Start marks the player busy and OnDestroy clears the
 * mark.
 */
using System.Collections.ObjectModel;
using UnityEngine;

public class GangSettingsScene : HNNGUIScene
{
	private GangSettingsSceneViewController vc;

    private static string gangSettingsPrefab = "GangSettingsScene";
	
	private GANG_TYPE selectedGangType;

	public override void Start()
	{
		vc = viewController as GangSettingsSceneViewController;

		HNPlayerStateManager.MarkBusy();

		selectedGangType = ((TPlayer)UserContext.instance.me).Gang_info.Gang_type;
		vc.UpdateUICheckButton(((TPlayer)UserContext.instance.me).Gang_info);
	}

	public void OnDestroy()
	{
		HNPlayerStateManager.UnmarkBusy();
	}

	public void OnBack()
	{
		HNSceneManager.instance.PopScene(this);
	}

	public void OnClosed()
	{
		TryUpdateSettings(GANG_TYPE.CLOSED);
	}

	public void OnOpen()
	{
		TryUpdateSettings(GANG_TYPE.OPEN);
	}

	public void OnSelective()
	{
		TryUpdateSettings(GANG_TYPE.SELECTIVE);
	}

	public void OnQuitGang()
	{
		Enable = false;
		
		string title = HNStrings.Get("LeaveGangConfirmationTitle");

  		string descKey = "LeaveGangConfirmationMSG";
		HideoutContext context = HideoutContext.GetInstance();
       ReadOnlyCollection<TGangPlayerBrief> results = context.GetAllGangMembers();
		// If the player is the gang's only remaining member, the confirmation uses the dismiss
		// text instead of the leave text.
		if (results != null && results.Count == 1 && results[0].Id == ((TPlayer)UserContext.instance.me).Id)
		{
			descKey = "DismissGangConfirmationMSG";
		}
		string desc = HNStrings.Get(descKey);
		AlertDialogModule.Alert(title, desc, HNStrings.Get("NO"), HNStrings.Get("YES"), QuitGangAlertCallback, this);
	}
	
	public void QuitGangAlertCallback( string buttonIdentifier, string inputText, System.Object context ) {
        // An answer that arrives after another scene has taken over is ignored.
        if (!IsCurrentScene())
            return;

        if (buttonIdentifier == HNStrings.Get("YES"))
		{
			// On YES the quit event goes out before the leave request, and input stays disabled
			// until OnGangLeaveResponseMessage runs.
			Messenger.Broadcast(MessengerEventType.GANG_QUIT_MESSAGE);
			
			GangLeaveMessage msg = new GangLeaveMessage();
			SocketsManager.instance.Send(msg);
		}
		else if (buttonIdentifier == HNStrings.Get("NO"))
		{
			Enable = true;
		}		
	}

	public void OnGangEditSettingsResponseMessage(GangEditSettingsResponseMessage msg)
	{
		// Only an OK reply writes the new type into the local gang info. Otherwise the server's
		// dialog is shown and the UI is rebuilt from the unchanged stored type.
		if (msg.Result_code == GANG_EDIT_CODE.OK)
		{
			((TPlayer)UserContext.instance.me).Gang_info.Gang_type = msg.New_type;
		}
		else
		{
			TDialog dialog = msg.Dialog;
			AlertDialogModule.Alert(new AlertDialogData(null,null){
				title = dialog.Title,
				message = dialog.Desc,
				confirmButtonTitle = dialog.Yes_btn,
				cancelButtonTitle = dialog.No_btn
			});

			selectedGangType = ((TPlayer)UserContext.instance.me).Gang_info.Gang_type;
			vc.UpdateUICheckButton(((TPlayer)UserContext.instance.me).Gang_info);
		}

		Enable = true;
	}

	public bool OnGangLeaveResponseMessage(GangLeaveResponseMessage msg)
	{
		if (msg.Result_code == GANG_LEAVE_CODE.OK)
		{
			UserContext.instance.ClearAllGangInfo();
			
			SaloonScene.Open();
			return true;		
		}
		else
		{
			AlertDialogModule.Alert(msg.Dialog);
			Enable = true;
			return false;
		}
	}

    public static GangSettingsScene Open() {
        GameObject go = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", gangSettingsPrefab)) as GameObject;

        GangSettingsScene scene = go.GetComponent<GangSettingsScene>();
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.NORMAL);
        return scene;
    }

	private void TryUpdateSettings(GANG_TYPE newType)
	{
		// Clicking the type that is already selected sends nothing.
		if (selectedGangType == newType)
			return;
 
        if (!UserContext.instance.me.IsInAGang || ((TPlayer)UserContext.instance.me).Gang_info.Gang_role == GANG_ROLE.MEMBER)
        {
			// Members and players outside a gang can't edit. Redrawing from the stored gang info
			// undoes the checkbox they just clicked.
			vc.UpdateUICheckButton(((TPlayer)UserContext.instance.me).Gang_info);
			string message = HNStrings.Get("EditGangNoPermissionMsg");
			string title = HNStrings.Get("EditGangNoPermissionTitle");		
			AlertDialogModule.Alert(title, message, HNStrings.Get("OK"), string.Empty);
            return;
        }
        Enable = false;
		
		// The type is recorded before the reply arrives, so a second click on it is ignored. A
		// refusal resets it in OnGangEditSettingsResponseMessage.
		selectedGangType = newType;
		SendGangEditSettingsMessage(selectedGangType);
	}

	private void SendGangEditSettingsMessage(GANG_TYPE newType)
	{
		GangEditSettingsMessage msg = new GangEditSettingsMessage();
		msg.New_type = newType;
		SocketsManager.instance.Send(msg);
	}

}
