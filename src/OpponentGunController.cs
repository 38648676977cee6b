using UnityEngine;

/// <summary>
/// Added to the opponent's gun: shows the muzzle flash and smoke particles under the gun on each
/// shot.
/// </summary>
public class OpponentGunController : MonoBehaviour
{
	private ParticleSystem[] effects = new ParticleSystem[0];

	public void Begin()
	{
		effects = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem effect in effects)
		{
			effect.Stop();
		}
	}

	public void Fire(bool hit)
	{
		foreach (ParticleSystem effect in effects)
		{
			effect.Stop();
			effect.Play();
		}
	}
}
