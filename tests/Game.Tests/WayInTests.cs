using System;
using System.IO;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WayInTests
{
	static string NewPrefsFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "wayin-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	[Fact]
	public void ANewPlayerReachesTheLoginSelectScreenAndTheClockIsSynced()
	{
		int port = GameServerHost.FreePort();
		GameServerHost server = new GameServerHost(port);
		server.World.ClockOffset = 3600;
		server.Start();
		try
		{
			global::Program.Start("127.0.0.1:" + port, NewPrefsFolder());
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<SSOLoginSelectScene>() != null));
			Assert.Contains("[click] LoginLater", TypedInput.Show());
			Assert.Contains("[click] LoginEmail", TypedInput.Show());

			// Five SYNC_TIME pings answered by a server whose clock runs an hour ahead.
			Assert.True(Engine.RunUntil(() => Math.Abs(SocketsManager.instance.curSocket.serverTimeOffset - 3600) < 1, 600));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void WithTheServerDownTheGameShowsItsConnectionErrorAndRetriesOnceItIsUp()
	{
		int port = GameServerHost.FreePort();
		global::Program.Start("127.0.0.1:" + port, NewPrefsFolder());
		Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("Cannot connect") && TypedInput.Show().Contains("[click] Button_Try again")));
		Assert.Null(UnityEngine.Object.FindObjectOfType<SSOLoginSelectScene>());

		GameServerHost server = new GameServerHost(port);
		server.Start();
		try
		{
			global::Program.Run("click Button_Try again");
			Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<SSOLoginSelectScene>() != null));
			Assert.DoesNotContain("Cannot connect", TypedInput.Show());
		}
		finally
		{
			server.Stop();
		}
	}
}
