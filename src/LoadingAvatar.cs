using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's own avatar on the loading screen. It idles in front of its camera once dressed;
/// when the saloon is ready it plays its back clip, and AccountManageScene morphs it into the
/// player's saloon character while the camera moves.
/// </summary>
public class LoadingAvatar : CharacterBaseController
{
	private const string CURRENT_AVATAR_DRESSING_KEY = "CURRENT_AVATAR_DRESSING";
	private const string CURRENT_AVATAR_IS_FEMALE_KEY = "CURRENT_AVATAR_IS_FEMALE";
	private const string DEFAULT_WEAPON_SLUG = "rusty-revolver";
	private const string IDLE_CLIP_KEY = "Shared_Idle_";
	private const string BACK_CLIP_KEY = "Shared_TurnBack";

	private bool playingBack = false;
	private bool isFemale = false;

	/// <summary>
	/// Builds the avatar the player last had, as AppController keeps it in PlayerPrefs: the dressing
	/// when known, else the default dressing of the kept gender. With nothing kept it gives up when
	/// skipIfNone is set, and otherwise shows the default male avatar.
	/// </summary>
	public bool ReadCurrentAvatar(bool skipIfNone)
	{
		string savedDressing = PlayerPrefs.GetString(CURRENT_AVATAR_DRESSING_KEY, string.Empty);
		if (skipIfNone && savedDressing.Length == 0 && !PlayerPrefs.HasKey(CURRENT_AVATAR_IS_FEMALE_KEY))
		{
			return false;
		}
		isFemale = PlayerPrefs.GetInt(CURRENT_AVATAR_IS_FEMALE_KEY, 0) == 1;
		string gender;
		string weaponSlug;
		Hashtable dressing;
		if (savedDressing.Length == 0 || !GameUtils.RetrieveAvatarInfo(Convert.FromBase64String(savedDressing), out gender, out weaponSlug, out dressing))
		{
			gender = isFemale ? "female" : "male";
			weaponSlug = DEFAULT_WEAPON_SLUG;
			dressing = GameUtils.GetDefaultDressing(isFemale);
		}
		isFemale = gender == "female";
		Init(-1L, AvatarAssetManager.Instance.CreateAvatar(-1L, gender, weaponSlug, dressing,
			GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] {"Shared", "Saloon"}));
		avatarComponents.AvatarTransform.localScale = CalculateScale(isFemale);
		return true;
	}

	/// <summary>
	/// Stands the character where avatars stand before their camera, as on the player detail page.
	/// </summary>
	public void SetPlayerCameral(Camera camera)
	{
		transform.position = camera.transform.TransformPoint(GameUtils.GetAvatarLocalPositionToAvatarCamera(isFemale));
		transform.rotation = Quaternion.identity;
	}

	protected override void ConfigAnimClips()
	{
		avatarAnim.Config(
			new AnimClipConfig(IDLE_CLIP_KEY, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0),
			new AnimClipConfig(BACK_CLIP_KEY, WrapMode.Once, AnimationBlendMode.Additive, 1f, 1));
		avatarAnim.CrossFade(IDLE_CLIP_KEY);
	}

	protected override void NormalStateUpdate()
	{
		if (playingBack && !avatarAnim.IsPlaying(BACK_CLIP_KEY))
		{
			playingBack = false;
		}
	}

	/// <summary>
	/// True once the avatar is dressed and no back clip is running.
	/// </summary>
	public bool IsAnimationCompleted()
	{
		return ReadyToShow && !playingBack;
	}

	public void PlayBackAnim()
	{
		if (avatarAnim == null || avatarAnim[BACK_CLIP_KEY] == null)
		{
			return;
		}
		playingBack = true;
		avatarAnim.Play(BACK_CLIP_KEY);
	}

	public void StopAudio()
	{
		if (audio != null)
		{
			audio.Stop();
		}
	}
}
