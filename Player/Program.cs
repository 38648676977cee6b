// The start: does the Unity player's part. Loads the first level, runs frames until quit, prints the
// game's log, and reads typed commands in place of touches:
//   click NAME|PATH (a 3D object: a tap where it shows), type NAME TEXT, tap X Y, drag X1 Y1 X2 Y2, show, quit.
// Usage: Player [SERVER_HOST:PORT] [PREFS_FOLDER]   (default 127.0.0.1:8950 and the working folder)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "127.0.0.1:8950", args.Length > 1 ? args[1] : null);
		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) commands.Enqueue(line); commands.Enqueue("quit"); }) { IsBackground = true }.Start();
		while (!Engine.QuitRequested)
		{
			Engine.Tick();
			while (commands.TryDequeue(out string command)) Run(command);
			Thread.Sleep((int)(Engine.FrameStep * 1000));
		}
	}

	/// <summary>Points the game at the server stand-in and the prefs folder, then loads the first level.</summary>
	public static void Start(string server, string prefsFolder)
	{
		Engine.Reset();
		Engine.BuildLevels.Clear();
		Engine.BuildLevels.AddRange(AppController.levelNames);
		// What the build's scenes hold besides the level's own component: the object that builds the level, and the
		// objects the code reaches through their static instance.
		// The saloon's camera stands where its controller's code puts it, facing the row of characters; the two doors that
		// its taps look for stand at the row's right end.
		Engine.LevelContents["SaloonScene"] = new[] { "SaloonSceneManager", "Main Camera/SaloonCameraController", "HideoutEntrance/BoxCollider", "CasinoEntrance/BoxCollider" };
		Engine.LevelPlaces["SaloonScene/Main Camera"] = new[] { new Vector3(0f, 7.4f, 31.1f), new Vector3(0f, 180f, 0f) };
		Engine.LevelPlaces["SaloonScene/HideoutEntrance"] = new[] { new Vector3(5f, 3f, 0f), Vector3.zero };
		Engine.LevelPlaces["SaloonScene/CasinoEntrance"] = new[] { new Vector3(9f, 3f, 0f), Vector3.zero };
		Engine.LevelContents["DuelScene"] = new[] { "DuelManager", "ChallengeAudioController" };
		Engine.LevelContents["ChallengeScene"] = new[] { "ChallengeScene", "ChallengeAudioController" };
		Engine.LevelContents["HolsterScene"] = new[] { "HolsterScene", "ChallengeAudioController" };
		Engine.LevelContents["CASMainGame"] = new[] { "CASMainGameScene", "CASSound" };
		// The store's index buttons are named after the page they open ("Index_<page>").
		foreach (string page in new[] { "gunShop:gun-shop", "generalStore:general-store", "westernWear:western-wear", "barberShop:barber-shop", "indianTrading:indian-trading-post", "wampum:wampum" })
			Engine.ObjectNames["StoreViewController." + page.Split(':')[0] + "IndexButton"] = "Index_" + page.Split(':')[1];
		// The store popup's buttons are named after the handlers they call.
		Engine.ObjectNames["StorePopupController.useButton"] = "UseBtn";
		Engine.ObjectNames["StorePopupController.closeButton"] = "CloseDetailBtn";
		// Wampum is bought through Google billing, as on the Android build (the billing stand-in answers).
		Settings.enableGoogleIAB = true;
		if (prefsFolder != null) PlayerPrefs.Folder = prefsFolder;
		// The desktop player has no Kochava tracker object for LoadingScene to switch on; the game's
		// own switch turns it off.
		PlayerPrefs.SetInt("enableKochava", 0);
		string[] hostPort = server.Split(':');
		string http = "http://" + hostPort[0] + ":" + (int.Parse(hostPort[1]) + 1) + "/";
		Settings.ServerListUrl = http + "serverlist";
		Settings.AccountServiceUrl = http + "account/";
		Application.LoadLevel("LoadingScene");
	}

	/// <summary>A click on a 3D object is a finger's tap where it shows (the `[tap X Y]` that `show` lists).</summary>
	static bool Tap(string nameOrPath)
	{
		foreach (KeyValuePair<GameObject, Vector2> target in Engine.TapTargets())
			if (TypedInput.Matches(target.Key, nameOrPath.Trim('/'))) { FingerGestures.Tap(target.Value); return true; }
		return false;
	}

	/// <summary>One typed command; what it answers goes to standard output. A fault in what the touch runs is logged, as the
	/// engine logs one in an event, and the Player goes on.</summary>
	public static void Run(string command)
	{
		try { RunCommand(command); }
		catch (Exception ex) { Debug.LogException(ex); }
	}

	static void RunCommand(string command)
	{
		string[] words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "click":
				if (words.Length < 2 || !TypedInput.Click(command.Trim().Substring(6).Trim()) && !Tap(command.Trim().Substring(6).Trim())) Console.WriteLine("nothing to click there");
				break;
			case "type":
				if (words.Length < 2 || !TypedInput.Type(words[1], words.Length > 2 ? words[2] : "")) Console.WriteLine("no input there");
				break;
			case "tap":
			case "drag":
				float[] xy = Array.ConvertAll(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1..], float.Parse);
				if (xy.Length == 2) FingerGestures.Tap(new Vector2(xy[0], xy[1]));
				else if (xy.Length == 4) FingerGestures.Drag(new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]));
				break;
			case "show":
				foreach (string line in TypedInput.Show()) Console.WriteLine(line);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: click NAME|PATH, type NAME TEXT, tap X Y, drag X1 Y1 X2 Y2, show, quit");
				break;
		}
	}
}
