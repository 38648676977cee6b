/*
 * Shows the local player's avatar in an exhausted pose on top of the NGUI scene. Start builds the
 * avatar from the player's dressing and creates a dedicated camera. It places this object under
 * that camera and moves the avatar onto the OverlayNGUI2d layer, which is the only layer the
 * camera renders. The camera starts disabled and is switched on in the normal state. The init
 * state reaches the normal state only after the looping clip is configured and the dressing has
 * finished generating. ShowAvatar and HideAvatar change the culling mask, and OnDestroy puts the
 * avatar back on the Default layer.
 */
using System;
using UnityEngine;
using System.Collections;

public class ExhaustedCharacter : CharacterBaseController
{
	private string animClipNameKey;
	private Camera avatarCamera;

	private readonly Vector3 AVATAR_INIT_POSITION = new Vector3(-0.5f, -1f, 2.7f);
	private readonly Vector3 RELATIVE_ROTATION = new Vector3(0f, 180f, 0f);

	public override void Start()
	{
		base.Start();
		InitCharacter();
	}

	public void OnDestroy()
	{
		avatarComponents.SetAvatarLayer(LayerMask.NameToLayer("Default"));
	}

	public void ShowAvatar()
	{
		avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
	}

	public void HideAvatar()
	{
		// A zero mask renders no layers, so the avatar vanishes while the camera object stays in
		// place.
		avatarCamera.cullingMask = 0;
	}

	private void InitCharacter()
	{
		string gender = null;
		string gearKey = null;
		Hashtable assetIDTable = null;

		TPlayer me = UserContext.instance.me as TPlayer;
		// If the dressing can't be read, the avatar falls back to the default dressing for the
		// player's gender and the "rusty-revolver" gear.
		if(!GameUtils.RetrieveAvatarInfo(me.Dressing, out gender, out gearKey, out assetIDTable))
		{
			gender = me.Is_female ? "female" : "male";
			gearKey = "rusty-revolver";
			assetIDTable = GameUtils.GetDefaultDressing(gender == "female");
		}

		base.Init(me.Id, AvatarAssetManager.Instance.
            CreateAvatar(-1L,
                         gender, 
                         gearKey, 
                         assetIDTable, 
                         GameUtils.SALOON_AVATAR_SHADOW_PARAMS, 
                         Color.gray, 
                         new string[] {"Shared"}));

		PrepareCamera();
		PrepareAvatarLayerAndTransform();
	}

	private void PrepareAvatarLayerAndTransform()
	{
		avatarComponents.SetAvatarLayer("OverlayNGUI2d");
		avatarComponents.AvatarTransform.localPosition = AVATAR_INIT_POSITION;
		avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(RELATIVE_ROTATION);
	}

	private GameObject PrepareCamera()
	{
		// The depth is one above the NGUI scene camera so this camera draws after it.
		// CameraClearFlags.Depth clears only the depth buffer, which leaves the UI visible behind
		// the avatar.
		int depth = (int)HNSceneManager.instance.GetNGUISceneCamera().depth + 1;
		GameObject cameraObject = new GameObject("ExhaustedCamera");
		cameraObject.transform.parent = transform.parent.transform;
		cameraObject.transform.position = new Vector3(-500f, -10000f, 100f);

		// This object sits at the camera's origin with identity scale and rotation.
		transform.parent = cameraObject.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;

		avatarCamera = cameraObject.AddComponent<Camera>();
		avatarCamera.clearFlags = CameraClearFlags.Depth;
		avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
		avatarCamera.depth = depth;
		// The camera stays off until NormalStateUpdate enables it.
		avatarCamera.enabled = false;

		Misc.StandarizeCameraWithConstantHorFOV(avatarCamera);

		return cameraObject;
	}

	protected override void ConfigAnimClips()
	{
		animClipNameKey = "Shared_PoseExhausted";

		AnimClipConfig config = new AnimClipConfig(
			animClipNameKey,
	        WrapMode.Loop,
	        AnimationBlendMode.Blend,
	        1.0f,
	        Convert.ToInt32(AvatarAnimationClips.Layer.GeneralAction),
	        -1);

        avatarAnim.Config(new AnimClipConfig[] { config });
	}

	protected override void InitStateUpdate()
	{
		if(avatarAnim.CanPlay && !animConfiged)
		{
			ConfigAnimClips();
			animConfiged = true;
		}

		// Both conditions must hold before the crossfade, so the pose starts only on a finished,
		// dressed avatar.
		if(animConfiged && !avatarDressing.IsGenerating)
		{
			status = Status.Normal;
			avatarAnim.CrossFade(animClipNameKey);
		}
	}

	protected override void NormalStateUpdate()
	{
		if(avatarCamera && !avatarCamera.enabled)
		{
			avatarCamera.enabled = true;
		}
	}
}
