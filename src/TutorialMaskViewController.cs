/*
 * Cuts a rectangular hole in the overlay by sizing four masking quads around it, plus an optional
 * soft-edged background, all in the UI root's manual resolution. Show stores the request.
 * CalcToShow converts screen pixels to manual units, applies the pivot, scales the quads to fill
 * the space around the rectangle, and shifts the side quads with UIAnchor offsets. It also sets
 * the background material's texture offset, scale and _ClipSharpness. Until uiRoot is found,
 * Update retries each frame and lays out a pending request once it is. Hide shrinks everything to
 * zero scale.
 */
using UnityEngine;
public class TutorialMaskViewController : HNViewController
{
    /// <summary>
    /// Static, so IsShowing reflects the last Show or Hide on any instance.
    /// </summary>
    private static bool isShowing = false;
    public bool IsShowing { get { return isShowing; } }

    public GameObject topMask;
    public GameObject bottomMask;

    public GameObject leftMask;
    public GameObject rightMask;

    public UITexture bg;

    /// <summary>
    /// A 22-unit border. The side quads grow by 2 × 22 = 44 in height, and the clip half-extents
    /// grow by 22.
    /// </summary>
    Vector2 BORDER_SIZE = new Vector2(21 + 1, 21 + 1);

    TutorialMask.PIVOT pivot;
    float rectCenterScreenX;
    float rectCenterScreenY;
    float rectWidth;
    float rectHeight;

    NGUIUtilScalableUIRoot uiRoot;

    /// <summary>
    /// Softness in manual units. A clip half-extent of 122 gives a sharpness of 122 / 15 ≈ 8.13.
    /// </summary>
    int clipSoftness = 15;

    public Vector2 manualScreenSize
    {
        get
        {
            return new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);
        }
    }

    public void Update()
    {
        // Once uiRoot is set, Update does nothing more, and later Show calls lay out directly.
        if (uiRoot == null)
        {
            uiRoot = GetComponent<NGUIUtilScalableUIRoot>();
            if (isShowing && uiRoot != null)
            {
                CalcToShow();
            }
        }
    }

    public void Show(
        TutorialMask.PIVOT pivot, float rectCenterScreenX, float rectCenterScreenY,
        float rectWidth, float rectHeight)
    {
        isShowing = true;

        this.pivot = pivot;
        this.rectCenterScreenX = rectCenterScreenX;
        this.rectCenterScreenY = rectCenterScreenY;
        this.rectWidth = rectWidth;
        this.rectHeight = rectHeight;

        if (uiRoot != null)
        {
            CalcToShow();
        }
    }

    void CalcToShow()
    {
        // A zero width or height skips layout. This is also the state Reset leaves behind.
        if (rectWidth == 0 || rectHeight == 0)
            return;

        // Example: a screen 1920 wide with a manual width of 1280 maps x = 960 to 640.
        float rectCenterX = rectCenterScreenX * manualScreenSize.x / Screen.width;
        float rectCenterY = rectCenterScreenY * manualScreenSize.y / Screen.height;

        //pivot
        switch (pivot)
        {
            // Screen y grows upward. So for TOP the given y is the top edge and the center moves
            // down by half the height, while BOTTOM does the reverse. TOP_LEFT falls to default
            // and is treated like CENTER.
            case TutorialMask.PIVOT.TOP:
                {
                    rectCenterY -= rectHeight * 0.5f;
                    break;
                }
            case TutorialMask.PIVOT.CENTER:
                {
                    break;
                }
            case TutorialMask.PIVOT.BOTTOM:
                {
                    rectCenterY += rectHeight * 0.5f;
                    break;
                }
            default: break;
        }

        //calc
        float leftWidth = rectCenterX - rectWidth * 0.5f;
        // Example: manual 1280×720 with a 200×100 rectangle centered at (640, 360) gives left and
        // right 540, and bottom and top 310.
        float bottomHeight = rectCenterY - rectHeight * 0.5f;

        float rightWidth = manualScreenSize.x - leftWidth - rectWidth;
        float topHeight = manualScreenSize.y - bottomHeight - rectHeight;


        //scale widgets
        topMask.transform.localScale = new Vector3(manualScreenSize.x, topHeight, 1);
        bottomMask.transform.localScale = new Vector3(manualScreenSize.x, bottomHeight, 1);

        leftMask.transform.localScale = new Vector3(leftWidth, rectHeight + 2 * BORDER_SIZE.x, 1);
        rightMask.transform.localScale = new Vector3(rightWidth, rectHeight + 2 * BORDER_SIZE.y, 1);

        //UIAnchor, assume that the three views are placed at the center of the screen
        float relativeOffsetY = (rectCenterY / manualScreenSize.y) - 0.5f;

        leftMask.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, relativeOffsetY);
        rightMask.GetComponent<UIAnchor>().relativeOffset = new Vector2(0, relativeOffsetY);

        if (bg != null)
        {
            // Holds the center offset from the screen middle and the half-extents plus the border.
            // A centered 200×100 rectangle gives (0, 0, 122, 72), so the texture offset is (0, 0)
            // and the scale is (1/122, 1/72).
            Vector4 clipRegion = new Vector4(rectCenterX - manualScreenSize.x*0.5f, rectCenterY - manualScreenSize.y*0.5f, rectWidth * 0.5f + BORDER_SIZE.x, rectHeight * 0.5f + BORDER_SIZE.y);
            bg.gameObject.transform.localScale = new Vector3(manualScreenSize.x, manualScreenSize.y, 1);
            bg.material.hideFlags = HideFlags.DontSave; // prevents nondestructible material instance from persisting and screwing up the next load
            bg.material.mainTextureOffset = new Vector2(-clipRegion.x / clipRegion.z, -clipRegion.y / clipRegion.w);
            bg.material.mainTextureScale = new Vector2(1f / clipRegion.z, 1f / clipRegion.w);

            Vector2 s = Vector2.one * clipSoftness;
            Vector2 sharpness = new Vector2(1000f, 1000f);

            if (s.x > 0f) sharpness.x = clipRegion.z / s.x;
            if (s.y > 0f) sharpness.y = clipRegion.w / s.y;

            bg.material.SetVector("_ClipSharpness", sharpness);
        }
    }

    /// hide mask
    public void Hide()
    {
        // Hiding twice is a no-op.
        if (!isShowing)
        {
            return;
        }

        isShowing = false;
        Reset();
    }

    /// reset mask
    private void Reset()
    {
        // Zeroing the size makes a later CalcToShow return early until the next Show.
        rectCenterScreenX = 0;
        rectCenterScreenY = 0;
        rectWidth = 0;
        rectHeight = 0;

        if (bg != null)
            bg.gameObject.transform.localScale = Vector3.zero;

        topMask.transform.localScale = Vector3.zero;
        bottomMask.transform.localScale = Vector3.zero;

        leftMask.transform.localScale = Vector3.zero;
        rightMask.transform.localScale = Vector3.zero;
    }
}
