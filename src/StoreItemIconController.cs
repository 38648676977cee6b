/*
 * Shows one item icon in the store grid. LoadData reads itemInfo, onlyOne and myLevel from a
 * Hashtable, and Refresh resets every overlay before choosing one: a none label for an empty slug,
 * a buy prompt driven by Xp_booster for bounty_hunter, a lock with an optional level hint, an
 * owned mark or count, or the buy prompt.
 */
using System.Collections;
using UnityEngine;

public class StoreItemIconController : HNViewController
{
	[SerializeField]
	private UISprite clickToBuy;
	[SerializeField]
	private UILabel countLabel;
	[SerializeField]
	private UISprite lockSprite;
	[SerializeField]
	private UISprite possession;
	[SerializeField]
	private UILabel unlockHintLabel;
	[SerializeField]
	private UILabel noneLabel;

	private StoreItemInfo itemInfo;
	private bool onlyOne;
	private int myLevel;

	public bool IsLocked {
		get {
			// A missing lock sprite also counts as locked.
			return (lockSprite == null || lockSprite.gameObject.activeSelf);
		}
	}

	public override void Awake() {
		transformRef = transform;

		DeactivateAll();
	}

	private void DeactivateAll() {
		NGUITools.SetActive(clickToBuy.gameObject, false);
		NGUITools.SetActive(countLabel.gameObject, false);
		NGUITools.SetActive(lockSprite.gameObject, false);
		NGUITools.SetActive(possession.gameObject, false);
		NGUITools.SetActive(unlockHintLabel.gameObject, false);
	}

	public override void LoadData(Hashtable data) {
		itemInfo = data["itemInfo"] as StoreItemInfo;
		// Both keys must be present with the right types; unboxing a missing or mistyped value
		// throws.
		onlyOne = (bool)data["onlyOne"];
		myLevel = (int)data["myLevel"];

		Refresh();
	}

	public void Refresh() {
		DeactivateAll();
		if (itemInfo == null) {
			return;
		}

		string slug = itemInfo.slug;

		if (string.IsNullOrEmpty(slug)) {
			noneLabel.gameObject.SetActive(true);
			return;
		}

		// This item is a single-copy booster: owning it depends on Xp_booster, not on item
		// quantity, and onlyOne stays forced on for later refreshes.
		if (slug == "bounty_hunter") {
			onlyOne = true;
			if (((TPlayer)UserContext.instance.me).Xp_booster) {
				UpdateQty(1);
			}

			NGUITools.SetActive(clickToBuy.gameObject, !((TPlayer)UserContext.instance.me).Xp_booster);
			
			return;
		}

		TItemBase baseConfig = ItemConfigManager.GetItemBaseConfig(slug);
		if (baseConfig == null) {
			return;
		}

		bool possessionVisible = true;

		int requiredLevel = baseConfig.Required_level;
		// A negative required level locks the item without a hint; otherwise it is locked only
		// below that level.
		if (requiredLevel < 0 || myLevel < requiredLevel) {
			bool withHint = requiredLevel >= 0;
			ShowLockedSprite(withHint, requiredLevel);
			possessionVisible = false;
		}

		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		int qty = (playerItem != null) ? playerItem.Owned_qty : 0;

		// Default dressing items count as owned even when the player has no record of them.
		if (qty == 0 && GameUtils.IsDefaultDressingItem(slug)) {
			qty = 1;
		}

		if (qty > 0) {
			possessionVisible = false;
			UpdateQty(qty);
		}

		NGUITools.SetActive(clickToBuy.gameObject, possessionVisible);
	}

	private void ShowLockedSprite(bool withHint, int requiredLevel) {
		NGUITools.SetActive(lockSprite.gameObject, true);

		if (withHint) {
			NGUITools.SetActive(unlockHintLabel.gameObject, true);
			HNLocalizationUtils.SetUILabelText(unlockHintLabel, string.Format(HNStrings.Get(HNString.UNLOCK_AT_LEVEL_FORMAT), requiredLevel));
		}
	}

	private void UpdateQty(int qty) {
		NGUITools.SetActive(possession.gameObject, true);

		if (onlyOne) {
			possession.spriteName = "room-items-mark";
			NGUITools.SetActive(countLabel.gameObject, false);
		}
		else {
			possession.spriteName = "room-items-quantity";
			NGUITools.SetActive(countLabel.gameObject, true);
			// Counts of 1000 or more are shown as "999".
			HNLocalizationUtils.SetUILabelText(countLabel, (qty < 1000) ? qty.ToString() : "999");
		}

		possession.transform.localScale = new Vector3(37f, 30f, 1f);
	}
}
