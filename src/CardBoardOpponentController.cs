/*
 * Practice target that spins when shot, shrinks to zero scale to count as dead, and reports its
 * death to the practice scene.
 */
using System.Collections;
using UnityEngine;

public class CardboardOpponentController : OpponentController
{
	/// <summary>
	/// Dead and alive are stored only as scale: zero means dead and one means alive, so setting
	/// false also restores full size.
	/// </summary>
	public bool isDead
	{
		get
		{
			return this.transformRef.localScale == Vector3.zero;
		}
		set
		{
			if (value)
			{
				this.transformRef.localScale = Vector3.zero;
			}
			else
			{
				this.transformRef.localScale = Vector3.one;
			}
		}
	}
	
	public override void Start()
	{
		this.CacheReferences();
		this.gameObject.name = "CardboardOpponent";
	}
	
	public override void Begin()
	{
	}
	
	public override void End()
	{
	}
	
	public override IEnumerator OnShot(float damage, Vector3 shotLocalPosition, WEAPON_TYPE weaponType, PLAYER_PART_COLOR partColor, Vector3 hitNormal, Transform hitTransform)
	{
		Vector3 targetRotation = new Vector3(0f, 0f, 3f);
		// iTween's RotateBy amount counts full turns, so the target spins three times around z in
		// one second; iTween then calls OnDie.
		iTween.RotateBy(this.gameObject, iTween.Hash(new object[]{"amount", targetRotation, "time", 1f, "oncomplete", "OnDie", "easetype", "easeInOutSine"}));
		yield break;
	}
	
	public override float OnDie()
	{
		this.isDead = true;
		(DuelManager.duelScene as PracticeDuelScene).OpponentDead(this);
		// Returns 0 after marking dead and reporting to PracticeDuelScene.
		return 0f;
	}
}
