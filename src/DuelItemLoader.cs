/*
 * Declares the OnDuelItemLoaded callback signature, which delivers a prefab with its slug, weapon
 * slug and owner flag.
 */
using UnityEngine;

public class DuelItemLoader
{
	public delegate void OnDuelItemLoaded(GameObject prefab, string slug, string weaponSlug, bool owner);
}
