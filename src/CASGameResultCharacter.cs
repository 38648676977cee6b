/*
 * Shows a player or opponent avatar on the result screen through its own overlay camera.
 * PrepareToShow must be called before Start, since Start builds the camera from the stored rect
 * and side. The coroutine then waits for the animator, plays the expression clip, moves the avatar
 * under the camera, and enables the camera only once dressing has finished. Destroy releases both
 * the avatar and the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CASGameResultCharacter : CharacterBaseController {
	private Camera avatarCamera;
	private bool isMe;
	private string animClipName;
	private Rect cameraRect;

	/// <summary>
	/// Far-off positions keep each avatar apart from the scene and from the other avatar; each
	/// camera draws only the overlay layer.
	/// </summary>
	private static readonly Vector3 PlayerCameraPosition = new Vector3(-1000f, -10000f, 100f);
	private static readonly Vector3 OpponentCameraPosition = new Vector3(1000f, 10000f, 100f);
	
	/// <summary>
	/// Looked up by the avatar transform's name, so only "male" and "female" avatars can be placed.
	/// </summary>
	private static readonly Dictionary<string, Vector3> PlayerCharacterPosition = new Dictionary<string, Vector3>{
		{"male", new Vector3(0.4605103f, -1.102539f, 5f)},
		{"female", new Vector3(0.4605103f, -1.238281f, 5f)},
	};
	private static readonly Dictionary<string, Vector3> OpponentCharacterPosition = new Dictionary<string, Vector3>{
		{"male", new Vector3(-0.4500122f, -1.123047f, 5f)},
		{"female", new Vector3(-0.4500122f, -1.243164f, 5f)},
	};

	private static Dictionary<string, Vector3> CharacterScale = new Dictionary<string, Vector3> {
		{"male", new Vector3(0.6f, 0.6f, 0.6f)},
		{"female", new Vector3(0.7f, 0.7f, 0.7f)},
	};
	
	private static readonly Vector3 PlayerCharacterRotation = new Vector3(0, 195f, 0);
	private static readonly Vector3 OpponentCharacterRotation = new Vector3(0, 165f, 0);

	public override void Start () {
		base.Start();
		PrepareCamera();
		StartCoroutine(PlayExpressionAnimation());
	}

	public void Init(long id, AvatarComponents avatarComp) {
		base.Init(id, avatarComp);
		// Puts the avatar on the overlay layer, the only layer the result camera draws.
		int layer = LayerMask.NameToLayer("OverlayNGUI2d");
		NGUITools.SetLayer(avatarComp.AvatarObject, layer);
	}

	public void PrepareToShow(Rect cameraRect, bool isMe, string exprAnimClipName) {
		this.cameraRect = cameraRect;
		this.isMe = isMe;
		animClipName = exprAnimClipName;
	}

	private void PrepareCamera() {
		GameObject avatarCameraObj = new GameObject(gameObject.name + " Camera");
		avatarCameraObj.transform.position = isMe ? PlayerCameraPosition : OpponentCameraPosition;
		avatarCamera = avatarCameraObj.AddComponent<Camera>();
		// Clearing nothing draws the avatar over the existing image, and a depth one above the
		// NGUI camera makes it render after that camera.
		avatarCamera.clearFlags = CameraClearFlags.Nothing;
		avatarCamera.cullingMask = 1 << (LayerMask.NameToLayer("OverlayNGUI2d"));
		avatarCamera.orthographic = true;
		avatarCamera.orthographicSize = cameraRect.height;
		avatarCamera.nearClipPlane = 0;
		avatarCamera.farClipPlane = 10f;
		avatarCamera.rect = cameraRect;
		avatarCamera.depth = HNSceneManager.instance.GetNGUISceneCamera().depth + 1;
		// Kept off until PlayExpressionAnimation sees dressing finished, so a half-built avatar is
		// never shown.
		avatarCamera.enabled = false;
	}

	private void AdjustAvatarTransform() {
		string charName = avatarComponents.AvatarTransform.name;
		transform.parent = avatarCamera.transform;
		transform.localScale = Vector3.one;
		// The root sits at the camera's origin; its avatar transform then gets the offset, turn
		// and scale for its side and gender.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		
		Quaternion q = Quaternion.identity;
		q.eulerAngles = isMe ? PlayerCharacterRotation : OpponentCharacterRotation;
		avatarComponents.AvatarTransform.localRotation = q;
		
		avatarComponents.AvatarTransform.localPosition = isMe ? PlayerCharacterPosition[charName] : OpponentCharacterPosition[charName];
		avatarComponents.AvatarTransform.localScale = CharacterScale[charName];
	}
	
	IEnumerator PlayExpressionAnimation() {
		while (avatarAnim == null || !avatarAnim.CanPlay) {
			yield return new WaitForEndOfFrame();
		}

		avatarAnim.Play(animClipName);
		AdjustAvatarTransform();

		AvatarDressingController controller = gameObject.GetComponentInChildren<AvatarDressingController>();
		while(controller.IsGenerating) {
			yield return new WaitForEndOfFrame();
		}
		
		//OK, now we are ready to show the snapshot on the outer camera
		avatarCamera.enabled = true;
	}

	public void Destroy() {
		if(avatarComponents != null) {
			AppController.instance.UnspawnAvatar(avatarComponents.AvatarObject);
		}
		if(avatarCamera != null) {
			Destroy(avatarCamera.gameObject);
		}
	}
}
