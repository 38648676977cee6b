using UnityEngine;

/// <summary>
/// A UI root laid out at a fixed width: manualHeight follows the screen's shape (640 wide on a
/// 960x640 screen gives 426) and the root is scaled so that manualHeight units fill the screen.
/// </summary>
public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	public int manualWidth = 640;
	public int manualHeight = 960;

	private void Awake()
	{
		UpdateScale();
	}

	private void Update()
	{
		UpdateScale();
	}

	private void UpdateScale()
	{
		manualHeight = manualWidth * Screen.height / Screen.width;
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
