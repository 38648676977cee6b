/*
 * Exercises the scene stack, the alert queue and the overlay masks directly, without a game
 * server. Each test resets the engine and alert data through NewGame, opens scenes by their static
 * Open methods and advances frames with Engine.Tick or Engine.RunUntil until a condition holds. A
 * scene pushed onto HNSceneManager stays hidden until it is ready, then becomes the current scene
 * and joins the socket message-handler chain. Popping it returns to the scene below. Alerts queue
 * one behind another, and the loading, block and tutorial masks cover the current scene.
 */
using System.Linq;
using System.Collections.Generic;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Engine.Reset and AlertDialogModule.ClearAllData run first so that no scene or queued dialog
	/// carries over from an earlier test; the scene manager is then read off the fresh
	/// AppController.
	/// </summary>
	static HNSceneManager NewGame()
	{
		Engine.Reset();
		AlertDialogModule.ClearAllData();
		return AppController.instance.GetComponent<HNSceneManager>();
	}

	/// <summary>
	/// currentScene is read right after Open, so the pushed scene is captured before it is shown;
	/// RunUntil then waits frames until it is enabled and fails the test if it never is.
	/// </summary>
	static HNScene OpenCredits(HNSceneManager manager)
	{
		CreditsScene.Open();
		HNScene scene = manager.currentScene;
		Assert.True(Engine.RunUntil(() => scene.Enable));
		return scene;
	}

	[Fact]
	public void APushedSceneAppearsOnceReadyAndPoppingItReturnsToThePreviousOne()
	{
		HNSceneManager manager = NewGame();
		HNScene credits = OpenCredits(manager);
		Assert.Equal(HNScene.ViewState.Visable, credits.viewState);

		// The settings screen's back button, as the editor made it.
		WWWResourceManager.Instance().GetNGUIPrefab("SaloonGui", "NotiSettings").transform.Find("Back").GetComponent<BoxCollider>();
		NotiSettingsScene.Open(new GetAPNSettingsInfoResponseMessage { Apns_info = new List<TAPNsList>(), Off_apns = new List<APNS_TYPE>() });
		HNScene settings = manager.currentScene;
		// Clearing isReadyToShow right after the push holds the transition back: twenty frames
		// later neither the new scene nor the covered credits scene is enabled, so the switch
		// waits on readiness, not on a frame count.
		settings.isReadyToShow = false;
		Engine.Tick(20);
		Assert.False(credits.Enable);
		Assert.False(settings.Enable);
		Assert.NotEqual(HNScene.ViewState.Visable, settings.viewState);

		settings.isReadyToShow = true;
		Assert.True(Engine.RunUntil(() => settings.Enable));
		Assert.Equal(HNScene.ViewState.Visable, settings.viewState);
		Assert.Equal(HNScene.ViewState.INVISIBLE, credits.viewState);
		// The open screen takes the server's answers: it is in the message-handler chain.
		object handler = settings;
		Assert.Contains(SocketsManager.instance.messageHandlerChain.Cast<object>(), h => ReferenceEquals(h, handler));

		// Back pops the settings scene; afterwards the == null check is true because the scene
		// object has been destroyed, and its handler is gone from the chain.
		Assert.True(TypedInput.Click("Back"));
		Assert.True(Engine.RunUntil(() => manager.currentScene == credits && credits.Enable));
		Assert.True(settings == null);
		Assert.DoesNotContain(SocketsManager.instance.messageHandlerChain.Cast<object>(), h => ReferenceEquals(h, handler));
		Assert.Equal(HNScene.ViewState.Visable, credits.viewState);
	}

	[Fact]
	public void PastSixScenesTheOldestAutoDeletableOnesArePopped()
	{
		HNSceneManager manager = NewGame();
		List<HNScene> scenes = new List<HNScene> { OpenCredits(manager) };
		((HNNGUIScene)scenes[0]).bDisableAutoDeleted = true;
		// The first scene has bDisableAutoDeleted set. Once eight are open, the trim passes over
		// it and pops the two oldest after it, scenes 1 and 2, leaving six: the protected first
		// one and the five newest.
		for (int i = 1; i < 8; i++) scenes.Add(OpenCredits(manager));
		// One extra frame is given before checking which scenes survived the trim.
		Engine.Tick();

		Assert.False(scenes[0] == null);
		Assert.True(scenes[1] == null && scenes[2] == null);
		Assert.DoesNotContain(scenes.GetRange(3, 5), s => s == null);
		Assert.Same(scenes[7], manager.currentScene);
		// GetPrevScene is the scene just below the top, so the order of the remaining scenes is
		// intact after the pops.
		Assert.Same(scenes[6], manager.GetPrevScene());
	}

	[Fact]
	public void AnAlertShowsItsTextsAnswersTheClickedButtonAndTheNextAlertWaitsForIt()
	{
		NewGame();
		List<string> clicked = new List<string>();
		// Both alerts are queued at once; the second one's texts must stay off the screen until
		// the first is answered.
		AlertDialogModule.Alert("Sell?", "Sell the hat for 5 gold", "No", "Yes", (button, input, context) => clicked.Add(button));
		AlertDialogModule.Alert("Done", "Hat sold", "OK", null, (button, input, context) => clicked.Add(button));
		Assert.True(Engine.RunUntil(() => AlertDialogModule.CurrentAlerting));
		List<string> shown = TypedInput.Show();
		Assert.Subset(new HashSet<string>(shown), new HashSet<string> { "Sell?", "Sell the hat for 5 gold", "Yes", "No" });
		Assert.DoesNotContain("Hat sold", shown);

		// The click reaches the callback with the button's text, Yes, before the queued alert is
		// shown.
		Assert.True(TypedInput.Click("Button_Yes"));
		Assert.Equal(new[] { "Yes" }, clicked);
		Assert.True(Engine.RunUntil(() => AlertDialogModule.CurrentAlerting && TypedInput.Show().Contains("Hat sold")));
		Assert.DoesNotContain("Sell?", TypedInput.Show());

		// OnCancelButton answers the open alert through its cancel button, here OK, the second
		// alert's only button; with nothing else queued, Alerting then clears.
		AlertDialogModule.OnCancelButton();
		Assert.Equal(new[] { "Yes", "OK" }, clicked);
		Assert.True(Engine.RunUntil(() => !AlertDialogModule.Alerting));
		Assert.DoesNotContain("Hat sold", TypedInput.Show());
	}

	[Fact]
	public void MasksShowAndHideOverTheSceneAndTheTutorialMaskHighlightsItsObject()
	{
		HNSceneManager manager = NewGame();
		HNScene scene = OpenCredits(manager);

		// Show with its flags true puts the loading mask up within a few frames, Hide takes it
		// down at once, and Show with every flag false leaves it hidden even after a frame.
		LoadingMask.Instance.Show(true, true);
		Engine.Tick(3);
		Assert.True(LoadingMask.Instance.gameObject.activeInHierarchy);
		LoadingMask.Instance.Hide();
		Assert.False(LoadingMask.Instance.gameObject.activeInHierarchy);
		LoadingMask.Instance.Show(false, false, false);
		Engine.Tick();
		Assert.False(LoadingMask.Instance.gameObject.activeInHierarchy);

		// Block puts the block mask at the origin over the scene; Unblock(true) removes it and
		// turns the scene's Enable back on, here after it was switched off by hand.
		scene.Block();
		Assert.True(BlockMask.Instance.gameObject.activeInHierarchy);
		Assert.Equal(Vector3.zero, BlockMask.Instance.root.transform.localPosition);
		scene.Enable = false;
		scene.Unblock(true);
		Assert.False(BlockMask.Instance.gameObject.activeInHierarchy);
		Assert.True(scene.Enable);

		GameObject button = new GameObject("Fight");
		button.transform.position = new Vector3(2f, 1f, 10f);
		button.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		Camera camera = manager.GetNGUISceneCamera();
		// The side masks are sized from the button's screen point, scaled to manualScreenSize,
		// less half the collider. The left mask's x scale is screen x times manualScreenSize.x
		// over Screen.width, minus 50 for the 100-wide collider. The bottom mask's y scale takes
		// 20 off for the 40-high one.
		TutorialMask.Instance.Show(button, camera, true);
		Engine.Tick();
		TutorialMaskViewController mask = TutorialMask.Instance.GetComponentInChildren<TutorialMaskViewController>();
		Vector3 onScreen = camera.WorldToScreenPoint(button.transform.position);
		Assert.Equal(onScreen.x * mask.manualScreenSize.x / Screen.width - 50f, mask.leftMask.transform.localScale.x, 3);
		Assert.Equal(onScreen.y * mask.manualScreenSize.y / Screen.height - 20f, mask.bottomMask.transform.localScale.y, 3);
		// Showing starts a TweenScale pulse on the highlighted object; Hide stops it and puts the
		// scale back to one.
		Assert.True(button.GetComponent<TweenScale>().enabled);

		TutorialMask.Instance.Hide();
		Assert.False(TutorialMask.Instance.gameObject.activeInHierarchy);
		Assert.False(button.GetComponent<TweenScale>().enabled);
		Assert.Equal(Vector3.one, button.transform.localScale);
	}
}
