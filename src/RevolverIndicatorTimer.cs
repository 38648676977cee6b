/*
 * Blinks the background by toggling its active state every pauseTime seconds. The first toggle
 * comes after one interval and hides the background.
 */
using UnityEngine;

public class RevolverIndicatorTimer : MonoBehaviour {
	
	public GameObject background;
	public float pauseTime = 0.5f;
	public bool enable = true;
	
	
	private void Start()
	{
		InvokeRepeating ("RevolverIndicatorControl", pauseTime, pauseTime);
	}
	
	private void RevolverIndicatorControl()
	{
		enable = !enable;
		
		background.SetActive (enable);
	}
}
