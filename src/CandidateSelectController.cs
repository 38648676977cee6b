/*
 * Builds and shows a scrollable picker of weapon or secondary-item candidates for a challenge.
 * Start creates one prefab instance per eligible slug under either the weapon table or the item
 * table, and every instance starts hidden. Open later activates one table, sizes the background,
 * clip area and labels from the candidate count, and lays out the grid. currentOpening records
 * which table is open and is read by UpdateTimeRemaining, UpdateLayout and Close, so Open must run
 * before the other two do anything. In tutorial mode a mask is pointed at the fixed tutorial
 * candidate one frame after opening.
 */
using System;
using UnityEngine;


public class CandidateSelectController : MonoBehaviour
{
	private const string TUTORIAL_FIGHT3_WEAPON_SLUG = "rusty-revolver";
	private const string TUTORIAL_FIGHT3_ITEM_SLUG = "dynamite_1";
	private const string SPEEDLOADER_SLUG = "speedloader";

	private const float VIEWPORT_WIDTH = 640.0f;
	/// <summary>
	/// Not const because Awake recomputes it from the screen aspect; this value is used only if
	/// Awake has not run.
	/// </summary>
	private float VIEWPORT_HEIGHT = 960.0f;
	private float TITLE_PART_HEIGHT = 70.0f;
	private const float CLIPPING_SOFTNESS = 10.0f;

	private const float CANDIDATE_PIC_SIZE = 100.0f;
	private const float CANDIDATE_PADDING_TOP = 15.0f;

	private const float PAGE_TITLE_PART_HEIGHT = 158.0f;
	private const float HORIZONTAL_ALIGNMENT_WIDTH = 16.0f;

	private const float TITLE_PADDING_TOP = 26.0f;

	private GameObject tutorialFight3Weapon;
	private GameObject tutorialFight3Item;
	private Transform speedLoader;

	public UIPanel panel;
	public UIDraggablePanel draggablePanel;
	public UILabel rightLabel;
	public UILabel leftLabel;
	public Transform backgroundTrans;
	public Transform leftLabelTrans;
	public Transform rightLabelTrans;
	public Transform itemTableTrans;
	public Transform weaponTableTrans;
	public BoxCollider pageBackgroundCollider;
	public Camera cameraRenderThird;

	private Transform currentOpening;
	/// <summary>
	/// Counts the candidates added to both tables together; it only feeds the zero-padded index in
	/// each object's name.
	/// </summary>
	private int candidateCount;

	public void Awake()
	{
		// Width stays at 640 units and height scales with the aspect ratio; a 1080x1920 screen
		// gives 640*1920/1080 ≈ 1137.8.
		VIEWPORT_HEIGHT = VIEWPORT_WIDTH * Screen.height / Screen.width;
		// The title band grows with the left label's vertical scale, so a scale of 18 gives 70.
		TITLE_PART_HEIGHT = 52.0f + leftLabelTrans.localScale.y;
	}

	// Use this for initialization
	public void Start()
	{
		var candidatePrefab = Resources.Load("NGUI/ChallengeSelectableObject") as GameObject;
		// Tutorial mode offers only the tutorial revolver and one tutorial item, whatever the
		// inventory holds, so both tutorial object references get set.
		if (TutorialUtils.IsWildcat)
		{
			AddCandidate(candidatePrefab, true, TUTORIAL_FIGHT3_WEAPON_SLUG, 1);
			AddCandidate(candidatePrefab, false, TUTORIAL_FIGHT3_ITEM_SLUG, 1);
		}
		else
		{
			// With no owned weapons the tutorial weapon is still offered, so the weapon table is
			// not empty; items are listed in either case.
			if (UserContext.myWeapons.Count == 0)
			{
				AddCandidate(candidatePrefab, true, TUTORIAL_FIGHT3_WEAPON_SLUG, 1);
			}
			else
			{
				AddGunCandidates(candidatePrefab);
			}
			AddItemCandidates(candidatePrefab);
		}
	}

	private void AddGunCandidates(GameObject candidatePrefab)
	{
		// When the store supplies a slug list, that list fixes the display order; otherwise owned
		// weapons appear in dictionary enumeration order.
		var slugs = UserContext.storeInfo == null ? null : UserContext.storeInfo.GetGunSlugs();
		if (slugs == null)
		{
			var weaponItems = UserContext.myWeapons;
			foreach (var item in weaponItems.Values)
			{
				var config = (TWeaponItem) ItemConfigManager.GetItemConfig(item.Slug);
				// Weapons without a config or above the player's level are left out; weapons
				// always get quantity 1.
				if (config != null && config.Base_info.Required_level <= UserContext.instance.me.Level)
				{
					AddCandidate(candidatePrefab, true, item.Slug, 1);
				}
			}
			return;
		}
		for (var i = 0; i < slugs.Count; i++) 
		{
			// Store slugs the player does not own are skipped.
			if (UserContext.myWeapons.ContainsKey(slugs[i]))
			{
				var config = (TWeaponItem) ItemConfigManager.GetItemConfig(slugs[i]);
				if (config != null && config.Base_info.Required_level <= UserContext.instance.me.Level)
				{
					AddCandidate(candidatePrefab, true, slugs[i], 1);
				}
			}
		}

	}

	private void AddItemCandidates(GameObject candidatePrefab)
	{
		// Follows the same two paths as the guns, but each item passes its owned quantity to the
		// candidate.
		var slugs = UserContext.storeInfo == null ? null : UserContext.storeInfo.GetDuelItemSlugs();
		if (slugs == null)
		{
			var itemItems = UserContext.mySecondaryItems;
			foreach (var item in itemItems.Values)
			{
				var config = (TSecondaryItem) ItemConfigManager.GetItemConfig(item.Slug);
				if (config != null && config.Base_info.Required_level <= UserContext.instance.me.Level)
				{
					AddCandidate(candidatePrefab, false, item.Slug, item.Owned_qty);
				}
			}
			return;
		}
		for (var i = 0; i < slugs.Count; i++) 
		{
			var slug = slugs[i];
			if (UserContext.mySecondaryItems.ContainsKey(slug))
			{
				var item = UserContext.mySecondaryItems[slug];
				var config = (TSecondaryItem) ItemConfigManager.GetItemConfig(item.Slug);
				if (config != null && config.Base_info.Required_level <= UserContext.instance.me.Level)
				{
					AddCandidate(candidatePrefab, false, slug, item.Owned_qty);
				}
			}
		}
	}

	private void AddCandidate(UnityEngine.Object candidatePrefab, bool weaponOrItem, string slug, int qty)
	{
		GameObject obj = Instantiate(candidatePrefab) as GameObject;
		// Removing the clone's own panel lets its widgets be drawn and clipped by the picker's
		// shared panel.
		Destroy(obj.GetComponent<UIPanel>());
		// The index is padded to three digits, so the seventh candidate becomes "Candidate - Item
		// - 007 - dynamite_1", and the names sort in insertion order up to 999.
		obj.name = string.Format("Candidate - {0} - {1:000} - {2}",
			weaponOrItem ? "Weapon" : "Item",
			candidateCount, slug);
		// Candidates start hidden; Open reactivates the whole table.
		Misc.SetActiveRecursively(obj, false);
		var trans = obj.transform;
		// Local position and scale are reset after reparenting, so the prefab's world-space values
		// do not carry over under the table.
		trans.parent = weaponOrItem ? weaponTableTrans : itemTableTrans;
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		obj.GetComponent<SelectableCandidate>().SetSlug(weaponOrItem, slug, qty);
		obj.GetComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
		if (slug == TUTORIAL_FIGHT3_WEAPON_SLUG)
		{
			tutorialFight3Weapon = obj;
		}
		else if (slug == TUTORIAL_FIGHT3_ITEM_SLUG)
		{
			tutorialFight3Item = obj;
		}
		else if (slug.Contains(SPEEDLOADER_SLUG))
		{
			speedLoader = trans;
		}

		candidateCount++;
	}

	public void UpdateTimeRemaining(int timeRemaining)
	{
		// Does nothing until Open has chosen a table; Close does not clear that choice, so updates
		// keep reaching the labels after closing.
		if (!currentOpening) return;
		// The remaining time goes on the label opposite the one that Open filled with its "none"
		// text.
		if (currentOpening == itemTableTrans)
		{
			HNLocalizationUtils.SetUILabelText(rightLabel, RemainingTimeString(timeRemaining));
		}
		else
		{
			HNLocalizationUtils.SetUILabelText(leftLabel, RemainingTimeString(timeRemaining));
		}
	}

	private string RemainingTimeString(int timeRemaining)
	{
		// A zero or negative time clears the label.
		if (timeRemaining <= 0) return string.Empty;
		// The localized format receives the count plus the singular word when the count is exactly
		// 1, and the plural word otherwise.
		return string.Format(HNStrings.Get(HNString.NTF_TIME_REMAINING), timeRemaining, timeRemaining == 1 ?
			HNStrings.Get(HNString.NTF_ITEM_SINGULAR) : HNStrings.Get(HNString.NTF_ITEM_PLURAL));
	}

	private void UpdateLayout(float height)
	{
		// Coordinates are relative to the viewport centre, so topY is its lower edge, and
		// everything is built upward from there by height.
		var topY = -VIEWPORT_HEIGHT/2;
		backgroundTrans.localScale = new Vector3(VIEWPORT_WIDTH, height, 1);
		backgroundTrans.localPosition = new Vector3(0, topY, 0);
		panel.transform.localPosition = new Vector3(0, topY, 0);
		// The clip area leaves out the title band and a 20-unit margin; its centre sits one
		// softness width plus half the clip height above the panel origin.
		var clipHeight = height - TITLE_PART_HEIGHT - 20;
		var centerY = CLIPPING_SOFTNESS + clipHeight/2;
		panel.clipRange = new Vector4(0, centerY, VIEWPORT_WIDTH, clipHeight);
		// The labels sit 26 units below the top of the sized box, inset 16 from each side.
		var y = topY + (height - TITLE_PADDING_TOP);
		leftLabelTrans.localPosition = new Vector3(-VIEWPORT_WIDTH/2 + HORIZONTAL_ALIGNMENT_WIDTH, y, -1);
		rightLabelTrans.localPosition = new Vector3(VIEWPORT_WIDTH/2 - HORIZONTAL_ALIGNMENT_WIDTH, y, -1);
		// Gives the centre of the first grid row; with height 480 and title 70 this is
		// 480-70-20-50-10=330, and x is -320+16+50=-254.
		var contentsFirstLineY = height - TITLE_PART_HEIGHT - 20 - CANDIDATE_PIC_SIZE/2 - CLIPPING_SOFTNESS;
		currentOpening.localPosition = new Vector3(-VIEWPORT_WIDTH/2 + HORIZONTAL_ALIGNMENT_WIDTH +
		                                           CANDIDATE_PIC_SIZE/2, contentsFirstLineY, 0);
		// The collider's centre y is the height as a fraction of the viewport height, not a value
		// in units.
		pageBackgroundCollider.center = new Vector3(0, height/VIEWPORT_HEIGHT, 0);
	}

	private float CalculateHeight(int count)
	{
		// Two candidates per row; 5 candidates give ceil(2.5)=3 rows.
		var rows = Convert.ToInt32(Mathf.Ceil(count/2.0f));
		// Each row is 120 tall, with 15 between rows and a 20 margin; 3 rows with a 70 title give
		// 70+360+30+20=480, and 0 candidates give 70-15+20=75.
		var height = TITLE_PART_HEIGHT + rows*120 + (rows - 1)*CANDIDATE_PADDING_TOP + 20;
		// Open detects overflow by checking whether this cap was reached.
		if (height > VIEWPORT_HEIGHT) height = VIEWPORT_HEIGHT;
		return height;
	}

	public void Open(bool weaponOrItem)
	{
		Misc.SetActiveRecursively(backgroundTrans.gameObject, true);
		Misc.SetActiveRecursively(leftLabelTrans.gameObject, true);
		Misc.SetActiveRecursively(rightLabelTrans.gameObject, true);
		if (weaponOrItem)
		{
			Misc.SetActiveRecursively(weaponTableTrans.gameObject, true);
			currentOpening = weaponTableTrans;
			HNLocalizationUtils.SetUILabelText(rightLabel, HNStrings.Get(HNString.NTF_NONE));
		}
		else
		{
			Misc.SetActiveRecursively(itemTableTrans.gameObject, true);
			currentOpening = itemTableTrans;
			HNLocalizationUtils.SetUILabelText(leftLabel, HNStrings.Get(HNString.NTF_NONE_ITEM));
		}
		var count = CheckInactiveCandidatesAndGetChildCount(weaponOrItem);
		var height = CalculateHeight(count);
		// A capped height means the content may not fit, so dragging is enabled and the picker
		// moves further forward in z; otherwise it stays fixed.
		if (height == VIEWPORT_HEIGHT)
		{
			draggablePanel.enabled = true;
			transform.localPosition = new Vector3(0, 0, -50);
		}
		else
		{
			draggablePanel.enabled = false;
			transform.localPosition = new Vector3(0, 0, -10);
		}
		// UpdateLayout positions currentOpening, so it must come after currentOpening is set;
		// Reposition then arranges the table's children in its grid.
		UpdateLayout(height);
		currentOpening.GetComponent<UIGrid>().Reposition();
		if (TutorialUtils.IsWildcat)
		{
			StartCoroutine(ShowSelectorTutorialMask(weaponOrItem));
		}
	}

	private int CheckInactiveCandidatesAndGetChildCount(bool weaponOrItem)
	{
		var count = weaponOrItem ? weaponTableTrans.childCount : itemTableTrans.childCount;
		// Applies only to the item table: when the current weapon is not a revolver, the
		// speedloader candidate is hidden and left out of the row count.
		if (!weaponOrItem && speedLoader != null && !ChallengeScene.instance.CurrentWeaponIsRevolver())
		{
			speedLoader.gameObject.SetActive(false);
			count--;
		}
		return count;
	}

	private System.Collections.IEnumerator ShowSelectorTutorialMask(bool weaponOrItem)
	{
		// Waits one frame before pointing the mask at the tutorial candidate of the opened table.
		yield return 0;
		GameObject gameObjectToClick = weaponOrItem ? tutorialFight3Weapon : tutorialFight3Item;
		TutorialMask.Instance.Show(gameObjectToClick, cameraRenderThird, false);
	}

	public void Close()
	{
		Misc.SetActiveRecursively(backgroundTrans.gameObject, false);
		Misc.SetActiveRecursively(leftLabelTrans.gameObject, false);
		Misc.SetActiveRecursively(rightLabelTrans.gameObject, false);
		// Before the first Open, currentOpening is null, so only the background and labels are
		// hidden.
		if (currentOpening)
			Misc.SetActiveRecursively(currentOpening.gameObject, false);
	}
}
