/*
 * Wraps one SocketGameManager connection for the app, built from a server node that
 * ServerListManager supplies. ConnectToServer reuses the existing connection, or calls
 * GetServerList, whose callback creates and connects a connection under socketLockObject.
 * ConnectedFailed tears that connection down and calls RemoveNode on the server list. Send
 * forwards messages only when a connection object exists, while SendAfterLogin queues them until
 * SendAllDelayedMessages flushes them. The class also keeps an ordered handler chain: plain
 * registrations go to the front, "last" registrations to the back. Awake must run before any other
 * member, because it creates both lists and sets instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SocketsManager : MonoBehaviour
{

    #region INSTANCE/CREATION

    /// <summary>
    /// Set in Awake, so with more than one SocketsManager the last one to wake is the one used.
    /// </summary>
    public static SocketsManager instance; 		
    
#endregion

    #region SOCKET WRAPPING

    //curSocket is a reference to the underlying SocketGameManager
    private SocketGameManager mCurSocket;
    /// <summary>
    /// The setter is private, so only GetServerListCallback and ConnectedFailed replace the
    /// connection.
    /// </summary>
    public SocketGameManager curSocket
    {
        get
        {
            return mCurSocket;
        }

        private set
        {
            mCurSocket = value;
        }
    }


    [SerializeField]    // is serialised as part of the scene object
    private ServerListManager serverListManager;

    #endregion

    #region MEMBER VARIABLES

    /// <summary>
    /// Index 0 has the highest priority. RegisterMessageHandler inserts there, and
    /// RegisterLastMessageHandler appends.
    /// </summary>
    public ArrayList messageHandlerChain { get; private set; }

    /// <summary>
    /// Holds messages from SendAfterLogin in arrival order until SendAllDelayedMessages sends them.
    /// </summary>
    ArrayList delayedMessagesUntilLogin;

    /// <summary>
    /// Orders the creation of curSocket in GetServerListCallback against its teardown in
    /// ConnectedFailed.
    /// </summary>
    private object socketLockObject = new object();

    #endregion

    #region INITIALIZE
    // Use this for initialization
    public void Awake()
    {
        instance = this;
        messageHandlerChain = new ArrayList();
        delayedMessagesUntilLogin = new ArrayList(3);

        // Registered with low priority, so handlers added later through RegisterMessageHandler
        // come before it.
        RegisterLastMessageHandler(HNMessageHandler.instance);

        // Replaces any serialized reference with a fresh ServerListManager added to this
        // GameObject.
        serverListManager = gameObject.AddComponent<ServerListManager>();
    }
#endregion

    #region PUBLIC METHODS

    public void GetServerList()
    {
        serverListManager.GetNode();
        // When a fetch is needed, the callback runs after FetchList completes. Otherwise the
        // current node is passed straight to the callback.
        if (serverListManager.NeedFetchList())
        {
            serverListManager.FetchList(GetServerListCallback);
        }
        else
        {
            GetServerListCallback(serverListManager.GetNode());
        }
    }

    private void GetServerListCallback(Server server)
    {
        // A null server makes no connection and leaves curSocket unchanged.
        if (server == null)
            return;

        HNDebug.Log("=========== new server =========" + server.Addr);
        lock (socketLockObject)
        {
            // Creates a connection only when none exists, so a repeated callback keeps the first
            // one. AppController.instance receives the connection events.
            if (curSocket == null)
            {
                curSocket = new SocketGameManager(server.Addr, AppController.instance);
                curSocket.Connect();
            }
        }
    }
    
    /// <summary>
    /// After this, curSocket is null, so the next ConnectToServer goes through GetServerList again.
    /// </summary>
    public void ConnectedFailed()
    {
        HNDebug.Log("========= ConnectedFailed ==========="  + curSocket);
        lock (socketLockObject)
        {
            if (curSocket != null)
            {
                curSocket.OnDestroy();
                curSocket = null;
            }
            serverListManager.RemoveNode();
        }
    }

    public bool IsConnected()
    {
        return curSocket != null && curSocket.IsConnected();
    }

    public void ConnectToServer()
    {
        // Returns early only in the Connected state. Otherwise it either reconnects the existing
        // object or builds a new one.
        if (IsConnected())
            return;
        if(curSocket == null)
        {
            HNDebug.Log("[SocketsManager] curSocket == null");
            GetServerList();
        }
        else
        {
            curSocket.Connect();
        }
    }

	    //disconnect and stay that way
	public void DisconnectFromServer()
	{
		HNDebug.Log("[SocketsManager] DisconnectFromServer");
		Disconnect(null, false);
	}


    /// <summary>
    /// Does nothing unless the state is Connected, so a connection that is still connecting is not
    /// touched here.
    /// </summary>
    public void Disconnect(Exception ex, bool isNeedAlert)
    {
        if (IsConnected())
        {
            HNDebug.Log("[SocketsManager] Disconnect");
            curSocket.Disconnect(ex, isNeedAlert);
        }
    }

    public void ReconnectToServer()
    {
        // Set before disconnecting, so the disconnect suppresses the alert. The later OnConnected
        // callback then receives true, and the flag is cleared afterwards.
        SocketGameManager.reconnecting = true;
        DisconnectFromServer();
        ConnectToServer();
    }

    public bool IsLoggedIn()
    {
        return IsConnected() && AppController.instance.IsLoggedIn();
    }

    public void Send(System.Object msg)
    {
        // if we're not signed in and haven't tried to connection, then we shouldn't be sending this
        if ((Settings.needConnectToServer && !IsConnected()) || curSocket == null)
        {
            HNDebug.Log("[SocketsManager] Sending message failed: Connection is dropped or disconnected by user! Msg: " + msg);
            return;
        }

        curSocket.Send(msg);
    }

    public void SendAfterLogin(System.Object msg)
    {
        if (IsLoggedIn())
        {
            Send(msg);
        }
        else
        {
            // Save busisness logic messages until later
            delayedMessagesUntilLogin.Add(msg);
        }
    }

    public void SendAllDelayedMessages()
    {
        // Each message goes through Send, so any message sent while still disconnected is dropped.
        // The queue is cleared either way.
        foreach (object o in delayedMessagesUntilLogin)
        {
            HNDebug.Log("[SocketsManager SendAllDelayedMessages]: " + o.GetType());
            Send(o);
        }

        delayedMessagesUntilLogin.Clear();
    }

    public void RegisterMessageHandler(System.Object handler)
    {
        if (!IsHandlerAlreadyRegistered(handler))
        {
            messageHandlerChain.Insert(0, handler); // High priority
        }
    }

    public void RegisterLastMessageHandler(System.Object handler)
    {
        if (!IsHandlerAlreadyRegistered(handler))
        {
            messageHandlerChain.Add(handler);       // Low priority
        }
    }

    public void UnregisterMessageHandler(System.Object handler)
    {
        messageHandlerChain.Remove(handler);
    }

    /// <summary>
    /// IndexOf matches through Equals, so a match counts only if the found handler also has exactly
    /// the same runtime type.
    /// </summary>
    private bool IsHandlerAlreadyRegistered(object handler)
    {
        int index = messageHandlerChain.IndexOf(handler);

        //IndexOf() determines equality by calling handler's Equals() method...
        //We therefore want to compare the types of the handlers
        if (index >= 0)
        {
            object otherHandler = messageHandlerChain[index];
            if (otherHandler.GetType() == handler.GetType())
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}
