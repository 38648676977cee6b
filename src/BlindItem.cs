/*
 * Throws a blinding item at the player's camera or at the opponent and, when the throw animation
 * ends, spawns a particle effect that covers the target. ApplyToPlayer and ApplyToOpponent each
 * use one charge and play a throw animation. Each schedules its hit handler with Invoke after the
 * clip's length. The handlers parent the effect to the target and copy the item's "time" attribute
 * into every BlindParticle, before those particles' Start runs and reads the values.
 */
using System;
using UnityEngine;

public class BlindItem : BaseDuelItem
{
    public GameObject hitOppParticle;
    public GameObject hitPlayerPaticle;

    private static Vector3 PARTICLE_POS_REF_TO_OPP = new Vector3(0, 4.759182f, 0);
    private static Vector3 PARTICLE_POS_REF_TO_PLAYER = new Vector3(0, 1.2f, 2.677f);

    public AudioClip wooshSound;

    /// <summary>
    /// Particles from an earlier blind hit are removed first, so a new hit never stacks on an old
    /// one.
    /// </summary>
    public override void ApplyToPlayer()
    {
        ClearScreen();

        --this.times;

        SetGameObjectVisible(true);
        AudioController.PlaySoundClip(wooshSound, gameObject, true);
        animation.Play("throwToPlayerAnimation");
        Invoke("OnHitPlayer", animation["throwToPlayerAnimation"].length);
    }

    protected override void ClearScreen()
    {
        // BlindParticles are searched under the grandparent transform, so effects parented to the
        // camera or to siblings are found too.
        Transform Root = transform.parent.parent;

        foreach (BlindParticle particle in Root.GetComponentsInChildren<BlindParticle>())
            Destroy(particle.gameObject);
    }

    public override void ApplyToOpponent()
    {
        --this.times;

        AudioController.PlaySoundClip(wooshSound, gameObject, true);
        // Clears parent's own parent before the throw animation plays.
        parent.parent = null;
        animation.Play("throwToOpponentAnimation");

        Invoke("OnHitOpponent", animation["throwToOpponentAnimation"].length);

        // The apply message is sent as the throw starts, while the hit is handled locally after
        // the delay.
        SendApplyItemMessage();
    }

    public void OnHitOpponent()
    {
        // The offset is in the opponent's local space, and parenting keeps the effect on the
        // opponent as it moves.
        Vector3 pos = oppController.TransformRef.TransformPoint(PARTICLE_POS_REF_TO_OPP);
        GameObject particleEfffect = Instantiate(hitOppParticle, pos, hitOppParticle.transform.rotation) as GameObject;
        particleEfffect.transform.parent = oppController.TransformRef;

        float time = Convert.ToSingle(description.Attributes["time"]);
        string atlasSlug = Convert.ToString(description.Attributes["atlas_slug"]);

        foreach (BlindParticle particle in particleEfffect.GetComponentsInChildren<BlindParticle>())
        {
            // Each particle system stops at `time` seconds, but emission stops earlier. With time
            // 5, salt stops emitting at 4 s and other atlases at 2 s, so the last particles can
            // fade out. If time is 3 or less for a non-salt atlas, emittingDuration is not
            // positive and BlindParticle skips the early stop.
            particle.duration = time;
            if (atlasSlug == "salt")
                particle.emittingDuration = time - 1f;  // 1 second duration to stop emittion
            else
                particle.emittingDuration = time - 3f;  // 3 second duration to stop emittion
        }

        // The thrown item is gone once its effect is in place; the effect lives on under the
        // opponent.
        Destroy(gameObject);
    }

    public void OnHitPlayer()
    {
        // The effect is placed relative to the camera and parented to it, so it stays in front of
        // the player's view.
        Vector3 pos = cameraTransform.TransformPoint(PARTICLE_POS_REF_TO_PLAYER);
        GameObject particleEfffect = Instantiate(hitPlayerPaticle, pos, hitPlayerPaticle.transform.rotation) as GameObject;
        particleEfffect.transform.parent = cameraTransform;

        float time = Convert.ToSingle(description.Attributes["time"]);
        string atlasSlug = Convert.ToString(description.Attributes["atlas_slug"]);

        foreach (BlindParticle particle in particleEfffect.GetComponentsInChildren<BlindParticle>())
        {
            particle.duration = time;
            if (atlasSlug == "salt")
                particle.emittingDuration = time - 1f;
            else
                particle.emittingDuration = time - 3f;
        }
    }
}
