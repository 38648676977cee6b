/*
 * Fades the two message sprites and the animated sprite together. ShowPrompt and HidePrompt only
 * set the target alpha, and Update eases all three sprites toward it each frame. The visible flag
 * turns repeated calls into no-ops.
 */
using UnityEngine;

public class AimingPromptController : HNViewController
{
    public UISprite leftMsg;
    public UISprite rightMsg;
    public UISprite animObj;

    private bool visible = false;

    private float targetAlpha = 0.0f;
    /// <summary>
    /// Holds SmoothDamp's velocity between frames, so the fade stays smooth when the target changes
    /// partway through.
    /// </summary>
    private float fadeVelocity = 0.0f;

    public override void Awake()
    {
        SetTransparency(targetAlpha);
    }

    public void Update()
    {
        if (targetAlpha != animObj.alpha)
        {
            SetTransparency(Mathf.SmoothDamp(animObj.alpha, targetAlpha, ref fadeVelocity, 0.3f));
            // Once the fade reaches zero the animated sprite is disabled, and ShowPrompt uses that
            // state as the cue to restart it.
            if (animObj.alpha == 0.0f)
            {
                animObj.enabled = false;
            }
        }
    }

    public void ShowPrompt()
    {
        if (visible)
        {
            return;
        }

        visible = true;

        // The animation restarts only after a complete fade-out. If the prompt is shown again
        // during a fade, the animation carries on from its current frame.
        if (!animObj.enabled)
        {
            AnimRestart();
        }

        targetAlpha = 1.0f;
    }

    public void HidePrompt()
    {
        if (!visible)
        {
            return;
        }

        visible = false;
        targetAlpha = 0.0f;
    }

    private void SetTransparency(float alpha)
    {
        leftMsg.alpha = alpha;
        rightMsg.alpha = alpha;
        animObj.alpha = alpha;
    }

    private void AnimRestart()
    {
        UISprite sprite = animObj.GetComponent<UISprite>();
        // Resets the animated sprite to the first sprite in its atlas.
        sprite.spriteName = sprite.atlas.spriteList[0].name;
        animObj.enabled = true;
    }

    public bool IsVisible()
    {
        return visible;
    }
}
