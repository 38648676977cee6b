using System.IO;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The Player's start for a test: a server stand-in on a free port and a new player who signs up and reaches the saloon.</summary>
public static class PlayerStart
{
	/// <summary>The server stand-in; its new players start the tutorial at that step ("end": done, as a returning player who finished it).</summary>
	public static GameServerHost Server(string newPlayersTutorialStep = "end")
	{
		GameServerHost server = new GameServerHost(GameServerHost.FreePort());
		server.World.NewPlayerTutorialStep = newPlayersTutorialStep;
		server.Start();
		return server;
	}

	/// <summary>Ends the run as a quitting Player does: the game lets go of its connection before the server stops.</summary>
	public static void Stop(GameServerHost server)
	{
		if (SocketsManager.instance != null) SocketsManager.instance.DisconnectFromServer();
		Engine.Reset();
		server.Stop();
	}

	/// <summary>Starts the Player as a new process would (no player in memory, a new prefs folder).</summary>
	public static void Start(GameServerHost server, string prefsFolder = null)
	{
		Start(server.Port, prefsFolder);
	}

	/// <summary>The same on a port where no server may listen yet.</summary>
	public static void Start(int port, string prefsFolder = null)
	{
		// The last run lets go of its connection as its process would, before its main-thread calls are dropped: a socket
		// left open told the next run that it was lost once the server stopped.
		if (SocketsManager.instance != null) SocketsManager.instance.DisconnectFromServer();
		AlertDialogModule.ClearAllData();
		UserContext.instance = null;
		AccountManageScene.situation = AccountUtils.SITUATION.PRE_PLAY;
		// Nor calls that the last run's sockets queued for the main thread (a late "connection lost").
		ThreadScheduler.RemoveInvocations(i => true);
		HNPlayerStateManager.Reset();
		// Nor the Facebook connector, made with the last run's objects, nor the sign-in module with the last run's listeners
		// and pending Facebook link.
		typeof(HNFacebookConnectorWrapper).GetField("_connector", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		DuelContext.Reset();
		// Nor gesture listeners of a duel that the last run left midway (a duel lets go of them only as it ends).
		foreach (System.Reflection.FieldInfo field in typeof(FingerGestures).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
			if (typeof(System.Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
		// A new process has no item catalog in memory yet.
		foreach (string name in new[] { "itemConfig", "localData", "localVersion" })
		{
			System.Reflection.FieldInfo field = typeof(ItemConfigManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			field.SetValue(null, field.FieldType == typeof(int) ? (object)0 : null);
		}
		typeof(SignInModule).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// Nor the saloon row's shift for the last run's bosses, nor what its missions noted (the last server's mission ids
		// start at 1 too).
		SaloonCharacterManager.POSITION_BASE = SaloonCharacterManager.DEFAULT_POSITION_BASE;
		MissionScene.needAskForNewMissions = true;
		MissionDetailDialog.deletedMissionID = -1;
		Program.Start("127.0.0.1:" + port, prefsFolder ?? Directory.CreateTempSubdirectory("prefs-").FullName);
	}

	/// <summary>A new player: log in later, then the saloon until its Begin has run.</summary>
	public static void NewPlayerInSaloon(GameServerHost server)
	{
		Start(server);
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable));
		Program.Run("click LoginLater");
		Assert.True(Engine.RunUntil(() => SaloonScene.instance != null && Object.FindObjectOfType<Practice>() != null && SaloonScene.instance.Enable));
	}
}
