using System.Collections;
using UnityEngine;

/// <summary>
/// Names, resource paths, textures and the state machine shared by the duel weapons. Weapon
/// kinds are told from the end of the slug: "...-revolver", "...-shotgun", "...rifle" and the
/// scoped "...scope".
/// </summary>
public class WeaponUtils
{
	/// <summary>
	/// Returns false to refuse the transition it is attached to.
	/// </summary>
	public delegate bool StateTranstionCallback();

	public const string DUEL_WEAPON_RESOURCES_FLODER = "DuelWeapon/";
	public const string DUEL_WEAPON_TEXTURE_FLODER = "DuelWeapon/Textures/";

	private const string GUN_CUBE_MAP_PATH = "Toon Shading/Sources/Textures/RimLightToonMapRamp";

	private static Cubemap mGunCubeMap;

	public static Cubemap gunCubeMap
	{
		get
		{
			if (mGunCubeMap == null)
			{
				mGunCubeMap = Resources.Load(GUN_CUBE_MAP_PATH, typeof(Cubemap)) as Cubemap;
			}
			return mGunCubeMap;
		}
	}

	/// <summary>
	/// Every state maps to the states it may move to; a null callback lets the move through.
	/// A shot and a reload both end in Ready, and only Ready starts either.
	/// </summary>
	public static Hashtable GetDefaultStateTransitions()
	{
		Hashtable transitions = new Hashtable();
		transitions[WeaponState.Ready] = Targets(WeaponState.Shooting, WeaponState.PressTrigger, WeaponState.ReloadStarting);
		transitions[WeaponState.PressTrigger] = Targets(WeaponState.Shooting, WeaponState.Ready);
		transitions[WeaponState.Shooting] = Targets(WeaponState.Ready);
		transitions[WeaponState.ReloadStarting] = Targets(WeaponState.Reloading);
		transitions[WeaponState.Reloading] = Targets(WeaponState.ReloadSpining, WeaponState.ReloadEnding);
		transitions[WeaponState.ReloadSpining] = Targets(WeaponState.Reloading);
		transitions[WeaponState.ReloadEnding] = Targets(WeaponState.Ready);
		return transitions;
	}

	private static Hashtable Targets(params WeaponState[] states)
	{
		Hashtable table = new Hashtable();
		foreach (WeaponState state in states)
		{
			table[state] = null;
		}
		return table;
	}

	/// <summary>
	/// The name of the weapon kind, used for the gun type, the reload indicator prefab and the
	/// crosshair shake; a scoped rifle is a rifle here.
	/// </summary>
	public static string GetWeaponNameByType(WEAPON_TYPE type)
	{
		switch (type)
		{
		case WEAPON_TYPE.SHOTGUN:
			return "Shotgun";
		case WEAPON_TYPE.SNIPER:
			return "Rifle";
		default:
			return "Revolver";
		}
	}

	/// <summary>
	/// The name of the gun prefab for a slug; the scoped rifle has a prefab of its own.
	/// </summary>
	public static string GetWeaponNameBySlug(string slug)
	{
		if (slug.EndsWith("scope"))
		{
			return "Sniper";
		}
		if (slug.EndsWith("rifle"))
		{
			return "Rifle";
		}
		if (slug.EndsWith("shotgun"))
		{
			return "Shotgun";
		}
		return "Revolver";
	}

	public static string GetBulletType(WEAPON_TYPE type)
	{
		return GetWeaponNameByType(type);
	}

	public static string GetWeaponDisplayNameBySlug(string slug)
	{
		if (UserContext.storeInfo == null)
		{
			return string.Empty;
		}
		return UserContext.storeInfo.GetItemTitleBySlug(slug);
	}

	/// <summary>
	/// "revolver_", "shotgun_" or "rifle_"; scoped rifles share the rifle bullets.
	/// </summary>
	public static string BulletsItemPrefix(string weaponSlug)
	{
		string name = GetWeaponNameBySlug(weaponSlug);
		if (name == "Sniper")
		{
			name = "Rifle";
		}
		return name.ToLower() + "_";
	}

	/// <summary>
	/// The sprite and texture name of a bullets item loaded in a weapon, e.g. "revolver_" plus the
	/// item slug.
	/// </summary>
	public static string BulletsItemName(string itemSlug, string weaponSlug)
	{
		return BulletsItemPrefix(weaponSlug) + itemSlug;
	}

	/// <summary>
	/// Puts the gun texture and the toon ramp on every renderer under root.
	/// </summary>
	public static void ConfigMaterial(Texture texture, Cubemap cubeMap, Transform root)
	{
		foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
		{
			renderer.material.mainTexture = texture;
			renderer.material.SetTexture("_ToonShade", cubeMap);
		}
	}

	/// <summary>
	/// Puts the texture on the bullet and shell meshes under root, found by their names.
	/// </summary>
	public static void BindBulletTexture(Texture texture, Transform root)
	{
		foreach (Transform child in root)
		{
			string name = child.name.ToLower();
			if (child.renderer != null && (name.Contains("bullet") || name.Contains("shell")))
			{
				child.renderer.material.mainTexture = texture;
			}
			BindBulletTexture(texture, child);
		}
	}
}
