/*
 * Shows the player's account record after signing up. On appearing it removes a preceding login
 * screen and registers for socket messages. If a Facebook token exists, it blocks while fetching
 * the user's app requests. Matching requests yield sender ids, which are deduplicated and sent as
 * an FBRequestListMessage before unblocking. OnDestroy undoes the socket registration, and
 * OnContinue hands control back to handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SSOSignUpRecordScene : HNNGUIScene
{
    public IAccountEventHandler handler;

    protected void RegisterIntoSocketsManager()
    {
        if (SocketsManager.instance == null)
        {
            return;
        }
        SocketsManager.instance.RegisterMessageHandler(this);
    }

    /// <summary>
    /// Pairs with RegisterIntoSocketsManager in SceneDidAppear; both do nothing when no
    /// SocketsManager exists.
    /// </summary>
    void OnDestroy()
    {
        UnregisterFromSocketsManager();
    }

    protected void UnregisterFromSocketsManager()
    {
        if (SocketsManager.instance == null)
        {
            return;
        }

        SocketsManager.instance.UnregisterMessageHandler(this);
    }


    public override void SceneDidAppear()
    {
        //FBReward get reward
        HNDebug.Log("[SSOSignUpRecordScene] Send FBReward request list");

        // do not go back to the email login scene from here
        if (HNSceneManager.instance.prevScene.GetType() == typeof(SSOEmailLoginScene) || HNSceneManager.instance.prevScene.GetType() == typeof(SSOLoginSelectScene))
        {
            // The email login (or, after a Facebook login, the login select) screen is closed, so
            // Back cannot return to it.
            HNSceneManager.instance.PopScene(HNSceneManager.instance.prevScene);
        }

        base.SceneDidAppear();
        RegisterIntoSocketsManager();
        HNDebug.Log("AccountUtils.GetSSOSessionStatus()" + AccountUtils.GetSSOSessionStatus());
        // Cleared on each appearance, as SSOLoginSelectScene.Open also does.
        HNFacebookConnectorBase.didFinishFacebookLogin = false;

        string dAccessToken = HNFacebookConnectorWrapper.GetAccessToken();

        // Without a token, no request is sent and the scene never blocks.
        if (!string.IsNullOrEmpty(dAccessToken))
        {
            this.SendApprequest(dAccessToken);
            this.Block();
        }
    }

    public void OnContinue()
    {
        if (handler != null)
        {
            handler.SSOSignUPRecordDone();
        }
        else
        {
            HNDebug.Log("===SSOSignUpRecordScene can not find handler Error!! ");
        }

    }

    public static SSOSignUpRecordScene Open(IAccountEventHandler handler)
    {
        GameObject gameObject = (GameObject)GameObject.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("SSOGui", "SSOSignUpRecordScene"));
        SSOSignUpRecordScene signupRecordScene = gameObject.GetComponent<SSOSignUpRecordScene>();
        signupRecordScene.handler = handler;
        // LoadData runs before the push; this view controller ignores its argument, so null is
        // accepted.
        signupRecordScene.viewController.LoadData(null);
        HNSceneManager.instance.PushScene(signupRecordScene, HNSceneManager.SCENE_TRANSITION.SCENE_NGUI_FROM_HORIZONTAL);

        return signupRecordScene;
    }

    /// <summary>
    /// Callback for the Graph request. An error is logged and the scene unblocks without sending
    /// anything; a result goes to GetApprequestResult, which unblocks when done.
    /// </summary>
    private void completionHandler(string error, object result)
    {
        if (string.IsNullOrEmpty(error))
        {
            this.GetApprequestResult(result);
        }
        else
        {
            HNDebug.LogError(error);

            this.Unblock();
        }
    }

    private void SendApprequest(string token)
    {
        // The token travels in the query string of the "me/apprequests" Graph path.
        Facebook.instance.get("me/apprequests?access_token=" + token, this.completionHandler);

    }
    /// <summary>
    /// Expects a JSON object with a "data" array. Only requests whose own "data" value equals a
    /// fixed app tag count. From each of those, the sender's "from" id is parsed as a long, and ids
    /// that fail to parse are skipped.
    /// </summary>
    private void GetApprequestResult(object result)
    {
        List<long> ids = new List<long>();
        Prime31.Utils.logObject(result);
        Prime31.JsonObject root = result as Prime31.JsonObject;

        Prime31.JsonArray apprequest = root["data"] as Prime31.JsonArray;
        HNDebug.Log("apprequest.Count =" + apprequest.Count);

        if (apprequest != null)
        {
            for (int i = 0; i < apprequest.Count; i++)
            {
                Dictionary<string, object> data = apprequest[i] as Dictionary<string, object>;
                if (data.ContainsKey("data"))
                {
                    string appName = (string)data["data"];
                    HNDebug.Log("data = " + appName);

                    if (appName == "Elletro_HN2")
                    {
                        Dictionary<string, object> fbmsg = apprequest[i] as Dictionary<string, object>;
                        if (fbmsg.ContainsKey("from"))
                        {
                            HNDebug.Log("from :" + fbmsg["from"]);
                            Dictionary<string, object> from = fbmsg["from"] as Dictionary<string, object>;
                            if (from.ContainsKey("id"))
                            {
                                long id = 0;
                                bool isInt = long.TryParse((string)from["id"], out id);
                                if (isInt)
                                {
                                    HNDebug.Log("id = " + id);
                                    ids.Add(id);
                                   
                                }
                            }
                        }
                    }
                }
            }
        }

        HNDebug.Log("before ids remove duplicate "+ids.Count);
        // Removes later copies of each id and keeps first occurrences in order. For example,
        // [5,7,5,9,7,5] loses indexes 5 and 2 for the 5, then index 3 for the 7, leaving [5,7,9].
        for (var i = 0; i < ids.Count; i++)
        {
            while (ids.IndexOf(ids[i]) != ids.LastIndexOf(ids[i]))
            {
                ids.RemoveAt(ids.LastIndexOf(ids[i]));
            }
        }

        HNDebug.Log("after ids remove print ids" + ids.Count);
        for (var j = 0; j < ids.Count; j++)
        {
            HNDebug.Log((ids[j]));
                                  
        }

        // The message goes out even when no ids were found, and Unblock follows either way.
        FBRequestListMessage message = new FBRequestListMessage();
        message.Facebook_friend_ids = ids;
        SocketsManager.instance.Send(message);

        this.Unblock();

    }


}
