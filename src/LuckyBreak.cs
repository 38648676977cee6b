using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Open , play break in animation, rotate the glowers
/// </summary>
public class LuckyBreak : HNBaseBehaviour
{
    const string BREAK_IN_ANIM = "LuckyBreakIn";
    const string BREAK_OUT_ANIM = "LuckyBreakOut";
    const string PREFAB_PATH = "Duel/LuckyBreakPrefab";
    const float BREAK_IN_DELAY = 1.0f;
    /// <summary>
    /// the animation target 
    /// </summary>
    public Animation animTarget;
    /// <summary>
    /// glower 1
    /// </summary>
    public Transform glower1;
    /// <summary>
    /// glower 2
    /// </summary>
    public Transform glower2;
    /// <summary>
    /// texture of star
    /// </summary>
    public MeshRenderer star;
    /// <summary>
    /// glower 1 anglular speed
    /// </summary>
    public float angularSpeed1;
    /// <summary>
    /// glower 2 angular speed
    /// </summary>
    public float angularSpeed2;
    /// <summary>
    /// glower 1 scale for pulsing
    /// </summary>
    public float glowerScale1;
    /// <summary>
    /// maximum scale range for pulsing
    /// </summary>
    public float maxScale;
    /// <summary>
    /// materials of the star
    /// </summary>
    public Material[] starMaterials;
    /// <summary>
    /// local coordinates according to different type
    /// </summary>
    public Vector3[] localPositions;
    /// <summary>
    /// open a new one
    /// </summary>
    public static LuckyBreak Open(ITEM_EFFECT_TYPE type, Transform transformParent)
    {
        GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
        go.transform.parent = transformParent;
        // World scale is kept so the effect has the same size under any parent.
        Vector3 oldScale = go.transform.lossyScale;
        LuckyBreak luckyBreak = go.GetComponent<LuckyBreak>();
        if (type == ITEM_EFFECT_TYPE.LUCKY_BAND)
        {
            luckyBreak.star.material = luckyBreak.starMaterials[0];
            go.transform.localPosition = luckyBreak.localPositions[0];
        }
        else if (type == ITEM_EFFECT_TYPE.RABBITS_FOOT)
        {
            luckyBreak.star.material = luckyBreak.starMaterials[1];
            go.transform.localPosition = luckyBreak.localPositions[1];
        }
        else
        {
            // Only lucky band and rabbit's foot are supported; each indexes the materials and
            // positions arrays at 0 or 1.
            throw new ArgumentException("currently no other lucky item: " + type);
        }
        go.transform.localScale = oldScale;
        return luckyBreak;
    }
    public override void Begin()
    {
        StartCoroutine(BreakIn());
        base.Begin();
    }

    private IEnumerator BreakIn()
    {
        yield return new WaitForSeconds(BREAK_IN_DELAY);
        animTarget.Play(BREAK_IN_ANIM);
    }


    public override void Stop()
    {
        // Break-out plays only if the effect is running, so repeated Stop calls do nothing.
        if (phase != BehaviourPhase.Running)
        {
            return;
        }
        animTarget.Play(BREAK_OUT_ANIM);
        base.Stop();
    }
    // Update is called once per frame
    public void Update()
    {
        if (phase != BehaviourPhase.Running)
        {
            return;
        }
        // rotate
        glower1.transform.Rotate(Vector3.up * Time.deltaTime * angularSpeed1);
        glower2.transform.Rotate(Vector3.up * Time.deltaTime * angularSpeed2);
        // pulse
        float scale = glowerScale1 + Mathf.PingPong(Time.time, maxScale) / 80;
        glower1.transform.localScale = new Vector3(scale, scale, scale);
    }
}
