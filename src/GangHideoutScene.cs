/*
 * Builds a row of 3D gang-member avatars from GangContext and lets the player swipe a camera along
 * that row or tap a member to zoom in on them. Start creates one GangMemberController per member.
 * Role holders stand nearest the origin and everyone else further along negative x, and the
 * camera's lower x limit comes from the furthest member. FingerGestures events, added in Awake and
 * removed in OnDestroy, drive the state in currentMotionState. Drags move the camera directly, and
 * a fast release starts a damped slide that Update advances each frame. A stationary camera
 * outside clampXMin..clampXMax is tweened back by iTween. Tapping another player's avatar runs a
 * coroutine that flies the camera in and slides a detail background into view, and
 * CloseOpponentDetail reverses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GangHideoutScene : HN3DScene
{
    public Transform memberNode;
    /// <summary>
    /// Counts only members placed by the default branch of CreateMember, so each common member gets
    /// the next slot further left.
    /// </summary>
    private int normalMemberCount = 0;
    public Transform cameraTransform;
    public float clampXMax;
    public float clampXMin = -20;
    /// <summary>
    /// Only the x component is read: screen pixel distances are divided by it to turn them into
    /// camera world units.
    /// </summary>
    private Vector3 screenToWorldPointFactor;
    /// <summary>
    /// Despite the name, CreateMember keeps the smallest world x seen here; it starts at 0 and only
    /// decreases, so it never rises above 0.
    /// </summary>
    private float rightMostMemberX = 0;

    //Button
    public Transform leaveButton;

    public GameObject memberRoleText;
    /// <summary>
    /// World-unit spacing between neighbouring member slots.
    /// </summary>
    private static readonly float MEMBER_INTERVAL = 7;

    public override void Awake ()
    {
        // Set before members are created in Start, because GangMemberController.Init reads
        // GangHideoutScene.instance.memberRoleText.
        instance = this;
        // Each handler added here is removed in OnDestroy, so the static events stop calling into
        // this scene once it is destroyed.
        FingerGestures.OnFingerDown += OnFingerDown;
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnDragBegin += OnDragBegin;
        FingerGestures.OnDragEnd += OnDragEnd;
        FingerGestures.OnDragMove += OnDragMove;

        base.Awake ();
    }

	// Use this for initialization
    void Start ()
    {
        //the Top Killer, Top Spender, and Top Robber
        //from fundermember to commonmember

        foreach (TPlayer member in GangContext.Instance.members) {
            long memberId = member.Id;
            int role = 0;
            // The else-if order decides for a member who holds several titles: top killer wins
            // over top spender, which wins over top robber. The numbers match
            // GangMemberController's TOP_KILLER 2, TOP_SPENDER 1 and TOP_ROBBER 3.
            if (memberId == GangContext.Instance.topKillerId) {
                role = 2;
            } else if (memberId == GangContext.Instance.topSpenderId) {
                role = 1;
            } else if (memberId == GangContext.Instance.topRobberId) {
                role = 3;
            } 
            // CreateMember can return null, and that null is still stored; a repeated id would
            // make Dictionary.Add throw.
            members.Add (memberId, CreateMember (memberId, member, role));
        }

        screenToWorldPointFactor = new Vector3 (25.52731f, 201.3967f, 0f);

        //Adjust the position of the buttons
        clampXMin = rightMostMemberX - 6;
        // clampXMin, set on the line above, and the leave button both sit 6 units beyond the
        // furthest member. For example, with an unrotated, unscaled memberNode at world x 0 and
        // two common members at -21 and -28, both become -34.
        leaveButton.position = new Vector3 (rightMostMemberX - 6, leaveButton.position.y, leaveButton.position.z);
    }

    void Update ()
    {
        // Runs every frame, so slides and out-of-bounds rebounds progress even without touch
        // input.
        SwipeMoveCamera ();
    }

    void OnDestroy ()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnDragBegin -= OnDragBegin;
        FingerGestures.OnDragEnd -= OnDragEnd;
        FingerGestures.OnDragMove -= OnDragMove;
    }

    public static GangHideoutScene instance;

    public GameObject detailBackground;
    public Vector3 cameraMoveTo;
    /// <summary>
    /// Raised while the detail view opens and lowered when CloseOpponentDetail starts.
    /// </summary>
    public bool oppDetailMask = false;

    //motion control
    #region
    protected enum ScreenMotionState
    {
        Stationary = 0,
        DragBegin,
        Dragging,
        DragEnd,
        Sliding,
        Rebounding,
    }

    /// <summary>
    /// Saved by OpenOpponentDetail so that CloseOpponentDetail can return the camera; it is
    /// meaningful only after a detail view has been opened.
    /// </summary>
    private Vector3 cameraOriginalPosition;

    private GangMemberController detailedCharacter;

    protected float fingerDownTime = 0f;
    /// <summary>
    /// True when the current touch began while the camera was sliding; OnTap then ignores it, so
    /// stopping a slide does not also open a member.
    /// </summary>
    protected bool fingerDownToStopSliding = false;

    protected Vector3 touchStartPosition;
    protected Vector3 touchPosition;
    protected float touchStartTime = 0f;
    protected float touchEndTime = 0f;
    protected float slidingSpeed = 0f;
    protected float currentSwipeSpeed = 0f;
    /// <summary>
    /// Time of the previous drag sample; OnDragMove divides by the time since then to get a speed.
    /// </summary>
    protected float lastDragMoveTime = 0f;

    protected ScreenMotionState currentMotionState = ScreenMotionState.Stationary;

    /// <summary>
    /// Tuning values: rebound tween seconds, the minimum release speed in world units per second
    /// that starts a slide, the per-frame speed multiplier while moving, and the shortest
    /// finger-down time that counts as a tap.
    /// </summary>
    private float reboundTime = 0.8f;
    private float slideMinSpeed = 10f;
    private float slideDamping = 0.7f;
    private float minTapTime = 0.05f;
    #endregion

    #region -- MEMBERS --
    private Dictionary<long, GangMemberController> members = new Dictionary<long, GangMemberController> ();
    #endregion

    #region -- MEMBER CONTROL --
    /// <summary>
    /// Creates the member. Role includes topSpender, topKiller, topRobber, others including founder.
    /// For topSpender, topKiller and topRobber, it must be specified by founder. So role should
    /// be specified with 0
    /// </summary>
    /// <returns>The member.</returns>
    /// <param name="memberId">Member identifier.</param>
    /// <param name="role">Role.</param>
    private GangMemberController CreateMember (long memberId, TPlayer memberData, int role)
    {
        // Returns null for a negative id or missing data, and again below if no dressing table can
        // be read; no GameObject is created in those cases.
        if (memberId < 0 || memberData == null || memberData.Dressing == null) {
            return null;
        }

        string gender = null;
        string skinColor = null;
        Hashtable dressing = null;
        GameUtils.RetrieveAvatarInfo (memberData.Dressing, out gender, out skinColor, out dressing);
        if (dressing == null) {
            return null;
        }

        //Create parent object
        GameObject newMember = new GameObject ();
        // Made a child of memberNode, so the localPosition set below is relative to memberNode,
        // and the world x used for rightMostMemberX includes memberNode's offset.
        newMember.name = "Member_" + memberId;
        newMember.transform.parent = memberNode;

        // Set up Avatar controller
        GangMemberController fundersClone = newMember.AddComponent<GangMemberController> ();
        AvatarComponents avatarComponents = null; 
        // Dead members get a reduced dressing and the shorter CreateAvatar overload. The same died
        // flag becomes the controller's offline flag, which swaps the body for a cube.
        if (memberData.State == PLAYER_STATE.DIED) {
            dressing = EliminateCategories (dressing);
            avatarComponents = AvatarAssetManager.Instance.CreateAvatar (gender, dressing, Color.gray);
        } else {
            avatarComponents = AvatarAssetManager.Instance.CreateAvatar (gender, skinColor, dressing, new Vector3 (0, 0.9254902f, 0), Color.gray, new string[]{"Shared","Saloon"});
        }
        fundersClone.Init (memberId, avatarComponents, role, memberData.State == PLAYER_STATE.DIED);

        switch (role) {
        case 2: //Top kill, stand in the center
            newMember.transform.localPosition = Vector3.zero;
            break;
        case 1: //Top spender, stand beside the top killer
            newMember.transform.localPosition = new Vector3 (-MEMBER_INTERVAL, 0, 0);
            break;
        case 3: //Top robber, stand beside the top spender
            newMember.transform.localPosition = new Vector3 (-2 * MEMBER_INTERVAL, 0, 0);
            break;
        default: //Other common member, stand beside others one by one
            // The pre-increment puts the first common member in slot 3 (x = -21), the next in slot
            // 4 (x = -28), and so on.
            newMember.transform.localPosition = new Vector3 (-(2 + (++normalMemberCount)) * MEMBER_INTERVAL, 0, 0);
            break;
        }
        // Compares world x, so the minimum is tracked; members at positive world x never change
        // it.
        if (newMember.transform.position.x < rightMostMemberX) {
            rightMostMemberX = newMember.transform.position.x;
        }
        return fundersClone;
    }

    /// <summary>
    /// For players died, set their dressinghash to default bodybase, head, glasses, beard, hat.
    /// </summary>
    /// <returns>The categories.</returns>
    /// <param name="dressingTable">Dressing table.</param>
    private Hashtable EliminateCategories (Hashtable dressingTable)
    {
        // Builds a new table instead of removing keys during enumeration. Only the five listed
        // categories are kept, matched by each key's string form.
        Hashtable newDressingTable = new Hashtable ();
        foreach (var category in dressingTable.Keys) {
            string key = category.ToString ();
            if (key == "bodybase" || key == "head" || key == "glasses" || key == "beard" || key == "hat") {
                newDressingTable.Add (category, dressingTable [category]);
            }
        }
        return newDressingTable;
    }
    #endregion

    #region -- CAMERA CONTROL --
    /// <summary>
    /// The two tweens run in sequence. The 1 s wait matches the camera tween's time, so the
    /// step-forward animation and the background move start once the camera has arrived.
    /// </summary>
    IEnumerator OpenOpponentDetail ()
    {
        oppDetailMask = true;
        cameraOriginalPosition = cameraTransform.position;

        GameObject go = cameraTransform.gameObject;
        Hashtable ht = new Hashtable ();
        // Frames the camera 4 units left of and 10 units above the tapped member, at a fixed
        // depth.
        ht.Add ("x", detailedCharacter.transform.position.x - 4);
        ht.Add ("y", detailedCharacter.transform.position.y + 10);
        ht.Add ("z", 34.86871f);
        ht.Add ("time", 1);
        iTween.MoveTo (go, ht);

        yield return new WaitForSeconds (1f);

        detailedCharacter.StepForward ();
        Vector3 tmp = detailBackground.transform.position;
        // Aligns the background's x with the camera's final x before its local y/z tween pulls it
        // into view.
        tmp.x = cameraTransform.position.x;
        detailBackground.transform.position = tmp;
        GameObject background = detailBackground;
        ht = new Hashtable ();
        ht.Add ("isLocal", true);
        ht.Add ("y", -2690.332f);
        ht.Add ("z", -22.66619f);
        ht.Add ("time", 0.6f);
        iTween.MoveTo (background, ht);
    }

    /// <summary>
    /// The background leaves and the member steps back first; after 1 s the camera returns to
    /// cameraOriginalPosition.
    /// </summary>
    public IEnumerator CloseOpponentDetail ()
    {
        oppDetailMask = false;
        detailedCharacter.StepBack ();

        GameObject background = detailBackground;
        Hashtable ht = new Hashtable ();
        ht.Add ("isLocal", true);
        ht.Add ("y", 3693.118f);
        ht.Add ("z", -721.0104f);
        ht.Add ("time", 0.6f);
        iTween.MoveTo (background, ht);

        yield return new WaitForSeconds (1f);
        GameObject go = cameraTransform.gameObject;
        ht = new Hashtable ();
        ht.Add ("x", cameraOriginalPosition.x);
        // Returns to the exact saved point.
        ht.Add ("y", cameraOriginalPosition.y);
        ht.Add ("z", cameraOriginalPosition.z);
        ht.Add ("time", 1);
        iTween.MoveTo (go, ht);
    }

    /// <summary>
    /// Every new touch cancels any slide or rebound tween. The prior state is sampled first so
    /// OnTap can recognise a touch that stopped a slide.
    /// </summary>
    private void OnFingerDown (int fingerIndex, Vector2 pos)
    {
        fingerDownTime = Time.time;
        if (currentMotionState == ScreenMotionState.Sliding) {
            fingerDownToStopSliding = true;
        } else {
            fingerDownToStopSliding = false;
        }
        ResetScreenMotion ();
    }

    private void ResetScreenMotion ()
    {
        StopSliding ();
        // Stops every iTween on the camera, including a rebound or a detail fly-in in progress.
        iTween.Stop (cameraTransform.gameObject);
        currentMotionState = ScreenMotionState.Stationary;
    }

    private void StopSliding ()
    {
        slidingSpeed = 0;
        currentMotionState = ScreenMotionState.Stationary;
    }
    #endregion

    #region --CAMERA SWIPE CONTROL --
    private void OnTap (int fingerIndex, Vector2 pos, int tapCount)
    {
        if (fingerIndex > 0)
            return;
        if (fingerDownToStopSliding)
            return;
        // Rejects taps that come less than minTapTime (0.05 s) after the last finger down.
        if (Time.time - fingerDownTime < minTapTime)
            return;
        // A tap counts only if the ray hits a collider tagged Avatar whose parent object carries
        // the GangMemberController.
        Ray tapRay = cameraTransform.camera.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0));
        RaycastHit hitInfo;
        if (Physics.Raycast (tapRay, out hitInfo)) {
            if (hitInfo.transform.tag == "Avatar") {
                detailedCharacter = hitInfo.transform.parent.gameObject.GetComponent<GangMemberController> ();
                if (UserContext.instance.me.Id != detailedCharacter.id) {
                    //Only can click others.
                    StartCoroutine (OpenOpponentDetail ());
                }
            }
        }
    }

    private void OnDragBegin (int fingerIndex, Vector2 pos, Vector2 startPos)
    {
        // Only handle the primary finger
        if (fingerIndex > 0)
            return;
        currentMotionState = ScreenMotionState.DragBegin;
        touchStartPosition = startPos;
        touchPosition = pos;
        // Both times start at the drag start, and currentSwipeSpeed is cleared so OnDragEnd can
        // tell whether any move samples arrived.
        lastDragMoveTime = touchStartTime = Time.time;
        currentSwipeSpeed = 0f;
    }

    private void OnDragEnd (int fingerIndex, Vector2 pos)
    {
        // Only handle the primary finger
        if (fingerIndex > 0)
            return;
        currentMotionState = ScreenMotionState.DragEnd;
        touchPosition = pos;
        touchEndTime = Time.time;
        // Zero means no OnDragMove sample set a speed, so one is derived from the whole drag. For
        // example, 300 px in 0.5 s gives 300 / (0.5 × 25.52731) ≈ 23.5 units/s, which is above
        // slideMinSpeed 10, so a slide starts.
        if (currentSwipeSpeed == 0f) {
            currentSwipeSpeed = (touchPosition.x - touchStartPosition.x) / ((touchEndTime - touchStartTime) * screenToWorldPointFactor.x);
        }
        // Below the threshold the camera springs back if it was dragged past a clamp; inside the
        // bounds ScreenRebound changes nothing and the state stays DragEnd.
        if (Mathf.Abs(currentSwipeSpeed) > slideMinSpeed) {
            StartAfterSwipeSlide (currentSwipeSpeed);
        } else {
            ScreenRebound ();
        }

    }

    /// <summary>
    /// Returns true when a rebound is already running or has just started, and false when the
    /// camera is inside clampXMin..clampXMax. The tween eases to the violated bound over
    /// reboundTime, then calls ReboundFinished on this object.
    /// </summary>
    private bool ScreenRebound ()
    {
        if (currentMotionState == ScreenMotionState.Rebounding) {
            return true;
        }
        if (cameraTransform.position.x > clampXMax) {
            Hashtable ht = iTween.Hash (
                               "position", new Vector3 (clampXMax, cameraTransform.position.y, cameraTransform.position.z),
                               "time", reboundTime,
                               "easetype", "easeOutQuint",
                               "oncomplete", "ReboundFinished",
                               "oncompletetarget", gameObject);
            iTween.MoveTo (cameraTransform.gameObject, ht);
            currentMotionState = ScreenMotionState.Rebounding;
            return true;
        } else if (cameraTransform.position.x < clampXMin) {
            Hashtable ht = iTween.Hash (
                               "position", new Vector3 (clampXMin, cameraTransform.position.y, cameraTransform.position.z),
                               "time", reboundTime,
                               "easetype", "easeOutQuint",
                               "oncomplete", "ReboundFinished",
                               "oncompletetarget", gameObject);
            iTween.MoveTo (cameraTransform.gameObject, ht);
            currentMotionState = ScreenMotionState.Rebounding;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called through iTween's oncomplete; returning to Stationary lets SwipeMoveCamera check the
    /// bounds again.
    /// </summary>
    private void ReboundFinished ()
    {
        currentMotionState = ScreenMotionState.Stationary;
    }

    /// <summary>
    /// How far the camera is outside the clamp range, or 0 inside it; used to resist motion past
    /// the edges.
    /// </summary>
    private float GetReboundDistance ()
    {
        if (cameraTransform.position.x < clampXMin) {
            return clampXMin - cameraTransform.position.x;
        } else if (cameraTransform.position.x > clampXMax) {
            return cameraTransform.position.x - clampXMax;
        }
        return 0f;
    }

    private void OnDragMove (int fingerIndex, Vector2 pos, Vector2 delta)
    {
        currentMotionState = ScreenMotionState.Dragging;

        if (fingerIndex > 0)
            return;
        float deltaX = delta.x;

        float reboundDistance = GetReboundDistance ();
        if (reboundDistance > 0) {
            // Resistance grows with overshoot. On a 1024-px-wide screen, 5 units past the edge
            // keeps about 75% of the drag (1 − 5×2×25.52731/1024 ≈ 0.75), and from about 20 units
            // out the drag is cancelled.
            deltaX *= Mathf.Clamp01 (1.0f - reboundDistance * 2.0f * screenToWorldPointFactor.x / (float)(Screen.width));
        }
        float moveDistance = deltaX / screenToWorldPointFactor.x;
        // The speed used on release comes from the last move sample only, in world units per
        // second.
        currentSwipeSpeed = moveDistance / (Time.time - lastDragMoveTime);

        Vector3 pos1 = cameraTransform.position;
        pos1.x += moveDistance;
        cameraTransform.position = pos1;

        lastDragMoveTime = Time.time;
    }

    private void StartAfterSwipeSlide (float speed)
    {
        currentMotionState = ScreenMotionState.Sliding;
        // SwipeMoveCamera applies slidingSpeed from the next frame on.
        slidingSpeed = speed;
    }

    private void SwipeMoveCamera ()
    {
        // A slide ends once its speed drops below 1 unit/s. The state becomes Stationary, so the
        // switch in the same frame checks the bounds.
        if (currentMotionState == ScreenMotionState.Sliding && Mathf.Abs(slidingSpeed) < 1f) {
            StopSliding ();
        }
        switch (currentMotionState) {
        case ScreenMotionState.Stationary:
            ScreenRebound ();
            break;
        default:
            // Damping is per frame, not per second: a 23.5 units/s slide falls to 16.45, 11.5, 8.1
            // … and drops below 1 after nine frames. In the other states slidingSpeed is normally
            // 0, so nothing moves.
            slidingSpeed *= slideDamping;
            float reboundDistance = GetReboundDistance ();
            if (reboundDistance > 0) {
                slidingSpeed *= Mathf.Clamp01 (1.0f - reboundDistance * 2.0f * screenToWorldPointFactor.x / (float)(Screen.width));
            }
            float moveForDeltaTime = slidingSpeed * Time.deltaTime;
            cameraTransform.Translate (Vector3.right * moveForDeltaTime, Space.World);
            break;
        }
    }
    #endregion
}
