using UnityEngine;

/// <summary>
/// NGUI's button for several widgets: a button whose collider is off is disabled and shows
/// disabledColor on all its tween targets.
/// </summary>
public class CustomUIButton : CustomUIButtonColor
{
	public Color disabledColor = Color.grey;

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col == null || col.enabled == value)
			{
				return;
			}
			col.enabled = value;
			UpdateColor(value, false);
		}
	}

	/// <summary>
	/// Tints every target with its default colour or, when not enabled, disabledColor; immediate
	/// skips the tween.
	/// </summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		for (int i = 0; i < tweenTargets.Length; i++)
		{
			TweenColor.Begin(tweenTargets[i], immediate ? 0f : 0.15f, shouldBeEnabled ? defaultColor[i] : disabledColor);
		}
	}

	protected override void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			base.OnHover(isOver);
		}
	}

	protected override void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
		}
	}
}
