using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything on an avatar besides its clothes and clips: the weapon in its right hand, the
/// ground shadow, the tap collider, the per-bone hit colliders ("g_Head_collider"...) and items
/// hung on the body ("Dynamite", "Lasso").
/// Shadow parameters are (x offset, alpha, z offset); a negative alpha means no shadow.
/// </summary>
public class AvatarMiscController : HNBaseBehaviour
{
	private const string AVATAR_ITEM_FOLDER = "AvatarItem/";
	private const string SHADOW_PREFAB = "AvatarItem/Shadow_Prefab";
	private const string RIGHT_HAND_BONE = "g_Wrist_R";
	private const string BODY_PART_COLLIDER_SUFFIX = "_collider";
	private const string AVATAR_COLLIDER_TAG = "AvatarCollider";

	public Dictionary<string, Collider> bodypartColliders = new Dictionary<string, Collider>();
	public Dictionary<string, GameObject> itemOnBodyDict = new Dictionary<string, GameObject>();

	private string weaponSlug;
	private BoxCollider boxCollider;
	private Vector3 shadowBasePosition;
	private IEnumerator shadowAnimation;

	public GameObject WeaponObjectRef { get; private set; }
	public GameObject ShadowObjectRef { get; private set; }

	void Awake()
	{
		CacheReferences();
		foreach (Collider bodyPart in GetComponentsInChildren<Collider>(true))
		{
			if (bodyPart.name.EndsWith(BODY_PART_COLLIDER_SUFFIX))
			{
				bodypartColliders[bodyPart.name] = bodyPart;
			}
		}
	}

	public void Reset(string newWeaponSlug, Vector3 shadowParams)
	{
		ToggleWeapon(newWeaponSlug);
		ModifyShadow(shadowParams);
	}

	public void ToggleWeapon(string newWeaponSlug)
	{
		weaponSlug = newWeaponSlug;
		if (WeaponObjectRef != null)
		{
			Destroy(WeaponObjectRef);
			WeaponObjectRef = null;
		}
		if (string.IsNullOrEmpty(newWeaponSlug))
		{
			return;
		}
		Object prefab = Resources.Load(AVATAR_ITEM_FOLDER + WeaponUtils.GetWeaponNameBySlug(newWeaponSlug) + "_Prefab");
		if (prefab == null)
		{
			return;
		}
		WeaponObjectRef = Instantiate(prefab) as GameObject;
		WeaponObjectRef.layer = ObjectRef.layer;
		ModifyWeaponTransform(true);
		// The store's item displayer shows a copy of the weapon taken in hand.
		Messenger.Broadcast<GameObject>(MessengerEventType.TOGGLE_WEAPON_COMPLETE_EVENT, WeaponObjectRef);
	}

	/// <summary>
	/// Puts the weapon of this slug in the right hand, loading it first when another one is held.
	/// </summary>
	public void ModifyWeaponParent(string newWeaponSlug)
	{
		if (newWeaponSlug != weaponSlug)
		{
			ToggleWeapon(newWeaponSlug);
		}
		ModifyWeaponTransform(true);
	}

	/// <summary>
	/// With inHand the weapon follows the right hand bone; otherwise it stays fixed under the
	/// avatar root.
	/// </summary>
	public void ModifyWeaponTransform(bool inHand)
	{
		if (WeaponObjectRef == null)
		{
			return;
		}
		Transform hand = inHand ? FindBone(RIGHT_HAND_BONE) : null;
		Transform weaponTransform = WeaponObjectRef.transform;
		weaponTransform.parent = hand != null ? hand : TransformRef;
		weaponTransform.localPosition = Vector3.zero;
		weaponTransform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// A null cube map gives the weapon back the shared gun shading.
	/// </summary>
	public void ModifyWeaponToonMap(Cubemap cubeMap)
	{
		if (WeaponObjectRef == null)
		{
			return;
		}
		foreach (Renderer weaponRenderer in WeaponObjectRef.GetComponentsInChildren<Renderer>(true))
		{
			weaponRenderer.material.SetTexture("_ToonShade", cubeMap != null ? cubeMap : WeaponUtils.gunCubeMap);
		}
	}

	public void PlayWeaponAnimation(string clipName)
	{
		if (WeaponObjectRef != null && WeaponObjectRef.animation != null)
		{
			WeaponObjectRef.animation.Play(clipName);
		}
	}

	/// <summary>
	/// The lightning children of the weapon show only while the weapon has an effect.
	/// </summary>
	public void SetWeaponEffectStatus(Hashtable weaponEffect)
	{
		if (WeaponObjectRef == null)
		{
			return;
		}
		foreach (Transform child in WeaponObjectRef.GetComponentsInChildren<Transform>(true))
		{
			if (child.name == "EffectLightning")
			{
				child.gameObject.SetActive(weaponEffect != null);
			}
		}
	}

	public void ModifyShadow(Vector3 shadowParams)
	{
		if (shadowParams.y < 0f)
		{
			if (ShadowObjectRef != null)
			{
				ShadowObjectRef.SetActive(false);
			}
			return;
		}
		if (ShadowObjectRef == null)
		{
			Object prefab = Resources.Load(SHADOW_PREFAB);
			if (prefab == null)
			{
				return;
			}
			ShadowObjectRef = Instantiate(prefab) as GameObject;
			ShadowObjectRef.transform.parent = TransformRef;
			shadowBasePosition = ShadowObjectRef.transform.localPosition;
		}
		ShadowObjectRef.SetActive(true);
		SetShadow(shadowParams.y, new Vector3(shadowParams.x, 0f, shadowParams.z));
	}

	/// <summary>
	/// Moves the shadow to the target alpha and offset over duration seconds, starting after delay.
	/// False when the avatar has no shadow.
	/// </summary>
	public bool AnimateShadow(float targetAlpha, float targetOffsetX, float targetOffsetY, float targetOffsetZ, float delay, float duration)
	{
		if (ShadowObjectRef == null || !ShadowObjectRef.activeSelf)
		{
			return false;
		}
		if (shadowAnimation != null)
		{
			StopCoroutine(shadowAnimation);
		}
		shadowAnimation = AnimateShadowCo(targetAlpha, new Vector3(targetOffsetX, targetOffsetY, targetOffsetZ), delay, duration);
		StartCoroutine(shadowAnimation);
		return true;
	}

	public void AddBoxCollider()
	{
		if (boxCollider != null)
		{
			return;
		}
		GameObject colliderObject = new GameObject("AvatarBoxCollider");
		colliderObject.tag = AVATAR_COLLIDER_TAG;
		colliderObject.layer = ObjectRef.layer;
		colliderObject.transform.parent = TransformRef;
		colliderObject.transform.localPosition = Vector3.zero;
		colliderObject.transform.localRotation = Quaternion.identity;
		colliderObject.transform.localScale = Vector3.one;
		boxCollider = colliderObject.AddComponent<BoxCollider>();
		boxCollider.center = GameUtils.AVATAR_LOCALBOUNDS_CENTER;
		boxCollider.size = GameUtils.AVATAR_LOCALBOUNDS_SIZE;
	}

	public void RemoveBoxCollider()
	{
		if (boxCollider != null)
		{
			Destroy(boxCollider.gameObject);
			boxCollider = null;
		}
	}

	public void EnableBodyPartColliders()
	{
		foreach (Collider bodyPart in bodypartColliders.Values)
		{
			bodyPart.enabled = true;
		}
	}

	public void DestroyItemOnBody(string[] itemNames)
	{
		foreach (string itemName in itemNames)
		{
			GameObject item;
			if (itemOnBodyDict.TryGetValue(itemName, out item))
			{
				Destroy(item);
				itemOnBodyDict.Remove(itemName);
			}
		}
	}

	private IEnumerator AnimateShadowCo(float targetAlpha, Vector3 targetOffset, float delay, float duration)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		Renderer shadowRenderer = ShadowObjectRef.renderer;
		float startAlpha = shadowRenderer != null ? shadowRenderer.material.color.a : targetAlpha;
		Vector3 startOffset = ShadowObjectRef.transform.localPosition - shadowBasePosition;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			float ratio = time / duration;
			SetShadow(Mathf.Lerp(startAlpha, targetAlpha, ratio), Vector3.Lerp(startOffset, targetOffset, ratio));
			yield return null;
		}
		SetShadow(targetAlpha, targetOffset);
	}

	private void SetShadow(float alpha, Vector3 offset)
	{
		ShadowObjectRef.transform.localPosition = shadowBasePosition + offset;
		Renderer shadowRenderer = ShadowObjectRef.renderer;
		if (shadowRenderer != null)
		{
			Color color = shadowRenderer.material.color;
			color.a = alpha;
			shadowRenderer.material.color = color;
		}
	}

	private Transform FindBone(string boneName)
	{
		foreach (Transform bone in GetComponentsInChildren<Transform>(true))
		{
			if (bone.name == boneName)
			{
				return bone;
			}
		}
		return null;
	}
}
