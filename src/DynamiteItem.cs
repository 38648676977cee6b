/*
 * Runs a dynamite item in a duel by splitting its points attribute into quantity blasts, fired one
 * after another by coroutines that restart themselves. ApplyToPlayer and ApplyToOpponent set
 * remainingDamage and start the chain. Each blast plays a throw animation and an explosion sound,
 * then applies a share from CalculateDamage, which first soaks into any HealItem overflow.
 * Initialize may load a helper dynamite_1 item whose animation is used for throws at the opponent.
 * The chain ends by broadcasting an end event.
 */
using System;
using System.Collections;
using UnityEngine;
public class DynamiteItem : BaseDuelItem
{
	public GameObject fireToOppParticle;

	public GameObject fireToPlayerParticle;

	public AudioClip explosionSound;

	/// <summary>
	/// Damage the current chain has not dealt yet. It starts at points and drops with each blast,
	/// and HealItem reads it to predict hp after the dynamite.
	/// </summary>
	public float remainingDamage
	{
		get;
		private set;
	}

	/// <summary>
	/// Helper dynamite_1 item loaded in Initialize; when set, throws at the opponent use its
	/// animation instead of this one's.
	/// </summary>
	private DynamiteItem subItem;

	public Hashtable shakeEffect;

	public override void Initialize(ItemDescription _description, bool _owner)
	{
		base.Initialize(_description, _owner);
		if (this.description.SecondaryAttributes == null)
		{
			return;
		}
		this.shakeEffect = this.description.SecondaryAttributes;
		// Other dynamite items load a dynamite_1 item as a throw helper; a dynamite_1 item doesn't
		// load another.
		if (this.description.Slug != "dynamite_1")
		{
			ItemDescription itemInfo = new ItemDescription("Dynamite", "dynamite_1", string.Empty, false, 0.0, new Hashtable(), null);
			ItemUtils.Create(itemInfo, true, new DuelItemLoader.OnDuelItemLoaded(this.OnDuelItemLoaded));
		}
	}

	protected override void ClearScreen()
	{
		// Removes the fire particle clones that ThrowToPlayer parents under this object, along
		// with any other children.
		foreach (Transform transform in base.transform)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
		}
	}

	public override void ApplyToPlayer()
	{
		this.ClearScreen();
		this.remainingDamage = Convert.ToSingle(this.description.Attributes["points"]);
		// realHp is the hp the player will have once every blast lands, and the last blast sets hp
		// to exactly this value.
		this.playerController.realHp = this.playerController.currentHp - this.remainingDamage;
		Messenger.Broadcast(MessengerEventType.DYNAMITE_BEGIN_ON_PLAYER);
		this.times--;
		base.SetGameObjectVisible(true);
		// A hit the player won't survive is shown as a single blast instead of quantity blasts.
		if (this.playerController.realHp > 0f)
		{
			base.StartCoroutine(this.ApplyToPlayerEffect(Convert.ToInt32(this.description.Attributes["quantity"])));
		}
		else
		{
			base.StartCoroutine(this.ApplyToPlayerEffect(1));
		}
	}

	public void OnDuelItemLoaded(GameObject prefab, string slug, string weaponSlug, bool owner)
	{
		GameObject gameObject = null;
		gameObject = ItemUtils.PostProcessPrefab(prefab, slug, owner);
		ItemDescription itemDescription = ItemConfigManager.GetItemDescription(slug);
		BaseDuelItem componentInChildren = gameObject.GetComponentInChildren<BaseDuelItem>();
		// Null when the loaded item isn't a DynamiteItem, and throws then fall back to this item's
		// own animation.
		this.subItem = (componentInChildren as DynamiteItem);
		if (componentInChildren != null)
		{
			componentInChildren.Initialize(itemDescription, false);
			componentInChildren.SetGameObjectVisible(false);
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public override void ApplyToOpponent()
	{
		base.SetGameObjectVisible(false);
		this.remainingDamage = Convert.ToSingle(this.description.Attributes["points"]);
		this.times--;
		Messenger.Broadcast(MessengerEventType.DYNAMITE_BEGIN_ON_OPPONENT);
		base.SendApplyItemMessage();
		base.StartCoroutine(this.ApplyToOppEffect(Convert.ToInt32(this.description.Attributes["quantity"])));
	}

	private IEnumerator ApplyToPlayerEffect(int count)
	{
		// count becomes the number of blasts still to come after this one, so 0 marks the last.
		count--;
		yield return base.StartCoroutine(this.ThrowToPlayer());
		AudioController.PlaySoundClip(this.explosionSound, AppController.instance.gameObject, true);
		float damage = (float)this.CalculateDamage(count);
		this.remainingDamage -= damage;
		// Damage first consumes heal that was capped at max hp but now fits; for example, 33
		// damage against 20 notAddedHp leaves 13.
		if (this.playerController.item is HealItem)
		{
			HealItem healItem = this.playerController.item as HealItem;
			if (healItem.notAddedHp > 0f)
			{
				if (damage > healItem.notAddedHp)
				{
					damage -= healItem.notAddedHp;
					healItem.SubtractNotAddedHp(healItem.notAddedHp);
				}
				else
				{
					healItem.SubtractNotAddedHp(damage);
					damage = 0f;
				}
			}
		}
		// The last blast drops hp straight to realHp, which absorbs share rounding and any change
		// HealItem made to realHp.
		if (count == 0)
		{
			damage = this.playerController.currentHp - this.playerController.realHp;
		}
		HNVibrator.Vibrate();
		this.playerController.ChangeHp(-damage);
		if (count > 0)
		{
			yield return new WaitForSeconds(this.oppController.WaitTimeForJumpAnim());
			// The next blast runs as a new coroutine rather than being awaited, so this one
			// finishes right away.
			base.StartCoroutine(this.ApplyToPlayerEffect(count));
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			base.SetGameObjectVisible(false);
			Messenger.Broadcast(MessengerEventType.DYNAMITE_END_ON_PLAYER);
		}
		yield break;
	}

	private IEnumerator ApplyToOppEffect(int count)
	{
		count--;
		if (subItem)
		{
			subItem.SetGameObjectVisible(true);
			subItem.Begin();
			yield return base.StartCoroutine(subItem.ThrowToOpp());
		}
		else
		{
			yield return base.StartCoroutine(this.ThrowToOpp());
		}
		AudioController.PlaySoundClip(this.explosionSound, AppController.instance.gameObject, true);
		this.oppController.OnDynamite();
		// Outside the Running status the blast still plays and triggers OnDynamite, but deals no
		// damage.
		if (this.oppController.status == CharacterBaseController.Status.Running)
		{
			float damage = (float)this.CalculateDamage(count);
			this.remainingDamage -= damage;
			if (this.oppController.item is HealItem)
			{
				HealItem healItem = this.oppController.item as HealItem;
				if (healItem.notAddedHp > 0f)
				{
					if (damage > healItem.notAddedHp)
					{
						damage -= healItem.notAddedHp;
						healItem.SubtractNotAddedHp(healItem.notAddedHp);
					}
					else
					{
						healItem.SubtractNotAddedHp(damage);
						damage = 0f;
					}
				}
			}
			this.oppController.ChangeHp(-damage);
		}
		yield return new WaitForSeconds(this.oppController.WaitTimeForJumpAnim());
		// The chain also stops early once the local player's realHp is 0 or less.
		if (count > 0 && this.playerController.realHp > 0f)
		{
			base.StartCoroutine(this.ApplyToOppEffect(count));
		}
		else
		{
			if (subItem)
			{
				subItem.parent.parent = null;
				UnityEngine.Object.Destroy(subItem.gameObject);
			}
			// After the last blast, both this item and the helper are detached from their parents
			// and destroyed.
			parent.parent = null;
			UnityEngine.Object.Destroy(base.gameObject);
			Messenger.Broadcast(MessengerEventType.DYNAMITE_END_ON_OPPONENT);
		}
		yield break;
	}

	/// <summary>
	/// Splits points into quantity shares rounded to the nearest integer; each earlier blast gets
	/// one share and the last gets the remainder. For example, with points 100 and quantity 3, the
	/// share is 33 and the last is 100+33-99=34, for a total of 100.
	/// </summary>
	private int CalculateDamage(int count)
	{
		float points = Convert.ToSingle(this.description.Attributes["points"]);
		int quantity = Convert.ToInt32(this.description.Attributes["quantity"]);
		int blastDamage = Convert.ToInt32(points / (float)quantity);
		if (count > 0)
		{
			return blastDamage;
		}
		return (int)(points + (float)blastDamage - (float)(blastDamage * quantity));
	}

	private IEnumerator ThrowToPlayer()
	{
		base.animation.Play("throwToPlayerAnimation");
		yield return new WaitForSeconds(base.animation["throwToPlayerAnimation"].length);
		GameObject particleClone = UnityEngine.Object.Instantiate(this.fireToPlayerParticle) as GameObject;
		particleClone.transform.parent = base.transform;
		// Any object tagged Transition means the duel hasn't started yet, so the camera shake is
		// skipped.
		if (UnityEngine.GameObject.FindGameObjectsWithTag("Transition").Length > 0)
		{
			HNDebug.Log("DynamiteItem.ThrowToPlayer: Duel not start yet, still in Holster");
		}
		else
		{
			HNDebug.LogError("StartShakingCamera");
			this.playerController.StartShakingCamera(this.shakeEffect, 1f);
		}
		yield break;
	}

	private IEnumerator ThrowToOpp()
	{
		base.animation.Play("throwToOpponentAnimation");
		yield return new WaitForSeconds(animation["throwToOpponentAnimation"].length);
		// The fire appears at the opponent's x and z but keeps the prefab's own height and
		// rotation, and it is not parented here.
		Vector3 particleInitPos = this.oppController.TransformRef.position;
		particleInitPos.y = fireToOppParticle.transform.position.y;
		UnityEngine.Object.Instantiate(this.fireToOppParticle, particleInitPos, this.fireToOppParticle.transform.rotation);
		yield break;
	}
}
