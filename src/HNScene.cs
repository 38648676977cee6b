using System.Collections;
using UnityEngine;

/// <summary>
/// A screen on HNSceneManager's stack. The manager calls the appear, disappear and close hooks
/// around its transitions; base scenes (the 3D levels) stay at the bottom under the NGUI screens.
/// </summary>
public class HNScene : HNBaseBehaviour
{
	public enum ViewState
	{
		INVISIBLE,
		Visable,
		IN_FOCUS,
		OUT_OF_FOCUS,
		OutGameWin
	}

	public bool isBaseScene;

	/// <summary>
	/// A pushed scene's transition waits until this is true; a scene that loads its content first
	/// clears it right after it is made.
	/// </summary>
	public bool isReadyToShow = true;

	public ViewState viewState;

	protected bool isEnabled = true;

	public virtual bool Enable
	{
		get { return isEnabled; }
		set { isEnabled = value; }
	}

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void SceneWillAppear()
	{
	}

	public virtual void SceneDidAppear()
	{
		viewState = ViewState.Visable;
	}

	public virtual void SceneWillDisappear()
	{
	}

	public virtual void SceneDidDisappear()
	{
		viewState = ViewState.INVISIBLE;
	}

	public virtual void SceneWillClose()
	{
	}

	public virtual void SceneDidClose()
	{
	}

	public virtual void OnLevelWillUnload()
	{
	}

	public virtual void OnNavigation(Hashtable notificationData)
	{
	}

	public virtual void OnDidFinishFBLogin()
	{
	}

	/// <summary>
	/// Covers the screen with the block mask until Unblock.
	/// </summary>
	public virtual void Block()
	{
		BlockMask.Instance.Show();
	}

	public virtual void Unblock()
	{
		Unblock(false);
	}

	/// <summary>
	/// Removes the block mask; with enable the scene takes input again as well.
	/// </summary>
	public void Unblock(bool enable)
	{
		BlockMask.Instance.Hide();
		if (enable)
		{
			Enable = true;
		}
	}

	public bool IsCurrentScene()
	{
		return HNSceneManager.instance != null && HNSceneManager.instance.currentScene == this;
	}
}
