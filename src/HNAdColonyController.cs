using UnityEngine;

/// <summary>
/// Starts the AdColony video ads for the signed-in player. No AdColony SDK is linked into this
/// build, so there is nothing to start.
/// </summary>
public class HNAdColonyController : MonoBehaviour
{
	public static HNAdColonyController instance;

	public void Awake()
	{
		instance = this;
	}

	public void InitAdColony(string userId)
	{
	}
}
