/*
 * Connects a native push-notification plugin to the game server. Awake passes the plugin this
 * object's name, the sender id and the names of the OnGCM handlers below. Registration runs as a
 * state machine held in state: a plugin callback sets TO_REGISTER or TO_UNREGISTER, Update sends
 * the matching server message once the socket is logged in and moves to a WAITING state, and the
 * server reply either settles the state or sets the TO_ state again, so the next frame retries.
 * This component changes the plugin's registered flag only in server replies and in UnRegisterGCM.
 */
using System;
using System.Collections;
using UnityEngine;

public class GCMController : MonoBehaviour
{
	// Unique Singleton class instance.
	public static GCMController instance = null;
	
	public enum Status
	{
		NOT_REGISTERED,
		TO_REGISTER,
		WAITING_REGISTER_RESPONSE,
		REGISTERED,
		TO_UNREGISTER,
		WAITING_UNREGISTER_RESPONSE
	}
	
	public Status state { get; private set; }
	
	private string registrationId;
	
	// Awake is called when the script instance is being loaded.
	private void Awake ()
	{
		// Singleton pattern
		instance = this;
		
		// Before your application can receive push notifications from GCM, you must initialize push notifications.
		NotificationPlugin.InitializeGCM (name, Settings.GCMSenderId, 
			"OnGCMRegistered", "OnGCMUnregistered", "OnGCMMessage", "OnGCMError", "OnGCMDeletedMessages");
		
		// Register this instance into SocketsManager
		SocketsManager.instance.RegisterMessageHandler(this);
		
		HNDebug.Log ("GCM >> Awake is called");
	}
	
	/// <summary>
	/// Returns true only on the first call after Settings.AppVersion differs from the version
	/// stored in PlayerPrefs, and a fresh install also counts because the stored default is empty.
	/// It saves the new version at the same time, so later calls return false.
	/// </summary>
	private bool CheckIsUpdated ()
	{
		string keyName = "ANDROID_APP_VERSION_KEY";
		string savedValue = PlayerPrefs.GetString(keyName, string.Empty);
		if (savedValue == Settings.AppVersion) {
			return false;
		} else {
			PlayerPrefs.SetString(keyName, Settings.AppVersion);
			return true;
		}
	}
	
	// OnDestroy is called when the MonoBehaviour will be destroyed.
	private void OnDestroy ()
	{
		// Must unregister when destroying
		SocketsManager.instance.UnregisterMessageHandler(this);
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	private void Update ()
	{
		// Check to send messages to server only when the connected and logged in already
		if (SocketsManager.instance.IsLoggedIn () == false)
			return;
		
		switch (state) {
		case Status.TO_REGISTER:
			RegisterToGameServer ();
			break;
		case Status.TO_UNREGISTER:
			UnregisterToGameServer ();
			break;
		default:
			break;
		}
	}
	
	public void RegisterGCM ()
	{
		// CheckIsUpdated writes PlayerPrefs, so calling RegisterGCM twice under the same app
		// version passes true at most once.
		bool isUpdated = CheckIsUpdated ();
		NotificationPlugin.RegisterGCM (isUpdated);
	}
	
	public void UnRegisterGCM ()
	{
		// Resets only the local and plugin state; no message goes to the game server here.
		state = Status.NOT_REGISTERED;
		NotificationPlugin.SetGCMRegisterStatus (false);
	}
	
	public string GetRegistrationId ()
	{
		return NotificationPlugin.GetGCMRegistrationId ();
	}
	
	public void OnGCMRegistered (string registrationId)
	{
		HNDebug.Log ("GCM >> OnRegistered is called with registrationId : " + registrationId);
		this.registrationId = registrationId;
		state = Status.TO_REGISTER;
	}
	
	public void OnGCMUnregistered (string registrationId)
	{
		HNDebug.Log ("GCM >> OnUnregistered is called with registrationId : " + registrationId);
		// Unregistering is queued only when the id matches the one stored by OnGCMRegistered and
		// the plugin still reports the device as registered.
		if (this.registrationId == registrationId && NotificationPlugin.GetGCMRegisterStatus ()) {
			state = Status.TO_UNREGISTER;
		}
	}
	
	public void OnGCMMessage (string userInfoJson)
	{
		// Unwraps objects that were sent as quoted strings: for {"data":"{\"a\":1}"} the three
		// replacements give {"data":{"a":1}}, which MiniJSON decodes into nested Hashtables.
		string result = userInfoJson.Replace ("\"{", "{").Replace ("}\"", "}").Replace ("\\\"", "\"");
		HNDebug.Log ("GCM >> OnMessage is called with userInfo : " + result);
		System.Collections.Hashtable ht = MiniJSON.JsonDecode (result) as System.Collections.Hashtable;
		NotificationHandler.HandleRemoteNotification (ht);
	}
	
	public void OnGCMError (string errorId)
	{
		HNDebug.Log ("GCM >> OnError is called with errorId : " + errorId);
		switch (errorId) {
		case GCMConstants.ERROR_ACCOUNT_MISSING:
			break;
		case GCMConstants.ERROR_AUTHENTICATION_FAILED:
			break;
		case GCMConstants.ERROR_INVALID_SENDER:
			HNDebug.LogError ("GCMController.OnError >> " + errorId + ", get the right sender id, replace the wrong one in GCMConstants.cs");
			break;
		case GCMConstants.ERROR_PHONE_REGISTRATION_ERROR:
			break;
		default:
			break;
		}
	}
	
	public void OnGCMDeletedMessages (string total)
	{
		HNDebug.Log ("GCM >> OnDeletedMessages is called with total : " + total);
	}
	
	private void RegisterToGameServer ()
	{
		PNRegisterMessage msg = new PNRegisterMessage ();
		msg.Reg_id = registrationId;
		SocketsManager.instance.Send(msg);
		state = Status.WAITING_REGISTER_RESPONSE;
	}
	
	public bool OnPNRegisterResponseMessage (PNRegisterResponseMessage msg)
	{
		// A nonzero result code puts the state back to TO_REGISTER, so Update resends on the next
		// logged-in frame, with no retry limit.
		if (msg.Result_code == 0) {
			NotificationPlugin.SetGCMRegisterStatus (true);
			state = Status.REGISTERED;
		} else {
			state = Status.TO_REGISTER;
		}
		return true;
	}
	
	private void UnregisterToGameServer ()
	{
		PNUnRegisterMessage msg = new PNUnRegisterMessage ();
		// The id sent here comes from the plugin, not from the registrationId field set in
		// OnGCMRegistered.
		msg.Reg_id = GetRegistrationId ();
		SocketsManager.instance.Send(msg);
		state = Status.WAITING_UNREGISTER_RESPONSE;
	}
	
	public bool OnPNUnRegisterResponseMessage (PNUnRegisterResponseMessage msg)
	{
		if (msg.Result_code == 0) {
			NotificationPlugin.SetGCMRegisterStatus (false);
			state = Status.NOT_REGISTERED;
		} else {
			state = Status.TO_UNREGISTER;
		}
		return true;
	}
}
