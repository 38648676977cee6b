/*
 * Runs the energy-exhausted screen, either as a tutorial step or as a plain prompt, and keeps one
 * live copy through the static go and instance fields. Open destroys any previous copy,
 * instantiates the prefab and sets isFirstTime before pushing it. Start runs after that
 * assignment, so it can mark the player busy. On its first appearance the scene creates an
 * ExhaustedCharacter and, in the tutorial, highlights the get-juiced button. Later appearances and
 * disappearances only show or hide that avatar.
 */
using System;
using UnityEngine;

public class ExhaustedScene : HNNGUIScene
{
	public static GameObject go;
	public static ExhaustedScene instance;

	private bool isFirstTime;

	public GameObject getJuicedButton;

	private ExhaustedCharacter character;


	public override void Awake()
	{
		instance = this;
		base.Awake();
	}

	public override void Start()
	{
		if(isFirstTime)
		{
			HNPlayerStateManager.MarkBusy();
		}
	}

	public void OnDestroy()
	{
		// Destroy is deferred. When Open replaces the scene, this runs after go and instance
		// already point at the new copy, and these checks keep it from clearing them.
		if(go == gameObject)
			go = null;
		if(instance == this)
			instance = null;

		if(isFirstTime)
		{
			HNPlayerStateManager.UnmarkBusy();
		}
	}

	public override void SceneDidAppear()
	{
		base.SceneDidAppear();

		if(character)
		{
			character.ShowAvatar();
		}
		else
		{
			if(isFirstTime)
			{
				TutorialMask.Instance.Show(getJuicedButton, null, true);
				LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ENERGY, LogSystem.TUTORIAL_SUBSTAGE.ENERGY_EXHAUSTED, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.ENERGY_DETAIL, true);
			}

			PrepareAvatar();
		}
	}

	public override void SceneWillDisappear()
	{
		base.SceneWillDisappear();

		if(character)
		{
			character.HideAvatar();
		}
	}

	public override void SceneDidDisappear()
	{
		base.SceneDidDisappear();

		// Opening the comic from OnGetJuiced covers this scene, and this pops it once the comic is
		// the current scene.
		if( HNSceneManager.instance.currentScene is ComicScene )
			HNSceneManager.instance.PopScene(this);
	}

	public override void SceneDidClose()
	{
		if ( AppController.instance.currentLevel == "WildcatScene" )
			return;
		base.SceneDidClose ();
	}

	private void PrepareAvatar()
	{
		// This local variable shadows the static go, so the static scene reference stays
		// unchanged.
		GameObject go = new GameObject("Exhausted");
		go.transform.parent = TransformRef;
		character = go.AddComponent<ExhaustedCharacter>();
	}


	public void OnGetJuiced()
	{
		Enable = false;

		if(isFirstTime)
		{
			LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ENERGY, LogSystem.TUTORIAL_SUBSTAGE.ENERGY_UPGRADE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.SPEED_UP_CONFIRMED, false);
			ComicScene.OpenScene(PAGE_TYPE.COMIC_ENERGY_EXHAUSTED, true, null);
			TutorialMask.Instance.Hide();
		}
		else
		{
			StoreScene.Open("general-store-popup?slug=energy_refill");
		}
	}

	public void OnBack()
	{
		OnJustWait();
	}

	public void OnJustWait()
	{
		// In the tutorial, both back and just-wait do nothing.
		if(isFirstTime)
		{
			return;
		}

		Enable = false;

		if ( AppController.instance.currentLevel == "WildcatScene" )
		{
			HNSceneManager.instance.LoadLevel("SaloonScene");
		}
		else {
			if(character)
			{
				// The avatar object is destroyed before the pop, and clearing the field stops
				// SceneWillDisappear from touching it.
				UnityEngine.Object.Destroy(character.ObjectRef);
				character = null;
			}

			HNSceneManager.instance.PopScene(this);
		}
		LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.ENERGY_B, LogSystem.TUTORIAL_SUBSTAGE.ENERGY_UPGRADE, LogSystem.TUTORIAL_ACTION.CLICK, LogSystem.TUTORIAL_CLICK_TYPE.SPEED_UP_CONFIRMED, isFirstTime);
	}

	public static void Open(bool firstTime)
	{
		if(go != null)
			Destroy(go);

		go = Instantiate(Resources.Load ("NGUI/ExhaustedScene")) as GameObject;

		ExhaustedScene sc = go.GetComponent<ExhaustedScene>();
		sc.isFirstTime = firstTime;

		HNSceneManager.instance.PushScene(sc, HNSceneManager.SCENE_TRANSITION.SCENE_SLIDE_RIGHT_TO_LEFT);
	}
}
