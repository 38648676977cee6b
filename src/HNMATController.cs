using UnityEngine;

/// <summary>
/// Reports the player's milestones to the install tracking service. No tracking service is
/// linked into this build, so the milestones go nowhere.
/// </summary>
public class HNMATController : MonoBehaviour
{
	public static HNMATController instance;

	public void Awake()
	{
		instance = this;
	}

	public void ReachLevel2()
	{
	}

	public void FinishTutorial()
	{
	}
}
