/*
 * Drives an avatar shown either in the saloon or in a challenge view. CreateCharacter makes the
 * GameObject and component, then Init applies a shared toon cubemap to the dressing and the
 * weapon. The avatar is parked 1000 units below its root until InitStateUpdate sees animation
 * ready and dressing done. It then moves the avatar to the origin, scales it, plays an idle or
 * challenge loop, sets PLAYING and optionally applies the highlight. The cubemap is loaded lazily
 * from Resources and cached in a static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class WildcatCharacter : CharacterBaseController
{
    public static readonly Vector3 WILDCAT_POSITION = new Vector3(-9.75f, -2f, 1.1430314f);
    public static readonly string WILDCAT_CUBMAP_PATH = "Toon Shading/Sources/Textures/RimLightToonMapRamp";
    
    private static Cubemap cubmapinteral = null;
    /// <summary>
    /// Loads on first access; if loading returns null, the next access tries again.
    /// </summary>
    public static Cubemap wildcatCubeMap
    {
        get
        {
            if (cubmapinteral == null)
            {
                cubmapinteral = LoadCubeMap();
            }
            return cubmapinteral;
        }
    }
    private const float WILDCAT_AVATAR_SCALE_RATIO = 0.98f;

    private bool inSaloon = false;
    private bool initMark = false;

    private bool needHighlight = false;

    public static Cubemap LoadCubeMap()
    {
        return Resources.Load(WILDCAT_CUBMAP_PATH, typeof(Cubemap)) as Cubemap;
    }

    #region Init View

    public void Init(long _id, AvatarComponents _avatarComponents, bool _inSaloon, bool needHighlight)
    {
        base.Init(_id, _avatarComponents);

        avatarDressing.Reset(null, Color.gray, wildcatCubeMap);

        avatarMisc.ModifyWeaponToonMap(wildcatCubeMap);

        this.inSaloon = _inSaloon;
        this.needHighlight = needHighlight;
    }

    protected override void SetAvatarTransform()
    {
        // Kept far below its parent until InitStateUpdate moves it back to the origin.
        avatarComponents.AvatarTransform.localPosition = Vector3.down * 1000;
        avatarComponents.AvatarTransform.localRotation = Quaternion.identity;
    }

    public override void Start()
    {
        base.Start();
        transformRef.tag = "Wildcat";
        transformRef.position = WILDCAT_POSITION;
    }

    /// <summary>
    /// Does nothing until all four avatar parts exist, and the setup waits for animation to be
    /// playable and dressing generation to finish.
    /// </summary>
    protected override void InitStateUpdate()
    {
        if (avatarAnim == null
            || avatarDressing == null
            || avatarComponents == null
            || avatarMisc == null)
        {
            return;
        }

        if (avatarAnim.CanPlay && !avatarDressing.IsGenerating)
        {
            ConfigAnimClips();

            avatarComponents.AvatarTransform.localPosition = Vector3.zero;
            
            if (inSaloon)
            {
                avatarMisc.AddBoxCollider();
                // Saloon size comes from CalculateScale for the local player's gender, reduced by
                // WILDCAT_AVATAR_SCALE_RATIO.
                avatarComponents.AvatarTransform.localScale = CalculateScale(UserContext.instance.me.Is_female) * WILDCAT_AVATAR_SCALE_RATIO;
                avatarAnim.Play("Shared_Idle_");
            }
            else
            {
                avatarMisc.RemoveBoxCollider();
                avatarComponents.AvatarTransform.localScale = Vector3.one * 5.55f;
                SetAvatarLayer(LayerMask.NameToLayer("Wildcat"));
                avatarAnim.CrossFade("Shared_ChallengeOpponentDefault");                                
            }

            status = Status.PLAYING;

            if (needHighlight)
            {
                PrepareHighlight();
            }
        }
    }

    /// <summary>
    /// The configured clip name must match the one InitStateUpdate plays for the same inSaloon
    /// value.
    /// </summary>
    protected override void ConfigAnimClips()
    {
        if (inSaloon)
        {
            AnimClipConfig idle = new AnimClipConfig(
                "Shared_Idle_",
                WrapMode.Loop,
                AnimationBlendMode.Blend,
                1.0f,
                0,
                -1f);
            avatarAnim.Config(idle);
        }
        else
        {
            AnimClipConfig challenge = new AnimClipConfig(
                "Shared_ChallengeOpponentDefault",
                WrapMode.Loop,
                AnimationBlendMode.Blend,
                1.0f,
                0,
                -1f);
            avatarAnim.Config(challenge);
        }    
    }

    /// <summary>
    /// Swaps every dressing renderer to a transparent vertex-color shader; renderer.material gives
    /// each renderer its own material instance.
    /// </summary>
    public void PrepareFadeOut()
    {
        if (avatarDressing.categoryRenderers != null)
        {
            Shader shader = Shader.Find("Mobile/Transparent/Vertex Color");
            foreach (Renderer renderer in avatarDressing.categoryRenderers.Values)
            {
                renderer.material.shader = shader;
            }
        }
    }

    /// <summary>
    /// Collects the weapon and shadow transforms when they exist and passes them to the base
    /// Highlight.
    /// </summary>
    public void PrepareHighlight()
    {
        List<Transform> outShaderRootList = new List<Transform>();

        GameObject weapon = avatarComponents.misc.WeaponObjectRef;
        if (weapon != null)
        {
            outShaderRootList.Add(weapon.transform);
        }
        GameObject shadow = avatarComponents.misc.ShadowObjectRef;
        if (shadow != null)
        {
            outShaderRootList.Add(shadow.transform);
        }
        
        base.Highlight(outShaderRootList);
    }
    #endregion

    #region Update View
    public void ResumeAnimation()
    {
        avatarAnim.Stop();
        status = Status.IDLE;
    }

    public void UnspawnAvatar()
    {
        if (avatarObject)
        {
            AppController.instance.UnspawnAvatar(avatarObject);
        }
    }
    #endregion

    #region Factory Methods
    public static WildcatCharacter CreateCharacter(bool inSaloon, bool needHighlight)
    {
        GameObject obj = new GameObject("WildcatCharacter");
        WildcatCharacter controller = obj.AddComponent<WildcatCharacter>();
        controller.Init(_id: -1, _avatarComponents: GameUtils.CreateWildcatAvatar(), _inSaloon: inSaloon, needHighlight: needHighlight);
        return controller;
    }
    #endregion

    /// <summary>
    /// True if any dressing renderer is visible to some camera; false when there are no renderers.
    /// </summary>
    public bool IsVisible()
    {
        if (avatarDressing.categoryRenderers == null)
        {
            return false;
        }

        foreach (Renderer renderer in avatarDressing.categoryRenderers.Values)
        {
            if (renderer.isVisible)
            {
                return true;
            }
        }

        return false;
    }
}
