/*
 * Declares only a callback type that takes the Texture that was loaded.
 */
using UnityEngine;

public class WeaponTextureLoader
{
	public delegate void OnTextureLoaded(Texture texture);
}
