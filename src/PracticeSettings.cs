using UnityEngine;

/// <summary>
/// The settings button of the practice duel. It opens the aiming settings and, once that screen
/// has closed, tells the duel to read them again. In the tutorial it can pulse to draw the eye.
/// Only one exists at a time.
/// </summary>
public class PracticeSettings : HNBaseBehaviour
{
	public delegate void AimSettingsChanged();

	private static GameObject go;

	public GameObject btn;

	public AimSettingsChanged OnAimSettingsChanged;

	private bool settingsOpened;

	private float scaleAnimEndTime;
	private float scaleAnimMin;
	private float scaleAnimMax;
	private float scaleAnimPeriod;

	public static PracticeSettings Open()
	{
		if (go != null)
		{
			Destroy(go);
		}
		go = Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", "PracticeSettings")) as GameObject;
		return go.GetComponent<PracticeSettings>();
	}

	public void Awake()
	{
		CacheReferences();
		UIEventListener.Get(btn).onClick = OnSettings;
	}

	public void EnableSettings()
	{
		NGUITools.SetActive(btn, true);
	}

	public void Disable()
	{
		StopScaleAnimation();
		NGUITools.SetActive(btn, false);
	}

	/// <summary>
	/// Pulses the button between minScale and maxScale, one swing per period seconds, for
	/// duration seconds.
	/// </summary>
	public void EnableScaleAnimation(float duration, float minScale, float maxScale, float period)
	{
		scaleAnimEndTime = Time.time + duration;
		scaleAnimMin = minScale;
		scaleAnimMax = maxScale;
		scaleAnimPeriod = period;
	}

	/// <summary>
	/// True when the first collider the ray hits is the visible button.
	/// </summary>
	public bool HitBtn(Ray ray)
	{
		RaycastHit hit;
		return btn.activeInHierarchy && Physics.Raycast(ray, out hit) && hit.transform.gameObject == btn;
	}

	public void OnSettings(GameObject button)
	{
		settingsOpened = true;
		AimingCtrlSettingsScene.Open();
	}

	public void Update()
	{
		if (settingsOpened && !(HNSceneManager.instance.currentScene is AimingCtrlSettingsScene))
		{
			settingsOpened = false;
			if (OnAimSettingsChanged != null)
			{
				OnAimSettingsChanged();
			}
		}

		if (scaleAnimEndTime <= 0f)
		{
			return;
		}
		if (Time.time >= scaleAnimEndTime)
		{
			StopScaleAnimation();
			return;
		}
		float scale = Mathf.Lerp(scaleAnimMin, scaleAnimMax, Mathf.PingPong(Time.time, scaleAnimPeriod) / scaleAnimPeriod);
		btn.transform.localScale = Vector3.one * scale;
	}

	private void StopScaleAnimation()
	{
		if (scaleAnimEndTime > 0f)
		{
			scaleAnimEndTime = 0f;
			btn.transform.localScale = Vector3.one;
		}
	}
}
