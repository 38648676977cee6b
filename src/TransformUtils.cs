using UnityEngine;

/// <summary>
/// Sets one coordinate of a transform's local position or scale; callable as extensions too.
/// </summary>
public static class TransformUtils
{
	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 position = t.localPosition;
		position.x = x;
		t.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}

	public static void IncrementLocalPositionX(this Transform t, float deltaX)
	{
		SetLocalPositionX(t, t.localPosition.x + deltaX);
	}

	public static void SetLocalScaleY(this Transform t, float y)
	{
		Vector3 scale = t.localScale;
		scale.y = y;
		t.localScale = scale;
	}
}
