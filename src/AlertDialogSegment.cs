using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A run of dialog elements placed under the previous segment. Element positions are their top
/// edges, going down from 0; AlertDialogComposer sizes the background from the last segment and
/// then centres all of them with Move.
/// </summary>
public abstract class AlertDialogSegment
{
	protected AlertDialogSegment preSegment;

	protected List<Transform> elements = new List<Transform>();

	public AlertDialogSegment PreSegment
	{
		get { return preSegment; }
		set { preSegment = value; }
	}

	public int ElementCount
	{
		get { return elements.Count; }
	}

	public float LastElementPosY
	{
		get { return elements.Count > 0 ? elements[elements.Count - 1].localPosition.y : 0f; }
	}

	public float LastElementHeight
	{
		get { return elements.Count > 0 ? HeightOf(elements[elements.Count - 1]) : 0f; }
	}

	public virtual void Add(Transform newElement)
	{
		if (newElement != null)
		{
			elements.Add(newElement);
		}
	}

	/// <summary>
	/// Places the elements; false when they do not fit this layout.
	/// </summary>
	public abstract bool Sort();

	public void Move(float offsetY)
	{
		foreach (Transform element in elements)
		{
			element.localPosition += new Vector3(0f, offsetY, 0f);
		}
	}

	public void Remove()
	{
		foreach (Transform element in elements)
		{
			if (element != null)
			{
				Object.Destroy(element.gameObject);
			}
		}
		elements.Clear();
	}

	/// <summary>
	/// The height of the element's widgets, in its parent's units.
	/// </summary>
	protected static float HeightOf(Transform element)
	{
		return NGUIMath.CalculateRelativeWidgetBounds(element).size.y * element.localScale.y;
	}
}
