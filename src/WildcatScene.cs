using UnityEngine;

/// <summary>
/// The wildcat level: the wildcat stands before the camera until the challenge opens over it,
/// then fades out. In the tutorial the challenge is the mocked one from TutorialUtils; else the
/// server is asked for a challenge of anyone free to duel (a challenge naming no opponent), and
/// with no energy left the exhausted screen opens instead. The HUD's Back returns to the saloon.
/// </summary>
public class WildcatScene : MonoBehaviour
{
	private const float FADE_OUT_TIME = 0.5f;

	public static WildcatScene instance;

	public GameObject cameraObj;

	public WildcatHud hud;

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
			OpenChallenge(TutorialUtils.MockChallengedMessage());
		}
		else if (UserContext.instance.me.Energy <= 0)
		{
			ExhaustedScene.Open(false);
		}
		else
		{
			HNPlayerStateManager.ForceFreeInWildcat();
			SocketsManager.instance.RegisterMessageHandler(this);
			SocketsManager.instance.Send(new ChallengeMessage());
		}
	}

	public bool OnChallengedMessage(ChallengedMessage msg)
	{
		SocketsManager.instance.UnregisterMessageHandler(this);
		if (msg.Item_config_update != null)
		{
			ItemConfigManager.OnGetItemConfigResponseMessage(msg.Item_config_update);
		}
		OpenChallenge(msg);
		return true;
	}

	/// <summary>
	/// The challenge opens over the wildcat; the HUD's Back goes with the hunt.
	/// </summary>
	private void OpenChallenge(ChallengedMessage msg)
	{
		hud.Enable = false;
		hud.gameObject.SetActive(false);
		AppController.instance.PrepareChallenge(msg, true, true);
	}

	/// <summary>
	/// No one to take on: the server's dialog tells why, and the HUD's Back leads out.
	/// </summary>
	public bool OnChallengeFailedMessage(ChallengeFailedMessage msg)
	{
		SocketsManager.instance.UnregisterMessageHandler(this);
		if (msg.Dialog != null)
		{
			AlertDialogModule.Alert(msg.Dialog);
		}
		return true;
	}

	public void OnDestroy()
	{
		if (SocketsManager.instance != null)
		{
			SocketsManager.instance.UnregisterMessageHandler(this);
		}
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
