/*
 * Unity component exposing an overridable width backed by a private float.
 */
using UnityEngine;

public class BackgroundElement : MonoBehaviour
{
	private float currentWidth;

	public virtual float width
	{
		get
		{
			return currentWidth;
		}
		set
		{
			currentWidth = value;
		}
	}
}
