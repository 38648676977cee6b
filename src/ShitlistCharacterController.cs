/*
 * Places a player's avatar head under a separate avatar camera so it tracks a UI background
 * element. In Init state it waits until dressing has finished generating, then switches to Normal.
 * The first Normal update removes the "bodybase" element, sets the avatar layer and parents the
 * avatar to the camera with a fixed scale and rotation. Every later update only re-tracks the
 * background's position.
 */
using System.Collections;
using UnityEngine;

public class ShitlistCharacterController : CharacterBaseController
{
    private Camera cameraForAvatars;
    /// <summary>
    /// Switches the first Normal update to one-time setup; later updates only follow bg.
    /// </summary>
    private bool repositioned;

    private Transform bg;

    #region Head relative transform
    private static Vector3 HEAD_RELATIVE_ROTATION = new Vector3(0, 180, 0);
    /// <summary>
    /// Head offsets keyed by the avatar transform's name; only "male" and "female" have entries, so
    /// the avatar transform must carry one of those names.
    /// </summary>
    private static Hashtable HEAD_RELATIVE_POSITION = new Hashtable
    {
        {"male", new Vector3(1.1f, -72.9f, 0)},
        {"female", new Vector3(0.48f, -65.7f, 0)},
    };
    private static Hashtable HEAD_RELATIVE_SCALE = new Hashtable
    {
        {"male", Vector3.one * 40},
        {"female", Vector3.one * 40},
    };
    #endregion

    public void Init(long id, AvatarComponents avatarComponents, Camera cameraForAvatars, PLAYER_STATE state, Transform bg)
    {
        base.Init(id, avatarComponents);

        this.cameraForAvatars = cameraForAvatars;

        this.bg = bg;
    }

    protected override void InitStateUpdate()
    {
        if (!avatarDressing.IsGenerating)
        {
            status = Status.Normal;
        }
    }

    protected override void NormalStateUpdate()
    {
        if(repositioned)
        {
            UpdateAvatarTransform();
            return;
        }

        repositioned = true;

        TakeOffDressingElement("bodybase");

        PrepareAvatarLayer();
        PrepareAvatarOverlay();
        PrepareAvatarTransform();
    }

    private void PrepareAvatarLayer()
    {
        avatarComponents.SetAvatarLayer("ShitlistAvatar");
    }

    private void PrepareAvatarTransform()
    {
        transformRef.parent = cameraForAvatars.transform;
        avatarComponents.AvatarTransform.localScale = (Vector3)HEAD_RELATIVE_SCALE[avatarComponents.AvatarTransform.name];
        avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(HEAD_RELATIVE_ROTATION);

        UpdateAvatarTransform();
    }

    private void UpdateAvatarTransform()
    {
        // bg is projected to the screen through the NGUI camera, then back into the world through
        // the avatar camera. The screen point's z, its distance from the NGUI camera, is reused as
        // depth in front of the avatar camera.
        var pos = cameraForAvatars.ScreenToWorldPoint(HNSceneManager.instance.GetNGUISceneCamera().WorldToScreenPoint(bg.position));
        avatarComponents.AvatarTransform.position = (Vector3)HEAD_RELATIVE_POSITION[avatarComponents.AvatarTransform.name];
        // The offset is added to the tracked point: a point at (2, 3, 10) with the "male" offset
        // gives (3.1, -69.9, 10).
        avatarComponents.AvatarTransform.position += pos;
    }

    private void PrepareAvatarOverlay()
    {

    }
}
