/*
 * Drives debug account setup over the game socket and shows the resulting player in
 * debugGuiPlayer. InitConnection must run first, because it registers this object for the
 * connection and response callbacks. FinalizeConnection and FinalizeConnectionForReset store a
 * DEBUGSetPlayerMessage, set isFinalizing, secure a session (anonymous, newly created, or a random
 * email linked to the anonymous one) and connect. Each connection passes through OnConnected to
 * ProceedSSO. The responses then either display the player or, while finalizing, send the stored
 * message and disconnect. The session id is kept between steps in PlayerPrefs under
 * ACCOUNT_SESSION_ID.
 */
using System;
using System.Collections;
using UnityEngine;

public class DebugGuiSocketManager : MonoBehaviour, GameManagerDelegate 
{
  public DebugGuiPlayer debugGuiPlayer;
  /// <summary>
  /// Set by the Finalize methods. While it is true, sign-in and change-name responses send
  /// updatedPlayerMessage instead of updating the view, and server settings are not merged.
  /// </summary>
  public bool isFinalizing;
  /// <summary>
  /// Makes the finalize sign-in path also reset the local account after sending; it is cleared once
  /// that reset runs.
  /// </summary>
  private bool isResetting;
  /// <summary>
  /// Set after the linked random account logs in; it makes ProceedSSO send an account replacement
  /// instead of a sign-in.
  /// </summary>
  private bool isReplacingAccount;
  private string randomEmail;
  private string randomPass;
  private string newSessionId;
  private DEBUGSetPlayerMessage updatedPlayerMessage = null;

  public bool IsLoggedIn()
  {
    return false;
  }
  
  /// <summary>
  /// With no stored session, the view gets a placeholder player with an empty name and level 1;
  /// with a session, nothing more happens here.
  /// </summary>
  public void InitConnection()
  {
    AppController.instance.socketsManager.GetServerList();
    AppController.instance.socketsManager.RegisterMessageHandler(this);
  
    HNDebug.Log("[Debug] Checking session");
    string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
    
    if(string.IsNullOrEmpty(currentSession))
    {
      HNDebug.Log("[Debug] No stored account session");

      HNPlayer noPlayer = new HNPlayer();
      noPlayer.Name = string.Empty;
      noPlayer.Level = 1;

      debugGuiPlayer.Player = noPlayer;
      debugGuiPlayer.UpdateView();
    } 
  }
  
  void ConnectToServer()
  {
    SocketsManager.instance.ConnectToServer();
  }

  void DisconnectFromServer()
  {
    SocketsManager.instance.DisconnectFromServer();
  }


  /// <summary>
  /// Marks the new session as anonymous, so a later FinalizeConnection at or above the register
  /// level links an email to it, then connects to sign in.
  /// </summary>
  private void OnAnonymousSessionsCompleted(UserInfoResponse response)
  {
    HNDebug.Log("[Debug] No need for full account");
    PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
    PlayerPrefs.Save();
    PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
    PlayerPrefs.Save();
  
    ConnectToServer();  
  }

  private void CreateRandomAccount()
  {
    string emailKey = Misc.UnixEpoch(System.DateTime.Now) + "-" + UnityEngine.Random.Range(1,1000);
    randomEmail = "email-" + emailKey.GetHashCode() + "@example.com";
    randomPass = randomEmail.Substring(0,20);  
  }

  public void OnLinkCompleted(BaseResponse response)
  {
    if(response.Status.status_code != 1)
    {
      HNDebug.LogError("[Debug] Linking random account error: " + response.Status.message);
      return;
    }
    
    // Once linked, the session is no longer anonymous. The login that follows supplies the session
    // id used for the replacement.
    PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
    PlayerPrefs.Save();
    HNDebug.Log("[Debug] LinkCompleted");
    HappyUserServiceController.instance.Login(randomEmail, randomPass, onLoginCompleted);
  }

  public void onLoginCompleted(UserInfoResponse response)
  {
    if(response.Status.status_code != 1)
    {
      HNDebug.LogError("[Debug] Login error: " + response.Status.message);
      return;  
    }

    // ACCOUNT_SESSION_ID still holds the old session here, so the connection that follows sends
    // ReplaceSSOAccount with both the old and the new id.
    isReplacingAccount = true;
    newSessionId = response.Context.session_id;
    ConnectToServer();  
  }

  public void onCreateAndLoginCompleted(UserInfoResponse response)
  {
    if(response.Status.status_code != 1)
    {
      HNDebug.LogError("[Debug] Login error: " + response.Status.message);
      return;  
    }

    // A created account replaces no earlier session, so its id is stored directly and the next
    // connection signs in with it.
    PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
    PlayerPrefs.Save();

    ConnectToServer();
  }

  public void ReplaceSSOAccount()
  {
    ReplaceSSOAccountMessage replaceSSOMesssage = new ReplaceSSOAccountMessage();
    replaceSSOMesssage.Old_session_id = PlayerPrefs.GetString("ACCOUNT_SESSION_ID");
    replaceSSOMesssage.New_session_id = newSessionId;

    HNDebug.Log("[Debug] ReplaceSSOAccount");
    SocketsManager.instance.Send(replaceSSOMesssage);
  }

  public bool OnReplaceSSOAccountResponseMessage(ReplaceSSOAccountResponseMessage msg)
  {
    HNDebug.Log("[Debug] OnReplaceSSOAccountResponseMessage: " + msg.Result_code);
    
    // The result code is only logged, and the stored session switches to the new id either way.
    // While finalizing, OnDisconnected clears isReplacingAccount but keeps isFinalizing and the
    // handler, so the reconnect signs in with the new session.
    PlayerPrefs.SetString("ACCOUNT_SESSION_ID", newSessionId);
    PlayerPrefs.Save();

    // for now just disconect and init again
    DisconnectFromServer();
    ConnectToServer();
    return true;
  }

  public void OnConnected(BaseSocketGameManager server, bool isReconnect)
  {
    ProceedSSO();
  }
  // ===========================================================================
  //  SOCKET EVENTS
  // ===========================================================================
  public void ProceedSSO()
  {
    // Reached from OnConnected and again from the server settings response; the replacement branch
    // skips the sign-in entirely.
    if(isReplacingAccount)
    {
      ReplaceSSOAccount();
      return;
    }

    HNDebug.Log("[Debug] ProceedSSO [" + isFinalizing + "|" + isResetting + "] Send SSO Sign in msg");
    string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
    HNMessageHandler.instance.SendSSOSignInMessage(currentSession);  
  }
 
  public void OnConnectedFailed(BaseSocketGameManager server, Exception ex)
  {
    HNDebug.LogWarning("[Debug] OnConnectionFailed: "
                       + (ex == null ? "Exception is null" : ex.Message));
  }

  public void OnDisconnected(BaseSocketGameManager server, Exception ex, bool needAlert)
  {
    // server must be a SocketGameManager; the socket is closed before any flag is examined.
    SocketGameManager socketGameManager = server as SocketGameManager;
    socketGameManager.CloseSocket();
    // Finalizing with a replacement pending only clears the replacement flag and keeps the handler
    // for the reconnect. Plain finalizing ends by unregistering this handler, so InitConnection is
    // needed again before further callbacks arrive.
    if(isFinalizing)
    {
      if(isReplacingAccount)
      {
        isReplacingAccount = false;
        return;  
      }
      isFinalizing = false;
      SocketsManager.instance.UnregisterMessageHandler(this);
    }
    else
    {
      isReplacingAccount = false;
    }
    HNDebug.LogWarning("[Debug] OnDisconnected: "
                       + (ex == null ? "Exception is null" : ex.Message));    
  }

  public bool OnGetServerSettingsResponseMessage(GetServerSettingsResponseMessage msg)
  {
    // Settings are merged into AppController.serverConfigs only outside finalizing, with each key
    // overwriting any earlier value; ProceedSSO follows in both cases.
    if(!isFinalizing)
    {
      HNDebug.Log("[Debug] === GetServerSettingsResponseMessage ===");
      Hashtable serverSettings = MiniJSON.JsonDecode(msg.Server_settings) as Hashtable;
      foreach(DictionaryEntry entry in serverSettings)
      {
        AppController.instance.serverConfigs[entry.Key] = entry.Value;
      }
    }
    ProceedSSO();
    return true;
  }

  public bool OnSSOSignInResponseMessage(SSOSignInResponseMessage msg)
  {
    HNDebug.Log("[Debug] OnSSOSignInResponseMessage " + msg.Result_code);
    if(isFinalizing)
    {
      return HandleSSOForFinalize(msg);
    }

    // Outside finalizing: success shows the player. No user found links a random email to the
    // stored anonymous session and continues through OnLinkCompleted. Username not set calls
    // AccountUtils.ResetAccount(false) and reconnects. Any other code asks for sign-up.
    switch(msg.Result_code)
    {
      case SIGN_IN_CODE.SC_SSO_SIGN_IN_SUCCESS:
        DisconnectFromServer();
        debugGuiPlayer.Player = new HNPlayer(msg.Get_my_info_resp.Player);
        debugGuiPlayer.UpdateView();
        break;
      case SIGN_IN_CODE.SC_SSO_SIGN_IN_NO_USER_FOUND: {
        DisconnectFromServer();
        CreateRandomAccount();
        HappyUserServiceController.instance.LinkEmailToAnonymousSession(
          randomEmail,
          randomPass,
          PlayerPrefs.GetString("ACCOUNT_SESSION_ID"),
          OnLinkCompleted
        );
        break;
      }
      case SIGN_IN_CODE.SC_SSO_SIGN_IN_USERNAME_NOT_SET: {
        DisconnectFromServer();
        AccountUtils.ResetAccount(false);
        ConnectToServer();
        break;
      }
      default: {
        string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
        HNMessageHandler.instance.SendSSOSignUpMessage(currentSession, string.Empty);
        break;      
      }
    }

    return true;
  }

  private bool HandleSSOForFinalize(SSOSignInResponseMessage msg)
  {
    // Success sends the stored message and disconnects. Channel mismatch signs up, and the later
    // change-name response sends the message. Other codes send nothing.
    switch(msg.Result_code)
    {
      case SIGN_IN_CODE.SC_SSO_SIGN_IN_SUCCESS: 
      {
        HNDebug.Log("[Debug Finalize] Update player " + updatedPlayerMessage);
        SocketsManager.instance.Send(updatedPlayerMessage);
        DisconnectFromServer();
        break;
      }
      case SIGN_IN_CODE.SC_SSO_SIGN_IN_CHANNEL_MISMATCH: {
        string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
        HNMessageHandler.instance.SendSSOSignUpMessage(currentSession, string.Empty);
        break;
      }
    }

    // The local reset runs after the switch for every result code, so on channel mismatch it
    // happens before the sign-up answers.
    if(isResetting)
    {
      HNDebug.Log("[Debug Finalize] Reset: ");
      AccountUtils.ResetAccount(true);
      isResetting = false;
    }

    return true;
  }

  public bool OnSSOSignUpResponseMessage(SSOSignUpResponseMessage msg)
  {
    HNDebug.Log("[Debug] OnSSOSignUpResponseMessage " + msg.Result_code);

    // Only success continues, with a name change; other codes leave the connection open and send
    // nothing further.
    switch(msg.Result_code)
    {
      case SIGN_UP_CODE.SC_SSO_SIGN_UP_SUCCESS:
        SendSSOChangeNameMessage();
        break;
      default:
        break;
    }

    return true;
  }

  private void SendSSOChangeNameMessage()
  {
    SSOChangeNameMessage ssoChangeName = new SSOChangeNameMessage();
    // no collision check... assuming its database driven, 
    // otherwise should ask database first
    string nameKey = Misc.UnixEpoch(System.DateTime.Now) + "-" + UnityEngine.Random.Range(1,1000);
    // The name is "Player " plus the hash of epoch time and a 1 to 999 suffix, for example Player
    // 42 when the hash is 42; Is_female is always sent as false.
    ssoChangeName.Username = "Player " + nameKey.GetHashCode();
    ssoChangeName.Is_female = false;
  
    SocketsManager.instance.Send(ssoChangeName);
  }

  public bool OnSSOChangeNameResponseMessage(SSOChangeNameResponseMessage msg)
  {
    HNDebug.Log("[Debug] OnSSOChangeNameResponseMessage " + msg.Result_code);

    // While finalizing, the stored message is sent whatever the result code.
    if(isFinalizing) {
      HNDebug.Log("[Debug Finalize] Update player " + updatedPlayerMessage);
      SocketsManager.instance.Send(updatedPlayerMessage);
      DisconnectFromServer();
      return true;
    }

    switch(msg.Result_code)
    {
      case CHANGE_USERNAME_CODE.SC_CHANGE_USERNAME_SUCCESS:
        DisconnectFromServer();
        debugGuiPlayer.Player = new HNPlayer(msg.Get_my_info_resp.Player);
        debugGuiPlayer.UpdateView();
        break;
      default:
        break;
    }
    return true;
  }
  
  // ===========================================================================
  //  CONNECTION
  // ===========================================================================
  
  public void FinalizeConnection(HNPlayer player, bool genderChanged,
    DEBUG_SET_ITEMS_CODE itemOption)
  {
    HNDebug.Log("[Debug Finalize] Player: " + player
      + ", GC: " + genderChanged + ", IT:" + itemOption);

    // Username, Items and Dressing are always copied. Level and Reward are copied only when above
    // 0. Wampum and Money are copied when above -1, so 0 is sent but -1 leaves them unset. Gender
    // is copied only when genderChanged.
    DEBUGSetPlayerMessage setPlayerMessage = new DEBUGSetPlayerMessage();

    setPlayerMessage.Username = player.Name;
    setPlayerMessage.Items = itemOption;
    setPlayerMessage.Dressing = player.Dressing;

    if (player.Level > 0)
    {
      setPlayerMessage.Level = player.Level;
    }
    
    if (player.Bounty > 0)
    {
      setPlayerMessage.Reward = player.Bounty;
    }
    
    if (player.Wampum > -1)
    {
      setPlayerMessage.Wampum = player.Wampum;
    }
    
    if(genderChanged)
    {
      setPlayerMessage.Is_female = player.Is_female;
    }
    
    if (player.Money > -1)
    {
      setPlayerMessage.Money = player.Money;
    }
        
    updatedPlayerMessage = setPlayerMessage;    
    isFinalizing = true;

    // Without a session, a level below Settings.minLevelToForcePlayerToRegister gets an anonymous
    // session and higher levels get a new random account. An anonymous session at or above that
    // level first has a random email linked to it. Any other case connects straight away. For
    // example, no session, level 1 and a threshold of 5 takes the anonymous route.
    string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);

    if(string.IsNullOrEmpty(currentSession))
    {
      HNDebug.Log("[Debug Finalize] No Session");
      
      if(updatedPlayerMessage.Level < Settings.minLevelToForcePlayerToRegister)
      {
        HNDebug.Log("[Debug Finalize] Getting anon session");
        HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompleted);  
      }
      else
      {
        HNDebug.Log("[Debug Finalize] Create and login random account");
        CreateRandomAccount();
        HappyUserServiceController.instance.CreateAccount(
          randomEmail, randomPass, onCreateAndLoginCompleted
        );
      }
    } 
    else 
    {
      //clean anon
      if(updatedPlayerMessage.Level >= Settings.minLevelToForcePlayerToRegister && 
         PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON") == 1)
      {
        CreateRandomAccount();
        HappyUserServiceController.instance.LinkEmailToAnonymousSession(
          randomEmail, randomPass, PlayerPrefs.GetString("ACCOUNT_SESSION_ID"), OnLinkCompleted
        );
      } 
      else 
      {
       ConnectToServer();
      }
    }
  }
  
  public void FinalizeConnectionForReset()
  {
    HNDebug.Log("[Debug Finalize] Checking session");
    string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
    
    if(string.IsNullOrEmpty(currentSession))
    {
      HNDebug.Log("[Debug Finalize] No stored session, exiting");
      return;
    } 

    // A stored session is required. The message only asks for a character reset, and isResetting
    // makes the finalize sign-in also reset the local account.
    DEBUGSetPlayerMessage setPlayerMessage = new DEBUGSetPlayerMessage();
    setPlayerMessage.Reset_character = true;

    updatedPlayerMessage = setPlayerMessage;
    isFinalizing = true;
    isResetting = true;
    ConnectToServer();
  }
  
  // The tutorial steps triggers are required to set a session, so everytime
  // we want to validate it with the server, the user must be anonymous
  public void FinalizeConnectionForTutorialSteps()
  {
    HNDebug.Log("[Debug Finalize] Checking session");
    string currentSession = PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty);
    if(!string.IsNullOrEmpty(currentSession))
    {
      HNDebug.Log("[Debug Finalize] Has session, no need to change");
      return;
    }

    // isFinalizing is raised only while the anonymous session is requested; no connection is made,
    // and the callback lowers it again.
    isFinalizing = true;
    HappyUserServiceController.instance.AnonymousSession(OnAnonymousSessionsCompletedForTutorialStep);    
  }
  
  private void OnAnonymousSessionsCompletedForTutorialStep(UserInfoResponse response)
    {
      PlayerPrefs.SetString("ACCOUNT_SESSION_ID", response.Context.session_id);
      PlayerPrefs.SetInt("ACCOUNT_SESSION_IS_ANON", 1);
      PlayerPrefs.Save();
      isFinalizing = false;
    }
}
