using UnityEngine;

/// <summary>
/// A 3D level's scene. It is a base scene: it puts itself at the bottom of the stack when made, and
/// the NGUI screens are pushed over it.
/// </summary>
public class HN3DScene : HNScene
{
	public override bool Enable
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			SetFingerGestures();
		}
	}

	public override void Awake()
	{
		isBaseScene = true;
		if (HNSceneManager.instance != null)
		{
			HNSceneManager.instance.PushScene(this);
		}
	}

	/// <summary>
	/// The scene leaves the message-handler chain while a screen covers it (its SceneWillDisappear)
	/// and takes the server's answers again once it shows.
	/// </summary>
	public override void SceneWillAppear()
	{
		base.SceneWillAppear();
		if (SocketsManager.instance != null)
		{
			SocketsManager.instance.RegisterMessageHandler(this);
		}
	}

	/// <summary>
	/// Called whenever Enable is set, for a scene whose gestures follow its enabled state.
	/// </summary>
	public virtual void SetFingerGestures()
	{
	}

	public void EnableFingerGestures()
	{
		if (FingerGestures.Instance != null)
		{
			FingerGestures.Instance.enabled = true;
		}
	}

	public void DisableFingerGestures()
	{
		if (FingerGestures.Instance != null)
		{
			FingerGestures.Instance.enabled = false;
		}
	}

	/// <summary>
	/// Called as the scene is destroyed: while it is still the current scene it is popped.
	/// </summary>
	protected void SceneClosed()
	{
		if (HNSceneManager.instance != null && HNSceneManager.instance.currentScene == this)
		{
			HNSceneManager.instance.PopScene(this);
		}
	}
}
