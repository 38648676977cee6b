/*
 * Drives one reload indicator button. It finds its background sprite and optional alpha, scale and
 * rotation tweens among its children and switches them on or off together. On click it broadcasts
 * its own object name as a UI event.
 */
using UnityEngine;

public class BaseReloadIndicatorController : HNViewController
{
    private UISlicedSprite bg;
    private TweenAlpha tweenAlpha;
    private TweenScale tweenScale;
    private TweenRotation tweenRotation;
    
    public override void Awake()
    {
        bg = gameObject.GetComponentInChildren<UISlicedSprite>();
        tweenAlpha = gameObject.GetComponentInChildren<TweenAlpha>();
        tweenScale = gameObject.GetComponentInChildren<TweenScale>();
        tweenRotation = gameObject.GetComponentInChildren<TweenRotation>();
    }

    public void Enable(bool enabled)
    {
        bg.enabled = enabled;
        // The tweens may be missing, but the background must exist, or Enable and
        // IsShowingBackGround throw.
        if (tweenAlpha) {
            tweenAlpha.enabled = enabled;
        }
        if (tweenScale) {
            tweenScale.enabled = enabled;
        }
        if (tweenRotation) {
            tweenRotation.enabled = enabled;
        }
    }

    public void OnClick()
    {
        // The name is the payload. BaseReloadIndicatorManager reads the index from its last
        // underscore-separated part, for example "reload_3".
        Messenger.Broadcast<string>(MessengerEventType.UI_EVENT, gameObject.name);
    }

    public bool IsShowingBackGround() {
        return bg.enabled;
    }
}
