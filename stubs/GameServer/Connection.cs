// Stand-in for the game server: one client's connection, framed as the game frames it
// (4-byte little-endian length, then a Thrift TPacket whose payload is the message).
using System;
using System.IO;
using System.Net.Sockets;

namespace GameServerStandIn
{
	public class Connection
	{
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly object sendLock = new object();

		public long SessionId;
		public PlayerState Player;

		public Connection(TcpClient client)
		{
			this.client = client;
			stream = client.GetStream();
		}

		/// <summary>Reads the next message; null when the client has gone.</summary>
		public object Receive()
		{
			byte[] head = ReadExactly(4);
			if (head == null) return null;
			byte[] body = ReadExactly(BitConverter.ToInt32(head, 0));
			if (body == null) return null;
			TPacket packet = (TPacket)ThriftUtils.ObjectFromThriftData(typeof(TPacket), body);
			return ThriftUtils.DecodeMessage(packet) ?? new object();
		}

		byte[] ReadExactly(int count)
		{
			byte[] buffer = new byte[count];
			try { stream.ReadExactly(buffer, 0, count); }
			catch (IOException) { return null; }
			catch (ObjectDisposedException) { return null; }
			return buffer;
		}

		public void Send(object msg)
		{
			TPacket packet = ThriftUtils.EncodeMessage(msg);
			packet.Session_id = SessionId;
			byte[] body = ThriftUtils.ThriftData(packet);
			lock (sendLock)
			{
				try
				{
					stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
					stream.Write(body, 0, body.Length);
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		public void Close() { client.Close(); }
	}
}
