using UnityEngine;

/**
 * A MonoBehavior that manages a speech bubble.
 */
public class CASSpeechBubble : HNBaseBehaviour
{
    public delegate void OnClicked();

    // To convert world point to local points
    public UIRoot uiRoot;

    /// <summary>
    /// The background. Should be a sprite set to Sliced in order to
    /// set its size.
    /// </summary>
    public UISprite background;

    /// <summary>
    /// The label that displays the tip.
    /// </summary>
    public UILabel tipLabel;

    /// <summary>
    /// The label that displays the continue prompt.
    /// </summary>
    public UILabel continueLabel;

    /**
     * Area to be clicked which will dismiss the bubble.
     */
    public BoxCollider clickableArea;

    public OnClicked OnClickedEvent;

    /// <summary>
    /// The padding between tip and continue labels.
    /// </summary>
    private static readonly int paddingBetweenLabels = 10;

    /// <summary>
    /// The padding between continue labels and bottom of the background.
    /// </summary>
    private static readonly int bottomPadding = 10;

    /// <summary>
    /// The transition duration for movement and scale animations.
    /// </summary>
    private static readonly float transitionDuration = 0.2f;

    /// <summary>
    /// True if the bubble is shown and idle, which means after finishing scale animation.
    /// </summary>
    private bool isShown = false;

    /// <summary>
    /// Height of the UILabel continueLabel.
    /// </summary>
    private static float continueLabelHeight = 0f;

    // Initialization
    void OnEnable()
    {
        // Add event handlers
        UIEventListener.Get(clickableArea.gameObject).onClick =
            new UIEventListener.VoidDelegate(OnClick);
    }

    private void OnClick(GameObject go)
    {
        // Clicks are ignored until the scale-in tween has finished and the continue prompt has
        // enabled the area.
        if (!isShown || !clickableArea.enabled)
            return;

        if (OnClickedEvent != null)
            OnClickedEvent();
    }

    /// <summary>
    /// Shows the speech bubble with the given tip.
    /// </summary>
    /// <param name="tip">Tip.</param>
    /// <param name="showContinueLabel">Whether to show the continue prompt.</param>
    /// <param name="delay">Delay before the continue prompt is shown.</param>
    public void Show(string tip, bool showContinueLabel, float delay)
    {
        // Cleared on every Show so a click during the new scale-in is ignored until
        // OnFinishedShowing sets it again.
        isShown = false;

        // Accounting for coroutine doing continueLabel in middle of hiding speech bubble.
        if (IsInvoking("ShowContinueLabel"))
            CancelInvoke("ShowContinueLabel");

        // Set tip label
        HNLocalizationUtils.SetUILabelText(tipLabel, tip);

        // Continue label not being shown initially.
        continueLabel.gameObject.SetActive(false);

        // Set up clickable area with no continue label not being shown. The area
        // will be increased when continue label is shown.
        clickableArea.enabled = false;

        // Set up background
        float tipLabelBottom 
            = Mathf.Abs(tipLabel.transform.localPosition.y);
        Vector3 scale = background.transform.localScale;
        // Height is driven by localScale.y. It is the tip label's offset from the top, plus its
        // printed height, plus padding. For example, a label at y -20 printing 60 high gives 20 +
        // 60 + 10 = 90.
        scale.y = tipLabelBottom + GetTipLabelHeight() + bottomPadding;
        background.transform.localScale = scale;

        // Animation
        gameObject.SetActive(true);
        TweenScale tween
            = TweenScale.Begin(gameObject, transitionDuration, Vector3.one);
        tween.style = UITweener.Style.Once;
        tween.delay = 0f;
        // Always grows from zero, even when the bubble was already visible or part-way through a
        // tween.
        tween.from = Vector3.zero;
        tween.enabled = true;
        tween.onFinished = OnFinishedShowing;


        // A delayed prompt runs through Invoke, which Show and Hide cancel, so a stale prompt
        // cannot grow a newer bubble.
        if(showContinueLabel)
        {
            if(delay>0f)
                Invoke("ShowContinueLabel",delay);
            else
                ShowContinueLabel();
        }
    }

    private void OnFinishedShowing(UITweener tweener)
    {
        isShown = true;
    }

    private void ShowContinueLabel()
    {
        // Set up continue label.
        Vector3 continueLabelPos = tipLabel.transform.localPosition;
        // Places the prompt one tip height plus padding below the tip label.
        continueLabelPos.y -= GetTipLabelHeight() + paddingBetweenLabels;
        continueLabel.transform.localPosition = continueLabelPos;
        Vector3 scale = background.transform.localScale;
        // Adds to the height Show just set. This holds only while it runs once per Show, which the
        // cancelled Invoke ensures.
        scale.y += GetContinueLabelHeight() + paddingBetweenLabels;
        background.transform.localScale = scale;
        continueLabel.gameObject.SetActive(true);

        // Set up clickable area.
        clickableArea.transform.position = uiRoot.transform.position;
        // Copying the root's world position also overwrote z, so local z is pinned to -10
        // afterwards.
        Vector3 areaPos = clickableArea.transform.localPosition;
        areaPos.z = -10;
        clickableArea.transform.localPosition = areaPos;
        clickableArea.enabled = true;
    }

    /// <summary>
    /// Hide the speech bubble.
    /// </summary>
    public void Hide()
    {
        isShown = false;
        gameObject.SetActive(false);

        // Accounting for coroutine doing continueLabel in middle of hiding speech bubble.
        if (IsInvoking("ShowContinueLabel"))
            CancelInvoke("ShowContinueLabel");
    }

    // Return the dimension of the printed tipLabel's text.
    private float GetTipLabelHeight()
    {        
        return CASGameUtil.GetLabelPrintedSize(tipLabel).y;
    }

    // Return the dimension of the printed continueLabel's text.
    private float GetContinueLabelHeight()
    {
        // Cached in a static shared by every bubble and measured on first use. Later text changes
        // are not picked up. A label printing zero height is measured again on every call.
        if (continueLabelHeight == 0f)
        {
            continueLabelHeight
                = CASGameUtil.GetLabelPrintedSize(continueLabel).y;
        }
        return continueLabelHeight;
    }
}
