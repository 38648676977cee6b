using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the stack of UI scenes and moves a single NGUI camera to slide between them.
/// </summary>
public class HNSceneManager : MonoBehaviour {
	
	public static readonly float TRANSITION_TIME = 0.1f;
	
	private const int NGUI_SCENE_MAX_PUSHED_DEPTH = 6;
	
	public enum SCENE_TRANSITION
	{
		NONE = 0,
		LEFT_TO_RIGHT,
		TOP_TO_BOTTOM,
		ANIMATED, BACKWARD, BOTTOM, CROSS_FADE, DONT_DESTROY_PREVIOUS, FADE, FADE_BLACK, FADE_WHITE, FLIP, FROM_BOTTOM, Fade,
		LEFT_IN_LEFT_OUT, LEFT_RIGHT, MOVE_RIGHT, NORMAL, POP, POP_UP, PUSH, PUSH_RIGHT, RIGHT, RIGHT_IN_RIGHT_OUT,
		SCENE_NGUI_FROM_HORIZONTAL, SCENE_SLIDE_RIGHT_TO_LEFT, SLIDE_HORIZONTAL, SLIDE_IN_FROM_RIGHT, SLIDE_RIGHT, SLIDE_RIGHT_TO_LEFT, WOOSH, kTransitionCrossFade
	}
	
	public static HNSceneManager instance = null;

	/// <summary>
	/// The last element is the top of the stack; GetPrevScene reads the second to last.
	/// </summary>
	private List<HNScene> sceneList;	//a stack to save scene hierarchy 
	private Vector3 origNguiSceneCameraPos = new Vector3(0.0f, 0.0f, 0.0f);
	
	public HNScene currentScene;
	public HNScene prevScene;			//if doing a transition from one scene to another, set the prev scene
	private Camera nguiSceneCamera;
	
	public string levelBeingLoaded;		//if a scene is being loaded
	
	public HNScene animatedScene;	//if a scene is animated moving in or out
	
	public HNScene duelResultScene{get;private set;}
	private bool isPendingPushTransition;
	private SCENE_TRANSITION pendingPushTransitionType;
	
	// Use this for initialization
	public HNSceneManager(){
		sceneList = new List<HNScene>();
		instance = this;
	}
	
	/// <summary>
	/// A push waits here until the new scene reports it is ready, and only then does the transition
	/// run.
	/// </summary>
	public void Update()
	{
		if(isPendingPushTransition && currentScene != null && currentScene.isReadyToShow)
		{
			ApplyPushSceneTransition(pendingPushTransitionType);
			isPendingPushTransition = false;
		}
	}
	
	//push a scene to the stack
	public void PushScene(HNScene scene)
	{
		PushScene(scene, SCENE_TRANSITION.NONE);
	}
	
	//push a scene with transition
	public void PushScene(HNScene scene, SCENE_TRANSITION transition)
	{
		// Compares the runtime type name exactly, so a subclass of DuelResult is not recorded.
		if(scene.GetType().ToString() == "DuelResult")
		{
			duelResultScene = scene;
		}
		
		// Base scenes appear at once with no transition and do not become prevScene.
		if(scene.isBaseScene)
		{
			// do not keep track of a previous base scene, because there is no reason to do so at this point.
			// I guess if we had any sort of transition animation between base scenes, then it'd make sense, but we don't.
			levelBeingLoaded = null;
			currentScene = scene;
			currentScene.SceneWillAppear();
			sceneList.Add(currentScene);
			currentScene.SceneDidAppear();
		}
		else
		{
			prevScene = currentScene;
			currentScene = scene;
			HNDebug.Log(String.Format("prevScene={0}, currentScene={1}", prevScene, currentScene));
			// Both scenes stay disabled until the transition has finished, so no input arrives
			// mid-slide.
			if(currentScene) {
				currentScene.Enable = false;
			}
			if(prevScene) {
				prevScene.Enable = false;
			}
			pendingPushTransitionType = transition;
			isPendingPushTransition = true;
		}
	}

	// prevent infinite pushing of NGUI Scenes: a too deep NGUI hierarchy makes the program crash or freeze.
	// So count the instances of HNNGUIScene (ignoring base scenes) and pop the oldest NGUI screens off the stack
	// while the scene list is deeper than NGUI_SCENE_MAX_PUSHED_DEPTH
	public void CheckNGUISceneCount()
	{
		// Example: with 8 scenes and a limit of 6, the two oldest NGUI scenes that allow auto
		// deletion get popped.
		int popCount = sceneList.Count - NGUI_SCENE_MAX_PUSHED_DEPTH;
		
		if(popCount <= 0)
		{
			return;
		}
		
		List<HNScene> scenePopList = new List<HNScene>();
		foreach(HNScene scene in sceneList)
		{
			// ignore base scenes and plx in my count.
			if(scene.isBaseScene )
				continue;
			
			// must find an NGUI scene to count against the max level count
			if(!(scene is HNNGUIScene))
				continue;
			
			// finally ignore scenes that are barred from auto delete
			if((scene as HNNGUIScene).bDisableAutoDeleted)
				continue;
			
			// at this point, pop this scene, we are over the limit and past the plx scenes
			scenePopList.Add(scene);
			if((--popCount)==0){
				break;
			}
		}
		
		// Pops happen after the loop so that sceneList is not changed while it is being
		// enumerated.
		foreach(HNScene scene in scenePopList){
			PopScene(scene);
		}
	}
	
	private void RemoveSceneFromSceneList(HNScene scene) {
		sceneList.Remove(scene);
		scene.SceneWillClose();
		scene.SceneDidClose();
	}
	
	public void PushSceneAfterDelay(HNScene scene, SCENE_TRANSITION transition, float delay) {
		if(currentScene) {
			currentScene.Enable = false;
		}
		StartCoroutine(PushSceneAfterDelayCo(scene, transition, delay));
	}
	
	public IEnumerator PushSceneAfterDelayCo(HNScene scene, SCENE_TRANSITION transition, float delay) {
		yield return new WaitForSeconds(delay);
		PushScene(scene, transition);
	}

	
	//apply push transition
	private void ApplyPushSceneTransition(SCENE_TRANSITION transition)
	{
		// The scene is added to the list before CheckNGUISceneCount so that it counts toward the
		// depth limit.
		if(prevScene != null) prevScene.SceneWillDisappear();
		currentScene.SceneWillAppear();
		sceneList.Add(currentScene);

		// check to see how many levels deep the NGUI Scene stack has gotten
		CheckNGUISceneCount();
		
		Camera nguiCamera = GetNGUISceneCamera();
		Rect pixelRect = nguiCamera.pixelRect; // whole screen
		Vector3 targetCamPos = new Vector3();
		
		switch(transition)
		{
		case SCENE_TRANSITION.NONE:
		case SCENE_TRANSITION.TOP_TO_BOTTOM: 
			// Each pushed scene is placed one full screen away, above or to the right. For
			// example, with a 480 by 320 rect the target for TOP_TO_BOTTOM is (240, 480) in screen
			// space.
			targetCamPos.x = (pixelRect.xMin + pixelRect.xMax) * 0.5f;
			targetCamPos.y = pixelRect.yMax + (pixelRect.yMin + pixelRect.yMax) * 0.5f;
			break;
		case SCENE_TRANSITION.LEFT_TO_RIGHT:
			targetCamPos.x = pixelRect.xMax + (pixelRect.xMin + pixelRect.xMax) * 0.5f;
			targetCamPos.y = (pixelRect.yMin + pixelRect.yMax) * 0.5f;
			break;
		default:
			break;
		}
		
		targetCamPos = nguiCamera.ScreenToWorldPoint(targetCamPos);
		
		Vector3 sceneTargetPos = new Vector3(targetCamPos.x, targetCamPos.y, currentScene.transform.position.z);
		currentScene.transform.position = sceneTargetPos;
		
		// With NONE the camera jumps straight to the target and the finish handler runs on the
		// same frame.
		if(transition == SCENE_TRANSITION.NONE) {
			nguiCamera.transform.position = targetCamPos;
			PushSceneTransitionFinished();
		} else {
			animatedScene = currentScene;
			// The method name is passed to iTween as a string, so renaming
			// PushSceneTransitionFinished breaks the callback.
			iTween.MoveTo(nguiCamera.gameObject, iTween.Hash("position", targetCamPos, "time", TRANSITION_TIME, "oncomplete", "PushSceneTransitionFinished", "oncompletetarget", gameObject,
														 "easetype", iTween.EaseType.easeInOutSine));
		}
	}
	public void PushSceneTransitionFinished()
	{
		if(prevScene != null) prevScene.SceneDidDisappear();	//now finish this scene
		if(currentScene != animatedScene) {
			HNDebug.LogWarning("[HNSceneManager] Warning, push transition finished with wrong scene " + currentScene + "/" + animatedScene);
		}
		currentScene.SceneDidAppear();

		prevScene = null;
		animatedScene = null;
		currentScene.Enable = true;
		if(GetNGUISceneCamera().clearFlags != CameraClearFlags.SolidColor)
		GetNGUISceneCamera().clearFlags = CameraClearFlags.SolidColor;

	}
	
	
	/* I am guessing that in a pop, the scene you want to pop will always either be at the top of the stack
	 * or closer to the back. There is no reason to want to want to pop down from the middle of the stack
	 */
	public void PopScene(HNScene scene)
	{
		// prevScene is overwritten before branching, and the non-top branch leaves it set.
		if(scene == null) return;
		prevScene = GetPrevScene();
		Camera nguiCamera = GetNGUISceneCamera();
		if(currentScene == scene)
		{
			// When only one scene is in the list, it is closed but stays in the list and stays
			// current.
			if(prevScene == null) {
				//if popping a scene which is the base one and the only one
				currentScene.SceneDidDisappear();
				currentScene.SceneDidClose();
				return;
			}
			//if popping the top scene
			currentScene.SceneWillClose();
			currentScene.SceneWillDisappear();
			prevScene.SceneWillAppear();
			sceneList.Remove(currentScene);
			
			ApplyPopSceneTransition();
		}
		else
		{
			//if popping a scene that is not the top scene
			
			if(scene.isBaseScene || currentScene.isBaseScene){
				return;
			}
			
			// to move scenes like BrowsePlayerHomesListView games, with an embedded Unity scene, the manager has to
			// scroll back exactly where it had left off, given that the embedded scene deleted itself
			Vector3 popSceneWorldPos = scene.transform.position;
			int popSceneListIndex = sceneList.IndexOf(scene);
			RemoveSceneFromSceneList(scene);
			
			// because of this immediate return, the levels below are not NGUI levels that need to have their
			// position reduced.
			if(prevScene == null || popSceneListIndex <= 0)
				return;
			
			//move the camera to the position of pre previous scene 
			Vector3 cameraSceneDistance;
			
			// I suppose trying to account for possible NGUI Levels embedded between plxs doens't hurt
			if(sceneList[popSceneListIndex-1] is HNNGUIScene) {
				// find the world position distance offset of the layer under the deleted screen
				cameraSceneDistance = popSceneWorldPos - sceneList[popSceneListIndex-1].transform.position;
			} else {
				// in this instance of popping scenes randomly, usually a Unity embedded level, the layer below
				// isn't necessarily an NGUI scene. I suppose the worst case scenario would be a plx below
				// in that case, you would mostly like be trying to pop the lowest NGUI scene, in which
				// case you want the original camera position, figured out during levelload matched by the origNguiPosition
				cameraSceneDistance = popSceneWorldPos - origNguiSceneCameraPos;
			}
			
			// the camera depth set by the load sequence should not fluctuate from there
			cameraSceneDistance.z = 0.0f;
			// The camera and every scene above the removed one shift back by the removed offset,
			// which keeps them in place relative to each other.
			nguiCamera.transform.position -= cameraSceneDistance;
			for(int i=popSceneListIndex; i<sceneList.Count; i++) {
				sceneList[i].transform.position -= cameraSceneDistance;
			}
		}
		
		// When the scene below is a base scene, the camera clears depth only, so the base scene
		// can show through.
		if(prevScene.isBaseScene) {
			nguiCamera.clearFlags = CameraClearFlags.Depth;
		}
	}
	
	private void ApplyPopSceneTransition()
	{
		currentScene.Enable = false;
		
		Camera nguiCamera = GetNGUISceneCamera();
		Vector3 targetCamPos;
		if(prevScene.isBaseScene) {
			// make sure it's back at the original point from the push transistions.
			targetCamPos = origNguiSceneCameraPos;
		} else {
			targetCamPos = prevScene.transform.position;
		}
		// insure that you are pulling back on the NGUI camera correctly (depth dependent)
		targetCamPos.z = origNguiSceneCameraPos.z;
		animatedScene = currentScene;
		iTween.MoveTo(nguiCamera.gameObject, iTween.Hash("position", targetCamPos, "time", TRANSITION_TIME, "oncomplete", "PopSceneTransitionFinished", "oncompletetarget", gameObject,
													 "easetype", iTween.EaseType.easeInOutSine));
	}
	public void PopSceneTransitionFinished()
	{
		if(currentScene != animatedScene) {
			HNDebug.LogWarning("[HNSceneManager] Warning, pop transition finished with wrong scene " + currentScene + "/" + animatedScene);
		}
		currentScene.SceneDidDisappear();
		prevScene.SceneDidAppear();
		currentScene.SceneDidClose();
		currentScene = prevScene;
		animatedScene = null;
		currentScene.Enable = true;
		prevScene = null;
	}
	
	//get the unique NGUI camera
	public Camera GetNGUISceneCamera()
	{
		// The camera is cached; it is found by tag or created from the resource, and its first
		// position becomes the origin used by pops.
		if(nguiSceneCamera == null)
		{
			GameObject go = GameObject.FindGameObjectWithTag("NGUISceneCamera");
			
			if(go == null)
			{
				go = (GameObject)Instantiate(Resources.Load("Camera/NGUISceneCamera"));
			}
						
			
			nguiSceneCamera = go.camera;
			origNguiSceneCameraPos = go.transform.position;
			
		}
		return nguiSceneCamera;
	}

	public void SetNGUISceneCameraActive(bool active) {
		if(nguiSceneCamera == null) {
			nguiSceneCamera = GetNGUISceneCamera();
		}
		if(nguiSceneCamera.gameObject.activeSelf != active) {
			nguiSceneCamera.gameObject.SetActive(active);
		}
	}
	
	//get the previous scene in the scene list
	public HNScene GetPrevScene()
	{
		if(sceneList.Count <= 1) return null;
		return sceneList[sceneList.Count - 2];
	}
	
	//clean up HNScenes in the current level and clear the current scenes list
	//before loading a new level
	public void CloseLevel() {
		
		// Scenes can be destroyed before this runs, so null entries are skipped.
		foreach(HNScene scene in sceneList) {
			if(scene != null)
				scene.OnLevelWillUnload();
		}
		
		// stop camera motion when changing level
		iTween.Stop(GetNGUISceneCamera().gameObject);
		
		// Dropping the camera reference makes the next level look up its own camera again.
		sceneList.Clear();
		nguiSceneCamera = null;
		currentScene = null;
		prevScene = null;
	}

	//normal load Level
	public void LoadLevel(string levelName)
	{
		CloseLevel();
		AppController.instance.OnLevelWillUnload();
		// The level name stored in levelBeingLoaded and currentLevel is the name after this
		// replacement.
		if(levelName == "SaloonScene") levelName = "PreSaloonScene";	//hack to prevent loading a saloon without the embedded PLX plugin
		levelBeingLoaded = levelName;
		AppController.instance.currentLevel = levelName;

		TutorialMask.Instance.Hide();
		Application.LoadLevel(levelName);
		LoadingMask.Instance.Show(false, false, false);
		Resources.UnloadUnusedAssets();
	}
	public void OnLevelWasLoaded(int level)
	{
		// The Unity build index must match the order of AppController.levelNames.
		if(level < AppController.levelNames.Length && AppController.levelNames[level] == levelBeingLoaded)
		{
			levelBeingLoaded = null;
		}
	}
	
	//normal Level Load Additive
	public void LoadLevelAdditive(string levelName) 
	{
		CloseLevel();
		AppController.instance.currentLevel = levelName;
		Application.LoadLevelAdditive(levelName);	
	}
	public AsyncOperation LoadLevelAdditiveAsync(string levelName) 
	{
		CloseLevel();
		AppController.instance.currentLevel = levelName;
		return Application.LoadLevelAdditiveAsync(levelName);
	}
	
	//load level asynchronously
	public AsyncOperation LoadLevelAsync(string levelName)
	{
		CloseLevel();
		AppController.instance.currentLevel = levelName;
		return Application.LoadLevelAsync(levelName);
	}
	
	/// <summary>
	/// Returns the colors EnableButton later needs: one for UIButton, one per tween target for
	/// CustomUIButton. Returns null when neither component is present.
	/// </summary>
	public static BetterList<Color> DisableButton(GameObject go)
	{
		BetterList<Color> oldBtnColors = new BetterList<Color>();
		UIButton btn = go.GetComponent<UIButton>();
		if(btn != null)
		{
			oldBtnColors.Add(btn.defaultColor); 
			TweenColor tweenColor = btn.tweenTarget.GetComponent<TweenColor>();
			if(tweenColor == null) {
				tweenColor = btn.tweenTarget.AddComponent<TweenColor>();
			}
			tweenColor.enabled = false;			
			return oldBtnColors;
		}
		CustomUIButton cBtn = go.GetComponent<CustomUIButton>();
		if(cBtn != null)
		{
			oldBtnColors = cBtn.defaultColor;
			for(int i = 0; i < cBtn.tweenTargets.Length; i++) 
			{
				TweenColor tweenColor = cBtn.tweenTargets[i].GetComponent<TweenColor>();
				if(tweenColor == null) {
					tweenColor = cBtn.tweenTargets[i].AddComponent<TweenColor>();
				}
				tweenColor.enabled = false;
			}

			return oldBtnColors;
		}
		return null;
	}
	
	public static void EnableButton(GameObject go, BetterList<Color> oldBtnColors)
	{
		UIButton btn = go.GetComponent<UIButton>();
		if(btn != null)
		{
			TweenColor tweenColor = btn.tweenTarget.GetComponent<TweenColor>();
			if(tweenColor == null) {
				tweenColor = btn.tweenTarget.AddComponent<TweenColor>();
			}
			tweenColor.color = oldBtnColors.buffer[0];
			tweenColor.enabled = true;
			return;
		}
		CustomUIButton cBtn = go.GetComponent<CustomUIButton>();
		if(cBtn != null){
			for(int i = 0; i < cBtn.tweenTargets.Length; i++) 
			{
				TweenColor tweenColor = cBtn.tweenTargets[i].GetComponent<TweenColor>();
				if(tweenColor == null) 
				{
					tweenColor = cBtn.tweenTargets[i].AddComponent<TweenColor>();
				}
				// Assumes oldBtnColors holds at least one color for each tween target.
				tweenColor.color = oldBtnColors.buffer[i];
				tweenColor.enabled = true;
			}
		}
	}

}
