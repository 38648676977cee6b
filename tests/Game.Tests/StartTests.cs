using System.IO;
using GameServerStandIn;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void SecondStartSignsInWithTheSavedSessionAndTheSaloonShowsTheServersMoney()
	{
		GameServerHost server = new GameServerHost(GameServerHost.FreePort());
		server.Start();
		string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Path.GetRandomFileName()), playerFolder = PlayerPrefs.Folder;
		Directory.CreateDirectory(folder);
		try
		{
			Program.Start("127.0.0.1:" + server.Port, folder);
			Assert.True(Engine.RunUntil(() => HNSceneManager.instance != null && HNSceneManager.instance.currentScene is SSOLoginSelectScene && HNSceneManager.instance.currentScene.Enable, 600));
			Program.Run("click LoginLater");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "SaloonScene" && TypedInput.Show().Contains("500"), 600));
			PlayerState saved = server.World.FindBySession(PlayerPrefs.GetString("ACCOUNT_SESSION_ID"));
			saved.Player.Money = 750;

			// A new start: no player in memory, the session from the prefs folder.
			UserContext.instance = null;
			Program.Start("127.0.0.1:" + server.Port, folder);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "SaloonScene" && TypedInput.Show().Contains("750"), 600));
			Assert.Equal(saved.Player.Id, UserContext.instance.me.Id);
			Assert.Equal(saved.Player.Name, UserContext.instance.me.Name);
		}
		finally
		{
			Engine.Reset();
			UserContext.instance = null;
			PlayerPrefs.Folder = playerFolder;
			server.Stop();
			Directory.Delete(folder, true);
		}
	}
}
