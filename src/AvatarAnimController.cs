using UnityEngine;

/// <summary>
/// Plays the avatar's clips by key. A key ending in '_' names a clip made once per weapon, so the
/// current weapon's name is appended ("Shared_Idle_" with a revolver plays "Shared_Idle_Revolver").
/// Reset loads the named clip packages ("Shared", "Saloon", "Duel"...) for this avatar's gender
/// into its Animation; a key whose clip is not loaded gives a null state.
/// </summary>
public class AvatarAnimController : HNBaseBehaviour
{
	private const string ANIM_CLIP_PACKAGE_FOLDER = "AvatarAnimations/";

	private string weaponName = string.Empty;

	public bool CanPlay { get; private set; }

	public AnimationState this[string key]
	{
		get
		{
			return string.IsNullOrEmpty(key) ? null : AnimationRef[ClipName(key)];
		}
	}

	public bool isPlaying
	{
		get
		{
			return AnimationRef.isPlaying;
		}
	}

	void Awake()
	{
		if (animation == null)
		{
			gameObject.AddComponent<Animation>();
		}
		CacheReferences();
	}

	public void Reset(string weaponSlug, string[] animClipPkgNames)
	{
		ToggleWeapon(weaponSlug);
		foreach (string pkgName in animClipPkgNames)
		{
			LoadClipPackage(pkgName);
		}
		CanPlay = true;
	}

	public void ToggleWeapon(string weaponSlug)
	{
		weaponName = string.IsNullOrEmpty(weaponSlug) ? string.Empty : WeaponUtils.GetWeaponNameBySlug(weaponSlug);
	}

	/// <summary>
	/// Applies each config to its clip; a speed below zero keeps the clip's speed, and a bone limits
	/// the clip to that bone's hierarchy.
	/// </summary>
	public void Config(params AnimClipConfig[] configs)
	{
		foreach (AnimClipConfig config in configs)
		{
			AnimationState state = this[config.key];
			if (state == null)
			{
				continue;
			}
			state.wrapMode = config.wrapMode;
			state.blendMode = config.blendMode;
			state.layer = config.layer;
			state.weight = config.weight;
			if (config.speed >= 0f)
			{
				state.speed = config.speed;
			}
			if (config.bone != null)
			{
				state.AddMixingTransform(config.bone);
			}
		}
	}

	/// <summary>
	/// Starts each loaded clip, stopping only what plays on the same layer, so clips on different
	/// layers play together.
	/// </summary>
	public void Play(params string[] keys)
	{
		foreach (string key in keys)
		{
			if (this[key] != null)
			{
				AnimationRef.Play(ClipName(key), PlayMode.StopSameLayer);
			}
		}
	}

	public void CrossFade(string key, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
	{
		if (this[key] != null)
		{
			AnimationRef.CrossFade(ClipName(key), fadeLength, mode);
		}
	}

	public void CrossFadeQueued(string key)
	{
		if (this[key] != null)
		{
			AnimationRef.CrossFadeQueued(ClipName(key));
		}
	}

	public bool IsPlaying(string key)
	{
		return this[key] != null && AnimationRef.IsPlaying(ClipName(key));
	}

	public float GetAnimationLength(string key)
	{
		AnimationState state = this[key];
		return state == null ? 0f : state.length;
	}

	public void Stop()
	{
		AnimationRef.Stop();
	}

	public void Stop(params string[] keys)
	{
		foreach (string key in keys)
		{
			if (this[key] != null)
			{
				AnimationRef.Stop(ClipName(key));
			}
		}
	}

	public void Sample()
	{
		AnimationRef.Sample();
	}

	private string ClipName(string key)
	{
		return key.EndsWith("_") ? key + weaponName : key;
	}

	private void LoadClipPackage(string pkgName)
	{
		GameObject package = Resources.Load(ANIM_CLIP_PACKAGE_FOLDER + ObjectRef.name + "/" + pkgName) as GameObject;
		if (package == null || package.animation == null)
		{
			return;
		}
		foreach (AnimationState state in package.animation)
		{
			AnimationRef.AddClip(state.clip, state.name);
		}
	}
}
