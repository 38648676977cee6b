using UnityEngine;

/// <summary>
/// A 3D scene whose camera is swiped along x between clampXMin and clampXMax: a fast release
/// slides on with damping, and past either edge the camera springs back.
/// </summary>
public class HN3DMoveableScene : HN3DScene
{
	public static readonly string ScreenName = "SaloonScene";

	private enum ScreenMotionState
	{
		Stationary,
		DragBegin,
		Dragging,
		DragEnd,
		Sliding,
		Rebounding
	}

	/// <summary>
	/// Screen pixels per world unit along x.
	/// </summary>
	private const float SCREEN_TO_WORLD_X = 25.52731f;
	private const float REBOUND_TIME = 0.8f;
	private const float SLIDE_MIN_SPEED = 10f;
	private const float SLIDE_DAMPING = 0.7f;

	public Camera mainCamera;
	public Transform cameraTransform;
	public float clampXMax;
	public float clampXMin = -20;

	/// <summary>
	/// The camera position of the previous frame; IsScrollingFast compares against it.
	/// </summary>
	protected Vector3 cameraLastPosition;
	protected bool allowShowNotification;

	/// <summary>
	/// Stays 0 until the first touch after the gestures are registered.
	/// </summary>
	protected float fingerDownTime;

	/// <summary>
	/// Set when the last touch only stopped a slide, so it should not count as a tap.
	/// </summary>
	protected bool fingerDownToStopSliding;

	private ScreenMotionState motionState = ScreenMotionState.Stationary;
	private Vector2 touchStartPosition;
	private float touchStartTime;
	private float lastDragMoveTime;
	private float slidingSpeed;
	private float currentSwipeSpeed;
	private float cameraSpeed;

	public override void Update()
	{
		if (cameraTransform == null)
		{
			return;
		}
		// While another screen is on top, the scene's own code moves the camera.
		if (Enable)
		{
			SwipeMoveCamera();
		}
		if (Time.deltaTime > 0f)
		{
			cameraSpeed = Mathf.Abs(cameraTransform.position.x - cameraLastPosition.x) / Time.deltaTime;
		}
		cameraLastPosition = cameraTransform.position;
	}

	public bool IsScrollingFast()
	{
		return cameraSpeed > SLIDE_MIN_SPEED;
	}

	public virtual Camera GetMainCamera()
	{
		return mainCamera;
	}

	/// <summary>
	/// Shows or hides the scene's 3D content.
	/// </summary>
	public virtual void SetActiveState(bool active)
	{
	}

	public void RegisterFingerGestures(bool registerTap = true)
	{
		RegisterBaseFingerGestures();
		if (registerTap)
		{
			RegisterFingerGestureTapEvent();
		}
	}

	/// <summary>
	/// Touches and drags, without taps.
	/// </summary>
	protected void RegisterBaseFingerGestures()
	{
		UnregisterBaseFingerGestures();
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnDragBegin += OnDragBegin;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
	}

	protected void RegisterFingerGestureTapEvent()
	{
		FingerGestures.OnTap -= OnTap;
		FingerGestures.OnTap += OnTap;
	}

	public void UnregisterFingerGestures()
	{
		UnregisterBaseFingerGestures();
		FingerGestures.OnTap -= OnTap;
	}

	private void UnregisterBaseFingerGestures()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnDragBegin -= OnDragBegin;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
	}

	protected virtual void OnTap(int fingerIndex, Vector2 pos, int tapCount)
	{
	}

	private void OnFingerDown(int fingerIndex, Vector2 pos)
	{
		fingerDownTime = Time.time;
		fingerDownToStopSliding = motionState == ScreenMotionState.Sliding;
		slidingSpeed = 0f;
		iTween.Stop(cameraTransform.gameObject);
		motionState = ScreenMotionState.Stationary;
	}

	private void OnDragBegin(int fingerIndex, Vector2 pos, Vector2 startPos)
	{
		if (fingerIndex > 0)
		{
			return;
		}
		motionState = ScreenMotionState.DragBegin;
		touchStartPosition = startPos;
		lastDragMoveTime = touchStartTime = Time.time;
		currentSwipeSpeed = 0f;
	}

	/// <summary>
	/// Moves the camera with the finger; past an edge the move is damped, down to nothing at an
	/// overshoot of half the screen width.
	/// </summary>
	protected virtual void OnDragMove(int fingerIndex, Vector2 pos, Vector2 delta)
	{
		if (fingerIndex > 0)
		{
			return;
		}
		motionState = ScreenMotionState.Dragging;
		float moveDistance = delta.x * EdgeResistance() / SCREEN_TO_WORLD_X;
		float elapsed = Time.time - lastDragMoveTime;
		if (elapsed > 0f)
		{
			currentSwipeSpeed = moveDistance / elapsed;
		}
		Vector3 position = cameraTransform.position;
		position.x += moveDistance;
		cameraTransform.position = position;
		lastDragMoveTime = Time.time;
	}

	private void OnDragEnd(int fingerIndex, Vector2 pos)
	{
		if (fingerIndex > 0)
		{
			return;
		}
		motionState = ScreenMotionState.DragEnd;
		float elapsed = Time.time - touchStartTime;
		if (currentSwipeSpeed == 0f && elapsed > 0f)
		{
			currentSwipeSpeed = (pos.x - touchStartPosition.x) / (elapsed * SCREEN_TO_WORLD_X);
		}
		if (Mathf.Abs(currentSwipeSpeed) > SLIDE_MIN_SPEED)
		{
			motionState = ScreenMotionState.Sliding;
			slidingSpeed = currentSwipeSpeed;
		}
		else
		{
			motionState = ScreenMotionState.Stationary;
		}
	}

	private void SwipeMoveCamera()
	{
		if (motionState == ScreenMotionState.Sliding && Mathf.Abs(slidingSpeed) < 1f)
		{
			slidingSpeed = 0f;
			motionState = ScreenMotionState.Stationary;
		}
		if (motionState == ScreenMotionState.Stationary)
		{
			ScreenRebound();
		}
		else if (motionState == ScreenMotionState.Sliding)
		{
			slidingSpeed *= SLIDE_DAMPING * EdgeResistance();
			cameraTransform.Translate(Vector3.right * slidingSpeed * Time.deltaTime, Space.World);
		}
	}

	private void ScreenRebound()
	{
		float x = cameraTransform.position.x;
		if (x <= clampXMax && x >= clampXMin)
		{
			return;
		}
		Vector3 target = new Vector3(Mathf.Clamp(x, clampXMin, clampXMax), cameraTransform.position.y, cameraTransform.position.z);
		iTween.MoveTo(cameraTransform.gameObject, iTween.Hash("position", target, "time", REBOUND_TIME, "easetype", "easeOutQuint",
			"oncomplete", "ReboundFinished", "oncompletetarget", gameObject));
		motionState = ScreenMotionState.Rebounding;
	}

	private void ReboundFinished()
	{
		motionState = ScreenMotionState.Stationary;
	}

	private float EdgeResistance()
	{
		float x = cameraTransform.position.x;
		float overshoot = x < clampXMin ? clampXMin - x : (x > clampXMax ? x - clampXMax : 0f);
		return Mathf.Clamp01(1f - overshoot * 2f * SCREEN_TO_WORLD_X / Screen.width);
	}
}
