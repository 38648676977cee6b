/*
 * Gang reservation form scene. SceneWillAppear passes the wampum price and maximum name length to
 * the view controller. OnCreateGang validates the name and tag and asks for confirmation, and a
 * Yes answer disables the scene and sends a GangCreationMessage with the default motto and type.
 * The response either stores the new gang in UserContext and opens GangReservedScene, or shows an
 * alert and re-enables the scene. The player is marked busy from Start until the object is
 * destroyed.
 */
using UnityEngine;
using System;
using System.Collections;

public class ReserveGangScene : HNNGUIScene
{
  private static string ReserveGangScenePrefabPath = "NGUI/Gang/ReserveGangScene";
  private static readonly string DefaultMotto = "We're sure to be the best in the gulch!";
  private static readonly GANG_TYPE DefaultGangType = GANG_TYPE.GANG_TYPE_DYNAMICALLY_CREATED;

  private ReserveGangSceneViewController vc;

  void Start()
  {
    HNPlayerStateManager.MarkBusy();
    // vc is only assigned here, and both OnCreateGang and SceneWillAppear dereference it.
    vc = viewController as ReserveGangSceneViewController;
  }

  void OnDestroy()
  {
    HNPlayerStateManager.UnmarkBusy();
  }

  private void SendCreateGangMessage(string gangName, string gangTag)
  {
    GangCreationMessage message = new GangCreationMessage();
    message.Gang_name = gangName; 
    message.Gang_tag = gangTag;
    message.Gang_motto = DefaultMotto;
    message.Gang_type = DefaultGangType;
    SocketsManager.instance.Send(message);
  }

  public void OnGangCreationResponseMessage(GangCreationResponseMessage msg)
  {
    if(msg.Result_code == GANG_CREATION_CODE.SC_GANG_CREATION_OK)
    {
      TPlayerGangBrief playerGangBrief = new TPlayerGangBrief();
      playerGangBrief.Id = msg.Gang_data.Id;
      playerGangBrief.Name = msg.Gang_data.Name;
      playerGangBrief.Tag = msg.Gang_data.Tag;
      playerGangBrief.Gang_type = msg.Gang_data.Gang_type;

      // The brief copies only the id, name, tag and type from the response and replaces the
      // player's gang info.
      UserContext.instance.me.Gang_info = playerGangBrief;

      // GangReservedScene records this scene as its previous one, so its back button returns to
      // SaloonScene.
      GangReservedScene.Open();
    }
    else
    {
      AlertDialogModule.Alert(msg.Dialog);
      // Re-enables the scene that was disabled before sending, so the form can be submitted again.
      this.Enable = true;
    }
  }

  public void OnCreateGang()
  {
    if (string.IsNullOrEmpty(vc.gangName) || string.IsNullOrEmpty(vc.gangTag))
    {
      this.Enable = true;
      string inputNameAndTagText = HNStrings.Get("InputNameAndTagHint");
      AlertDialogModule.Alert(string.Empty, inputNameAndTagText, HNStrings.Get("OK"), string.Empty, null, null);
      return;
    }
    // minLength holds the server's maximum tag length, and a longer tag is rejected; for example,
    // with a maximum of 4 the tag ABCDE shows the alert.
    int minLength = AppController.instance.gangServerSettings.Gang_tag_max_length;
    if (vc.gangTag.Length > minLength)
    {
      String minLengthMessage = HNStrings.Get("GangMaxLengthAlert");
      AlertDialogModule.Alert(null, minLengthMessage, HNStrings.Get(HNString.OK), null, null, null);
      return;
    }

    // NO is passed as the first button and YES as the second; the callback identifies the pressed
    // button by its localized YES text.
    AlertDialogModule.Alert(
      string.Empty,
      HNStrings.Get("CreateGangConfirmMsg"),
      HNStrings.Get("NO"),
      HNStrings.Get("YES"),
      ConfirmCreateDialogCallback,
      null
    );
  }

  private void ConfirmCreateDialogCallback(string buttonIdentifier, string inputText, object context)
  {
    bool isYesResponse = buttonIdentifier == HNStrings.Get("YES");
    if (!isYesResponse)
    {
      return;
    }

    // Values are reread from the input widgets, not from the vc.gangName and vc.gangTag that
    // OnCreateGang checked.
    ReserveGangSceneViewController viewController = this.viewController as
      ReserveGangSceneViewController;
    string gangName = viewController.gangNameInput.text;
    string gangTag = viewController.gangTagInput.text;
    // sanity check again in case something has been changed later
    if (string.IsNullOrEmpty(gangName) || string.IsNullOrEmpty(gangTag))
    {
      return;
    }

    // Stays disabled until the creation response arrives; only a failed response re-enables it.
    this.Enable = false;
    SendCreateGangMessage(gangName, gangTag);
  }

  public void OnBack()
  {
    HNSceneManager.instance.PopScene(this);
  }

  public override void SceneWillAppear()
  {
    base.SceneWillAppear();

    int price = AppController.instance.gangServerSettings.Create_gang_needed_wampum;
    int maxNameLength = AppController.instance.gangServerSettings.Gang_name_max_length;

    Hashtable data = new Hashtable();
    data["price"] = price;
    data["maxNameLength"] = maxNameLength;

    vc.LoadData(data);
  }

  public static ReserveGangScene Open()
  {
    GameObject instance = UnityEngine.Object.Instantiate(Resources.Load(ReserveGangScenePrefabPath)) as GameObject;
    ReserveGangScene scene = instance.GetComponent<ReserveGangScene>();
    HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.SLIDE_IN_FROM_RIGHT);
    return scene;
  }
}
