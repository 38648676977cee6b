using UnityEngine;

/// <summary>
/// A progress value from 0 to 1 on an object; subclasses draw it and rebuild the drawing in
/// Recreate.
/// </summary>
public class CASProgress : MonoBehaviour
{
	private float progress;

	public virtual float Value
	{
		get
		{
			return progress;
		}
		set
		{
			progress = value;
		}
	}

	public virtual void Recreate()
	{
	}
}
