/*
 * Shows a floating text label that rises and fades. DisplayText resets the position, alpha and
 * timers and enables the label; each Update then moves it up and lowers alpha until
 * displayDuration has passed, then disables it.
 */
using UnityEngine;

public class LabelController : HNBaseBehaviour
{
    public float displayDuration = 1.4f;
    public float moveupSpeedRatio = 1.2f;
    private UILabel label;
    private float timeToHide;
    private bool firstUpdateAfterEnable;
    private float enableTime;

    public void Start()
    {
        CacheReferences();

        // Start must run before DisplayText, which relies on this cached label.
        label = objectRef.GetComponentInChildren<UILabel>();
        label.enabled = false;

        label.transform.localScale = new Vector3(90, 90, 1);
    }

    public void OnDestroy()
    {
        label = null;
    }

    public void Update()
    {
        if (label.enabled)
        {
            // Checked first, so the frame after the deadline hides the label without a last
            // animation step.
            if (timeToHide < Time.time)
            {
                label.enabled = false;
                return;
            }
            else if (firstUpdateAfterEnable)
            {
                // The first frame after enabling uses the time since DisplayText rather than
                // deltaTime, so no time between enabling and this update is skipped.
                DoMoveUpAndFadeOutAnimation(Time.time - enableTime);
                firstUpdateAfterEnable = false;
            }
            else
            {
                DoMoveUpAndFadeOutAnimation(Time.deltaTime);
            }
        }
    }

    public void DoMoveUpAndFadeOutAnimation(float deltatime)
    {
        transformRef.position += Vector3.up * deltatime * moveupSpeedRatio;

        // Alpha drops by deltatime / displayDuration, so it reaches about 0 when displayDuration
        // runs out; with 1.4 s, a 0.1 s step removes about 0.071.
        float alphaAddPerSecond = deltatime / displayDuration;
        label.alpha -= alphaAddPerSecond;
    }

    public void DisplayText(Vector3 pos, string textToDisplay)
    {
        label.enabled = false;
        HNLocalizationUtils.SetUILabelText(label, textToDisplay);
        transform.position = pos;

        label.alpha = 1f;
        enableTime = Time.time;
        timeToHide = enableTime + displayDuration;
        firstUpdateAfterEnable = true;
        label.enabled = true;
    }

}
