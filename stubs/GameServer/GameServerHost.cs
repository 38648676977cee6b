// Stand-in for the game server: listens on 127.0.0.1 for the game's TCP connection (PORT) and serves
// the server list and the account service over HTTP (PORT + 1). Not a rebuild of the real server:
// it keeps a small state in memory and answers each request from what the request carries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
	public class GameServerHost
	{
		readonly TcpListener listener;
		readonly HttpListener http = new HttpListener();
		readonly List<Connection> connections = new List<Connection>();
		public readonly World World = new World();
		public readonly AccountService Accounts = new AccountService();
		public int Port { get; private set; }
		public int HttpPort { get { return Port + 1; } }

		public GameServerHost(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
			http.Start();
			new Thread(AcceptLoop) { IsBackground = true }.Start();
			new Thread(HttpLoop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			http.Close();
			lock (connections) foreach (Connection c in connections) c.Close();
		}

		/// <summary>A free local port pair for a server started in-process.</summary>
		public static int FreePort()
		{
			for (int i = 0; i < 20; i++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				try { TcpListener next = new TcpListener(IPAddress.Loopback, port + 1); next.Start(); next.Stop(); return port; }
				catch (SocketException) { }
			}
			throw new InvalidOperationException("no free port pair");
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
				Connection c = new Connection(client);
				lock (connections) connections.Add(c);
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		}

		void Serve(Connection c)
		{
			Handlers handlers = new Handlers(World, Accounts, c);
			handlers.OnConnected();
			while (true)
			{
				object msg = c.Receive();
				if (msg == null) break;
				MethodInfo m = typeof(Handlers).GetMethod("On" + msg.GetType().Name);
				if (m == null) { Console.WriteLine("[server] no answer for " + msg.GetType().Name); continue; }
				try { m.Invoke(handlers, new[] { msg }); }
				catch (TargetInvocationException ex) { Console.WriteLine("[server] " + ex.InnerException); }
			}
			lock (connections)
			{
				connections.Remove(c);
				// A player who signed in again on another connection stays online.
				if (c.Player != null && !connections.Any(o => o.Player == c.Player)) World.SetState(c.Player, PLAYER_STATE.OFFLINE);
			}
			c.Close();
		}

		void HttpLoop()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = http.GetContext(); } catch (Exception) { return; }
				string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				string answer;
				if (ctx.Request.Url.AbsolutePath == "/serverlist")
				{
					ctx.Response.AddHeader("Cache-Control", "max-age=60");
					answer = "{\"brokerList\": {\"127.0.0.1:" + Port + "\": 1}}";
				}
				else answer = Accounts.Answer(ctx.Request.Url.AbsolutePath, body);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				ctx.Response.ContentType = "application/json";
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}
	}
}
