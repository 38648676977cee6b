/*
 * Tests the Android purchase flow, in-game link handling and crash reporting without a game
 * server. The constructor resets the engine and alerts, points PlayerPrefs at a fresh temporary
 * folder, turns Google billing on and creates the signed-in user context. Dispose turns billing
 * off again, since xUnit builds a new instance for each test. OpenPurchaseScreen seeds a
 * one-product catalogue, opens the purchase scene and taps the product, leaving the scene disabled
 * while the transaction waits on the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlatformTests : IDisposable
{
	class Broken : MonoBehaviour
	{
		/// <summary>
		/// Throws on every frame, giving the crash manager an unhandled exception to record.
		/// </summary>
		void Update() { throw new InvalidOperationException("saddle slipped"); }
	}

	// Signed in on the Android build: Google billing on.
	public PlatformTests()
	{
		Engine.Reset();
		AlertDialogModule.ClearAllData();
		PlayerPrefs.Folder = Directory.CreateTempSubdirectory().FullName;
		Settings.enableGoogleIAB = true;
		new UserContext(new HNPlayer { Id = 7, Level = 3, Wampum = 40 });
	}

	public void Dispose()
	{
		Settings.enableGoogleIAB = false;
	}

	static string CaptureLog(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	// The shipped code has no source for the wampum catalogue, so the test gives it: wid 1 is the
	// store's wampum_100.
	static GoogleIABScene OpenPurchaseScreen()
	{
		AppController app = AppController.instance;
		Engine.Tick();
		app.wProductHelper.WProductsList.Add(new TWampum { Wid = "1", Quantity = 100 });
		app.googleIABHelper.WProductIds = new Dictionary<string, string> { { "1", "wampum_100" } };
		PurchaseScene.Open(false);
		Engine.RunUntil(() => HNSceneManager.instance.currentScene is GoogleIABScene && HNSceneManager.instance.currentScene.Enable);
		GoogleIABScene scene = (GoogleIABScene)HNSceneManager.instance.currentScene;
		// Tapping the product disables the scene while it waits for the server's answer to the
		// start of the transaction.
		scene.viewController.OnClickWithObject(GameObject.Find("Product-1"));
		Assert.False(scene.Enable);
		return scene;
	}

	[Fact]
	public void AStartRefusedByTheServerShowsItsReasonAndBuysNothing()
	{
		GoogleIABScene scene = OpenPurchaseScreen();
		string log = CaptureLog(() =>
		{
			// A FAILURE start result re-enables the scene and shows the server's Desc; no
			// purchaseFailedEvent may appear in the log.
			scene.OnIABv3StartTransactionResponseMessage(new IABv3StartTransactionResponseMessage { Result_code = IAB_START_TRANS_CODE.FAILURE, Desc = "Store closed" });
			Engine.Tick(5);
		});
		Assert.True(scene.Enable);
		Assert.Contains("Store closed", TypedInput.Show());
		Assert.DoesNotContain("purchaseFailedEvent", log);
	}

	[Fact]
	public void APostmasterLinkOpensTheScreenItNames()
	{
		// The delegate is set by hand so that the redirect to GetWampumScene has an opener to
		// call.
		HNSceneDelegates.openGetWampumScene = PurchaseScene.Open;
		TelegramListScene.OpenScene(HNSceneManager.SCENE_TRANSITION.NONE, false);
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is TelegramListScene && HNSceneManager.instance.currentScene.Enable));

		// What a postmaster telegram's cell sends when its linked content is touched.
		Messenger.Broadcast<string>(MessengerEventType.TELEGRAM_URL_NAV_EVENT, Uri.EscapeDataString("redirect://screen/GetWampumScene"));
		// The link arrives escaped, as the cell sends it. It still opens the purchase scene, and
		// initWithOutOfWampum stays false.
		Assert.True(Engine.RunUntil(() => HNSceneManager.instance.currentScene is GoogleIABScene));
		Assert.False(((PurchaseScene)HNSceneManager.instance.currentScene).initWithOutOfWampum);
	}

	[Fact]
	public void OtherLinksQuitOrGoToTheSystemAndBadOnesAreDropped()
	{
		string log = CaptureLog(() =>
		{
			GenericUrlHandler.HandleUrl("not a link", "TelegramListScene");
			GenericUrlHandler.HandleUrl("http://example.com/news", "TelegramListScene");
			GenericUrlHandler.HandleUrl("androidmarket://details?id=x", "TelegramListScene");
		});
		Assert.Contains("Warning: System.UriFormatException", log);
		Assert.Contains("OpenURL http://example.com/news", log);
		Assert.DoesNotContain("market://", log);
		Assert.False(Engine.QuitRequested);

		GenericUrlHandler.HandleUrl("redirect://quit", "TelegramListScene");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CrashManagerRecordsAnExceptionOnceTheCrashReporterHasCalledBack()
	{
		string reports = Directory.CreateTempSubdirectory().FullName;
		CrashManager.AppIdentifier = Settings.AppId;
		CrashManager crash = AppController.instance.gameObject.AddComponent<CrashManager>();
		// The crash reporter's files folder, which its Java side gives on a phone.
		typeof(CrashManagerPlugin).GetProperty("FILES_PATH").SetValue(null, reports);
		new GameObject("Broken").AddComponent<Broken>();
		try
		{
			// Before RegisterExceptionHandlers is sent, the exception from Broken's update writes
			// no report.
			Engine.Tick();
			Assert.Empty(Directory.GetFiles(reports));

			AppController.instance.gameObject.SendMessage("RegisterExceptionHandlers", "");
			Engine.Tick();
			// After registration, one frame yields exactly one .stacktrace file holding the
			// message and the throwing frame, with a .user file beside it holding the device id.
			string trace = Assert.Single(Directory.GetFiles(reports, "*.stacktrace"));
			string report = File.ReadAllText(trace);
			Assert.Contains("saddle slipped\n  at PlatformTests.Broken.Update()", report);
			Assert.Contains("(unknown:unknown)\n", report);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, File.ReadAllText(Path.ChangeExtension(trace, ".user")));
		}
		finally
		{
			// The AppDomain handler and the static identifier outlive the test, so both are undone
			// here.
			AppDomain.CurrentDomain.UnhandledException -= crash.OnUnresolvedException;
			CrashManager.AppIdentifier = null;
		}
	}
}
