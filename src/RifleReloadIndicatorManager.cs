/*
 * Uses a single reload indicator placed at the rifle's trapdoor position and sized by scale times
 * indicatorScaleFactor. Taps count only while the gun is reloading. Normal and speed reloads both
 * run only when the magazine is below capacity; one reloads one bullet and the other reloads all.
 * The tap index is only passed through to the base class.
 */
using UnityEngine;

public class RifleReloadIndicatorManager : BaseReloadIndicatorManager {

	public GameObject indicatorPrefab;
	public WeaponRifle gun;

	protected UIButton indicator;
    public float indicatorScaleFactor;

	// Use this for initialization
	public override void Start () 
	{
		// Assumes the player's weapon is a WeaponRifle; the cast throws otherwise.
		gun = (WeaponRifle)DuelManager.duelScene.player.weapon;
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	
	public void OnDestroy()
	{

		indicatorPrefab = null;

        gun = null;

	}

	public override void CreateIndicators(Transform[] bulletArr)
	{
		GameObject go = Instantiate( indicatorPrefab ) as GameObject;
		go.name += "_0";
		go.transform.parent = this.gameObject.transform;
		go.transform.localPosition = gun.trapDoorPos;
		go.transform.localScale = Vector3.one * scale * indicatorScaleFactor;
		indicator = go.GetComponent<UIButton>();
	}

	public override void RemoveIndicators()
	{
		// Disables the indicator before destroying it, and does nothing when none was created.
		if( indicator != null ) {
            EnableBulletIndicator(indicator, false);
			Destroy( indicator.gameObject );
		}
	}

	public override void OnReloadIndicatorTapped( int index )
	{
		// Unlike the revolver, the rifle rejects taps in the KILLED state.
		if( gun.state != WeaponState.RELOADING ) {
			return;
		}
		base.OnReloadIndicatorTapped( index );
	}

	protected override  void PerformNormalReload( int index )
	{
		// The base handling and the gun reload are both skipped when the magazine is already full.
		if (gun.currentBulletNumber < gun.bulletCount) {
			base.PerformNormalReload( index );
			gun.ReloadOneBullet();
		}
	}

	protected override  void PerformSpeedReload( int index )
	{
		if (gun.currentBulletNumber < gun.bulletCount) {
			base.PerformSpeedReload( index );
			gun.ReloadAllBullets();
		}
	}
}
