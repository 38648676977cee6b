using UnityEngine;

/// <summary>
/// NGUI's button colouring for a button made of several widgets: every tween target is tinted on
/// hover and press and returns to its own starting colour.
/// </summary>
public class CustomUIButtonColor : MonoBehaviour
{
	public GameObject[] tweenTargets;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	protected bool mHighlighted;

	private BetterList<Color> mDefaultColors;

	/// <summary>
	/// The starting colour of each tween target, in the order of tweenTargets.
	/// </summary>
	public BetterList<Color> defaultColor
	{
		get
		{
			Init();
			return mDefaultColors;
		}
	}

	/// <summary>
	/// Puts every target back to its starting colour at once, as if never hovered or pressed.
	/// </summary>
	public void Reset()
	{
		Init();
		mHighlighted = false;
		for (int i = 0; i < tweenTargets.Length; i++)
		{
			TweenColor.Begin(tweenTargets[i], 0f, mDefaultColors[i]);
		}
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled)
		{
			return;
		}
		Init();
		mHighlighted = isOver;
		for (int i = 0; i < tweenTargets.Length; i++)
		{
			TweenColor.Begin(tweenTargets[i], duration, isOver ? hover : mDefaultColors[i]);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}
		Init();
		for (int i = 0; i < tweenTargets.Length; i++)
		{
			TweenColor.Begin(tweenTargets[i], duration, isPressed ? pressed : (mHighlighted ? hover : mDefaultColors[i]));
		}
	}

	protected void Init()
	{
		if (mDefaultColors != null)
		{
			return;
		}
		if (tweenTargets == null || tweenTargets.Length == 0)
		{
			tweenTargets = new GameObject[] { gameObject };
		}
		mDefaultColors = new BetterList<Color>();
		foreach (GameObject target in tweenTargets)
		{
			UIWidget widget = target.GetComponent<UIWidget>();
			mDefaultColors.Add(widget != null ? widget.color : Color.white);
		}
	}
}
