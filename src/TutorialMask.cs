/*
 * Provides a singleton tutorial overlay that dims the screen except for a rectangle around a
 * target. It is created lazily from the "NGUI/Mask" resource and survives scene loads. The Show
 * overloads turn a GameObject's BoxCollider, given collider values, or position into screen
 * coordinates. For that they use a camera, falling back to the object tagged NGUISceneCamera. They
 * then pass the pivot, center and size to TutorialMaskViewController, and optionally pulse the
 * target's scale. Each Show activates the instance first. Hide stops the pulse, removes the head,
 * hides the controller and deactivates the overlay.
 */
using UnityEngine;

public class TutorialMask : HNBaseBehaviour {

	private TutorialMaskViewController viewController = null;
	
	private TweenScale scaleScript = null;

	private TutorialHead tutorialHead = null;
	
	public enum PIVOT
	{
		TOP,
		CENTER,
		BOTTOM,
		TOP_LEFT
	}
	
	/// <summary>
	/// Members use this static field rather than this, so they act on the singleton even when
	/// called on another copy.
	/// </summary>
	private static TutorialMask instance = null;
	public static TutorialMask Instance
	{
		get
		{
			if (instance == null)
			{
				// The prefab must carry TutorialMask on its root object.
				GameObject maskObject = Instantiate(Resources.Load("NGUI/Mask")) as GameObject;
				instance = maskObject.GetComponent<TutorialMask>();
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}

	public void Awake()
	{
		// Show and Hide use this field, so the first HNViewController found in the children must
		// be a TutorialMaskViewController.
		viewController = gameObject.GetComponentInChildren<HNViewController>() as TutorialMaskViewController;
	}
	
	public void ShowHead()
	{
		tutorialHead = TutorialHead.Open();
		
		// Parenting under the mask panel and copying the mask's layer makes the head render with
		// the overlay. It is placed at local y 460 at double scale.
		tutorialHead.transform.parent = transform.Find("MaskRoot/Panel");
		NGUITools.SetLayer(tutorialHead.gameObject, gameObject.layer);
		tutorialHead.transform.localScale = new Vector3(2f,2f,2f);
		tutorialHead.transform.localPosition = new Vector3(0,460,-5);
		
		// text
		tutorialHead.DisplayedText = TutorialUtils.TutorialHeadMessage;
	}
	
	public void HideHead()
	{		
		if ( tutorialHead == null)
			return;
			
		tutorialHead.gameObject.SetActive(false);
		// Destroy on a component removes only the TutorialHead script. Its GameObject stays in the
		// scene, inactive.
		Destroy(tutorialHead);
	}
	
	public void Show(GameObject go, Camera goCamera, bool scaling, Vector3 colliderCenter, Vector3 colliderSize)
	{
		// Activation comes before the null checks, so an early return still leaves the overlay
		// showing with its previous rectangle.
		instance.gameObject.SetActive(true);
		
		StopScaling();

		if ( go == null )
			return;
		
		//simple patch
		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;

		if ( goCamera == null )
			return;
		
		// colliderCenter is a local point taken to world space and then to screen pixels.
		// colliderSize is passed on as the rectangle size without conversion.
		Vector3 posInScreen = goCamera.WorldToScreenPoint(go.transform.localToWorldMatrix.MultiplyPoint(colliderCenter));
		Show(PIVOT.CENTER, posInScreen.x, posInScreen.y, colliderSize.x, colliderSize.y);

		
		if ( scaling )
			Scale(go);
	}
	
	public void Show(GameObject go, Camera goCamera, bool scaling)
	{
		instance.gameObject.SetActive(true);
		
		StopScaling();

		if ( go == null )
			return;
		
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if (collider == null)
			return;

		//simple patch
		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;

		if ( goCamera == null )
			return;
		
		// Same mapping as above, using the BoxCollider's own center and size.
		Vector3 posInScreen = goCamera.WorldToScreenPoint(go.transform.localToWorldMatrix.MultiplyPoint(collider.center));
		Show (PIVOT.CENTER, posInScreen.x, posInScreen.y, collider.size.x, collider.size.y);
		
		if ( scaling )
			Scale(go);
	}
	
	public void Show(GameObject go, Camera goCamera, TutorialMask.PIVOT pivot, bool scaling)
	{
		instance.gameObject.SetActive(true);
		
		StopScaling();

		if ( go == null )
			return;
		
		BoxCollider collider = go.GetComponent<BoxCollider>();
		if (collider == null)
			return;
		
		Show(go, goCamera, pivot, collider.size.x, collider.size.y, scaling);
	}

	public void Show(GameObject go, Camera goCamera, TutorialMask.PIVOT pivot, float rectWidth, float rectHeight, bool scaling)
	{
		instance.gameObject.SetActive(true);
		
		StopScaling();

		//simple patch
		if (goCamera == null && GameObject.FindWithTag("NGUISceneCamera") != null)
			goCamera = GameObject.FindWithTag("NGUISceneCamera").camera;

		if ( go == null || goCamera == null )
			return;
		
		// Uses the object's pivot position rather than a collider center, so the pivot argument
		// decides how the rectangle sits around that point.
		Vector3 posInScreen = goCamera.WorldToScreenPoint(go.transform.position);
		Show(pivot, posInScreen.x, posInScreen.y, rectWidth, rectHeight);
		
		//scale
		if ( scaling )
			Scale(go);
	}
	
	/// <summary>
	/// Every overlay update ends up here, with the center given in screen pixels.
	/// </summary>
	public void Show(
		TutorialMask.PIVOT pivot, float rectCenterScreenX, float rectCenterScreenY,
		float rectWidth, float rectHeight)
	{
		instance.gameObject.SetActive(true);
		
		StopScaling();
		
		viewController.Show(pivot, rectCenterScreenX, rectCenterScreenY, rectWidth, rectHeight);
	}

    //could also be a Rect instead of a center with width and height
	public void Show(
		Camera goCamera, TutorialMask.PIVOT pivot, float rectCenterOffsetX, float rectCenterOffsetY,
		float rectWidth, float rectHeight)
	{
		instance.gameObject.SetActive(true);

		// The offsets are fractions of the screen. For example, 0.5 for x gives half of
		// Screen.width, and y is also multiplied by Misc.Scale(goCamera). Unlike the other
		// overloads, this one does not stop an active pulse.
		viewController.Show(
			pivot, rectCenterOffsetX * Screen.width, rectCenterOffsetY * Screen.height * Misc.Scale(goCamera),
			rectWidth, rectHeight);
	}

    //pass vector2 instead of what floats in the function above
    public void Show(Camera goCamera, TutorialMask.PIVOT pivot, Vector2 rectCenter, Vector2 rectSize)
    {
        instance.gameObject.SetActive(true);
        Show(goCamera, pivot, rectCenter.x, rectCenter.y, rectSize.x, rectSize.y);
    }
	
	public void Hide()
	{
		StopScaling();
		HideHead();
		viewController.Hide();
		
		instance.gameObject.SetActive(false);
	}
	
	private void Scale(GameObject go)
	{
		// Pulses between the current scale and 1.05 every 0.5 seconds in ping-pong until
		// StopScaling runs.
		scaleScript = TweenScale.Begin( go, 0.5f, Vector3.one * 1.05f );
		scaleScript.style = (UITweener.Style.PingPong);
		scaleScript.delay = 0;				
		scaleScript.enabled = true;
	}
	
	private void StopScaling()
	{
		if ( scaleScript != null) {
			scaleScript.enabled = false;
			// Resets the target to scale one, not to whatever scale it had before pulsing.
			scaleScript.transform.localScale = Vector3.one;

			scaleScript = null;
		}
	}		
}
