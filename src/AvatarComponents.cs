/*
 * Caches an avatar GameObject's transform and its three controller components at construction, and
 * can move the whole avatar hierarchy onto one layer.
 */
using UnityEngine;

/// <summary>
/// An avatar object ("male" or "female") with its animation, misc and dressing controllers.
/// </summary>
public class AvatarComponents
{
	public GameObject AvatarObject { get; private set; }
	public Transform AvatarTransform { get; private set; }
	public AvatarAnimController anim { get; private set; }
	public AvatarMiscController misc { get; private set; }
	public AvatarDressingController dressing { get; private set; }

	public string Name
	{
		get
		{
			return AvatarObject.name;
		}
	}

	public AvatarComponents(GameObject avatarObject)
	{
		AvatarObject = avatarObject;
		AvatarTransform = avatarObject.transform;
		// GetComponent returns null when a controller is absent, so these properties can be null.
		anim = avatarObject.GetComponent<AvatarAnimController>();
		misc = avatarObject.GetComponent<AvatarMiscController>();
		dressing = avatarObject.GetComponent<AvatarDressingController>();
	}

	public void SetAvatarLayer(int layer)
	{
		// The true argument includes inactive children, and the root's own transform is in the
		// list too.
		foreach (Transform part in AvatarObject.GetComponentsInChildren<Transform>(true))
		{
			part.gameObject.layer = layer;
		}
	}

	public void SetAvatarLayer(string layerName)
	{
		SetAvatarLayer(LayerMask.NameToLayer(layerName));
	}
}
