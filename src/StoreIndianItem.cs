/*
 * Drives one row of the upgradeable item list in the store. InitUI stores the item info, and
 * Refresh reads the player's copy of the item from UserContext, fills the labels from level and
 * effect config, and picks one of the display states. Select and UnSelect switch between the
 * compact row and the upgrade panel, whose click handler comes from the caller. After an upgrade
 * the caller can run ShowFX, which blinks the number groups, refreshes the row, scatters star
 * prefabs over the upgrade panel and reports back through StatusRefreshedCallback. InitUI must
 * come before Refresh, because Refresh reads itemInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for panels that show a single localized label; text always goes through HNLocalizationUtils
/// rather than being assigned to the label directly.
/// </summary>
[System.Serializable]
public class OneLabelObject : BaseUIObject
{
	public UILabel label;

	public OneLabelObject() : base()
	{
	}

	public void UpdateLabelContent(string content)
	{
		HNLocalizationUtils.SetUILabelText(label, content);
	}
}

/// <summary>
/// Grade badge: the label holds the grade number and bgSprite can be swapped by sprite name.
/// </summary>
[System.Serializable]
public class GradeObject : OneLabelObject
{
	public UISprite bgSprite;
	
	public GradeObject() : base()
	{
	}
	
	public void UpdateBGSprite(string spriteName)
	{
		bgSprite.spriteName = spriteName;
	}
}

[System.Serializable]
public class LockObject : OneLabelObject
{
	public UILabel unlockLevelLabel;

	public LockObject() : base()
	{
	}

	public void SetUnlockLevel(int level)
	{
		// The localized format string receives the level as its only argument, {0}.
		string content = string.Format(HNStrings.Get("UnlockAtLevelFormat"), level);
		HNLocalizationUtils.SetUILabelText(unlockLevelLabel, content);
	}
}

/// <summary>
/// starAnim is played by StoreIndianItem.PlayStarAnim, which skips the call when this object is
/// null.
/// </summary>
[System.Serializable]
public class EffectObject : OneLabelObject
{
	public Animation starAnim;

	public EffectObject() : base()
	{
	}
}

/// <summary>
/// Panel shown only in the Selected state; its rootObject also becomes the parent of the stars
/// spawned by _DoShowStarEffect.
/// </summary>
[System.Serializable]
public class UpgradeObject : BaseUIObject
{
	public UILabel descLabel;
	public UILabel upgradeBenefitLabel;

	//display the upgrade grade
	public GradeObject gradeObject;
	public BuyButton upgradeButton;

	public UpgradeObject() : base()
	{
	}

	public void UpdateLabelContent(string content)
	{
		HNLocalizationUtils.SetUILabelText(descLabel, content);
	}

	public void UpdateBenefitLabelContent(string content)
	{
		HNLocalizationUtils.SetUILabelText(upgradeBenefitLabel, content);
	}
}


public class StoreIndianItem : MonoBehaviour {

	/// <summary>
	/// Stays None until the first Refresh or Select picks a state; Locked and MaxedOut also disable
	/// the row's click collider.
	/// </summary>
	public enum Status {
		None = 0,
		Locked = 1,
		Normal = 2,
		Selected = 3,
		MaxedOut = 4,
	}

	public delegate void StatusRefreshedCallback(StoreIndianItem indianItem);

	//order and their handler object
	public UILabel			  itemNameLabel;
	public UILabel            itemDescLabel;
	public ImageLoader        imageLoader;
	public GradeObject        gradeObject;
	public OneLabelObject     maxedOutObject;
	public LockObject         lockObject; 
	public EffectObject       effectObject;
	public UpgradeObject      upgradeObject;      
	public BoxCollider        selectItemCollider;

	/// <summary>
	/// Defaults only; _DoShowStarEffect overwrites both with half the item texture's scale whenever
	/// a UITexture is found.
	/// </summary>
	public float              width = 360f;
	public float              height = 164f;
	public int                upgradeStarNumber = 12;    //how many star generate during upgrade
	public float              lifeDuration = 1.0f;
	public float              lifeDeviation = 1.0f;
	public float              fadeInTime = 0.5f;
	public float              fadeOutTime = 0.5f;
	public float              bornDeviation = 0.5f;    //the time of star bron 
	public Vector3            verticalOffset = new Vector3(0f, -30f, 0f);
	/// <summary>
	/// Share of upgradeStarNumber drawn in yellowColor, the rest in whiteColor, each count
	/// truncated to an int.
	/// </summary>
	public float              percentageOfYellow=0.2f;   //yellow / total
	public Color              yellowColor = Color.yellow;
	public Color              whiteColor = Color.white;
	/// <summary>
	/// Holds the random delay given to the most recently spawned star.
	/// </summary>
	public float              currentBornDeviation;

	public GameObject         qtyRoot;
	public GameObject         levelRoot;
	public GameObject         numberRoot;
	/// <summary>
	/// Blink timings used by BlinkEffect; one off/on cycle lasts notShowingDuration plus
	/// showingDuration, 0.1 s with these defaults.
	/// </summary>
	public float              showingDuration = 0.06f;
	public float              notShowingDuration = 0.04f;
	public int                blinkTimeBefore = 2;
	public int                blinkTimeAfter = 2;
	public float              pauseDuration = 0.2f;
	public float              starEffectDuration = 1.5f;

	/// <summary>
	/// Effect-config key marking a value as a fraction to be shown as a percentage.
	/// </summary>
	private static string keyRatio = "ratio";

	public Status status { get; private set; }
	public StoreItemInfo itemInfo { get; private set; }

	private void Awake() {
		status = Status.None;

		// Set number of lines to 3
		itemDescLabel.maxLineCount = 3;
	}

	public void Select(UIEventListener.VoidDelegate onClickUpgrade) {
		UpdateUIForStatusSelected();
		
		// Assigning onClick replaces any handler set by an earlier Select, so only the latest
		// callback fires.
		UIEventListener.Get(upgradeObject.upgradeButton.rootButton.gameObject).onClick = onClickUpgrade;
	}

	public void UnSelect() {
		UpdateUIForStatusNormal();
	}

	public void SetUpgradeButtonEnableStatus(bool enabled) {
		// Ignored outside Selected, so calls made while the upgrade panel is hidden have no
		// effect.
		if (status != Status.Selected) {
			return;
		}

		upgradeObject.upgradeButton.SetEnable(enabled);
	}
	
	public void PlayStarAnim() {
		if (effectObject != null) {
			effectObject.starAnim.Play();
		}
	}

	public void InitUI(StoreItemInfo itemInfo) {
		this.itemInfo = itemInfo;

		// Set custom image's slug
		imageLoader.Slug = itemInfo.slug;

		// Refresh
		Refresh();
	}

	public void Refresh() {
		string slug = itemInfo.slug;

		// 1. Update the basic information
		UpdateBasicInfo(itemInfo.title, itemInfo.desc);

		// 2. Update the detail information (depend on the player data)
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		// With no player item the row keeps its name and description but keeps its previous status
		// and detail labels.
		if (playerItem == null) {
			HNDebug.LogError("Player doesn't have the indian item! Slug: " + slug);
			return;
		}

		UpdateDetailInformation(slug, playerItem, itemInfo);

		// 3. Get the status of this indian item
		if (IsLevelMaxedOut(slug, playerItem)) {
			UpdateUIForStatusMaxedOut();
		}
		else if (IsItemLocked(slug, playerItem)) {
			UpdateUIForStatusLocked();
		}
		else if (status == Status.Selected) {
			UpdateUIForStatusSelected();
		}
		else {
			UpdateUIForStatusNormal();
		}
	}

	/// <summary>
	/// Must be run by the caller through StartCoroutine; it waits for the whole BlinkEffect
	/// sequence to finish.
	/// </summary>
	public IEnumerator ShowFX(StatusRefreshedCallback callback) {
		yield return StartCoroutine(BlinkEffect(callback));
	}

	/// <summary>
	/// Timeline with defaults: two off/on blinks (0.2 s), a 0.2 s pause, a refresh and callback,
	/// the star burst, two more blinks, then a wait of starEffectDuration before a second refresh
	/// and callback when the check at its end passes.
	/// </summary>
	private IEnumerator BlinkEffect(StatusRefreshedCallback callback) {
		for (var i = 0; i < blinkTimeBefore; i++) {
			ShowBlinkGroup(false);
			yield return new WaitForSeconds(notShowingDuration);
			ShowBlinkGroup(true);
			yield return new WaitForSeconds(showingDuration);
		}

		ShowBlinkGroup(true);
		yield return new WaitForSeconds(pauseDuration);

		// The player item is read again after the pause so the checks below see the level after
		// the upgrade.
		var slug = itemInfo.slug;
		TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
		if (!IsLevelMaxedOut(slug, playerItem) && !IsItemLocked(slug, playerItem)) {
			Refresh();
			callback(this);
		}

		ShowStarEffect();

		for (var i = 0; i < blinkTimeAfter; i++) {
			ShowBlinkGroup(false);
			yield return new WaitForSeconds(notShowingDuration);
			ShowBlinkGroup(true);
			yield return new WaitForSeconds(showingDuration);
		}

		if (!IsLevelMaxedOut(slug, playerItem) || !IsItemLocked(slug, playerItem)) {
			yield return new WaitForSeconds(starEffectDuration);
			Refresh();
			callback(this);
		}
	}

	/// <summary>
	/// Toggles the quantity, level and number roots together so they blink as one group.
	/// </summary>
	private void ShowBlinkGroup(bool flag) {
		qtyRoot.SetActive(flag);
		levelRoot.SetActive(flag);
		numberRoot.SetActive(flag);
	}

	//attach the lightStar to Parent in the hierarchy
	//init the position to the center of all the UI and the parent
	//random scatter and fade out to the lightStar except the quit one which doesnt have star
	public void ShowStarEffect() {
		// With the defaults 12 × 0.2 = 2.4 gives 2 yellow stars and 12 × 0.8 = 9.6 gives 9 white
		// stars before each count is split over four quadrants.
		_DoShowStarEffect(this.yellowColor, (int)(upgradeStarNumber * percentageOfYellow));
		_DoShowStarEffect(this.whiteColor, (int)(upgradeStarNumber * (1 - percentageOfYellow)));
	}

	/// <summary>
	/// Splits number evenly over the four quadrants around the centre of the image, spawns an
	/// UpgradeStar prefab at a random point in each quadrant and hands it a colour and a start
	/// delay.
	/// </summary>
	private void _DoShowStarEffect(Color color, int number) {

		//Load and show the upgrade effect star
		Random.seed = (int)Time.time;
		
		// Writes the public width and height fields, so the values persist after this call.
		UITexture tempTexture = imageLoader.gameObject.GetComponent<UITexture>();
		if (tempTexture != null) {
			width = tempTexture.transform.localScale.x/2f;
			height = tempTexture.transform.localScale.y/2f;
		}

		//set the star number in per quarter which calculated by upgradeStarNumber
		int quarterNumber = number / 4;

		//area to generate the star
		Vector2 leftDown = Vector2.zero;
		Vector2 rightUp = Vector2.zero;
		
		// Quadrant 0 is top-left, 1 top-right, 2 bottom-left and 3 bottom-right of the centre.
		for (int i = 0; i < 4; i++) {

			if (i == 0) {
				leftDown = new Vector2(-1f * width, 0);
				rightUp = new Vector2(0, this.height);
			} else if (i == 1) {
				leftDown = new Vector2(0, 0);
				rightUp = new Vector2(this.width, this.height);
			} else if (i == 2) {
				leftDown = new Vector2(-1f * width, -1f * height);
				rightUp = new Vector2(0, 0);
			} else if (i == 3) {
				leftDown = new Vector2(0, -1f * height);
				rightUp = new Vector2(width, 0);
			}

			for (int j = 0; j < quarterNumber ; j++) {	

				float x = Random.Range(leftDown.x, rightUp.x);
				float y = Random.Range(leftDown.y, rightUp.y);

				//random create the number of star which is determined by upgradeStarNumber

				GameObject starObject = Instantiate(Resources.Load ("Store/UpgradeStar")) as GameObject;

				// Assigning transform.parent keeps the world transform, so the prefab's own local
				// scale is saved first and restored after reparenting.
				Vector3 originScale = starObject.transform.localScale;
				float z = starObject.transform.position.z;
				
				starObject.transform.parent = upgradeObject.rootObject.transform;
				
				starObject.transform.localScale = originScale;
				// The prefab's world z is reused as the local z, and verticalOffset moves the star
				// 30 units down by default.
				starObject.transform.localPosition = new Vector3(x, y, z) + verticalOffset;
				
				// Each star gets its own start delay between 0 and bornDeviation, which spreads
				// their appearance in time.
				currentBornDeviation = Random.Range(0f, bornDeviation);

				//apply the script attached on the object
				UpgradeStarController locUpgradeStarController = starObject.GetComponent<UpgradeStarController>();

				//passed in the basic values for the animation
				locUpgradeStarController.SetDefaultColor(color);
				locUpgradeStarController.SetDelayTime(currentBornDeviation);
			}
		}
	}

	//basic info update
	private void UpdateBasicInfo(string name, string desc) {
		HNLocalizationUtils.SetUILabelText(itemNameLabel, name);
		HNLocalizationUtils.SetUILabelText(itemDescLabel, desc);
	}

	private void UpdateDetailInformation(string slug, TPlayerItem playerItem, StoreItemInfo itemInfo) {
		// Fills every panel from the config of the current level: grade, effect text, unlock
		// level, the gain shown for the next level and the upgrade price.
		TIndianItemLevel itemLevelConfig = ItemConfigManager.GetIndianItemLevelConfig(slug, playerItem.Level);

		int grade = itemLevelConfig.Grade;
		gradeObject.UpdateLabelContent(grade.ToString());

		bool isRatio = true;
		float baseValue = 0f; 
		Dictionary<string, float> effectValues = ItemConfigManager.GetIndianItemEffectValue(slug, playerItem.Level);
		
		if (effectValues != null) {
			// Only the first dictionary entry is read; its key decides the ratio or absolute
			// format. If no entry is returned, isRatio stays true and the text becomes "0%".
			foreach (var effectValuePair in effectValues) {
				isRatio = (effectValuePair.Key == keyRatio);
				baseValue = effectValuePair.Value;
				break;
			}
		}
		
		// If the value is Ratio, should *100
		if (isRatio) {
			baseValue *= 100f;
		}
		
		// Example: a ratio value of 0.15 becomes 15 and is shown as "15%"; an absolute value of 50
		// is shown as "50".
		string valueText = isRatio ? Mathf.RoundToInt(baseValue).ToString()+"%" : baseValue.ToString();
		
		// For energy_max the shown value is the player's current Max_energy rather than the config
		// value, and the benefit text that follows drops the percent sign.
		if(slug == "energy_max")
		{
			valueText = ((TPlayer)UserContext.instance.me).Max_energy.ToString();
			isRatio = false;
		}

		string tempDesc = itemInfo.effectDesc;
		// effectDesc is a format string whose {0} receives the value text.
		string effectTitle = string.Format(tempDesc, valueText);
			
		// Lock description
		lockObject.UpdateLabelContent(effectTitle);

		// Effect description
		effectObject.UpdateLabelContent(effectTitle);

		// Maxedout description
		maxedOutObject.UpdateLabelContent(effectTitle);

		int requiredPlayerLevel = GetRequiredPlayerLevelForLevelUp(slug, playerItem);
		// A result of -1 means the next level has no player-level requirement, and then the unlock
		// label keeps its previous text.
		if (requiredPlayerLevel > 0) {
			// Unlock - Required player level
			lockObject.SetUnlockLevel(requiredPlayerLevel);
		}

		// Upgrade panel
		upgradeObject.UpdateLabelContent(effectTitle);
		upgradeObject.gradeObject.UpdateLabelContent(grade.ToString());

		float nextBaseValue = 0;
		Dictionary<string, float> nextEffectValues = ItemConfigManager.GetIndianItemEffectValue(slug, playerItem.Level + 1);
		if (nextEffectValues != null) {
			foreach (var effectValuePair in nextEffectValues) {
				nextBaseValue = effectValuePair.Value;
				break;
			}
		}
		
		// If the value is Ratio, should *100
		if (isRatio) {
			nextBaseValue *= 100f;
		}

		// Example: ratios 0.15 now and 0.20 next give " +5%". If nothing is returned for the next
		// level, nextBaseValue stays 0 and Mathf.Max clamps the gain to 0.
		float valueDifference = Mathf.Max(nextBaseValue - baseValue, 0);
		string benefitValueText = isRatio ? Mathf.RoundToInt(valueDifference).ToString()+"%" : valueDifference.ToString();		
		benefitValueText = " +" + benefitValueText;
		upgradeObject.UpdateBenefitLabelContent(benefitValueText);

		// Set amount button
		TItemLevelUpConfig nextLevelConfig = itemLevelConfig.Levelup_cfg;
		if (nextLevelConfig != null) {
			// Wampum is used whenever the level-up costs any; otherwise the money cost is shown.
			int amount = (nextLevelConfig.Consume_wampum > 0) ? nextLevelConfig.Consume_wampum : nextLevelConfig.Consume_money;
			bool isWampum = (nextLevelConfig.Consume_wampum > 0);
			
			upgradeObject.upgradeButton.SetPrice(amount, isWampum, BuyButton.Type.Upgrade);
		}
	}

	/// <summary>
	/// Locked: grade and unlock requirement are visible, the effect and upgrade panels are hidden,
	/// and the row cannot be clicked.
	/// </summary>
	private void UpdateUIForStatusLocked() {
		status = Status.Locked;

		maxedOutObject.Hide();
		effectObject.Hide();
		upgradeObject.Hide();

		gradeObject.Show();
		lockObject.Show();

		itemDescLabel.enabled = true;
		selectItemCollider.enabled = false;
	}

	/// <summary>
	/// Normal: grade and effect are visible and the collider is enabled so the row can be selected.
	/// </summary>
	private void UpdateUIForStatusNormal() {
		status = Status.Normal;

		maxedOutObject.Hide();
		upgradeObject.Hide();
		lockObject.Hide();

		gradeObject.Show();
		effectObject.Show();

		itemDescLabel.enabled = true;
		selectItemCollider.enabled = true;
	}

	/// <summary>
	/// Selected: the upgrade panel replaces grade, effect and description, and the collider is
	/// disabled.
	/// </summary>
	private void UpdateUIForStatusSelected() {
		status = Status.Selected;

		maxedOutObject.Hide();
		lockObject.Hide();
		gradeObject.Hide();
		effectObject.Hide();
		itemDescLabel.enabled = false;

		upgradeObject.Show();
		
		selectItemCollider.enabled = false;

		// Runs after status is set to Selected, since SetUpgradeButtonEnableStatus ignores calls
		// in any other state.
		SetUpgradeButtonEnableStatus(true);
	}

	/// <summary>
	/// MaxedOut: the maxed-out text and the grade are visible, and the row cannot be clicked.
	/// </summary>
	private void UpdateUIForStatusMaxedOut() {
		status = Status.MaxedOut;

		lockObject.Hide();
		effectObject.Hide();
		upgradeObject.Hide();

		maxedOutObject.Show();
		gradeObject.Show();

		itemDescLabel.enabled = true;
		selectItemCollider.enabled = false;
	}

	private bool IsItemLocked(string slug, TPlayerItem playerItem) {
		int playerRequiredLevel = GetRequiredPlayerLevelForLevelUp(slug, playerItem);
		var playerLevel = ((TPlayer)UserContext.instance.me).Level;
		// A missing requirement returns -1, which never exceeds a player level, so such items
		// count as unlocked.
		if (playerRequiredLevel > playerLevel) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns the value of the first player-level condition in the current level's level-up
	/// config, or -1 when there is no level config, no level-up config or no such condition.
	/// </summary>
	private int GetRequiredPlayerLevelForLevelUp(string slug, TPlayerItem playerItem) {
		TIndianItemLevel levelConfig = ItemConfigManager.GetIndianItemLevelConfig(slug, playerItem.Level);
		if (levelConfig == null) {
			return -1;
		}
		
		if (levelConfig.Levelup_cfg != null
			&& levelConfig.Levelup_cfg.Conditions != null
			&& levelConfig.Levelup_cfg.Conditions.Count > 0) {
			for (int i = 0; i < levelConfig.Levelup_cfg.Conditions.Count; i++) {
				TItemLevelUpCondition condition = levelConfig.Levelup_cfg.Conditions[i];
				if (condition.Cond_type == ITEM_LEVELUP_CONDITION_TYPE.LEVELUP_COND_PLAYER_LEVEL) {
					// Required player level
					return (int)condition.Value;
				}
			}
		}

		return -1;
	}

	private bool IsLevelMaxedOut(string slug, TPlayerItem playerItem) {
		TIndianItemLevel maxLevelConfig = ItemConfigManager.GetIndianItemMaxLevelConfig(slug);
		// True only when the player's level equals the level of the item's max-level config.
		return (maxLevelConfig.Level == playerItem.Level);
	}
}
