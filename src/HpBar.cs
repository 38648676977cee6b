/*
 * Shows a duel character's hp bar, created by Open for either the player or the opponent. Begin
 * loads that side's max and granted hp into the HpBarController. While running, Update copies the
 * character's currentHp into it every frame. The opponent's bar is also kept above the opponent
 * and turned toward the player.
 */
using System;
using UnityEngine;
public class HpBar : HNBaseBehaviour
{
	[HideInInspector]
	public HpBarType hpBarType;

	public HpBarController viewController;

	public void Awake()
	{
		this.CacheReferences();
		this.viewController = (HpBarController)base.gameObject.GetComponent<HNViewController>();
	}

	public void Start()
	{
		if (this.hpBarType == HpBarType.opponent)
		{
			this.SyncOppHpBarTransform();
		}
	}

	public override void Begin()
	{
		base.Begin();
		this.SetUpHpBar();
	}

	public void Update()
	{
		if (!base.Running)
		{
			return;
		}
		DuelScene duelScene = DuelManager.duelScene;
		if (this.hpBarType == HpBarType.player)
		{
			this.viewController.currentHp = duelScene.player.currentHp;
		}
		else
		{
			this.viewController.currentHp = duelScene.opponent.currentHp;
			this.SyncOppHpBarTransform();
		}
	}

	private void SyncOppHpBarTransform()
	{
		DuelScene duelScene = DuelManager.duelScene;
		if (duelScene.opponent.lassoMark)
		{
			// With a lasso mark the bar follows hpBarParentTrans at 5 units up; otherwise it sits
			// 9 units above the opponent's root, both shifted 3 units left.
			base.transform.position = duelScene.opponent.hpBarParentTrans.position + new Vector3(-3f, 5f, 0f);
		}
		else
		{
			base.transform.position = duelScene.opponent.TransformRef.position + new Vector3(-3f, 9f, 0f);
		}
		Transform transform = base.transform;
		transform.LookAt(duelScene.player.TransformRef);
		// Turns the LookAt result 180 degrees about Y, so the bar's forward axis points away from
		// the player.
		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y + 180f, transform.localRotation.eulerAngles.z);
		base.transform.rotation = transform.rotation;
	}

	private void SetUpHpBar()
	{
		HpBarController hpBarController = this.viewController;
		if (this.hpBarType == HpBarType.player)
		{
			this.transformRef.localScale = Vector3.one;
			hpBarController.LoadData((float)DuelContext.instance.myData.Max_hp, (float)DuelContext.instance.myGrantHp);
		}
		else
		{
			// The opponent bar is placed in the scene beside the opponent, so it is scaled down to
			// 0.05.
			this.transformRef.localScale = Vector3.one * 0.05f;
			hpBarController.LoadData((float)DuelContext.instance.opponentData.Max_hp, (float)DuelContext.instance.opponentGrantHp);
		}
	}

	public static HpBar Open(HpBarType type)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(WWWResourceManager.Instance().GetNGUIPrefab("DuelGui", (type != HpBarType.player) ? "OppoHpBar" : "PlayerHpBar")) as GameObject;
		HpBar component = gameObject.GetComponent<HpBar>();
		// The type is set after Instantiate, when Awake has already run but Start, which reads the
		// type, has not yet.
		component.hpBarType = type;
		return component;
	}
}
