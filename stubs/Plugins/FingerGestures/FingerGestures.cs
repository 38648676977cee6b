// Stands in for the FingerGestures input package: there is no touch screen, so its gesture events
// are fired by Tap and Drag, which the Player's `tap` and `drag` commands call. While its component is disabled no
// gesture fires, as with the real package.
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	static FingerGestures instance;

	public static event Action<int, Vector2> OnFingerDown;
	public static event Action<int, Vector2, float> OnFingerUp;
	public static event Action<int, Vector2, int> OnTap;
	public static event Action<int, Vector2, Vector2> OnDragBegin;
	public static event Action<int, Vector2, Vector2> OnDragMove;
	public static event Action<int, Vector2> OnDragEnd;

	public static FingerGestures Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("FingerGestures");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FingerGestures>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>A finger touches the screen at position and lifts again, tapCount times in a row.</summary>
	public static void Tap(Vector2 position, int tapCount = 1)
	{
		if (!Instance.enabled)
			return;
		for (int i = 1; i <= tapCount; i++)
		{
			if (OnFingerDown != null) OnFingerDown(0, position);
			if (OnFingerUp != null) OnFingerUp(0, position, 0f);
			if (OnTap != null) OnTap(0, position, i);
		}
	}

	/// <summary>A finger touches the screen at from, moves to to in one step and lifts.</summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		if (!Instance.enabled)
			return;
		if (OnFingerDown != null) OnFingerDown(0, from);
		if (OnDragBegin != null) OnDragBegin(0, from, from);
		if (OnDragMove != null) OnDragMove(0, to, to - from);
		if (OnDragEnd != null) OnDragEnd(0, to);
		if (OnFingerUp != null) OnFingerUp(0, to, 0f);
	}
}
