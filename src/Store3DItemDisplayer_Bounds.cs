/*
 * Measures a model by merging the world bounds of every Renderer under it into one axis-aligned
 * box, and derives the model's center from that box.
 */
using UnityEngine;

public partial class Store3DItemDisplayer
{
	/// <summary>
	/// World-space corners of the box holding every renderer under model; false when it has none.
	/// </summary>
	private bool GetMeshPos(Transform model, out Vector3 posMin, out Vector3 posMax)
	{
		posMin = posMax = Vector3.zero;
		Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
		if (renderers.Length == 0)
		{
			return false;
		}
		// The box is seeded from the first renderer, not from zero, so the origin never stretches
		// the box.
		posMin = renderers[0].bounds.min;
		posMax = renderers[0].bounds.max;
		foreach (Renderer part in renderers)
		{
			Vector3 partMin = part.bounds.min;
			Vector3 partMax = part.bounds.max;
			posMin = new Vector3(Mathf.Min(posMin.x, partMin.x), Mathf.Min(posMin.y, partMin.y), Mathf.Min(posMin.z, partMin.z));
			posMax = new Vector3(Mathf.Max(posMax.x, partMax.x), Mathf.Max(posMax.y, partMax.y), Mathf.Max(posMax.z, partMax.z));
		}
		return true;
	}

	private bool GetMeshCenter(Transform model, out Vector3 center)
	{
		Vector3 posMin, posMax;
		bool found = GetMeshPos(model, out posMin, out posMax);
		// With no renderers, both corners stay zero, so the center is zero and the false result is
		// the only sign of that.
		center = (posMin + posMax) * 0.5f;
		return found;
	}
}
