/*
 * Fills a weapon detail panel from item configuration and the player's owned copy of the weapon.
 * PopulateBasicInfo is the entry point: it picks the owned level's config, or the minimum level's
 * config when the weapon is not owned, then writes the description and stats and calls the damage,
 * mastery and grade fillers. Each filler hands its numbers to one of three serializable widget
 * groups that format labels and fill bars. ShowUpGradeCo can wrap that refresh in a blink of the
 * grade badge and damage-increase parts, and RectFor3DItemDisplay turns a placeholder label's size
 * and position into a normalised screen rectangle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Mastery bar, grade badge and level slider widgets, fed by SetMasteryProgress,
/// SetFullProgressWithoutValues and SetGrade.
/// </summary>
[System.Serializable]
public class WeaponMasteryInfo {
    public UILabel masteryNumberLabel;
    public UILabel masteryLabel;
    public UIFilledSprite progressSprite;
    public GameObject currentGradeObj;
    public UISprite bgSprite;
    public UILabel currentGradeLabel;
    public UISlider gradeProgressSlider;
    
    Color masteryLabelColor = new Color(0.1764706f, 0.2352941f, 0.4431373f, 1.0f); // #2D3C71
    Color masteryLabelEffectColor = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1.0f); // #404040

    /// <summary>
    /// Grades 30 and below are green, 31–60 blue, 61–90 purple, and anything higher orange; for
    /// example, grade 45 maps to blue.
    /// </summary>
    public static string GetWeaponGradeSpriteName(int grade){
        if( grade <= 30 ){
            return "grade_icon_green";
        }
        
        if( grade <= 60 ){
            return "grade_icon_blue";
        }
        
        if( grade <= 90 ){
            return "grade_icon_purple";
        }
        
        return "grade_icon_orange";
    }
    
    public void SetMasteryProgress(int currentValue, int maxValue) {
        if (currentValue > maxValue) {
            currentValue = maxValue;
        }
        
        string progressFormat = HNStrings.Get("MPProgressFormat");
        // The "#,###" format turns 0 into an empty string, so a zero value is written out
        // literally. For example, 1500 of 3000 shows "1,500" and "3,000" and fills half the bar.
        string currentText = currentValue > 0 ? currentValue.ToString("#,###") : "0";
        string processText = string.Format(progressFormat, currentText, maxValue.ToString("#,###"));
        HNLocalizationUtils.SetUILabelText(masteryNumberLabel, processText);

        float percentage = 0.0f;
        // A zero maxValue leaves the bar empty instead of dividing.
        if (maxValue > 0) {
            percentage = (float)currentValue / maxValue;
        }
        UpdateProgressFillAmount(percentage);
    }
    
    void UpdateProgressFillAmount(float percentage) {
        progressSprite.fillAmount = percentage;
        // A full bar switches the label to white with an outline and the "MASTERED" text. Anything
        // less restores the stored colour with no effect, so repeated calls always leave a
        // consistent style.
        if (percentage >= 1.0f) {
            masteryLabel.color = Color.white;
            masteryLabel.effectStyle = UILabel.Effect.Outline;
            masteryLabel.effectColor = masteryLabelEffectColor;
            HNLocalizationUtils.SetUILabelText(masteryLabel, HNStrings.Get("MASTERED"));
        }
        else {
            masteryLabel.color = masteryLabelColor;
            masteryLabel.effectStyle = UILabel.Effect.None;
            HNLocalizationUtils.SetUILabelText(masteryLabel, HNStrings.Get("MASTERY"));
        }
    }
    
    public void SetFullProgressWithoutValues() {
        HNLocalizationUtils.SetUILabelText(masteryNumberLabel, string.Empty);
        UpdateProgressFillAmount(1.0f);
    }

    public void SetGrade(int grade, int currentLevel, int minLevel, int maxLevel) {
        currentGradeLabel.shrinkToFit = true;
        HNLocalizationUtils.SetUILabelText(currentGradeLabel, grade.ToString());
        
        bgSprite.spriteName = GetWeaponGradeSpriteName(grade);

        // Places currentLevel within the min–max range; for example, level 3 with range 1–5 gives
        // 0.5.
        float barValue = (float)(currentLevel - minLevel) / (float)(maxLevel - minLevel);
        gradeProgressSlider.sliderValue = barValue;
    }
}

[System.Serializable]
public class WeaponAttribute {
    public UILabel damageNumberLabel;
    public UILabel maxDamageNumberLabel;
    public UILabel damageIncreaseNumberLabel;
    public UIFilledSprite damageProgressSprite;
    public UIFilledSprite damageIncreaseSprite;
    public UILabel clipSizeLabel;
    public UILabel precisionLabel;
    public UILabel roundsLabel;
    
    public void SetDamageProgress(int currentDamage, int nextIncreaseDelta, int maxDamage) {
        // A negative delta is treated as 0, so no "+" text appears and the increase bar matches
        // the current bar.
        nextIncreaseDelta = Mathf.Max(nextIncreaseDelta, 0);
        
        HNLocalizationUtils.SetUILabelText(damageNumberLabel, currentDamage.ToString());
        string maxDamageStr = "/" + maxDamage.ToString();
        HNLocalizationUtils.SetUILabelText(maxDamageNumberLabel, maxDamageStr);

        string increaseDeltaStr = string.Empty;
        if (nextIncreaseDelta > 0) {
            increaseDeltaStr = "+" + nextIncreaseDelta.ToString();
        }
        HNLocalizationUtils.SetUILabelText(damageIncreaseNumberLabel, increaseDeltaStr);

        float percentage = 0;
        float increasePercentage = 0;
        // For example, current 40, delta 5 and max 100 fill 0.4 and 0.45, with the increase bar
        // drawn behind the current one.
        if (maxDamage > 0) {
            percentage = (float)currentDamage/(float)maxDamage;
            increasePercentage = (float)(currentDamage+nextIncreaseDelta)/(float)maxDamage;
        }

        damageProgressSprite.fillAmount = percentage;
        damageIncreaseSprite.fillAmount = increasePercentage;
    }
    
    public void SetAttributes(int clipSize, int precision, int rounds) {
        HNLocalizationUtils.SetUILabelText(clipSizeLabel,
            clipSize.ToString());
        HNLocalizationUtils.SetUILabelText(precisionLabel, 
            precision.ToString());
        HNLocalizationUtils.SetUILabelText(roundsLabel,
            rounds.ToString());
    }
}

[System.Serializable]
public class WeaponDescription {
    public UILabel weaponNameLabel;
    public UILabel effectLabel;
    public UILabel descLabel;
    
    public void UpdateDescription(string name, string effect, string desc) {
        HNLocalizationUtils.SetUILabelText(weaponNameLabel, name);
        HNLocalizationUtils.SetUILabelText(effectLabel, effect);
        HNLocalizationUtils.SetUILabelText(descLabel, desc);
    }
}

public class StoreWeaponDetailViewController : MonoBehaviour {
    public WeaponMasteryInfo weaponMastery;
    public WeaponAttribute weaponAttribute;
    public WeaponDescription weaponDesc;
    public NGUIUtilScalableUIRoot uiRoot;
    public UILabel itemDisplayPlaceHolder;
    
    /// <summary>
    /// Blink timings in seconds, used by ShowUpGradeCo.
    /// </summary>
    public float showingDuration = 0.06f;
    public float notShowingDuration = 0.04f;
    public int blinkTimeBefore = 2;
    public int blinkTimeAfter = 2;
    public float pauseDuration = 0.2f;

    public void Show() {
        SetActive(true);
    }

    public void Hide() {
        SetActive(false);
    }
    
    void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// When fromMastery is false, the blink group goes off and on blinkTimeBefore times and is left
    /// visible for pauseDuration. With the defaults that takes 2×(0.04+0.06)+0.2 = 0.4 s. After one
    /// more frame the panel is repopulated, and it then blinks blinkTimeAfter times. When
    /// fromMastery is true, only the one-frame wait and the repopulation happen.
    /// </summary>
    public IEnumerator ShowUpGradeCo(StoreItemInfo itemInfo, bool fromMastery=true) {
        if (!fromMastery) {
            for (int i = 0; i < blinkTimeBefore; i++) {
                ShowBlinkGroup(false);
                yield return new WaitForSeconds(notShowingDuration);
                ShowBlinkGroup(true);
                yield return new WaitForSeconds(showingDuration);
            }
            ShowBlinkGroup(true);
            yield return new WaitForSeconds(pauseDuration);
        }

        yield return null;
        PopulateBasicInfo(itemInfo);

        if (!fromMastery) {
            for (int i = 0; i < blinkTimeAfter; i++) {
                ShowBlinkGroup(false);
                yield return new WaitForSeconds(notShowingDuration);
                ShowBlinkGroup(true);
                yield return new WaitForSeconds(showingDuration);
            }
        }
    }
    
    /// <summary>
    /// Toggles just the grade badge and damage-increase parts, which are the values that change
    /// after an upgrade.
    /// </summary>
    void ShowBlinkGroup(bool flag) {
        weaponMastery.bgSprite.gameObject.SetActive(flag);
        weaponMastery.currentGradeLabel.gameObject.SetActive(flag);
        weaponAttribute.damageIncreaseSprite.gameObject.SetActive(flag);
        weaponAttribute.damageIncreaseNumberLabel.gameObject.SetActive(flag);
    }

    public void PopulateBasicInfo(StoreItemInfo itemInfo) {
        string slug = itemInfo.slug;
        TWeaponItem item = ItemConfigManager.GetItemConfig(slug) as TWeaponItem;
        // Slugs that are not weapons log an error and leave the panel unchanged.
        if (item == null) {
            HNDebug.LogError("Not a weapon item! Slug: "+slug);
            return;
        }
        TPlayerItem playerItem = UserContext.instance.GetPlayerItem(slug);
        string name = itemInfo.title;
        string desc = itemInfo.desc;
        string effect = itemInfo.effectDesc;
        
        TWeaponLevel currentWeaponLevel = null;
        if (playerItem != null) {
            currentWeaponLevel = ItemConfigManager.GetWeaponLevelConfig(slug, playerItem.Level);
        }
        else {
            currentWeaponLevel = ItemConfigManager.GetWeaponMinLevelConfig(slug);
        }
        
        // The head-shot bonus is inserted into the effect format string; for example, 150
        // head-shot against 100 base damage fills in 50. A zero or negative bonus blanks the
        // effect line.
        int headShotDamageIncrease = currentWeaponLevel.Damage_head_shoot - currentWeaponLevel.Damage;
        string effectStr = headShotDamageIncrease > 0 ? string.Format(effect, headShotDamageIncrease) : string.Empty;
        weaponDesc.UpdateDescription(name, effectStr, desc);

        int clipSize = item.Bullet_count;
        // Precision is scaled to a whole percentage with truncation, so 0.857 becomes 85.
        int precision = (int)(item.Precision * 100);
        // 60 is divided by the shoot interval, so 0.5 becomes 120; an interval of 0 or less shows
        // 0.
        int rounds = item.Shoot_interval > 0 ? (int)(60/item.Shoot_interval) : 0;
        
        weaponAttribute.SetAttributes(clipSize, precision, rounds);

        PopulateDamageInfo(item, playerItem);
        PopulateMasteryProgressInfo(item, playerItem);
        PopulateLevelInfo(item, playerItem);
    }
    
    void PopulateDamageInfo(TWeaponItem item, TPlayerItem playerItem) {
        // The bar's full length is the damage at the weapon's maximum level.
        TWeaponLevel maxLevelConfig = ItemConfigManager.GetWeaponMaxLevelConfig(item.Base_info.Slug);
        int maxDamage = maxLevelConfig.Damage;
        int currentDamage = 0;
        int increaseDelta = 0;
        if (playerItem != null) {
            TWeaponLevel currentItemLevelConfig = ItemConfigManager.GetWeaponLevelConfig(
                item.Base_info.Slug, playerItem.Level
            );
            currentDamage = currentItemLevelConfig.Damage;
            
            TWeaponLevel nextLevelConfig = ItemConfigManager.GetWeaponLevelConfig(
                item.Base_info.Slug, playerItem.Level+1
            );
            // At the top level there is no next config, so the increase stays 0. Unowned weapons
            // show minimum-level damage with no increase.
            if (nextLevelConfig != null) {
                increaseDelta = nextLevelConfig.Damage-currentDamage;
            }
        }
        else {
            TWeaponLevel minLevelConfig = ItemConfigManager.GetWeaponMinLevelConfig(item.Base_info.Slug);
            currentDamage = minLevelConfig.Damage;
        }
        
        weaponAttribute.SetDamageProgress(currentDamage, increaseDelta, maxDamage);
    }
    
    void PopulateMasteryProgressInfo(TWeaponItem item, TPlayerItem playerItem) {
        int currentMasteryValue = 0;
        int maxMasteryValue = 0;
        TWeaponLevel currentLevelConfig;
        
        // Owned weapons at their maximum level, or without a config for their level, show a full
        // bar with no numbers. Unowned weapons measure 0 points against the minimum level's
        // requirement.
        if (playerItem != null) {
            currentMasteryValue = playerItem.Mastery_point;
            currentLevelConfig = ItemConfigManager.GetWeaponLevelConfig(
                item.Base_info.Slug, playerItem.Level
            );
            if (currentLevelConfig == null) {
                weaponMastery.SetFullProgressWithoutValues();
                return;
            }
            
            TWeaponLevel maxLevelConfig = ItemConfigManager.GetWeaponMaxLevelConfig(item.Base_info.Slug);
            if (maxLevelConfig.Level == playerItem.Level) {
                weaponMastery.SetFullProgressWithoutValues();
                return;
            }
        }
        else {
            currentLevelConfig = ItemConfigManager.GetWeaponMinLevelConfig(item.Base_info.Slug);
        }
        
        TItemLevelUpConfig levelUpConfig = currentLevelConfig.Levelup_cfg;
        if (levelUpConfig == null || levelUpConfig.Conditions == null || levelUpConfig.Conditions.Count == 0) {
            weaponMastery.SetFullProgressWithoutValues();
            return;
        }
        
        // The first mastery-point condition sets the target. If there is none, the target stays 0
        // and the bar shows empty.
        for (int i = 0; i < levelUpConfig.Conditions.Count; ++i) {
            TItemLevelUpCondition condition = levelUpConfig.Conditions[i];
            if (condition.Cond_type == ITEM_LEVELUP_CONDITION_TYPE.ITLUC_MasteryPoint) {
                maxMasteryValue = (int)condition.Value;
                break;
            }
        }
        
        weaponMastery.SetMasteryProgress(currentMasteryValue, maxMasteryValue);
    }
    
    void PopulateLevelInfo(TWeaponItem item, TPlayerItem playerItem) {
        // Both the grade and the slider position come from the owned level, or from the minimum
        // level when the weapon is not owned.
        int grade = 0;
        int currentLevel = 0;
        if (playerItem != null) {
            currentLevel = playerItem.Level;
            grade = ItemConfigManager.GetWeaponLevelConfig(
                item.Base_info.Slug, currentLevel
            ).Grade;
        }
        else {
            TWeaponLevel minLevelConfig = ItemConfigManager.GetWeaponMinLevelConfig(item.Base_info.Slug);
            currentLevel = minLevelConfig.Level;
            grade = minLevelConfig.Grade;
        }
        
        int minLevel = ItemConfigManager.GetWeaponMinLevelConfig(
            item.Base_info.Slug
        ).Level;
        int maxLevel = ItemConfigManager.GetWeaponMaxLevelConfig(
            item.Base_info.Slug
        ).Level;

        weaponMastery.SetGrade(grade, currentLevel, minLevel, maxLevel);
    }
    
    /// <summary>
    /// The placeholder's local scale is treated as its size in UI units. With a 960×640 root, scale
    /// 300×400 and local y 200: w = .3125, h = .625, and the top gap is (320-200)/640 = .1875. The
    /// result is (.6875, .375, .3125, .4375), flush with the right edge since x+w = 1.
    /// </summary>
    public Rect RectFor3DItemDisplay() {
        float normalW = itemDisplayPlaceHolder.transform.localScale.x / uiRoot.manualWidth;
        float normalH = itemDisplayPlaceHolder.transform.localScale.y / uiRoot.manualHeight;
        float itemDisplayPlaceHolderTopY = uiRoot.manualHeight/2 - itemDisplayPlaceHolder.transform.localPosition.y;
        float normalTopY = itemDisplayPlaceHolderTopY / uiRoot.manualHeight;
        return new Rect(1-normalW, 1-normalH, normalW, normalH-normalTopY);
    }
}
