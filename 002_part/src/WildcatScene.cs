using UnityEngine;

/// <summary>
/// The wildcat level: the wildcat stands before the camera until the challenge opens over it,
/// then fades out. In the tutorial the challenge is the mocked one from TutorialUtils.
/// </summary>
public class WildcatScene : MonoBehaviour
{
	private const float FADE_OUT_TIME = 0.5f;

	public static WildcatScene instance;

	public GameObject cameraObj;

	private WildcatCharacter wildcat;

	public void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		wildcat = WildcatCharacter.CreateCharacter(false, false);

		if (TutorialUtils.IsWildcat)
		{
			AppController.instance.PrepareChallenge(TutorialUtils.MockChallengedMessage(), true, true);
		}
	}

	public void OnDestroy()
	{
		if (wildcat != null)
		{
			wildcat.UnspawnAvatar();
		}
		if (instance == this)
		{
			instance = null;
		}
	}

	public void OnBack()
	{
		HNSceneManager.instance.LoadLevel("SaloonScene");
	}

	/// <summary>
	/// Fades the wildcat out as the challenge opponent takes its place.
	/// </summary>
	public void SceneStartFadeOut()
	{
		if (wildcat == null)
		{
			return;
		}
		wildcat.PrepareFadeOut();
		iTween.FadeTo(wildcat.gameObject, iTween.Hash("alpha", 0f, "time", FADE_OUT_TIME,
		                                              "oncomplete", "OnFadeOutFinished", "oncompletetarget", gameObject));
	}

	public void OnFadeOutFinished()
	{
		if (wildcat != null)
		{
			wildcat.gameObject.SetActive(false);
		}
	}
}
