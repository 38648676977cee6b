/*
 * Extends the rifle into a scoped sniper. Triggering into AIMING raises ScopeOn and schedules Mask
 * halfway through the aiming clip. Mask hides the gun and shows a UI overlay, which Update fades
 * in. CancelHolding tears the overlay down and raises ScopeOff.
 */
using UnityEngine;

public class WeaponSniper : WeaponRifle
{
    public delegate void ScopeEffectHandler();

    public GameObject aimingMask;
    public UITexture aimingMaskTexture;

    float deltaAlpha = 0.0f;
    bool needMask;
    GameObject mask;

    public event ScopeEffectHandler ScopeOn;
    public event ScopeEffectHandler ScopeOff;

    public override void Start()
    {
        rifleReloadBullet = "sniperReload";
        base.zoomViewportOffset = 18f;
        base.Start();

        if (DuelManager.duelScene == null || DuelManager.duelScene.gui == null)
        {
            // Without a duel scene GUI the component disables itself and skips the scope setup.
            base.enabled = false;
            return;
        }

        crosshair.accuracyScoped = 10f;
		crosshair.isScope = true;
		
		// Gives an alpha rate that adds 1.0 over half the aiming clip; with a 0.4 s clip that is 5
		// per second over 0.2 s.
		deltaAlpha = 1.0f / (modelAnimation[rifleAiming].length / 2.0f);

        trapDoorPos = new Vector3(-90f, 255f, 0f);
     }

	public override void Update()
	{
		base.Update();
		UpdateMask();
	}

	public override void Trigger()
	{
		base.Trigger();
		if(state == WeaponState.AIMING && modelAnimation)
        {
            base.Invoke("Mask", modelAnimation[rifleAiming].length / 2.0f);
		
            if (ScopeOn != null)
                ScopeOn();
		}
	}

    public void Mask()
    {
        if (mask == null)
        {
            mask = Object.Instantiate(aimingMask) as GameObject;
            // Created once and reused, placed under the UI bottom anchor relative to the crosshair
            // centre.
            mask.transform.parent = GameObject.Find("UIRoot/UIPanel/BottomAnchor").transform;

            // Convert the position from model coordinate to screen coordinate
            mask.transform.localPosition = new Vector3(0, crosshair.centerPos.y / GameUtils.SCREEN_SCALE.x - 276f, 0);
            
            mask.transform.localScale = new Vector3(321, 629, 1);
            aimingMaskTexture = mask.GetComponent<UITexture>();
        }

        needMask = true;

        ToggleRenderGun(false);
	}
	
	public void ToggleRenderGun(bool toggle)
	{
		// Only direct children of the model are toggled.
		foreach(Transform t in modelObject.transform)
		{
			if(t.renderer != null)
				t.renderer.enabled = toggle;
		}
	}

	public void UpdateMask()
	{
		if (state == WeaponState.AIMING && needMask && mask != null && aimingMaskTexture.alpha < 1.0f)
        {
            aimingMaskTexture.alpha += deltaAlpha * Time.deltaTime;
        }
	}

	public void DestroyMask()
	{
		// Cancelling the pending Mask stops a quick release from showing the overlay after holding
		// ends.
		CancelInvoke("Mask");
		ToggleRenderGun(true);
		needMask = false;
        Destroy(mask);
        aimingMaskTexture = null;
        mask = null;
	}

	override protected void CancelHolding()
	{
		base.CancelHolding();

		DestroyMask();
		
        if (ScopeOff != null)
            ScopeOff();
    }
}
