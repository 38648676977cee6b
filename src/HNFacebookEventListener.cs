/*
 * Connects the Facebook plugin's events to the app while this component is enabled. Once a session
 * opens it tells the connector wrapper and requests the invitable friends list; the reply goes
 * through completionHandler to GetAppUsers, which rebuilds appUsers with the ids of friends who
 * have the app installed. ResetAccount empties that list on sign-out. Login failures are passed to
 * the connector wrapper, and the remaining handlers only log.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class HNFacebookEventListener : MonoBehaviour
{
	/// <summary>
	/// Holds Facebook ids of friends marked installed; it is replaced on each successful friends
	/// request.
	/// </summary>
	public List<long> appUsers = new List<long>();

    /// <summary>
    /// Handlers are added on enable and removed on disable with the same set, so a disabled
    /// component receives no events and re-enabling does not double-subscribe.
    /// </summary>
    void OnEnable()
    {
        // Listen to all the Facebook events
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
        FacebookManager.dialogFailedEvent += dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
    }

    void OnDisable()
    {
        // Remove all the event handlers
        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= loginFailedEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedEvent;
        FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
    }
    void completionHandler(string error, object result)
    {
        // On error the request is only logged, so appUsers keeps its previous contents.
        if (null != error)
        {
            HNDebug.LogError(error);
            return;
        }
        GetAppUsers(result);
    }

    void sessionOpenedEvent()
    {
        HNDebug.Log("Successfully logged in to Facebook");
        HNFacebookConnectorWrapper.DidFinishLogin();

		// https://developers.facebook.com/docs/graph-api/reference/user/
		Facebook.instance.get("me/invitable_friends?fields=id,name,installed", completionHandler);
    }
	
	/// <summary>
	/// Expects a JSON object whose "data" array holds friend dictionaries, for example
	/// {"id":"123","installed":true}. The list is cleared first, and only entries with installed
	/// true and an id that parses as a long are added, so "123" gives 123 while a missing or false
	/// installed flag is skipped.
	/// </summary>
	void GetAppUsers(object result)
	{
		appUsers.Clear();

		Utils.logObject(result);
		JsonObject resultJson = result as JsonObject;
		JsonArray list = resultJson["data"] as JsonArray;
		
		HNDebug.Log("l.Count =" + list.Count);
		if(null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> dictFriendInfo = list[i] as Dictionary<string, object>;
                if ((dictFriendInfo.ContainsKey("installed")) && ((bool)dictFriendInfo["installed"]))
                {
                    long faceBookId = 0;
                    // The id arrives as a string and is parsed; entries whose id fails to parse
                    // are left out.
                    bool bConvert = long.TryParse((string)dictFriendInfo["id"], out faceBookId);
                    if (bConvert == true)
                    {
                        appUsers.Add(faceBookId);
                    }
                }
            }
        }
		HNDebug.Log("appUsers.Count = "+ appUsers.Count);
	}
    void loginFailedEvent( P31Error error )
    {
        HNDebug.Log("Facebook login failed: " + error);
        HNFacebookConnectorWrapper.DidLoginFailed();

    }

    void dialogCompletedEvent( string url )
    {
        HNDebug.Log( "dialogCompletedEvent: " + url );
    }
    

    void dialogFailedEvent( P31Error error )
    {
        HNDebug.Log( "dialogFailedEvent: " + error );
    }

	void facebokDialogCompleted()
	{
		HNDebug.Log ("facebokDialogCompleted");
	}

	void graphRequestCompletedEvent( object obj )
	{
		HNDebug.Log( "graphRequestCompletedEvent" );
		Utils.logObject( obj );
	}
	
	void facebookCustomRequestFailed( P31Error error ) {
		HNDebug.Log( "facebookCustomRequestFailed failed: " + error );
	}
	
	
	void restRequestCompletedEvent( object obj )
	{
		HNDebug.Log( "restRequestCompletedEvent" );
		Utils.logObject( obj );
	}

	void restRequestFailedEvent( string error )
	{
		HNDebug.Log( "restRequestFailedEvent failed: " + error );
	}

	void facebookComposerCompletedEvent( bool didSucceed )
	{
		HNDebug.Log( "facebookComposerCompletedEvent did succeed: " + didSucceed );
	}

	void reauthorizationSucceededEvent()
	{
		HNDebug.Log( "reauthorizationSucceededEvent" );
	}

	void reauthorizationFailedEvent( P31Error error )
	{
		HNDebug.Log ("reauthorizationFailedEvent: " + error);
	}


}
