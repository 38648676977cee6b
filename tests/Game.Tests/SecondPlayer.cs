using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using GameServerStandIn;
using UnityEngine.StandIn;

/// <summary>A second player for a test: a plain TCP client that signs up and sends the game's own message classes, framed as the game frames them.</summary>
public class SecondPlayer
{
	readonly TcpClient client;
	readonly NetworkStream stream;
	public readonly ConcurrentQueue<object> Received = new ConcurrentQueue<object>();
	public TPlayer Me;

	public SecondPlayer(GameServerHost server, string name)
	{
		client = new TcpClient("127.0.0.1", server.Port);
		stream = client.GetStream();
		new Thread(ReceiveLoop) { IsBackground = true }.Start();
		string session = (string)((Hashtable)MiniJSON.JsonDecode(server.Accounts.Answer("/account/anonymous_session", "{}")))["session_id"];
		Send(new SSOSignUpMessage { Session_id = session, Username = name });
		Me = Wait<SSOSignUpResponseMessage>().Get_my_info_resp.Player;
	}

	public void Send(object msg)
	{
		byte[] body = ThriftUtils.ThriftData(ThriftUtils.EncodeMessage(msg));
		stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
		stream.Write(body, 0, body.Length);
	}

	/// <summary>The next message of that class (others before it are dropped), running the game's frames meanwhile.</summary>
	public T Wait<T>() where T : class
	{
		T found = null;
		Engine.RunUntil(() => { while (found == null && Received.TryDequeue(out object m)) found = m as T; return found != null; });
		return found ?? throw new TimeoutException("no " + typeof(T).Name);
	}

	void ReceiveLoop()
	{
		byte[] head = new byte[4];
		try
		{
			while (true)
			{
				stream.ReadExactly(head, 0, 4);
				byte[] body = new byte[BitConverter.ToInt32(head, 0)];
				stream.ReadExactly(body, 0, body.Length);
				object msg = ThriftUtils.DecodeMessage((TPacket)ThriftUtils.ObjectFromThriftData(typeof(TPacket), body));
				if (msg != null) Received.Enqueue(msg);
			}
		}
		catch (IOException) { }
		catch (ObjectDisposedException) { }
	}

	public void Close() { client.Close(); }
}
