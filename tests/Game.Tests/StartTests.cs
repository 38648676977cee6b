/*
 * Drives the game from a cold start against a local game server on a free port and checks the
 * first screens it reaches. Each test starts the player with a prefs folder, then lets
 * Engine.RunUntil pump the game until a condition holds over the scene manager, the loaded level
 * or TypedInput's screen listing. Player and server are always stopped in a finally block. The
 * second test reuses one prefs folder across two starts, so the saved session carries the sign-in.
 */
using System;
using System.IO;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Each call gives a fresh, empty folder, so a start with it has no saved session and behaves
	/// as a first start.
	/// </summary>
	static string NewPrefsFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		return folder;
	}

	static bool LoginSelectShown()
	{
		// The null check lets this be polled before the scene manager exists; a scene that is
		// current but not yet enabled doesn't count.
		return HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable;
	}

	[Fact]
	public void ANewPlayerReachesTheLoginSelectScreenAndTheClockIsSynced()
	{
		GameServerHost server = new GameServerHost(GameServerHost.FreePort());
		// Set before Start, so the offset is in place before any client connects.
		server.World.ClockOffset = 3600;
		server.Start();
		try
		{
			PlayerStart.Start(server, NewPrefsFolder());
			Assert.True(Engine.RunUntil(LoginSelectShown));
			// Both sign-in choices must be offered as clickable items.
			Assert.Contains("[click] LoginLater", TypedInput.Show());
			Assert.Contains("[click] LoginEmail", TypedInput.Show());

			// Five SYNC_TIME pings answered by a server whose clock runs an hour ahead.
			Assert.True(Engine.RunUntil(() => Math.Abs(SocketsManager.instance.curSocket.serverTimeOffset - 3600) < 1));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}

	[Fact]
	public void SecondStartSignsInWithTheSavedSessionAndTheSaloonShowsTheServersMoney()
	{
		GameServerHost server = new GameServerHost(GameServerHost.FreePort());
		server.Start();
		// The current prefs folder is kept so the finally block can put it back.
		string folder = NewPrefsFolder(), playerFolder = PlayerPrefs.Folder;
		try
		{
			PlayerStart.Start(server, folder);
			Assert.True(Engine.RunUntil(LoginSelectShown));
			Program.Run("click LoginLater");
			// A new player's saloon shows 500, the money the server gave it.
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "SaloonScene" && TypedInput.Show().Contains("500")));
			// The session id that the first start saved in the prefs finds the player's server
			// record. Raising its money to 750 there lets the second start prove it loaded fresh
			// data.
			PlayerState saved = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
			saved.Player.Money = 750;

			// A new start: no player in memory, the session from the prefs folder.
			PlayerStart.Start(server, folder);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "SaloonScene" && TypedInput.Show().Contains("750")));
			// Same id and name show the saved account was signed into, not a new one.
			Assert.Equal(saved.Player.Id, UserContext.instance.me.Id);
			Assert.Equal(saved.Player.Name, UserContext.instance.me.Name);
		}
		finally
		{
			PlayerStart.Stop(server);
			// Clearing the signed-in player keeps it from carrying into other tests.
			UserContext.instance = null;
			PlayerPrefs.Folder = playerFolder;
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void WithTheServerDownTheGameShowsItsConnectionErrorAndRetriesOnceItIsUp()
	{
		int port = GameServerHost.FreePort();
		// Nothing listens on this port yet, so the connection fails.
		PlayerStart.Start(port, NewPrefsFolder());
		Assert.True(Engine.RunUntil(() => TypedInput.Show().Contains("Cannot connect") && TypedInput.Show().Contains("[click] Button_Try again")));
		Assert.False(LoginSelectShown());

		// The server is started on the same port only now, so the retry finds it up.
		GameServerHost server = new GameServerHost(port);
		server.Start();
		try
		{
			Program.Run("click Button_Try again");
			// The alert pops off in its own time.
			Assert.True(Engine.RunUntil(() => LoginSelectShown() && !TypedInput.Show().Contains("Cannot connect")));
		}
		finally
		{
			PlayerStart.Stop(server);
		}
	}
}
