/*
 * Shows over the saloon the Facebook friends listed in a FBToShitlistResponseMessage. Open stores
 * the message in a static field and instantiates the prefab without pushing it through the scene
 * manager. Start then turns each friend into a row Hashtable for the view controller. While the
 * scene is up, the saloon's finger gestures and input are off. OnContinue, also reached through
 * the "Continue" UI event, destroys this object and turns them back on.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class FBToShitlistScene : HNNGUIScene
{
    private static FBToShitlistResponseMessage cachedMessage;
    public override void Start()
    {
        Enable = true;
        if (SaloonScene.instance)
        {
            SaloonScene.instance.UnregisterFingerGestures();
            SaloonScene.instance.DisableFingerGestures();
            SaloonScene.instance.Enable = false;
        }
        UpdateFriendsList();
    }

    public void OnContinue()
    {
        Enable = false;
        Object.Destroy(gameObject);
        if (SaloonScene.instance)
        {
            SaloonScene.instance.RegisterFingerGestures();
            SaloonScene.instance.EnableFingerGestures();
            SaloonScene.instance.Enable = true;
        }
    }
    public void OnDestroy()
    {

    }

    public override void SceneDidAppear()
    {
        HNDebug.Log("FBToShitlistScene SceneDidAppear");
        base.SceneDidAppear();
        Enable = true;
    }

    private void UpdateFriendsList()
    {
        ArrayList friendItems = new ArrayList();
        // This reads the static message, so Open must have stored it before this object starts.
        for (int i = 0; i < cachedMessage.Facebook_friends.Count; i++)
        {
            var item = new Hashtable
            {
                { "UserName", cachedMessage.Facebook_friends[i].PlayerName },
                { "FacebookName", cachedMessage.Facebook_friends[i].FbName },
                { "LevelReward", "L" + cachedMessage.Facebook_friends[i].Level.ToString() + " - " + cachedMessage.Facebook_friends[i].Bounty.ToString() }
            };
            friendItems.Add(item);
        }
        
        viewController.LoadData((new Hashtable
        {
            { "FBToShitlistFriends", friendItems }
        })); 
    }

    public override void HandleUIEvent( string eventName )
    {
        if ( eventName == "Continue" ) {
            OnContinue();
        }
    }

    public static void Open(FBToShitlistResponseMessage msg)
    {
        cachedMessage = msg;
        UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "FBToShitlistScene"));   
    }
}
