using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

/// <summary>
/// Developer overlay that measures frame rate. A benchmark run has three sampling tasks (camera
/// parked, a sweep across the clamp range and back, random targets), and freeform mode samples
/// until "End" is pressed. Work starts and stops on state edges, found by comparing against the
/// values cached on the previous frame.
/// </summary>
public class SaloonBenchmark : MonoBehaviour {

	public static SaloonBenchmark instance;
	private enum GUIStatus{
		INIT, 				// Unvisible GUI used to switch to main menu
		MAIN_MENU,			// Main menu
		BENCHMARK_WORKING, 	// Benchmark sampling: moving lift around the saloon
		BENCHMARK_RESULT,	// Benchmark result
		FREEFORM_WORKING,	// Freeform sampling: moving camera freely & switch between different pages
		FREEFORM_RESULT	// Freeform result
	}

	private enum WorkStatus{
		IDLE,
		SAMPLING,
		OTHER
	}

	public static FpsAlgorithms fpsAlgorithm = FpsAlgorithms.ACCUMULATION; 		// Which FPS algorithm to use
	public static bool featureEnabled = false;										// Feature flag
	
	public static float benchmarkRunTime = 5;										// Benchmark tasks run time
	public static float cameraSpeed = 15;											// Benchmark camera moving speed
	
	private GUIStatus guiState = GUIStatus.INIT;			// GUI state
	private GUIStatus lastGuiState = GUIStatus.INIT;		// GUI state in last frame
	private WorkStatus workState = WorkStatus.IDLE;			// Work state: idle, sampling
	private WorkStatus lastWorkState = WorkStatus.IDLE;		// Work state in last frame
	
	private Transform	cameraTransform;							// Cached camera position
	private bool		shouldMoveCamera = false;					// Should camera move now
	private bool		lastShouldMoveCamera = false;				// Whether camera should move in last frame
	private float		cameraMoveTargetX = 0;						// Camera move target field
	private Action		cameraMoveCallback;							// Callback function of camera movement
	
	private float startTime;			// Sampling start time
	private long frames;				// Frames sampled
	private float accum;				// Accumulation of frame rate
	private float fps;					// Final fps
	private float timeConsumed;			// Sampling duration
	
	// Benchmark related:
	private List<float> fpsList;					// Frame rate data
	private List<float> timeConsumedList;			// Sampling time data
	
	private string waitingLabelText = string.Empty;	// Benchmark description label texts
	private string resultText = string.Empty;		// Benchmark result texts
	
	public void OnEnable() {
		// Reset various state data
		lastGuiState = guiState = GUIStatus.INIT;
		lastWorkState = workState = WorkStatus.IDLE;
		lastShouldMoveCamera = shouldMoveCamera = false;
		
		// Clears delayed calls left over from an earlier enable, so a stale task cannot fire into
		// the reset state.
		CancelInvoke();
	}
	
	public void OnDisable() {
		CancelInvoke();
	}

	public void Awake() {
		instance = this;
		
		cameraTransform = GameObject.FindWithTag("MainCamera").camera.transform;
	}
	
	public void OnDestroy() {
		instance = null;
		
		CancelInvoke();
	}

	public void OnGUI() {
		// Confirms if not release mode
		if(Settings.Release) return;
		
		// Set up GUI scale
		float rx = Screen.width / 320.0f;
		float ry = Screen.height / 480.0f;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3 (rx, ry, 1.0f));
		
		// Draw buttons
		switch(guiState) {
		case GUIStatus.INIT:
			ShowInitGUI();
			break;
		case GUIStatus.MAIN_MENU:
			ShowMainMenu();
			break;
		case GUIStatus.BENCHMARK_WORKING:
			BeginButtonArea();
			GUILayout.Label(waitingLabelText, "TextArea");
			EndButtonArea();
			break;
		case GUIStatus.FREEFORM_WORKING:
			ShowFreeformWorking();
			break;
		case GUIStatus.BENCHMARK_RESULT:
		case GUIStatus.FREEFORM_RESULT:
			ShowResult();
			break;
		default:
			break;
		}
	}
	
	// Begin gui area prepending some bottom buttons
	private void BeginButtonArea() {
		GUILayout.BeginArea(new Rect(0, 60, 320, 30));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
	}
	
	// End gui bottom button area
	private void EndButtonArea() {
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	// Begin gui area prepending a result label
	private void BeginResultArea() {
		GUILayout.BeginArea(new Rect(10, 100, 300, 250));
		GUILayout.BeginVertical("Box", GUILayout.Height(250));
	}
	
	// End gui result label area
	private void EndResultArea() {
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	// GUI for GUIStatus.INIT
	private void ShowInitGUI() {
		BeginButtonArea();
		if(GUILayout.Button("<"))
			guiState = GUIStatus.MAIN_MENU;
		EndButtonArea();
	}
	
	// GUI for GUIStatus.MAIN_MENU
	private void ShowMainMenu() {
		BeginButtonArea();
		if(GUILayout.Button(">"))
			guiState = GUIStatus.INIT;
		if(GUILayout.Button("Benchmark")) {
			guiState = GUIStatus.BENCHMARK_WORKING;
			waitingLabelText = "Task 1/3 running...";
		}
		if(GUILayout.Button("Freeform")) {
			guiState = GUIStatus.FREEFORM_WORKING;
		}
		EndButtonArea();
	}
	
	// GUI for RESULT page template
	private void ShowResult() {
		BeginButtonArea();
		if(GUILayout.Button("OK"))
			guiState = GUIStatus.MAIN_MENU;
		EndButtonArea();
		BeginResultArea();
		GUILayout.Label(resultText);
		EndResultArea();
	}
	
	// GUI for GUIStatus.FREEFORM_WORKING
	private void ShowFreeformWorking() {
		BeginButtonArea();
		if(GUILayout.Button("End")) {
			workState = WorkStatus.IDLE;
			guiState = GUIStatus.FREEFORM_RESULT;
			resultText = string.Empty;
			StartCoroutine("GatherFreeformResultCo");
		}
		EndButtonArea();
	}

	/// <summary>
	/// Order matters. State changes are seen first, then sampling, then camera motion, and the
	/// edge-detection caches are written last.
	/// </summary>
	public void Update() {
		UpdateWorkState();
		SampleFrameRateData();
		MoveCamera();
		CacheStatesForNextFrame();
	}
	
	// Update work state to control benchmark workflow
	private void UpdateWorkState() {
		// Benchmark
		if(lastGuiState != guiState &&
			guiState == GUIStatus.BENCHMARK_WORKING) {
			fpsList = new List<float>();
			timeConsumedList = new List<float>();
			ForceCameraPositionX(-10);
			// The 3s delay lets the camera settle at the left edge before task 1 samples with it
			// standing still.
			Invoke("StartBenchmarkFirstTask", 3.0f);
		}
		
		// Freeform
		if(lastGuiState != guiState &&
			guiState == GUIStatus.FREEFORM_WORKING) {
			workState = WorkStatus.IDLE;
		}
		if(guiState == GUIStatus.FREEFORM_WORKING &&
			workState == WorkStatus.IDLE) {
			workState = WorkStatus.SAMPLING;
		}
	}
	
	// Invoke function to start the first benchmark sampling
	private void StartBenchmarkFirstTask() {
		Invoke("GatherBenchmarkResult", benchmarkRunTime);
		workState = WorkStatus.SAMPLING;
	}
	
	// Sample fps data
	private void SampleFrameRateData() {
		// Prepare for sampling
		if(lastWorkState != workState &&
			workState == WorkStatus.SAMPLING) {
			HNDebug.Log("Sampling starts");
			frames = 0;
			accum = 0.0f;
			startTime = Time.time;
		}
		// Collect data
		if(workState == WorkStatus.SAMPLING) {
			frames++;
			// Dividing by timeScale-scaled deltaTime and multiplying by timeScale gives the real
			// rate. A zero timeScale adds 0 for that frame but still counts the frame.
			accum += ( Time.timeScale / Time.deltaTime );
		}
		// Calculate fps from data
		if(lastWorkState == WorkStatus.SAMPLING &&
			workState != lastWorkState) {
			timeConsumed = Time.time - startTime;
			// Accumulation v.s. Average fps algorithm
			if(fpsAlgorithm == FpsAlgorithms.ACCUMULATION) {
				// Mean of the per-frame rates, so slow frames weigh the same as fast ones. For
				// example, frames at 60 and 20 fps give 40.
				fps = frames == 0 ? 0 : accum/(float)frames;
			}
			else {
				// Frames divided by elapsed time, so slow frames weigh more. For example, one
				// 1/60s frame and one 1/20s frame give 2/(1/15), which is 30.
				fps = timeConsumed == 0 ? 0 : frames/timeConsumed;
			}
			HNDebug.Log("Sampling ends: fps = " + fps + ", timeConsumed = " + timeConsumed);
		}
	}

	// Cache states for next frames
	private void CacheStatesForNextFrame() {
		lastGuiState = guiState;
		lastWorkState = workState;
		lastShouldMoveCamera = shouldMoveCamera;
	}
	
	// Update camera moving position
	private void MoveCamera() {
		if(shouldMoveCamera) {
			float distanceX = cameraMoveTargetX - cameraTransform.position.x;
			float direction = (distanceX) >= 0 ? 1 : -1;
			float absDistanceX = Mathf.Abs(distanceX);
			// The last step below is still applied, and Mathf.Min keeps any step from going past
			// the target.
			if(absDistanceX < 0.01f) {
				shouldMoveCamera = false;
			}
			var currentFrameDistance = cameraSpeed * Time.deltaTime;
			cameraTransform.position += new Vector3(direction * Mathf.Min(absDistanceX, currentFrameDistance), 0, 0);
		}
		
		// Runs the callback once, on the frame movement stops. Invoke with a delay of 0 defers it
		// so the callback may start a new move.
		if(lastShouldMoveCamera && !shouldMoveCamera) {
			Invoke("CallCameraMoveCallback", 0);
		}
	}
	
	// Gather and create freeform report text
	private IEnumerator GatherFreeformResultCo() {
		// Waits one frame so SampleFrameRateData sees the change to IDLE and computes fps before
		// the text is built.
		yield return 0;
		StringBuilder sb = new StringBuilder();
		sb.Append("FREEFORM RESULT\n\n");
		sb.Append(string.Format("FPS is {0} in {1}s.", fps.ToString("f2"), timeConsumed.ToString("f2")));
		resultText = sb.ToString();
		SaveResultToFile();
	}
	
	// Gather and create benchmark report text
	private void GatherBenchmarkResult() {
		workState = WorkStatus.OTHER;
		StartCoroutine(GatherBenchmarkResultAndContinueCo());
	}
	
	// Gather and create benchmark report text and continue with the next sampling
	private IEnumerator GatherBenchmarkResultAndContinueCo() {
		// Same one-frame wait as the freeform path. Setting workState to OTHER ends the sample and
		// stores fps.
		yield return 0;
		// The number of results already stored picks the next task, so fpsList must start empty
		// for each benchmark run.
		int stage = fpsList.Count;
		fpsList.Add(fps);
		timeConsumedList.Add(timeConsumed);
		waitingLabelText = "Task " + (stage+2) + "/3 running...";
		switch(stage) {
		case 0: // From left to right
			ForceCameraPositionX(SaloonScene.instance.clampXMax);
			workState = WorkStatus.SAMPLING;
			shouldMoveCamera = true;
			cameraMoveTargetX = SaloonScene.instance.clampXMin;
			// Task 2 goes right to left, then the callback sends the camera back to the right and
			// finishes the task when it arrives.
			cameraMoveCallback = cameraMoveCallbackFunction;
			break;
		case 1: // Randomly change positions
			workState = WorkStatus.SAMPLING;
			RandomlySetCameraTargetPosition();
			// After benchmarkRunTime, StopCameraMoving either ends task 3 at once or lets the
			// current move finish first.
			Invoke("StopCameraMoving", benchmarkRunTime);
			break;
		case 2:
			waitingLabelText = "Gathering final result...";
			yield return new WaitForSeconds (0.5f);
			GatherFinalResultAndUpdateStates();
			break;
		default:
			break;
		}
	}
	
	private void cameraMoveCallbackFunction() {
		shouldMoveCamera = true;
		cameraMoveTargetX = SaloonScene.instance.clampXMax;
		cameraMoveCallback = GatherBenchmarkResult;
	}
	
	// Gather and create final benchmark report text
	private void GatherFinalResultAndUpdateStates() {
		StringBuilder sb = new StringBuilder();
		sb.Append("BENCHMARK RESULT\n\n");
		float totalFPS = 0;
		float totalTimeConsumed = 0;
		
		sb.Append(string.Format("[Camera moving speed: {0}, Benchmark running time: {1}, FPS algorithm: {2}]\n\n", cameraSpeed, benchmarkRunTime, fpsAlgorithm));
		for(int i=0; i<fpsList.Count; ++i) {
			sb.Append(string.Format("Task {0}: FPS is {1} in {2}s.\n", i+1, fpsList[i].ToString("f2"), timeConsumedList[i].ToString("f2")));
			// Each task's fps is weighted by its duration, so the total is a time-weighted
			// average. For example, 60fps for 5s and 30fps for 10s give 40.
			totalFPS += fpsList[i]*timeConsumedList[i];
			totalTimeConsumed += timeConsumedList[i];
		}
		
		if(totalTimeConsumed != 0) {
			totalFPS /= totalTimeConsumed;
		}
		sb.Append(string.Format("Average FPS is {0} in {1}s.\n", totalFPS.ToString("f2"), totalTimeConsumed.ToString("f2")));
		
		resultText = sb.ToString();
		
		SaveResultToFile();
		workState = WorkStatus.IDLE;
		guiState = GUIStatus.BENCHMARK_RESULT;
	}
	
	// Save result to local file
	private void SaveResultToFile() {
		// Don't save empty file
		if(string.IsNullOrEmpty(resultText)) return;
		
		// Save to persistent data folder
		String path = Application.persistentDataPath + 
			Path.DirectorySeparatorChar + "BenchmarkResult" + DateTime.Now.ToString("yyyyMMdd_hhmmssfff");
		File.WriteAllText(path, resultText);
	}
	
	// Invoke or perform camera move callback if it's possible
	private void CallCameraMoveCallback() {
		if(cameraMoveCallback != null)
			cameraMoveCallback();
	}
	
	// Force set camera position along x-axis, will not affect y and z axis
	private void ForceCameraPositionX(float x) {
		Vector3 pos = cameraTransform.position;
		// The x value is clamped to the scene limits, so the -10 passed at benchmark start ends up
		// at clampXMin if that is greater.
		pos = new Vector3(Mathf.Clamp(x, SaloonScene.instance.clampXMin, SaloonScene.instance.clampXMax), cameraTransform.position.y, cameraTransform.position.z);
		cameraTransform.position = pos;
	}
	
	// Randomly set camera target position
	private void RandomlySetCameraTargetPosition() {
		shouldMoveCamera = true;
		cameraMoveTargetX = UnityEngine.Random.Range(SaloonScene.instance.clampXMin, SaloonScene.instance.clampXMax);
		// Chains itself, so a new random target is picked each time one is reached, until
		// StopCameraMoving replaces the callback.
		cameraMoveCallback = RandomlySetCameraTargetPosition;
	}
	
	// Invoke StopCameraMoving
	private void StopCameraMoving() {
		// Gather result if has done
		if(!shouldMoveCamera) {
			GatherBenchmarkResult();
		}
		// Or delay this
		else {
			shouldMoveCamera = false;
			cameraMoveCallback = GatherBenchmarkResult;
		}
	}
}
