/*
 * Heals a duel character by the points attribute. While a dynamite chain is still hitting that
 * character, it records in notAddedHp the part of the heal that the max hp cap wastes now but that
 * would fit after the pending damage. DynamiteItem takes blast damage out of notAddedHp first, so
 * that part of the heal still counts.
 */
using System;
using UnityEngine;
public class HealItem : BaseDuelItem
{
	public Animation animTarget;

	public AudioClip bottlePopSound;

	public float notAddedHp
	{
		get;
		private set;
	}

	private string ANIM_CLIP_NAME = "DuelitemHpjuice";

	private float HpToIncrease
	{
		get
		{
			// A missing description, attribute table or points entry heals nothing.
			if (this.description == null || this.description.Attributes == null || this.description.Attributes["points"] == null)
			{
				return 0f;
			}
			return Convert.ToSingle(this.description.Attributes["points"]);
		}
	}

	public override void ApplyToOpponent()
	{
		this.times--;
		float maxHp = (float)DuelContext.instance.myData.Max_hp;
		if (DuelManager.duelScene != null && DuelManager.duelScene.dynamiteWorkingOnPlayer)
		{
			DynamiteItem dynamiteItem = this.oppController.item as DynamiteItem;
			float currentHp = this.playerController.currentHp;
			float hpAfterDynamite = currentHp - dynamiteItem.remainingDamage;
			float healAfterDynamite = Mathf.Min(hpAfterDynamite + this.HpToIncrease, maxHp) - hpAfterDynamite;
			float healNow = Mathf.Min(currentHp + this.HpToIncrease, maxHp) - currentHp;
			// For example, with max 100, hp 90, 40 dynamite damage left and a heal of 30, hp after
			// the dynamite gains the full 30 while only 10 fits now, so notAddedHp is 20.
			this.notAddedHp = healAfterDynamite - healNow;
		}
		this.playerController.ChangeHp(this.HpToIncrease);
		// Keeps realHp, where the final dynamite blast lands, in step with the heal, capped at max
		// hp.
		this.playerController.realHp = Mathf.Min(this.playerController.realHp + this.HpToIncrease, maxHp);
		this.animTarget.Play(this.ANIM_CLIP_NAME);
		AudioController.PlaySoundClip(this.bottlePopSound, base.gameObject, true);
		base.SendApplyItemMessage();
	}

	public override void ApplyToPlayer()
	{
		this.times--;
		if (DuelManager.duelScene != null && DuelManager.duelScene.dynamiteWorkingOnOpponent)
		{
			DynamiteItem dynamiteItem = this.playerController.item as DynamiteItem;
			float maxHp = (float)DuelContext.instance.opponentData.Max_hp;
			float currentHp = this.oppController.currentHp;
			float hpAfterDynamite = currentHp - dynamiteItem.remainingDamage;
			float healAfterDynamite = Mathf.Min(hpAfterDynamite + this.HpToIncrease, maxHp) - hpAfterDynamite;
			float healNow = Mathf.Min(currentHp + this.HpToIncrease, maxHp) - currentHp;
			this.notAddedHp = healAfterDynamite - healNow;
		}
		this.oppController.ChangeHp(this.HpToIncrease);
	}

	public void SubtractNotAddedHp(float amount)
	{
		// A larger amount is logged and ignored; DynamiteItem never passes more than the stored
		// value.
		if (this.notAddedHp < amount)
		{
			HNDebug.LogError("Not so much not-added hp: " + this.notAddedHp);
			return;
		}
		this.notAddedHp -= amount;
	}
}
