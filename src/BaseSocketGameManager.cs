/*
 * Keeps a socket game connection's address, routes incoming messages through the shared handler
 * chain, and estimates clock offset and latency from ping/pong round trips. Subclasses supply
 * Connect, Disconnect, IsConnected and Send. The ping methods build messages for Send, and
 * OnPongMessage averages a rolling sample log into avgLatency and serverTimeOffset. The ConvertTo
 * methods read those averages, so they return times unchanged until a pong has updated them.
 */
using System;
using System.Collections;
using System.Threading;

public abstract class BaseSocketGameManager
{
	public bool logPackets;
	public bool logMessages = true;
	public bool logPacketLengths;

	protected ConnectionState mConnectionState;
	protected GameManagerDelegate gameManagerDelegate;
	public string serverAddr, serverHost;
	public int serverPort;
	public long sessionId;
	public long reserveId;
    protected static int PingsLogCount = 10;
    /// <summary>
    /// Rolling log of at most PingsLogCount entries, each holding ping time, pong time, latency and
    /// offset; OnPongMessage averages indices 2 and 3.
    /// </summary>
    protected ArrayList _pings = null;
	public double serverTimeOffset; // unit: second
	public double avgLatency; // unit: second
    protected static int ServerTimeOffsetSyncTimes = 5;
    /// <summary>
    /// Remaining SYNC_TIME pongs in a RequestServerTimeOffset burst; each such pong decrements it
    /// and sends another ping while it stays above zero.
    /// </summary>
    protected int _serverTimeOffsetEstimatedPings;

	protected ConnectionState connectionState
	{
		get { return mConnectionState; }
		set
		{
			mConnectionState = value;
		}
	}

	public void OnDestroy()
	{
		SocketsManager.instance.UnregisterMessageHandler(this);
	}

    /// <summary>
    /// Expects addr as host:port. A missing port part throws an index error, and a non-numeric port
    /// makes Convert.ToInt32 throw; both happen before the instance is registered as the last
    /// message handler.
    /// </summary>
    public BaseSocketGameManager(string addr, GameManagerDelegate aDelegate)
    {
        string[] hostPort = addr.Split(new char[] { ':' });
        serverAddr = addr;
        serverHost = hostPort[0];
        serverPort = Convert.ToInt32(hostPort[1]);

        SocketsManager.instance.RegisterLastMessageHandler(this);

        _pings = new ArrayList(PingsLogCount);

        gameManagerDelegate = aDelegate;

        connectionState = ConnectionState.Disconnected;
	}

	// public

	public void Ping()
	{
        // Sends one SYNC_TIME ping without resetting the countdown, so the pong updates the
        // averages but starts a re-ping only if a RequestServerTimeOffset burst is still in
        // progress.
        PingWithFlag(PING_FLAG.SYNC_TIME);
	}

    public void PingWithFlag(PING_FLAG flag)
    {
        PingMessage msg = new PingMessage();
        msg.Flag = flag;
        msg.Ping_time = Misc.UnixEpoch(DateTime.Now);
        Send(msg);
    }

    private void _checkFlag(PingMessage msg)
    {

    }

    private void _checkAssets(PingMessage msg)
    {
        
    }

    public void RequestServerTimeOffset()
    {
		// Starting the countdown at ServerTimeOffsetSyncTimes sends five SYNC_TIME pings in
		// sequence, each one only after the previous pong arrives.
		_serverTimeOffsetEstimatedPings = ServerTimeOffsetSyncTimes;
		PingWithFlag(PING_FLAG.SYNC_TIME);
    }

	/// <summary>
	/// Converts to server time.
	/// </summary>
	/// <returns>The to server time.</returns>
	/// <param name="localDateTime">Local date time.</param>
	public DateTime ConvertToServerTime(DateTime localDateTime)
	{
		return localDateTime.AddSeconds(serverTimeOffset);
	}

    public double ConvertToServerTime(double localTimeIntervalSince1970)
    {
        return Misc.UnixEpoch(ConvertToServerTime(Misc.EpochToUniversalTime(localTimeIntervalSince1970)));
    }

	public DateTime ConvertToLocalTime(DateTime serverDateTime)
	{
        // Subtracts the offset and half the average latency: with offset 5 s and avgLatency 0.4 s,
        // a server time of 105.0 maps to 99.8 local.
        return serverDateTime.AddSeconds(-serverTimeOffset - avgLatency / 2);
	}

    public double ConvertToLocalTime(double serverTimeIntervalSince1970)
    {
        return Misc.UnixEpoch(ConvertToLocalTime(Misc.EpochToUniversalTime(serverTimeIntervalSince1970)));
    }
	
	public bool DispatchMessage(object msg)
	{
        // The first handler in the chain that accepts the message ends the search.
        // A handler may open or close a screen, which joins or leaves the chain: the chain as it was
        // is walked, less the handlers that left.
        foreach (object messageHandler in SocketsManager.instance.messageHandlerChain.ToArray())
        {
            if (!SocketsManager.instance.messageHandlerChain.Contains(messageHandler))
            {
                continue;
            }
            if (MessageHandler.Dispatch(msg, messageHandler, this))
            {
                return true;
            }
        }

		String info = string.Format(
			GameManagerStrings.NoMessageHandlerFound,
			msg.GetType().ToString()
		);
		LogState(info);

		return false;
	}
	
	public bool OnPingMessage(PingMessage msg)
	{
        // CHECK_EXEC, CHECK_ASSETS and CHECK_HACK_MOD pings are accepted without a reply; every
        // other flag is answered with a pong.
        if (msg.Flag == PING_FLAG.CHECK_EXEC)
        {
            return true;
        }

        if (msg.Flag == PING_FLAG.CHECK_ASSETS)
        {
            return true;
        }

        if (msg.Flag == PING_FLAG.CHECK_HACK_MOD)
        {
            return true;
        }

		// The pong echoes the flag and the original Ping_time so the sender can measure its round
		// trip, and adds this side's send time as Pong_time.
		PongMessage pong = new PongMessage();
        pong.Flag = msg.Flag;
		pong.Ping_time = msg.Ping_time;
        pong.Pong_time = Misc.UnixEpoch(DateTime.Now);
		Send(pong);

		return true;
	}
	
	public bool OnPongMessage(PongMessage msg)
    {
        if (msg.Flag == PING_FLAG.DISABLE_REVERT_HACK)
        {
            return true;
        }

		DateTime recvTime = DateTime.UtcNow;
        DateTime pingTime = Misc.EpochToUniversalTime(msg.Ping_time);
        DateTime pongTime = Misc.EpochToUniversalTime(msg.Pong_time);

	    TimeSpan latency = (recvTime - pingTime);

        // Assumes a symmetric trip: ping 100.0, pong 105.2 and receipt at 100.4 give latency 0.4 s
        // and offset 105.2 - 100.0 - 0.2 = 5.0 s. This local shadows the field, which is assigned
        // below through this.
        double serverTimeOffset = msg.Pong_time - msg.Ping_time - latency.TotalSeconds / 2;

		ArrayList pong_log = new ArrayList() { pingTime, pongTime, latency.TotalSeconds, serverTimeOffset };
		_pings.Add(pong_log);

		if (_pings.Count > PingsLogCount)
			_pings.RemoveAt(0);

		// calculate avgLatency
		double total = 0.0;
		foreach (ArrayList p in _pings)
		{
			total += ((double)p[2]);
		}
		avgLatency = total / _pings.Count;

		LogState(string.Format(
			GameManagerStrings.PongLogServerTimeOffset,
			latency.TotalSeconds * 1000.0,
			serverTimeOffset * 1000.0,
			avgLatency * 1000.0
			));

		// Only SYNC_TIME pongs update serverTimeOffset. Pongs with other flags still enter the log
		// with their offsets, so later averages include them.
		if (msg.Flag == PING_FLAG.SYNC_TIME)
        {
			// get server time offset
			total = 0.0;
			foreach (ArrayList p in _pings)
				total += ((double)p[3]);
			this.serverTimeOffset = total / _pings.Count;

			--_serverTimeOffsetEstimatedPings;

			if (_serverTimeOffsetEstimatedPings > 0)
				PingWithFlag(PING_FLAG.SYNC_TIME);
			else
				LogState(string.Format(
					GameManagerStrings.PongLogServerTimeOffset2,
					this.serverTimeOffset * 1000.0
					));
		}

		return true;
	}
	
	public bool OnSetReserveIdMessage(SetReserveIdMessage msg)
	{
		reserveId = msg.Reserve_id;

		return true;
	}
	
	public bool OnNoopMessage (NoopMessage msg)
	{
		return true;
	}

	public abstract void Connect();
    public abstract void Disconnect(Exception ex, bool isNeedAlert);
	
	public abstract bool IsConnected();
	
	public abstract void Send(object msg);
	
	protected void LogState(string msg)
	{
		if (!logMessages)
			return;
		
		msg = String.Format(
			GameManagerStrings.LogPrefix,
			Thread.CurrentThread.ManagedThreadId,
			msg
		);
	}
}
