/*
 * Shows one duel-result avatar in its own camera view. Once the base Init has run, InitStateUpdate
 * waits until the animation can play and dressing has finished. It then plays the clip named by
 * animClipNameKey and sets avatarPrepared after that clip's length. PrepareToShow builds an
 * orthographic camera, puts the avatar under it, places the head by sex and, for the losing side,
 * adds an overlay plane under the same camera. The camera stays disabled until avatarPrepared is
 * set, and NormalStateUpdate turns it on unless EnableOrDisableCameraScript has stopped rendering.
 * Destroy removes the camera, the overlay and the character.
 */
using UnityEngine;
using System.Collections;

public class DuelResultCharacter : CharacterBaseController
{
    /// <summary>
    /// Set by AnimationCallback once the chosen clip has played through, and read by both
    /// PrepareCamera and NormalStateUpdate to gate rendering.
    /// </summary>
    private bool avatarPrepared = false;
    private string animClipNameKey;
    private Camera avatarCamera;
    private GameObject loserOverlay;

    /// <summary>
    /// Used as the orthographic half-height of the camera and also as the z of the camera object's
    /// position.
    /// </summary>
    private const float AVATAR_CAMERA_SIZE = 100;
    private const float AVATAR_CAMERA_NEAR = -1000;
    private const float AVATAR_CAMERA_FAR = 1000;

    // sex - Vector3
    private readonly Hashtable HEAD_RELATIVE_POSITION = new Hashtable { { "male", new Vector3(15, -950, 200) }, { "female", new Vector3(5, -920, 200) } };
    private readonly Vector3 HEAD_RELATIVE_ROTATION = new Vector3(0, 180, 0);
    private readonly Hashtable HEAD_RELATIVE_SCALE = new Hashtable { { "male", Vector3.one * 550 }, { "female", Vector3.one * 550 } };
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_POSITION = new Vector3(5, 0, -100);
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_ROTATION = new Vector3(90, 180, 0);
    private readonly Vector3 LOSER_OVERLAY_RELATIVE_SCALE = Vector3.one * 25;

    /// <summary>
    /// Compared with "win" and "lost" in PrepareAvatarOverlay, together with isMe, to decide whose
    /// side gets the loser overlay.
    /// </summary>
    private string resultType;
    private bool showChickenBG;
    private bool isMe;

    // camera
    public bool CameraPrepared
    {
        get { return cameraPrepared; }
    }
    /// <summary>
    /// Set by EnableOrDisableCameraScript(false) so that NormalStateUpdate does not switch the
    /// camera back on.
    /// </summary>
    private bool stopRendering = false;
    private bool cameraPrepared = false;

    public void Init(long id, AvatarComponents avatarComponents, string animClipNameKey, string resultType, bool showChickenBG, bool isMe)
    {
        base.Init(id, avatarComponents);
        this.animClipNameKey = animClipNameKey;
        this.resultType = resultType;
        this.showChickenBG = showChickenBG;
        this.isMe = isMe;
    }

    protected override void InitStateUpdate()
    {
        // Runs every frame in the init state until both conditions hold; after that the status
        // becomes Normal and this branch is left.
        if (avatarAnim.CanPlay && !avatarDressing.IsGenerating)
        {
            HNDebug.Log(gameObject.name + " InitStateUpdate");

            AnimationState animationState = avatarAnim[animClipNameKey];
            avatarAnim.Play(animClipNameKey);
            // If the clip key has no AnimationState, the callback is scheduled with zero delay, so
            // the avatar is still marked prepared.
            Invoke("AnimationCallback", (animationState == null) ? 0f : animationState.length);

            status = Status.Normal;
        }
    }

    protected override void NormalStateUpdate()
    {
        // enable back camera
        if (avatarPrepared && avatarCamera && !avatarCamera.enabled && !stopRendering)
        {
            avatarCamera.enabled = true;
        }
    }

    public void AnimationCallback()
    {
        avatarPrepared = true;
    }

    /// <summary>
    /// Destroys the camera object first; the avatar was parented under it by PrepareCamera.
    /// </summary>
    public void Destroy()
    {
        if (avatarCamera)
        {
            Destroy(avatarCamera.gameObject);
        }

        if (loserOverlay)
        {
            Destroy(loserOverlay);
        }

        DestroyCharacter();
    }

    // show
    public void PrepareToShow(Rect rect, int depth)
    {
        // The flag is set before the camera exists, so CameraPrepared reads true from this call
        // on. The order matters: the camera object must exist before the avatar transform and
        // overlay are placed relative to it.
        cameraPrepared = true;
        GameObject camObj = PrepareCamera(rect, depth);
        PrepareAvatarLayerAndTransform();
        PrepareAvatarOverlay(camObj);
    }

    private GameObject PrepareCamera(Rect rect, int depth)
    {
        GameObject camObj = new GameObject((isMe ? "My" : "Oppo") + "Camera");
        // Places the two avatar cameras far apart: x is -1000 for the player and -2000 for the
        // opponent, y is -10000.
        camObj.transform.position = new Vector3(isMe ? AVATAR_CAMERA_NEAR : -2000, -10000, AVATAR_CAMERA_SIZE);
        // Reparents this character under the camera object and resets its local transform, so the
        // head offsets below are relative to the camera.
        transform.parent = camObj.transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;

        avatarCamera = camObj.AddComponent<Camera>();
        // Clearing nothing lets this camera draw on top of what earlier-depth cameras have already
        // rendered inside its viewport rect.
        avatarCamera.clearFlags = CameraClearFlags.Nothing;
        // Renders only objects on the OverlayNGUI2d layer.
        avatarCamera.cullingMask = 1 << LayerMask.NameToLayer("OverlayNGUI2d");
        avatarCamera.orthographic = true;
        avatarCamera.orthographicSize = AVATAR_CAMERA_SIZE;
        avatarCamera.nearClipPlane = AVATAR_CAMERA_NEAR;
        avatarCamera.farClipPlane = AVATAR_CAMERA_FAR;
        avatarCamera.rect = rect;
        avatarCamera.depth = depth;

        // to prohibit avatar rendering until animation-idle completed.
        if (!avatarPrepared)
        {
            avatarCamera.enabled = false;
        }

        return camObj;
    }

    private void PrepareAvatarLayerAndTransform()
    {
        // The avatar transform's name is the lookup key, so it must be "male" or "female" for
        // these casts to find a Vector3.
        avatarComponents.AvatarTransform.localScale = (Vector3)HEAD_RELATIVE_SCALE[avatarComponents.AvatarTransform.name];
        avatarComponents.AvatarTransform.localPosition = (Vector3)HEAD_RELATIVE_POSITION[avatarComponents.AvatarTransform.name];
        avatarComponents.AvatarTransform.localRotation = Quaternion.Euler(HEAD_RELATIVE_ROTATION);
    }

    private void PrepareAvatarOverlay(GameObject cameraObj)
    {
        // resultType is read from the player's side: for "win" the opponent's avatar gets the
        // overlay, for "lost" the player's own avatar does.
        if ((resultType == "win" && !isMe) || (resultType == "lost" && isMe))
        {
            Shader sameMeshShader = Shader.Find("Toon/Basic Transparent Same Mesh");
            HNDebug.Log("sameMesh Shader supported? " + sameMeshShader.isSupported + ", max LOD: " + sameMeshShader.maximumLOD +
                ", renderQueue: " + sameMeshShader.renderQueue);
            Shader chickenShader = Shader.Find("Custom/Unlit-Transparent-ZTest");
            HNDebug.Log("chicken shader supported? " + chickenShader.isSupported + ", max LOD: " + chickenShader.maximumLOD +
                ", renderQueue: " + chickenShader.renderQueue);

            // The chicken plane takes priority. Otherwise the player's own loss uses the static
            // death plane and the opponent's loss uses the animated one.
            if (showChickenBG)
            {
                loserOverlay = Instantiate(Resources.Load("DuelResult/LostChickenPlane")) as GameObject;
            }
            else if (isMe)
            {
                loserOverlay = Instantiate(Resources.Load("DuelResult/LostDeathStaticPlane")) as GameObject;
            }
            else
            {
                loserOverlay = Instantiate(Resources.Load("DuelResult/LostDeathPlane")) as GameObject;
            }
            // Parented under the camera object, so the overlay moves with it and uses the fixed
            // local offset, rotation and scale.
            loserOverlay.transform.parent = cameraObj.transform;
            loserOverlay.transform.localPosition = LOSER_OVERLAY_RELATIVE_POSITION;
            loserOverlay.transform.localRotation = Quaternion.Euler(LOSER_OVERLAY_RELATIVE_ROTATION);
            loserOverlay.transform.localScale = LOSER_OVERLAY_RELATIVE_SCALE;
        }
    }

    public void EnableOrDisableCameraScript(bool state)
    {
        if (avatarCamera)
        {
            // Does nothing if no camera has been created yet, so calling this before PrepareToShow
            // changes no flag.
            stopRendering = !state;
            avatarCamera.enabled = state;
        }
    }
}
