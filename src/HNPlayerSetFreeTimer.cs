/*
 * Runs a one-shot, two-stage delay on its own GameObject that survives scene loads: after the
 * first delay it calls the ready callback, after the second the free callback, then destroys
 * itself. A static field holds the one running timer, so a new start or a stop cancels it.
 */
using UnityEngine;
using System.Collections;

public class HNPlayerSetFreeTimer : MonoBehaviour {

	private static HNPlayerSetFreeTimer instance = null;

	private System.Action setPlayerReady;
	private System.Action setPlayerFree;
	private float busyToReadyDelay;
	private float readyToFreeDelay;

	void Awake() {
		DontDestroyOnLoad(this.gameObject);
		instance = this;
	}

	void Init(System.Action setPlayerReady, float busyToReadyDelay, System.Action setPlayerFree, float readyToFreeDelay) {
		this.setPlayerReady = setPlayerReady;
		this.setPlayerFree = setPlayerFree;
		this.busyToReadyDelay = busyToReadyDelay;
		this.readyToFreeDelay = readyToFreeDelay;
	}

	IEnumerator Start() {
		yield return new WaitForSeconds(busyToReadyDelay);
		setPlayerReady();
		yield return new WaitForSeconds(readyToFreeDelay);
		setPlayerFree();
		Destroy(this.gameObject);
	}

	public static void StartTimer(System.Action setPlayerReady, float busyToReadyDelay, System.Action setPlayerFree, float readyToFreeDelay) {
		if (instance != null) {
			HNDebug.LogError("HNPlayerSetFreeTimer: an instance is already running");
			Destroy(instance.gameObject);
			instance = null;
		}
		GameObject go = new GameObject("HNPlayerSetFreeTimer");
		// AddComponent runs Awake at once, which claims the static field, while Start waits a
		// frame, so Init sets both delays and callbacks first.
		HNPlayerSetFreeTimer t = go.AddComponent<HNPlayerSetFreeTimer>();
		t.Init(setPlayerReady, busyToReadyDelay, setPlayerFree, readyToFreeDelay);
	}

	public static void StopTimer() {
		if (instance != null) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
}
