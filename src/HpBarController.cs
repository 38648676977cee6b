/*
 * Drives an HP bar built from stacked scaled sprites: a base bar whose x-scale is barWidth *
 * currentHp / totalHp, a recover overlay that previews gains, a damage overlay that shows the span
 * just lost, an extra segment and a low-HP warning bar. Awake caches the full width and hides the
 * overlays, and LoadData sets the totals and may start the extra-HP flash. Until that flash ends,
 * Update ignores HP changes. After that, other code writes currentHp, and Update compares it with
 * lastHp each frame, sending increases to RecoverHp and decreases to ReduceHp, whose Invoke
 * callbacks later settle the overlays.
 */
using System;
using UnityEngine;

public class HpBarController : HNViewController
{
    /// <summary>
    /// An absolute HP amount, not a fraction of totalHp: at or below it the warning bar is shown.
    /// </summary>
    private const float dangerousHp = 20f;
    /// <summary>
    /// Seconds before the first toggle of the extra segment; the rate below is the seconds between
    /// toggles.
    /// </summary>
    private const float extraFlashDelay = 1f;
    private const float extraFlashRate = 0.25f;
    public UILabel hpLabel;
    public Transform bgTrans;
    public Transform recoverTrans;
    public UISprite recoverSprite;
    public Transform damageTrans;
    public HpBarUISprite damageSprite;
    public UISpriteAnimation damageSpriteAnim;
    /// <summary>
    /// Seconds the damage overlay stays up after a hit, set in Awake from the sprite animation's
    /// frame rate.
    /// </summary>
    private float damageAnimLength;
    public Transform baseTrans;
    public Transform extraTrans;
    public UISprite extraSprite;
    public Transform dangerousTrans;
    public UISprite dangerousSprite;
    private float totalHp = 500f;
    /// <summary>
    /// HP as last drawn; Update diffs currentHp against it to choose recover or reduce.
    /// </summary>
    private float lastHp;
    public float currentHp;
    /// <summary>
    /// Full-bar x-scale read from the background in Awake; every other bar width is a fraction of
    /// it.
    /// </summary>
    private float barWidth;
    /// <summary>
    /// False while the extra-HP flash runs; Update does nothing until ToggleExtraSprite sets it.
    /// </summary>
    private bool inited;
    /// <summary>
    /// Restored on each hit so the damage animation restarts from its first frame.
    /// </summary>
    private string damangeAnimFirstSprite = string.Empty;
    /// <summary>
    /// Toggles left in the extra-HP flash; the flash stops when it reaches zero.
    /// </summary>
    private int flashExtraCounter;

    public int CurrentDisplayingHpLabelNumber
    {
        get
        {
            // Parses the label back, so it throws FormatException if the label holds anything
            // other than an integer written by the setter.
            return Int32.Parse(hpLabel.text);
        }
        set
        {
            hpLabel.text = value.ToString();
        }
    }

    public override void Awake()
    {
        recoverSprite.enabled = false;
        damageSprite.enabled = false;
        damageSpriteAnim.enabled = false;
        extraSprite.enabled = false;
        dangerousSprite.enabled = false;
        // Must run before LoadData, which scales every bar against barWidth.
        barWidth = bgTrans.localScale.x;
        damangeAnimFirstSprite = damageSprite.spriteName;
        damageAnimLength = 16 / damageSpriteAnim.framesPerSecond;
    }

    // for extra hp: hp must not exceed 500 if 'add hp' item is used; hp be larger if 'half hp item' is added;
    public void LoadData(float totalHp, float extraHp)
    {
        this.totalHp = totalHp;
        // Both are set equal so the first Update sees no difference and does not animate the load.
        currentHp = lastHp = totalHp;
        CurrentDisplayingHpLabelNumber = (int)Mathf.Ceil(currentHp);

        // invoke blinking anim
        if (extraHp > 0)
        {
            // Example: totalHp 600, extraHp 100, barWidth 200 gives a base of 200 * 500 / 600 ≈
            // 166.7 and an extra segment of 200 - 166.7 + 1.5 ≈ 34.8.
            baseTrans.localScale = new Vector3(barWidth * (totalHp - extraHp) / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);
            extraTrans.localScale = new Vector3(barWidth - baseTrans.localScale.x + 1.5f, extraTrans.localScale.y, extraTrans.localScale.z); // + 1.5f, coz sprite is overlap 1.5 pixel
            // Four calls toggle the extra sprite on, off, on, off, starting extraFlashDelay
            // seconds from now.
            InvokeRepeating("ToggleExtraSprite", extraFlashDelay, extraFlashRate);
            flashExtraCounter = 4; // flash for 2 times
            // HP changes made during the flash stay pending, because lastHp is left untouched
            // until Update resumes.
            inited = false;
        }
        else
        {
            // no extra hp
            baseTrans.localScale = new Vector3(barWidth, baseTrans.localScale.y, baseTrans.localScale.z);
            inited = true;
        }
    }

    public void Update()
    {
        if (!inited)
        {
            return;
        }

        // Exact float comparison, so any change, however small, redraws once.
        float diff = currentHp - lastHp;
        if (diff == 0)
        {
            return;
        }

        // Ceil keeps a fraction visible, e.g. 19.2 shows as 20 and 0.3 as 1.
        CurrentDisplayingHpLabelNumber = (int)Mathf.Ceil(currentHp);

        // Recover
        if (diff > 0)
        {
            RecoverHp();
        }
        else // Reduce
        {
            ReduceHp();
        }

        // Saved only after drawing, so the next frame measures against what is on screen.
        lastHp = currentHp;
    }

    private void ReduceHp()
    {
        // set up reduce bar
        damageTrans.localScale = new Vector3(baseTrans.localScale.x, damageTrans.localScale.y, damageTrans.localScale.z);
        // The damage overlay has just taken the base bar's old width, before the base shrinks
        // below, so the gap between the two shows the HP lost; Reset and the first sprite name
        // restart the animation for each hit.
        damageSpriteAnim.Reset();
        damageSprite.enabled = true;
        damageSpriteAnim.enabled = true;
        damageSprite.spriteName = damangeAnimFirstSprite;
        // Each hit schedules its own callback, which collapses the overlay to the base width
        // current at that moment.
        Invoke("OnDamageAnimFinished", damageAnimLength);

        // set up currenthp bar
        baseTrans.localScale = new Vector3(barWidth * currentHp / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);

        // alert if hp < 20
        if (currentHp <= dangerousHp)
        {
            // The warning bar mirrors the shrunken base, e.g. 15 of 500 HP with barWidth 200 gives
            // 6.
            dangerousTrans.localScale = new Vector3(baseTrans.localScale.x, dangerousTrans.localScale.y, dangerousTrans.localScale.z);
            if (!dangerousSprite.enabled)
            {
                dangerousSprite.enabled = true;
            }
        }
    }

    private void RecoverHp()
    {
        // The recover overlay jumps to the new width at once, e.g. 300 of 500 with barWidth 200
        // gives 120, while the base keeps its old width until OnRecoverAnimFinished runs 3 seconds
        // later.
        recoverTrans.localScale = new Vector3(barWidth * currentHp / totalHp, recoverTrans.localScale.y, recoverTrans.localScale.z);
        recoverSprite.enabled = true;
        Invoke("OnRecoverAnimFinished", 3f);

        // remove alert when > 20
        if (currentHp > dangerousHp && dangerousSprite.enabled)
        {
            dangerousSprite.enabled = false;
        }
    }

    private void OnDamageAnimFinished()
    {
        // Matching the base first leaves no gap on show even before the overlay is hidden.
        damageTrans.localScale = new Vector3(baseTrans.localScale.x, damageTrans.localScale.y, damageTrans.localScale.z);
        damageSprite.enabled = false;
        damageSpriteAnim.enabled = false;
    }

    private void OnRecoverAnimFinished()
    {
        // Reads currentHp at callback time, so a hit taken during the 3 seconds is included.
        baseTrans.localScale = new Vector3(barWidth * currentHp / totalHp, baseTrans.localScale.y, baseTrans.localScale.z);
        recoverSprite.enabled = false;
    }

    private void ToggleExtraSprite()
    {
        extraSprite.enabled = !extraSprite.enabled;
        flashExtraCounter--;
        if (flashExtraCounter == 0)
        {
            CancelInvoke("ToggleExtraSprite");
            // After four toggles the extra sprite ends hidden, and the base again spans barWidth,
            // which now stands for totalHp including the extra.
            baseTrans.localScale = new Vector3(barWidth, baseTrans.localScale.y, baseTrans.localScale.z);
            inited = true;
        }
    }
}
