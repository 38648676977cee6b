/*
 * Armor duel item with two presentations. On the owner's copy, each ApplyToPlayer plays a shake
 * clip and a sound and reveals one more hidden bullet-hole renderer. On the opponent's copy,
 * ApplyToOpponent shows the model, plays an animation, triggers a flash 0.1 s later and hides
 * everything again once the clip's duration has passed. GetPossiblity reads the no-damage chance
 * from the item's attributes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmorItem : BaseDuelItem
{
    private const string ANIM_CLIP_NAME_ON_PLAYER = "armor_shake";

    public Transform mainTransform;

    public Animation animationSub;
    public ParticleSystem flash;
    private string animClipNameOnOpp;

    public static Vector3 POSITION = new Vector3(20.4f, -8.17f, 26.8f);
    public static Vector3 EULER_ANGLES = new Vector3(0, 180, 0);
    public static Vector3 SCALE = new Vector3(2f, 2f, 2f);

    /// <summary>
    /// Used only by non-owner copies. armor_2 to armor_4 share one clip, and a slug that is missing
    /// here throws in Start.
    /// </summary>
    private static Dictionary<string, string> slugToAnimClipOnOpp = new Dictionary<string, string>() {
        {"armor_1", "armor_1_opp"},
        {"armor_2", "armor_2_opp"},
        {"armor_3", "armor_2_opp"},
        {"armor_4", "armor_2_opp"}
    };

    /// <summary>
    /// Holds the holes that are not yet shown. Each hit reveals the last one and removes it, so
    /// once the list is empty further hits reveal nothing.
    /// </summary>
    private List<Renderer> bulletHoles = new List<Renderer>();

    public void Start()
    {
        if (!owner)
        {
            animClipNameOnOpp = slugToAnimClipOnOpp[description.Slug];
            return;
        }

        InitBulletHoles();
    }

    private void InitBulletHoles()
    {
        // armor_1 skips the scan, so its list stays empty and UpdateBulletHoles does nothing for
        // it.
        if (description.Slug == "armor_1")
        {
            return;
        }

        foreach (Transform t in mainTransform)
        {
            if (t.name.StartsWith("Hole"))
            {
                t.renderer.enabled = false;
                bulletHoles.Add(t.renderer);
            }
        }
    }

    public override void SetupParent() {
        // Unlike the base class, only the owner's copy is attached to the camera.
        if (owner)
        {
            parent.parent = cameraTransform;
        }
    }

    /// <summary>
    /// Left empty, so the base class's turning toward the opponent is switched off.
    /// </summary>
    public override void Update() {
    }

    public override void ApplyToPlayer()
    {
        mainTransform.animation.Play(ANIM_CLIP_NAME_ON_PLAYER);
        audioRef.Play();
        UpdateBulletHoles();
    }

    private void UpdateBulletHoles()
    {
        if (bulletHoles == null || bulletHoles.Count == 0)
        {
            return;
        }

        bulletHoles[bulletHoles.Count - 1].enabled = true;
        bulletHoles.RemoveAt(bulletHoles.Count - 1);
    }

    public override void ApplyToOpponent()
    {
        if (owner)
        {
            return;
        }

        // Clears any playback and pending invokes from an earlier hit first. Without this, an
        // older OnAnimDidFinish could hide the model partway through the new sequence.
        animationSub.Stop();
        flash.Stop();
        CancelInvoke("PlayFlashEffect");
        CancelInvoke("OnAnimDidFinish");

        SetGameObjectVisible(true);
        animationSub.Play();
        Invoke("PlayFlashEffect", 0.1f);
        // The delay is the clip length divided by its speed. For example, a 1.2 s clip at speed 2
        // hides after 0.6 s.
        Invoke("OnAnimDidFinish", animationSub[animClipNameOnOpp].length / animationSub[animClipNameOnOpp].speed);
    }

    private void PlayFlashEffect()
    {
        flash.Play();
        audioRef.Play();
    }

    private void OnAnimDidFinish()
    {
        animationSub.Stop();
        flash.Stop();
        CancelInvoke("PlayFlashEffect");
        SetGameObjectVisible(false);
    }

    public float GetPossiblity()
    {
        // The attribute is converted to a float and clamped, so 1.5 becomes 1 and -0.2 becomes 0.
        return Mathf.Clamp01(System.Convert.ToSingle(description.Attributes["no_damage_possibility"]));
    }
}
