/*
 * Moves the thrown lasso onto the opponent. Start creates an empty target under the opponent's
 * lassoParentTrans at lassoLocalPosition. StartAnimation lines the lasso's parent up with the
 * opponent's x and plays the drag swing, then reparents it under the target so it follows the
 * body. From then on, Update keeps it facing a point above the opponent. After OnLassoGone, Update
 * instead detaches it and slides it forward.
 */
using UnityEngine;

public class LassoOnOpponentScript : HNBaseBehaviour 
{
    private const string ANIMATION_LASSO_DRAG_SWING = "LassoDragSwing";

    public void Start()
    {
        CacheReferences();

        // The lasso's parent is what gets moved and reparented, so this object must have a parent.
        parentTrans = transformRef.parent;
        GameObject o = new GameObject();
        targetTrans = o.transform;

        // make stomach bone as the parent transform of target trans (HERE A DEBUG IS ADDED COZ THE STOMACH COULD BE NULL IF THE AVATAR IS NOT FINISHED YET)
        Transform stomach = DuelManager.duelScene.opponent.lassoParentTrans;
        HNDebug.Log("Debug info for lasso fall down sometimes could not accomplish. Is avatar stomach transform found ? " + (stomach == null));
        targetTrans.parent = stomach;
        targetTrans.localPosition = DuelManager.duelScene.opponent.lassoLocalPosition;
    }

    private Transform parentTrans;
    private Transform targetTrans;

    private bool goneMask;
    private bool dragAnimFinished;

    public void Update()
    {
        // on opponent killed
        if (goneMask)
        {
            // Once gone, the detached parent slides along its forward axis at 50 units per second;
            // this branch wins over the facing branch.
            parentTrans.Translate(50 * parentTrans.forward * Time.deltaTime, Space.World);
        }
        // on opponent bound end
        else if (dragAnimFinished)
        {
            // Faces a point at height 50 above the opponent's position.
            parentTrans.LookAt(new Vector3(DuelManager.duelScene.opponent.transform.position.x, 50, DuelManager.duelScene.opponent.transform.position.z), Vector3.forward);
        }
    }

    public void StartAnimation()
    {
        parentTrans.position = new Vector3(DuelManager.duelScene.opponent.TransformRef.position.x, parentTrans.position.y, parentTrans.position.z);
        animationRef.Play(ANIMATION_LASSO_DRAG_SWING);
        // Scheduled for the clip length, so the lasso attaches to the target just as the swing
        // ends.
        Invoke("OnDragAnimationTerminated", animationRef[ANIMATION_LASSO_DRAG_SWING].length);
    }

    public void OnLassoGone()
    {
        goneMask = true;
        parentTrans.parent = null;
    }

    public void OnDragAnimationTerminated()
    {
        dragAnimFinished = true;
        parentTrans.parent = targetTrans;
        parentTrans.localPosition = new Vector3(-0.1383335f, 0.028319f, -0.009930784f);
    }
}
