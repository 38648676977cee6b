/*
 * Lazily creates one persistent modal blocker from a Resources prefab and parks its UI root off
 * screen. The Show variants reactivate it, move the root to the origin, set or clear a pending
 * callback and pass a Hashtable of display options to the view controller cast in Awake. OnOkay
 * runs that callback at most once. Hide parks the root again, clears the callback, stops the wheel
 * and deactivates the object.
 */
using System;
using System.Collections;
using HNUnity;
using UnityEngine;


public class BlockMask : HNNGUIiHud
{	
	protected static BlockMask instance;
	
	public static BlockMask Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = GameObject.Instantiate(Resources.Load("NGUI/Block/BlockMask")) as GameObject;
				instance = go.GetComponent<BlockMask>();

				instance.root.transform.localPosition = new Vector3(1000, 1000, 0);
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}
	
	System.Action callback;
	protected BlockMaskViewController blockMaskVC;
	
	public UIRoot root;
	
	public override void Awake()
	{
		base.Awake();
		
		blockMaskVC = (BlockMaskViewController)this.viewController;
	}
	
	public virtual void Show()
	{
		instance.gameObject.SetActive(true);
		this.root.transform.localPosition = Vector3.zero;
		
		this.callback = null;
		
		blockMaskVC.LoadData(new Hashtable());
	}
	/// <summary>
	/// Like Show, this activates the game object, so it appears even after an earlier Hide.
	/// </summary>
	public void ShowWithLoading()
	{
        instance.gameObject.SetActive(true);
        this.root.transform.localPosition = Vector3.zero;
        this.callback = null;
        this.blockMaskVC.LoadData(new Hashtable {{"loading", true}});
    }
	
	public void ShowWithText(string textToShow)
	{       
		instance.gameObject.SetActive(true);
		this.ShowWithText(textToShow, null);
	}

	public void ShowWithText(string textToShow, System.Action callback)
	{
		instance.gameObject.SetActive(true);
		this.root.transform.localPosition = Vector3.zero;
		
		this.callback = callback;
		
		// The flag is true only with a non-null callback in the editor or on iOS; on other
		// platforms it is false even when a callback is given.
		bool isDebugActivateOkayBtn = callback != null && (Application.isEditor || Application.platform == RuntimePlatform.IPhonePlayer);
		
		blockMaskVC.LoadData(new Hashtable { { "loading", false }, {"textToShow", textToShow}, {"activateOkayBtn", isDebugActivateOkayBtn} });

		this.Enable = true;
	}
	
	public void OnOkay()
	{
		if (null != callback)
		{
			callback();
			// Clearing after the call makes repeated OnOkay presses do nothing until another
			// ShowWithText stores a callback.
			callback = null;
		}
	}
	
	public void Hide()
	{
		if (this.root != null)
		{
			this.root.transform.localPosition = new Vector3(1000, 1000, 0);			
		}

		this.callback = null;
		if (this.blockMaskVC != null)
		{
			this.blockMaskVC.Hide();
		}
		
		instance.gameObject.SetActive(false);
	}
}
