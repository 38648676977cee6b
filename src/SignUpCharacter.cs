using System.Collections;
using UnityEngine;

/// <summary>
/// One of the two avatars of the sign-up stage ("Male Character", "Female Character"): it idles
/// until picked, answers a pick with its challenge pose and a confirmed name with its breath clip.
/// The returned times are the lengths of those clips. Both stand at the stage's centre, turned to
/// the camera: each avatar stands on its own side of it, the male on the left.
/// </summary>
public class SignUpCharacter : CharacterBaseController
{
	private const string DEFAULT_WEAPON_SLUG = "rusty-revolver";
	private const string IDLE_CLIP_KEY = "Shared_Idle_";
	private const string SELECTED_CLIP_KEY = "Shared_ChallengeOpponentDefault";
	private const string CONFIRM_CLIP_KEY = "Shared_ChallengeOpponentBreath";
	private const float MISSING_CLIP_LENGTH = 1f;
	private const float SIDE_OFFSET = 3.5f;

	private bool selected = false;
	private string playingClipKey;

	public bool isFemale
	{
		get
		{
			return name.StartsWith("Female");
		}
	}

	public override void Start()
	{
		base.Start();
		string gender = isFemale ? "female" : "male";
		Init(-1L, AvatarAssetManager.Instance.CreateAvatar(-1L, gender, DEFAULT_WEAPON_SLUG, GameUtils.GetDefaultDressing(isFemale),
			GameUtils.SALOON_AVATAR_SHADOW_PARAMS, Color.gray, new string[] {"Shared"}));
		avatarComponents.AvatarTransform.localScale = CalculateScale(isFemale);
	}

	protected override void SetAvatarTransform()
	{
		base.SetAvatarTransform();
		avatarComponents.AvatarTransform.localPosition = Vector3.right * (isFemale ? -SIDE_OFFSET : SIDE_OFFSET);
	}

	protected override void ConfigAnimClips()
	{
		avatarAnim.Config(
			new AnimClipConfig(IDLE_CLIP_KEY, WrapMode.Loop, AnimationBlendMode.Blend, 1f, 0),
			new AnimClipConfig(SELECTED_CLIP_KEY, WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 0),
			new AnimClipConfig(CONFIRM_CLIP_KEY, WrapMode.ClampForever, AnimationBlendMode.Blend, 1f, 0));
		avatarMisc.AddBoxCollider();
		// The stage's taps pick an avatar by its box collider (tag AvatarCollider) alone.
		if (avatarComponents.AvatarTransform.collider != null)
		{
			avatarComponents.AvatarTransform.collider.enabled = false;
		}
		PlayClip(IDLE_CLIP_KEY);
	}

	/// <summary>
	/// 0 while the avatar is not ready or is already the picked one.
	/// </summary>
	public float OnSelect()
	{
		if (!ReadyToShow || selected)
		{
			return 0f;
		}
		selected = true;
		return PlayClip(SELECTED_CLIP_KEY);
	}

	/// <summary>
	/// The other avatar was picked: this one goes back to idle once the pick has played.
	/// </summary>
	public void OnSelectOther(float delay)
	{
		selected = false;
		StartCoroutine(BackToIdleCo(delay));
	}

	public float OnConfirm()
	{
		return PlayClip(CONFIRM_CLIP_KEY);
	}

	public float GetCurrentPlayingLength()
	{
		return ClipLength(playingClipKey);
	}

	private IEnumerator BackToIdleCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (!selected)
		{
			PlayClip(IDLE_CLIP_KEY);
		}
	}

	private float PlayClip(string key)
	{
		playingClipKey = key;
		avatarAnim.CrossFade(key);
		return ClipLength(key);
	}

	private float ClipLength(string key)
	{
		float length = AvatarAnimationLength(key);
		return length > 0f ? length : MISSING_CLIP_LENGTH;
	}
}
