/*
 * Base class for duel items. Initialize must set the description and owner before Begin. Begin
 * caches the opponent, player and camera, hides the renderers on non-owner copies, reparents the
 * item's holder and records the scale that StartScaling and StopScaling use. While an animation
 * plays, Update turns the holder toward the opponent. Destroying the item also destroys the
 * holder.
 */
using UnityEngine;
using System.Collections;

public class BaseDuelItem : HNBaseBehaviour
{
    /// <summary>
    /// The item's original parent object. This holder, not the item itself, is reparented, turned
    /// and destroyed.
    /// </summary>
    protected Transform parent;
    protected Transform cameraTransform;
    protected PlayerController playerController;
    protected OpponentController oppController;

    public ItemDescription description;
    protected bool owner;

	private Vector3 initLocalScale;

    /// <summary>
    /// Remaining uses. CanApply turns false once this reaches zero or below, and nothing in this
    /// class decrements it.
    /// </summary>
    protected int times = 1;

    public override void Begin()
    {
        CacheReferences();

        oppController = DuelManager.duelScene.opponent;
        playerController = DuelManager.duelScene.player;
        cameraTransform = playerController.TransformRef;
        parent = transformRef.parent;
        // Until something shows it, only the owner can see the item.
        SetGameObjectVisible(owner);

        SetupParent();

		// Captured after reparenting, so StopScaling restores exactly this value.
		initLocalScale = transformRef.localScale;

        base.Begin();
    }

    public virtual void SetupParent() {
        parent.parent = cameraTransform;
    }

    public virtual void Update() {
        if (base.animation != null && base.animation.isPlaying)
        {
            LookAtOpponent();
        }
    }

    public virtual void OnDestroy()
    {
        if (parent)
        {
            Destroy(parent.gameObject);
        }
    }

    public virtual void ApplyToPlayer()
    {
    }

    public virtual void ApplyToOpponent()
    {
    }

    public virtual bool CanApply()
    {
        if (times <= 0)
        {
            return false;
        }

        return true;
    }

    public virtual void SetGameObjectVisible(bool isVisible) {
        foreach (Renderer r in transform.GetComponentsInChildren<Renderer>()) {
            r.enabled = isVisible;
        }
    }

    private void LookAtOpponent()
    {
        // Aims 4.6 units above the opponent's origin.
        parent.LookAt(oppController.transform.position + new Vector3(0, 4.6f, 0));
    }

	public virtual void Initialize(ItemDescription _desc, bool _owner) {
		description      = _desc;
		owner            = _owner;
	}

    protected virtual void ClearScreen()
    {
    }

    protected void SendApplyItemMessage()
    {
        ApplyItemMessage itemApplyMsg = new ApplyItemMessage();
        itemApplyMsg.Item_slug = description.Slug;
        SocketsManager.instance.Send(itemApplyMsg);
    }

    public void StartScaling()
    {
        GameObject go = gameObject;
        Hashtable args = new Hashtable();
        // iTween ping-pongs linearly between the recorded scale and a 5% larger one every 0.5 s
        // until StopScaling.
        args.Add("scale", 1.05f * initLocalScale);
        args.Add("looptype", "pingpong");
        args.Add("local", true);
        args.Add("time", 0.5f);
        args.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(go, args);
    }

    public void StopScaling()
    {
        iTween.Stop(gameObject);
        transformRef.localScale = initLocalScale;
    }
}
