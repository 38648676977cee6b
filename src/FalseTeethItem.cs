/*
 * Plays a false teeth item's animation, with a flash particle when used on the opponent, and reads
 * a ratio attribute clamped to 0..1.
 */
using System;
using UnityEngine;
public class FalseTeethItem : BaseDuelItem
{
	public ParticleSystem flash;

	public static Vector3 POSITION = new Vector3(0.2998121f, 9.99881f, 6.377678f);

	public static Vector3 EULER_ANGLES = new Vector3(8.393768f, 358.3779f, 359.4171f);

	public static Vector3 SCALE = new Vector3(236.2137f, 236.2137f, 236.2137f);

	public override void SetupParent()
	{
		// Only the owning side's item is attached to the camera.
		if (this.owner)
		{
			this.parent.parent = this.cameraTransform;
		}
	}

	/// <summary>
	/// Empty overrides replace the base class's Update and OnDestroy with nothing.
	/// </summary>
	public override void Update()
	{
	}

	public override void OnDestroy()
	{
	}

	public override void ApplyToPlayer()
	{
		if (base.animation.isPlaying)
		{
			base.animation.Stop();
		}
		base.animation.Play();
	}

	public override void ApplyToOpponent()
	{
		base.animation.Stop();
		this.flash.Stop();
		base.SetGameObjectVisible(true);
		base.animation.Play();
		this.flash.Play();
	}

	public float GetRatio()
	{
		return Mathf.Clamp01(Convert.ToSingle(this.description.Attributes["ratio"]));
	}
}
