/*
 * Notification settings screen. Open receives the server's settings response, keeps its section
 * list and list of switched-off types, and pushes the scene. Start passes both lists to the view
 * controller, which builds the sections. Each toggle raises "NotificationSwitchEvent".
 * HandleNotificationSwitch then updates offApns and sends the complete list back to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotiSettingsScene : HNNGUIScene {
    private static readonly string PREFAB_PATH = "NotiSettings";

    private List<TAPNsList> apnsInfo;
    private List<APNS_TYPE> offApns;

    public static void Open(GetAPNSettingsInfoResponseMessage msg) {
        Object prefab = WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", PREFAB_PATH);
        GameObject go = prefab ? Object.Instantiate(prefab) as GameObject : null;
        NotiSettingsScene scene = go.GetComponent<NotiSettingsScene>();
        // The same list instances go to the view controller in Start, so HandleNotificationSwitch
        // edits the list that came in the message.
        scene.apnsInfo = msg.Apns_info;
        scene.offApns = msg.Off_apns;
        HNSceneManager.instance.PushScene(scene, HNSceneManager.SCENE_TRANSITION.RIGHT_IN_RIGHT_OUT);
    }

    public override void Start() {
        Hashtable data = new Hashtable();
        data.Add("apnsInfo", this.apnsInfo);
        data.Add("offApns", this.offApns);
        this.viewController.LoadData(data);
    }

    public void OnBack() {
        this.Enable = false;
        HNSceneManager.instance.PopScene(this);
    }

    public override void AddEventListener() {
        // Both events are marked permanent on Messenger before their listeners are added.
        // RemoveEventListener detaches them with new delegates, which match because C# delegates
        // compare equal by target and method.
        Messenger.MarkAsPermanent("NotificationSwitchEvent");
        Messenger.AddListener<APNS_TYPE, bool>("NotificationSwitchEvent", new Callback<APNS_TYPE, bool>(HandleNotificationSwitch));

        Messenger.MarkAsPermanent("UIEvent");
        Messenger.AddListener<string>("UIEvent", new Callback<string>(this.HandleUIEvent));
    }

    public override void RemoveEventListener() {
        Messenger.RemoveListener<APNS_TYPE, bool>("NotificationSwitchEvent", new Callback<APNS_TYPE, bool>(HandleNotificationSwitch));
        Messenger.RemoveListener<string>("UIEvent", new Callback<string>(this.HandleUIEvent));
    }

    public void HandleNotificationSwitch(APNS_TYPE apnsType, bool active) {
        // offApns holds the disabled types; -1 here means the type is currently on.
        int apnsOffIndex = offApns.IndexOf(apnsType);

        // Switching on removes the type if present and switching off adds it only if absent, so
        // this path never adds a duplicate.
        if (active) {
            if (apnsOffIndex >= 0) {
                offApns.RemoveAt(apnsOffIndex);
            }
        }
        else {
            if (apnsOffIndex < 0) {
                offApns.Add(apnsType);
            }
        }

        // The whole off list is sent on every toggle, even when it did not change.
        ChangeAPNSettingsMessage msg = new ChangeAPNSettingsMessage();
        msg.Off_apns = this.offApns;

        SocketsManager.instance.Send(msg);
    }
}
