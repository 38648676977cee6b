/*
 * Holds tuning values for a computer-controlled opponent: damage range, fire-interval range, a
 * shoot ratio and whether it should lose.
 */
using UnityEngine;

public class RobotInfo
{
	public bool shouldLose;
	public float minDamage = 10;
	public float maxDamage = 30;
	public float minFireInterval = 1;
	public float maxFireInterval = 2;
	public float shootRatio = 0.8f;
	public RobotInfo()
	{
		
	}
	
	public RobotInfo(bool shouldLose)
	{
		this.shouldLose = shouldLose;
	}
	
	/// <summary>
	/// Overrides all five tuning values at once; the other constructors keep the defaults of 10–30
	/// damage, a 1–2 interval and a 0.8 ratio.
	/// </summary>
	public RobotInfo(float minDamage, float maxDamage, float minFireInterval, float maxFireInterval, float shootRatio, bool shouldLose)
	{
		this.minDamage = minDamage;
		this.maxDamage = maxDamage;
		this.minFireInterval = minFireInterval;
		this.maxFireInterval = maxFireInterval;
		this.shootRatio = shootRatio;
		this.shouldLose = shouldLose;
	}
}
