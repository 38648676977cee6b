/*
 * A persistent loading overlay, created on first Instance access from a Resources prefab, parked
 * off screen and hidden at once. Show moves the root to the origin and shows or hides a random
 * tip. Update then decides whether the overlay stays: with forceShow its camera renders at depth
 * 100; otherwise it renders at depth 0 and, unless keepable, hides itself as soon as more than one
 * camera exists. Hide resets both flags and the depth.
 */
using HNUnity;
using UnityEngine;


public class LoadingMask : HNNGUIScene 
{
	[SerializeField]
	private GameObject root;

	[SerializeField]
	private Camera camera;
	
	private bool forceShow;

	private bool keepable;

    private static LoadingMask instance = null;

    /// <summary>
    /// This override is empty, so the base scene's Awake does not run for this object.
    /// </summary>
    public override void Awake()
    {
    }

	public override void Update()
	{
		base.Update();

		if (this.forceShow)
		{
			this.camera.depth = 100f;
			return;
		}

		this.camera.depth = 0f;
		if (!this.keepable)
		{
			Camera[] cameras = Camera.allCameras;
			if (cameras.Length > 1)
			{
				Hide();
			}
		}
	}

    public static LoadingMask Instance
    {
        get
        {
            
            if (instance == null)
            {
                GameObject go = GameObject.Instantiate(Resources.Load("NGUI/Block/LoadingMask")) as GameObject;
                instance = go.GetComponent<LoadingMask>();

                instance.root.transform.localPosition = new Vector3(1000, 1000, 0);
                DontDestroyOnLoad(instance.gameObject);
                instance.Hide();
            }
            return instance;
        }
	}
	
	public void Show(bool forceShow = false, bool showTip = true, bool keepable = false)
	{
		this.forceShow = forceShow;
		this.keepable = keepable;
        instance.gameObject.SetActive(true);
		this.root.transform.localPosition = Vector3.zero;
		
		if (showTip)
		{
            (this.viewController as LoadingMaskViewController).ShowRandomTip();
		}
		else
		{
            (this.viewController as LoadingMaskViewController).HideRandomTip();
		}						   
	}
	
	public void Hide()
	{
		forceShow = false;
		this.camera.depth = 0f;
		this.keepable = false;
		this.root.transform.localPosition = new Vector3(1000, 1000, 0);
		instance.gameObject.SetActive(false);
	}
}
