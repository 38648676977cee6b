/*
 * Shows one tappable reload indicator per bullet slot of the player's shotgun. An indicator is
 * active when its bullet is drawn empty. Start takes the gun from the duel scene's player. Taps
 * are passed to the base class only while the gun is reloading and the chosen slot is empty and
 * active. The normal and speed reload overrides fill the gun's bullets, switch the indicators off
 * and call the gun's reload methods, which record the new bullet count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotgunReloadIndicatorManager : BaseReloadIndicatorManager
{
	public GameObject indicatorPrefab;
	
	public WeaponShotgun gun;
	
	/// <summary>
	/// Its indices match those of the bullet transforms and the gun's bullet slots.
	/// </summary>
	private UIButton[] indicatorArr;
	
	public override void Start()
	{
		// The cast throws if the player's weapon is not a WeaponShotgun.
		gun = (WeaponShotgun)DuelManager.duelScene.player.weapon;
	}

	public void Update ()
	{
	}

	public void OnDestroy()
	{
		indicatorPrefab = null;
		gun = null;
	}
	
	public override void CreateIndicators (Transform[] bulletArr)
	{
		List<UIButton> indicatorList = new List<UIButton>();
		UIButton aIndicator;
		List<Vector3> posList = new List<Vector3>();
		for (int i = 0; i < bulletArr.Length; i++) {
			// Index 0 goes to (-52, 191, 0), and index 1 and every later index go to (52, 191, 0).
			Vector3 indicatorPos = new Vector3((i == 0 ? -1 : 1) * 52,
											   191,
											   0);
			GameObject indicator = Instantiate(indicatorPrefab) as GameObject;
			indicator.name += ("_" + i);
			
			indicator.transform.parent = gameObject.transform;
			indicator.transform.localPosition = indicatorPos;
			// Indicators are drawn at half of the scale inherited from the base manager.
			indicator.transform.localScale = Vector3.one * scale * 0.5f;
			
			aIndicator = indicator.GetComponent<UIButton>();
			
			// An indicator starts active only if its bullet's renderer is hidden, that is, the
			// slot is empty.
			EnableBulletIndicator(aIndicator, !bulletArr[i].gameObject.renderer.enabled);
			
			indicatorList.Add(aIndicator);
			posList.Add(indicatorPos);
		}
		
		indicatorArr = indicatorList.ToArray();
	}
	
	public override void RemoveIndicators ()
	{
		if (indicatorArr != null && indicatorArr.Length > 0) {
			for (int i = 0; i < indicatorArr.Length; i++) {
				EnableBulletIndicator(indicatorArr[i],false);
				Destroy(indicatorArr[i].gameObject);
			}
			
			// Resets to an empty array, so later length checks see 0 instead of destroyed buttons.
			indicatorArr = new UIButton[0];
		}
	}
	
	public override void OnReloadIndicatorTapped(int index)
	{
		if(gun.state != WeaponState.Reloading)
			return;
		
		// Only the upper bound is checked here.
		if (index >= indicatorArr.Length)
			return;
		
		if (gun.BulletIsLoaded(index))
			return;
				
		UIButton indicator = indicatorArr[index];
		
		// Checks the UIButton component's enabled flag before accepting the tap.
		if (!indicator.enabled)
			return;
		
		base.OnReloadIndicatorTapped(index);
	}
	
	protected override void PerformNormalReload (int index)
	{
		base.PerformNormalReload(index);
			
		// The slot is filled before ReloadOneBullet builds the reload message from the current
		// bullet count.
		gun.FillBullet(index);
		
		EnableBulletIndicator(indicatorArr[index], false);
		gun.ReloadOneBullet();
	}
	
	protected override void PerformSpeedReload (int index)
	{
		base.PerformSpeedReload(index);
		
		// A speed reload fills every slot at once, so every indicator is switched off before the
		// gun records the full count.
		gun.FillAllBullets();
		
		if (indicatorArr != null && indicatorArr.Length > 0) {
			for (int i = 0; i < indicatorArr.Length; i++) {
				EnableBulletIndicator(indicatorArr[i],false);
			}
		}
		
		gun.ReloadAllBullets();
	}
}
