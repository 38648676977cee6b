using UnityEngine;

/// <summary>
/// One star of the upgrade effect: hidden until its delay has passed, then shown in its colour and
/// faded out over FADE_TIME, after which it destroys itself.
/// </summary>
public class UpgradeStarController : MonoBehaviour
{
	private const float FADE_TIME = 1.0f;

	private Color defaultColor = Color.white;
	private float bornTime;
	private UIWidget widget;

	public void SetDefaultColor(Color color)
	{
		defaultColor = color;
	}

	public void SetDelayTime(float delay)
	{
		bornTime = Time.time + delay;
	}

	public void Start()
	{
		widget = GetComponentInChildren<UIWidget>();
	}

	public void Update()
	{
		float fade = (Time.time - bornTime) / FADE_TIME;
		if (fade >= 1f)
		{
			Destroy(gameObject);
			return;
		}
		if (widget != null)
		{
			Color color = defaultColor;
			color.a = fade < 0f ? 0f : defaultColor.a * (1f - fade);
			widget.color = color;
		}
	}
}
