using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// This class is dependent on a CASProgress object being attached
public class CASTimeoutTimer : MonoBehaviour {

	/// should the timeout flash?
	public bool flash = false;
	
	/// start flash at percent done
	public float startFlashAtPercentDone = 0.40f;
	/// max flash speed (in seconds)
	public float maxFlashDelaySecs = 0.25f;
	/// min flash speed (in seconds, 0.0f is no delay)
	public float minFlashDelaySecs = 0.05f;

	/// are we running a timeout count?
    public bool isRunning { get; private set; }
	/// are we flashing the timer?
	private bool isFlashing = false;
	/// object with progress measures
	private CASProgress progressObj;

    // Use this for initialization
    void Awake() {
		// The timer needs a CASProgress on the same GameObject.
		progressObj = GetComponent<CASProgress>();
		if (null == progressObj) {
			CASDebug.LogError("CASTimeoutTimer can only be added to an CASProgress object");
		}

		isRunning = false;
    }
		
	private void Show() {
		renderer.enabled = true;
	}
	
	private void Hide() {
		renderer.enabled = false;
	}
	
	/// reset the timer back to the zero state, and hide it
	public void ResetTimer() {
		StopTimer();
		progressObj.Value = 0.0f;
		progressObj.Recreate();
		Hide();
	}
	
	/// start the timeout timer
	public void StartTimer(float secs) {
		Show();
	    // It is started by name because only a coroutine started by name can be stopped by
	    // StopCoroutine with that name.
	    StartCoroutine("AnimateProgress", secs);
	}
	
	/// stop the timer
	public void StopTimer() {
	    StopCoroutine("AnimateProgress");
        isRunning = false;
	}
	
	/// perform the progress animation
    private IEnumerator AnimateProgress(float secs) {
		isRunning = true;
		isFlashing = false;
		renderer.enabled = true;
		
		// Real time keeps the countdown running when the time scale is changed or zero.
		float startTime = Time.realtimeSinceStartup;
        float elapsedSecs = 0.0f;
        while (elapsedSecs < secs) {
            elapsedSecs = Time.realtimeSinceStartup - startTime;
            // The bar falls from 1 to 0. With 10 s and 6 s elapsed, it is 0.4, where flashing
            // begins by default.
            progressObj.Value = 1.0f - Mathf.Min(1.0f, elapsedSecs / secs);
			progressObj.Recreate();

			// isFlashing limits each run to one flash coroutine.
			if (flash && !isFlashing && progressObj.Value <= startFlashAtPercentDone) {
				isFlashing = true;
				StartCoroutine(FlashTimer());
			}
			
			yield return new WaitForEndOfFrame();
		}

        isRunning = false;
    }
	
	private IEnumerator FlashTimer() {
		// The flashing stops at the first wake after isRunning goes false.
		while (isRunning) {
			renderer.enabled = !renderer.enabled;
			
			// The percentage goes from 1 at flash start to 0 at the end. With a value of 0.2, it
			// is 0.5, and the default delay is 0.15 s.
			float percentage = progressObj.Value / startFlashAtPercentDone;
			float delay = Mathf.Lerp(minFlashDelaySecs, maxFlashDelaySecs, percentage);
			
			yield return new WaitForSeconds(delay);
		}
	}
}
