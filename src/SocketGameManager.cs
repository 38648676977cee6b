using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Text;

using System.Reflection;
using System.Diagnostics;

/// <summary>
/// Owns one TCP connection: connects asynchronously, frames each outgoing message with a 4-byte
/// little-endian length, and reads frames back as a length read followed by a content read into one
/// shared buffer.
/// </summary>
public class SocketGameManager : BaseSocketGameManager
{
	private Socket socket;

	public static bool silenceExceptions;
	
	// Buffer for receiving data
	private byte[] recvBuffer = new byte[51200];
	
	// Recursion lock for multi-threading
	private object _lockOnMe = new object();
	
	// Constructor
	public SocketGameManager(string addr, GameManagerDelegate aDelegate)
		: base(addr, aDelegate)
	{
	}
	
	/// <summary>
	/// Static, so the flag is shared by every instance; it survives from a disconnect to the next
	/// successful connect or failure.
	/// </summary>
	private static bool sReconnecting = false;
	public static bool reconnecting
	{
		get
		{
			return sReconnecting;
		}
		
		set
		{
			sReconnecting = value;
		}
	}
	
	// Connect to the server
	public override void Connect()
	{
		if (IsConnected())
		{
			return;
		}
		
		silenceExceptions = false;
		connectionState = ConnectionState.Connecting;
		
		// Below is the non-blocking call
		Dns.BeginGetHostAddresses(serverHost, OnDnsResolutionComplete, null);
	}
	
	/// <summary>
	/// Runs on a thread-pool thread, not Unity's main thread, so callbacks to the delegate go
	/// through ThreadScheduler.
	/// </summary>
	private void OnDnsResolutionComplete(IAsyncResult result)
	{
		try
		{
			IPAddress[] ips = Dns.EndGetHostAddresses(result);
			// Only the first resolved address is tried; an IPv4 socket is built, so an IPv6-only
			// first address makes BeginConnect fail and lands in OnConnectFailed.
			if (ips.Length > 0)
			{
				LogState(string.Format(GameManagerStrings.DnsResolutionSuccess, serverHost, ips[0]));			
					
				// Create new socket object with TCP and ipv4
				socket = new Socket(AddressFamily.InterNetwork,
					SocketType.Stream,
					ProtocolType.Tcp);
				// Disables Nagle so small game messages go out immediately instead of being
				// batched.
				socket.NoDelay = true;

				// Below is the non-blocking call
				socket.BeginConnect(
					new IPEndPoint(ips[0], serverPort),
					OnConnectComplete,
					null);
			}
			else
			{
				string exMessage = string.Format(GameManagerStrings.DnsResolutionFailed,
					                                       serverHost, string.Empty);
				// Thrown so the empty-result case shares the catch path below with real resolution
				// errors.
				throw new DnsResolutionException(exMessage);
			}
		}
		catch (Exception ex)
		{
			OnConnectFailed(ex);
		}
	}
	
	// Connection callback
	private void OnConnectComplete(IAsyncResult result)
	{
		try 
		{
			// If it's not connected, may be the connection task has been called disconnect already.
			if (connectionState != ConnectionState.Connecting)
				return;
			
			// Disconnect may null the socket on another thread between the state check above and
			// here; the lock and null check keep EndConnect off a closed reference.
			lock (_lockOnMe)
			{
				if (null != socket)
				{
					socket.EndConnect(result);
				}
			}
			
			// Socket connected
			connectionState = ConnectionState.Connected;
			
			string info = string.Format(GameManagerStrings.SocketConnectionSuccess, serverHost, serverPort);
			LogState(info);

			// The reconnecting flag is passed before being cleared, so the delegate can tell a
			// reconnect from a first connect.
			ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnConnected", this, reconnecting);
			reconnecting = false;
			
			// Request the time offset
            RequestServerTimeOffset();

			// Start receiving process
			Receive(ASYNC_SOCKET_TAG.KLENGTH, 4, 0);
		}
		catch (Exception ex)
		{
			OnConnectFailed(ex);
		}
	}
	
	// Connect failed
	private void OnConnectFailed(Exception ex)
	{		
        // Fallback text for the log only; ex.Message is still read further down.
        string errMessage = "excption is null";
        if (null != ex)
            errMessage = ex.Message;

        HNDebug.Log(string.Format("[SocketGameManager] OnConnectFailed : {0}\t {1}", errMessage, Environment.StackTrace));
		// State is set to Connected, not Disconnected, so that the Disconnect call below does not
		// return early on its "already disconnected" guard and still closes the socket and
		// notifies the delegate.
		connectionState = ConnectionState.Connected;
		reconnecting = false;
	
		string info = string.Format(GameManagerStrings.SocketConnectionFailed, serverHost, serverPort, ex.Message);
		LogState(info);
        ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnConnectedFailed", this, ex);
		
		Disconnect(ex, true);
	}
	
	// Stop socket connection
	public override void Disconnect(Exception ex, bool isNeedAlert)
	{
        // Guards against a second teardown, since send, receive and connect callbacks can all call
        // Disconnect for the same failure.
        if (connectionState == ConnectionState.Disconnected) // means DISCONNECT has been called already, we don't want to invoke twice.
            return;

		connectionState = ConnectionState.Disconnected;

		CloseSocket();
		
		string info = string.Format(GameManagerStrings.SocketConnectionLost, 
			                   serverHost, serverPort, (ex == null) ? string.Empty : ex.Message);
		LogState(info);
		
        // if we're trying to reconnect or the client decides not to show any errors to the user, turn off our displays
		if (reconnecting || silenceExceptions)
        {       
			isNeedAlert = false;
        }

        ThreadScheduler.CallInMainThread(gameManagerDelegate, "OnDisconnected", this, ex, isNeedAlert);

        // Drops queued main-thread dispatches of received messages, except a DialogMessage whose
        // dialog slug is the duplicate-login slug, so that notice still reaches the player after
        // the socket is gone.
        ThreadScheduler.RemoveInvocations(delegate(Invocation i)
        {
            return i.target == this &&
                  i.methodName == "DispatchMessage" &&
                  i.parameters.Length == 1 &&
                  (i.parameters[0].GetType() != Type.GetType("DialogMessage") ||
                   ((DialogMessage)i.parameters[0]).Dialog.Slug != AlertDialogModule.DUPLICATE_LOGIN_SLUG);
        });
    }
	
	// Determines if we're still connected
	public override bool IsConnected()
	{
		return (connectionState == ConnectionState.Connected);
	}
	
	// Send a message
	public override void Send(System.Object msg)
	{
        // When Settings.needConnectToServer is false this check is skipped and the send below is
        // attempted even without a connection.
        if (Settings.needConnectToServer && !IsConnected())
        {
            HNDebug.Log("[SocketGameManager] Sending message failed: Connection is dropped or disconnected by user! Msg: " + msg + " Connection State: " + connectionState);
            return;
        }
		
		// Wire format per frame: 4-byte little-endian length, then the Thrift-serialized TPacket.
		// Example: a 120-byte TPacket goes out as 124 bytes, starting 78 00 00 00.
		TPacket tPacket = ThriftUtils.EncodeMessage(msg);

		// Put msg together
		tPacket.Session_id = sessionId;
		// Session and reserve ids are echoed from the most recently received packet.
		tPacket.Reserve_id = reserveId;
			
		byte[] buffer = ThriftUtils.ThriftData(tPacket);
		
		// Calculate how many bytes on the network we need
		int len = buffer.Length;
		
		// Convert the length to little-endian bytes
		byte[] blen = BitConverter.GetBytes(len);
		// BitConverter uses host order; reversing on big-endian hosts keeps the wire format
		// little-endian on every platform.
		if (!BitConverter.IsLittleEndian)
		{
			blen = Misc.ReverseBytes(blen);
		}

		// Combine the actual length value with the buffer together
		byte[] packet = Misc.CombineBytesArrays(blen, buffer);
	
		// Send the byte[] with non-blocking call
		try
		{

			socket.BeginSend(packet, 0, packet.Length, SocketFlags.None,
				OnSendCompleted, null);
			
		}
		catch (Exception ex)
		{
			string info = string.Format(GameManagerStrings.SocketSendBeginFailed, msg, ex.Message);
			LogState(info);
			
			Disconnect(ex, true);
			return;
		}

		
		// The packet-bytes log takes precedence; length-only logging is used only when full packet
		// logging is off.
		if (logPackets)
		{
			LogState(string.Format(GameManagerStrings.SendPacketLog, packet.Length, packet));
		}
		else if (logPacketLengths)
        {        
			LogState(string.Format(GameManagerStrings.SendPacketLenLog, packet.Length));  
        }
		
		if (logMessages)
		{
			LogState(string.Format(GameManagerStrings.SendMessageLog, msg));
		}
	}
	
	// Send completion callback of socket
	protected void OnSendCompleted(IAsyncResult result)
	{
		try 
		{
			// Same lock as CloseSocket so EndSend never races a socket being closed and nulled.
			lock (_lockOnMe)
			{
				if (null != socket)
				{
					socket.EndSend(result);
				}
			}
		}
		catch (Exception ex)
		{			
	        string info = string.Format(GameManagerStrings.SocketSendEndFailed, ex.Message);
			LogState(info);
	
			Disconnect(ex, true);
		}
	}
	
	// Receives an exact number of bytes into the receive buffer at the given offset.
	protected void Receive(ASYNC_SOCKET_TAG tag , uint size, uint offset)
	{
        // if we're not connected, we don't want to wait around to fail, but we also don't want
        // to spam the logs with errors just because the server dropped our connection.
        if (!IsConnected())
        {
            return;
        }

		try
		{
			// Reads always land inside recvBuffer; a request past its 51200 bytes is turned into a
			// disconnect instead of an overflow.
			if (offset + size > recvBuffer.Length)
			{
				string exMessage = string.Format(GameManagerStrings.SocketRecvBufferNoEnoughSize, recvBuffer.Length, size);
				throw new RecvBufferNoEnoughSizeException(exMessage);
			}

			lock (_lockOnMe)
			{
				// The tag, size and offset travel as async state so the callback knows which phase
				// it finished and how much is still missing.
				socket.BeginReceive(recvBuffer , (int)offset, (int)size, SocketFlags.None,
					                  OnReceiveCompleted, new SocketDataInfo(tag, size, offset) { socket = socket });
			}
		}
		catch (Exception ex)
		{
			string info = string.Format(GameManagerStrings.SocketRecvFailed, tag, ex.Message);
			LogState(info);

			Disconnect(ex, true);
		}
	}
	    
    /// <summary>
    /// Drives the read loop: each completion either asks for the rest of a partial read, moves from
    /// length to content, or dispatches a content frame and goes back to reading a length.
    /// </summary>
    protected void OnReceiveCompleted(IAsyncResult result)
    {
        // if we're not connected, we don't want to wait around to fail, but we also don't want
        // to spam the logs with errors just because the server dropped our connection.
        if (!IsConnected())
        {
            return;
        }

        // Example: a 10-byte content request that gets 6 bytes asks for 4 more at offset 6,
        // keeping the same tag.
        uint len;
        uint nextLen = 0;
        ASYNC_SOCKET_TAG preTag = ASYNC_SOCKET_TAG.KLENGTH;
        ASYNC_SOCKET_TAG nextTag = ASYNC_SOCKET_TAG.KLENGTH;

        try
        {
			SocketDataInfo userData = (SocketDataInfo)result.AsyncState;
			// A read of the socket closed before a reconnect ends with that socket, not the new one.
			if (userData.socket != socket)
			{
				return;
			}
			preTag = userData.tag;
			uint preSize = userData.length;
			uint offset = userData.offset;

            lock (_lockOnMe)
            {
                // Actual bytes received
                len = (uint)socket.EndReceive(result);
            }

            // No bytes available to be read. The remote host has closed its socket.
            // In this case, this socket is invalid. We need to allocate a new socket
            // and re-connection the remote host.
            // Check http://www.developershome.com/sockets/more_on_blocking.asp
            if (len == 0)
            {
                // A zero-byte read means the peer closed; after Disconnect the state is no longer
                // Connected, so the Receive calls that follow return at once.
                Disconnect(null, true);
            }

            // We did not receive all of the requested bytes. According to the
            // definition of the Receive() above, we need to loop until all
            // bytes are received.
            if (len < preSize)
            {
                // Receive more
                Receive(preTag, preSize - len, offset + len);
                return;
            }

            // The length header always sits at offset 0, because a length read is always started
            // with offset 0.
            if (preTag == ASYNC_SOCKET_TAG.KLENGTH)
            {
                //We are expecting a length packet containing the lenght of the next message (i.e. contetnt).
                byte[] msgLenBytes = Misc.SubArray(recvBuffer, 0, 4);
                if (!BitConverter.IsLittleEndian)
                {
                    msgLenBytes = Misc.ReverseBytes(msgLenBytes);
                }

                nextLen = BitConverter.ToUInt32(msgLenBytes, 0);

                // Rejects lengths that cannot fit in recvBuffer before any content read is
                // started.
                if (nextLen > recvBuffer.Length)
                {
                    HNDebug.Log("We have received a big message length over recv buffer size, which is " + nextLen + "!!!");
                    Disconnect(null, true);
                    return;
                }

                nextTag = ASYNC_SOCKET_TAG.KCONTENT;
            }
            else if (preTag == ASYNC_SOCKET_TAG.KCONTENT)
            {
                //Assuming we now have a full packet in the buffer,  pull the packet out and deserialize it.
                TPacket packet = ThriftUtils.ObjectFromThriftData(typeof(TPacket), recvBuffer) as TPacket;

                sessionId = packet.Session_id;
                reserveId = packet.Reserve_id;

                if (logPackets)
                {
                    LogState(string.Format(GameManagerStrings.RecvPacketLog, len, Misc.SubArray(recvBuffer, 0, (int)len)));
                }
                else if (logPacketLengths)
                {
                    LogState(string.Format(GameManagerStrings.RecvPacketLenLog, len));
                }

                // Decode the packet into the corresponding thrift class
                object msg = ThriftUtils.DecodeMessage(packet);

                if (msg != null)
                {
                    if (logMessages)
                    {
                        LogState(string.Format(GameManagerStrings.RecvMessageLog, msg));
                    }

                    // Handlers run on Unity's main thread; Disconnect removes these queued
                    // dispatches when the connection drops.
                    ThreadScheduler.CallInMainThread(this, "DispatchMessage", msg);
                }

                nextLen = 4;
                nextTag = ASYNC_SOCKET_TAG.KLENGTH;
            }
            else
            {
                LogState(string.Format(GameManagerStrings.SocketUnknownTag, preTag));
            }

            // A zero length header would request zero bytes, so it is treated as a broken stream.
            if (nextLen == 0)
            {
                Disconnect(null, true);
            }

            Receive(nextTag, nextLen, 0);
        }
        catch (TargetInvocationException)
        {
            Receive(ASYNC_SOCKET_TAG.KLENGTH, 4, 0);
        }
        catch (Exception ex)
        {
            string info = string.Format(GameManagerStrings.SocketRecvFailed, preTag, ex.Message);
            LogState(info);

            Disconnect(ex, true);
        }
    }

    #region INTERNALS

    /// <summary>
    /// Safe to call repeatedly; errors from Shutdown on a half-dead socket are only logged, and the
    /// field is always cleared.
    /// </summary>
    public void CloseSocket()
    {
        lock (_lockOnMe)
        {
            try
            {
                if (null != socket)
                {
                    // No longer allow to send or receive data from this socket.
                    socket.Shutdown(SocketShutdown.Both);

                    // Close the socket object
                    socket.Close();
                }
            }
            catch (Exception ex)
            {
                HNDebug.LogWarning("SocketGameManager.CloseSocket(): " + ex.GetType() + " " + ex.Message);
            }
            
            socket = null;
        }
    }

    #endregion
}
