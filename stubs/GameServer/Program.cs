// Stand-in for the game server: `dotnet run --project stubs/GameServer -- PORT` serves the game on
// 127.0.0.1:PORT and its HTTP side (server list, account service) on PORT + 1, until stopped;
// `-- PORT tutorial=STEP` starts new players at that tutorial step (`tutorial=end`: the tutorial done).
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8950;
			GameServerHost host = new GameServerHost(port);
			if (args.Length > 1 && args[1].StartsWith("tutorial=")) host.World.NewPlayerTutorialStep = args[1].Substring(9);
			host.Start();
			Console.WriteLine("Game server stand-in on 127.0.0.1:" + host.Port + " (HTTP " + host.HttpPort + ")");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
