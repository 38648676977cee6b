// The start: does the Unity player's part. Loads the first level, runs frames until quit, prints the
// game's log, and reads typed commands in place of touches:
//   click NAME|PATH (a 3D object: a tap where it shows), type NAME TEXT, slide NAME 0..1 (a slider's thumb dragged there),
//   tap X Y, drag X1 Y1 X2 Y2, show, quit;
//   notify JSON (a push arrives while the game is in front), notify-open JSON (its notification is tapped).
// Usage: Player [SERVER_HOST:PORT] [PREFS_FOLDER]   (default 127.0.0.1:8950 and the working folder)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using NGUI.StandIn;
using PushNotifications.StandIn;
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
		// The hideout is a street like the saloon's: its camera stands as the saloon's; the door (gang name, settings or
		// join) at the street's right end, the page buttons on the row of members (the next one's x is the code's).
		Engine.LevelContents["HideoutScene"] = new[] { "HideoutScene", "Main Camera/Camera" };
		Engine.LevelPlaces["HideoutScene/Main Camera"] = new[] { new Vector3(0f, 7.4f, 31.1f), new Vector3(0f, 180f, 0f) };
		Engine.LevelPlaces["HideoutScene/door"] = new[] { new Vector3(8f, 3f, 0f), Vector3.zero };
		Engine.LevelPlaces["HideoutScene/previousPageButton"] = new[] { new Vector3(4f, 1f, 0.65f), Vector3.zero };
		Engine.LevelPlaces["HideoutScene/nextPageButton"] = new[] { new Vector3(-100f, 1f, 0.65f), Vector3.zero };
		// The sign-up stage's camera faces the two characters that stand, turned to it, at the stage's centre.
		Engine.LevelContents["SignUp3DScene"] = new[] { "SignUp3DScene", "Main Camera/Camera" };
		Engine.LevelPlaces["SignUp3DScene/Main Camera"] = Engine.LevelPlaces["SignUp3DScene/renderCamera"] = new[] { new Vector3(0f, 5.5f, -30f), Vector3.zero };
		// The duel's player faces the opponent from so far (40) that the stretch the opponent walks (x -9 to 22, as his
		// controller bounds it) lies within the aim's turn (30 degrees each way); his eyes are as high as the duel's items aim
		// on the opponent (4.6 above his feet), so that the phone held up (tilt 0 -0.7 -0.7) looks at the opponent's body.
		Engine.LevelPlaces["Duel/Player"] = new[] { new Vector3(0f, 4.6f, -40f), Vector3.zero };
		// The duel's GUI camera stands at the viewport's centre, where its crosshair is drawn (its x is the crosshair's).
		Engine.LevelPlaces["NGUI/DuelScene/GUICamera"] = new[] { new Vector3(0.5f, 0.5f, 0f), Vector3.zero };
		// The saloon's practice target is a board on a post that takes a tap.
		Engine.LevelContents["NGUI/Practice"] = new[] { "Target/BoxCollider" };
		Engine.LevelPlaces["NGUI/Practice/Target"] = new[] { new Vector3(0f, 2.9f, 0f), Vector3.zero };
		// The practice's boards each hold, on a child (PracticeDuelScene.GetOpponentForHit), the collider that a shot hits, tagged
		// and named as an avatar's body part (PlayerController.Shoot): the box that the code bounds a figure with.
		Engine.LevelContents["Duel/CardboardOpponent"] = new[] { "g_Chest_collider/BoxCollider tag=AvatarCollider" };
		Engine.LevelPlaces["Duel/CardboardOpponent/g_Chest_collider"] = new[] { GameUtils.AVATAR_LOCALBOUNDS_CENTER, Vector3.zero, GameUtils.AVATAR_LOCALBOUNDS_SIZE };
		Engine.LevelContents["DuelScene"] = new[] { "DuelManager", "ChallengeAudioController" };
		Engine.LevelContents["ChallengeScene"] = new[] { "ChallengeAudioController", "ChallengeScene" };
		// The challenge and the duel's run button take a touch by the name of the object touched.
		Engine.PlaceholderNames["ChallengeScene.fightButton"] = "Button - Fight";
		Engine.PlaceholderNames["ChallengeScene.runButton"] = "Button - Run";
		Engine.PlaceholderNames["RunButtonController.btn"] = "Run";
		Engine.PlaceholderNames["ChallengeScene.openWeaponSelector"] = "Button - OpenWeaponSelector";
		Engine.PlaceholderNames["ChallengeScene.openItemSelector"] = "Button - OpenItemSelector";
		// The challenge's weapon displayer is the weapon's (weaponOrItem; the item displayer's is left false).
		Engine.EditorFields["ChallengeScene.weaponDisplayer"] = new[] { "weaponDisplayer weaponOrItem=True" };
		// The challenge's weapons and items to pick from take a touch.
		Engine.PrefabContents["NGUI/ChallengeSelectableObject"] = new[] { "BoxCollider" };
		// A weapon takes the duel's GUI, and its reload indicators' manager, when the duel gives it one.
		Engine.LeftEmpty.Add("Weapon.guiScript");
		Engine.LeftEmpty.Add("Weapon.reloadIndicatorManager");
		// The revolver's prefab holds the revolver, whose chamber holds its six bullets, and its reload indicators' prefab their
		// manager, which takes the duel's revolver.
		Engine.PrefabContents["DuelWeapon/RevolverPrefab"] = new[] { "WeaponRevolver" };
		Engine.EditorFields["WeaponRevolver.chamber"] = new[] { "chamber", "bullet0", "bullet1", "bullet2", "bullet3", "bullet4", "bullet5" };
		Engine.PrefabContents["DuelWeapon/RevolverIndicatorManagerPrefab"] = new[] { "RevolverReloadIndicatorManager" };
		Engine.LeftEmpty.Add("RevolverReloadIndicatorManager.gun");
		// The long rifle's prefab holds the rifle, and its reload indicators' prefab their manager, which takes the duel's rifle; its
		// one indicator, at the rifle's trap door, shows at its own size and tells the manager of a touch, as the revolver's do.
		Engine.PrefabContents["DuelWeapon/RiflePrefab"] = new[] { "WeaponRifle" };
		Engine.PrefabContents["DuelWeapon/RifleIndicatorManagerPrefab"] = new[] { "RifleReloadIndicatorManager indicatorScaleFactor=1" };
		Engine.LeftEmpty.Add("RifleReloadIndicatorManager.gun");
		Engine.EditorFields["RifleReloadIndicatorManager.indicatorPrefab"] = new[] { "indicatorPrefab BaseReloadIndicatorController" };
		Engine.LevelContents["HolsterScene"] = new[] { "HolsterScene", "ChallengeAudioController" };
		Engine.LevelContents["CASMainGame"] = new[] { "CASMainGameScene", "CASSound" };
		// The saloon's theater carries the reward videos' sign (Movies).
		Engine.PrefabContents["Saloon/theater"] = new[] { "Movies" };
		// What the editor set on the prefabs' fields that the code doesn't tell: the competition bar is touched as the ladder bar it
		// stands for.
		Engine.EditorFields["NavigationBarViewController.competitionBarButton"] = new[] { "LadderBar" };
		// The saloon's mission boards: one for each mission slot, and the board that buys the day's missions (an empty slot).
		Engine.EditorFields["SaloonMissionListBoard.missionBoards"] = new[] { "MissionBoard missionBoardSlot=0 @-19,13,0", "MissionBoard missionBoardSlot=1 @-15,13,0", "MissionBoard missionBoardSlot=2 @-11,13,0" };
		Engine.EditorFields["SaloonMissionListBoard.batchBuyMissisonBoard"] = new[] { "MissionBoard EmptyMissionBoardController missionBoardSlot=3 @-15,13,0" };
		Engine.EditorFields["MissionListBoard.missionBoards"] = new[] { "MissionBoard MissionBoard MissionBoardController missionBoardSlot=0", "MissionBoard MissionBoard MissionBoardController missionBoardSlot=1", "MissionBoard MissionBoard MissionBoardController missionBoardSlot=2" };
		// The mission detail's rows for the conditions before the goal and the boss.
		foreach (string rows in new[] { "conditionDescs", "conditionUnchecks", "conditionChecks", "conditionArrows" })
			Engine.EditorFields["MissionDetailDialog." + rows] = new[] { rows + "1", rows + "2", rows + "3" };
		// The casino table store's category buttons, each holding its icon (one for each category of its items file).
		Engine.EditorFields["CASInGameStorePopOverViewController.categoryIconSprites"] = new[] { "Category1/Icon", "Category2/Icon" };
		// The store's index buttons are named after the page they open ("Index_<page>").
		foreach (string page in new[] { "gunShop:gun-shop", "generalStore:general-store", "westernWear:western-wear", "barberShop:barber-shop", "indianTrading:indian-trading-post", "wampum:wampum" })
			Engine.PlaceholderNames["StoreViewController." + page.Split(':')[0] + "IndexButton"] = "Index_" + page.Split(':')[1];
		// The opponent detail's buttons that its lock tells by name (OnLock), each calling its handler (ShitlistButton: OnShitlist).
		foreach (string button in new[] { "shitlistCheckbox:ShitlistButton", "blockCheckbox:BlockButton", "stealGoldButton:StealGoldButton", "viewRankingButton:ViewRankingButton", "viewShitistButton:ViewShitlistButton" })
			Engine.PlaceholderNames["OpponentDetailSceneViewController." + button.Split(':')[0]] = button.Split(':')[1];
		// A locked index button's lock is its child "Lock" (HNViewController.LockButton shows it).
		Engine.PlaceholderNames["StoreViewController.gunShopIndexLock"] = "Index_gun-shop/Lock";
		Engine.PlaceholderNames["StoreViewController.indianTradingIndexLock"] = "Index_indian-trading-post/Lock";
		// The store popup's buttons are named after the handlers they call.
		Engine.PlaceholderNames["StorePopupController.useButton"] = "UseBtn";
		Engine.PlaceholderNames["StorePopupController.closeButton"] = "CloseDetailBtn";
		// So are the purchase screen's (PurchaseScene.HandleUIEventWithObject).
		Engine.PlaceholderNames["PurchaseSceneViewController.freeWampumBtn"] = "GetFree";
		Engine.PlaceholderNames["PurchaseSceneViewController.backBtn"] = "Wait";
		// Wampum is bought through Google billing, as on the Android build (the billing stand-in answers).
		Settings.enableGoogleIAB = true;
		if (prefsFolder != null) PlayerPrefs.Folder = prefsFolder;
		// The desktop player has no Kochava tracker object for LoadingScene to switch on; the game's
		// own switch turns it off.
		PlayerPrefs.SetInt("enableKochava", 0);
		// The phone's push notifications, which the game reaches through the Java bridge.
		PushService.Install();
		string[] hostPort = server.Split(':');
		string http = "http://" + hostPort[0] + ":" + (int.Parse(hostPort[1]) + 1) + "/";
		Settings.ServerListUrl = http + "serverlist";
		Settings.AccountServiceUrl = http + "account/";
		// The server lists the testing tools offer.
		Settings.IPCandidate = new[] { Settings.ServerListUrl };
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
			case "slide":
				if (words.Length < 3 || !float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value)
					|| !TypedInput.Slide(words[1], value)) Console.WriteLine("no slider there");
				break;
			case "tap":
			case "drag":
				float[] xy = Array.ConvertAll(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1..], float.Parse);
				if (xy.Length == 2) FingerGestures.Tap(new Vector2(xy[0], xy[1]));
				else if (xy.Length == 4) FingerGestures.Drag(new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]));
				break;
			case "tilt":
				float[] a = Array.ConvertAll(command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1..], float.Parse);
				if (a.Length == 3) Engine.Acceleration = new Vector3(a[0], a[1], a[2]);
				break;
			case "show":
				foreach (string line in TypedInput.Show()) Console.WriteLine(line);
				break;
			case "notify":
			case "notify-open":
				string json = command.Trim().Substring(words[0].Length).Trim();
				if (words[0] == "notify") PushService.Current.Deliver(json); else PushService.Current.Open(json);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: click NAME|PATH, type NAME TEXT, slide NAME 0..1, tap X Y, drag X1 Y1 X2 Y2, tilt X Y Z, show, notify JSON, notify-open JSON, quit");
				break;
		}
	}
}
