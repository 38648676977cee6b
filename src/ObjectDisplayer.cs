/*
 * Shows the selected weapon or secondary item as a 3D object with its name label; weaponOrItem
 * picks the mode. Weapon objects are created at once, and their texture loads asynchronously into
 * OnTextureLoaded. Items load asynchronously into OnDuelItemLoaded. The two displayers work
 * together through ChallengeScene.instance: a weapon change redisplays bullet items, and an item
 * load uses the weapon displayer's current slug.
 */
using UnityEngine;
using System.Collections;
using System;

public class ObjectDisplayer : MonoBehaviour
{
	public bool weaponOrItem;//true w false i
	
	private GameObject currentObject = null;
	/// <summary>
	/// Empty or null means no item is selected; ChallengeScene reads it for the ready message and
	/// the fight button.
	/// </summary>
	public string currentSlug;
	public UILabel nameLabel;
	public Transform backgroundTrans;
	
	public void Start()
	{
		// Weapon default: "rusty-revolver" in the tutorial, when the dressing has no weapon, or
		// when that weapon's config is missing or above the player's level; otherwise the dressed
		// weapon.
		string defaultDisplaySlug = string.Empty;
		if (weaponOrItem)
        {
            if (TutorialUtils.IsWildcat)
            {
                defaultDisplaySlug = "rusty-revolver";
            }
			else if (UserContext.instance.me.DressDict.ContainsKey("weapon"))
            {
				defaultDisplaySlug = UserContext.instance.me.DressDict["weapon"].ToString();
				TWeaponItem weaponConfig = (TWeaponItem)ItemConfigManager.GetItemConfig(defaultDisplaySlug);
				//if it is a old gun with higher lv
				if (weaponConfig == null || weaponConfig.Base_info.Required_level > UserContext.instance.me.Level)
                {
					defaultDisplaySlug = "rusty-revolver";
				}
			}
            else
            {
				defaultDisplaySlug = "rusty-revolver";
			}
            
			Display(defaultDisplaySlug);
		}
		else
        {
            // Item default: the last used secondary, only after the tutorial and when its level
            // requirement is met.
            if (TutorialUtils.CurrentFixedStep == (int)TutorialUtils.TUTORIAL_FIXED_STEPS.END)
            {
                TSecondaryItem item = (TSecondaryItem)ItemConfigManager.GetItemConfig(UserContext.instance.latestUsedSecondary);
                if (item != null && item.Base_info.Required_level <= UserContext.instance.me.Level) {
                    currentSlug = UserContext.instance.latestUsedSecondary;
                }
            }
            
			// The check reads the weapon displayer's slug, so a speedloader is kept only with a
			// revolver already displayed; otherwise the item is cleared.
			if (ChallengeScene.instance.SpeedLoaderItemCheck())
            {
				currentSlug = "speedloader";
			}
            
			Display(currentSlug);
		}
	}
    
	public void ToggleItemForChangedWeapon()
	{
		if (weaponOrItem)
        {
			return;
		}
		// Bullet items are bound to the weapon's texture, so they are reloaded when the weapon
		// changes.
		if (GameUtils.IsBulletsItem(currentSlug))
        {
			this.Display(currentSlug);
		}
	}
	
	public void OnTextureLoaded(Texture texture)
    {
		// Ignores a texture that arrives while nothing is displayed.
		if (null == currentObject)
        {
			return;
		}

        Weapon weapon = currentObject.GetComponent<Weapon>();
        if (weapon)
        {
            weapon.gunTexture = texture;
            WeaponUtils.ConfigMaterial(weapon.gunTexture, WeaponUtils.gunCubeMap, currentObject.transform);
            // Removing the Weapon component makes later texture callbacks for this object do
            // nothing.
            Destroy(weapon);
        }
    }
    
	public void OnDuelItemLoaded(GameObject prefab, string slug, string weaponSlug, bool owner)
	{
	    GameObject newObj = null;
		newObj = ItemUtils.PostProcessPrefab(prefab, slug, owner);
        // The label uses currentSlug, the most recently requested item.
        HNLocalizationUtils.SetUILabelText(nameLabel, ItemUtilsNew.GetDuelItemNameBySlug(currentSlug));
        nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, 63f, nameLabel.transform.localPosition.z);
        backgroundTrans.localScale = new Vector3(420f, 130f, 1f);

		if (currentObject)
        {
			// The previous item is deactivated rather than destroyed.
			currentObject.SetActive(false);
		}
        currentObject = newObj;
        
		BaseDuelItem item = currentObject.GetComponent<BaseDuelItem>();
		if (item)
        {
			item.enabled = false;
		}
        //current object's parent is gun and we should delete it after applying the local position
        Transform firstTrans =  currentObject.transform.parent;
        currentObject.transform.parent = null;
        Destroy(firstTrans.gameObject);
       
		// Moves the object from its pose relative to the duel camera to the same pose relative to
		// this displayer's camera: first world to duel camera, then this camera back to world.
		Matrix4x4 scw = GameUtils.duelWorldToCameraMatrix;
        Vector3 tansVec = scw.MultiplyPoint3x4(currentObject.transform.position);
        Matrix4x4 ccw =  transform.parent.camera.cameraToWorldMatrix;
        Vector3 tansVec2 = ccw.MultiplyPoint3x4(tansVec);
        currentObject.transform.position= tansVec2;
		currentObject.transform.parent = transform;
		// After parenting, the world rotation becomes the local rotation, so the object faces the
		// displayer as it faced the world.
		currentObject.transform.localRotation = currentObject.transform.rotation;
		if (GameUtils.IsBulletsItem(currentSlug))
        {
			currentObject.GetComponent<BulletsItem>().BindTexture(currentSlug, weaponSlug, true);
		}
    }
	
	public void Display(string slug)
	{
	    GameObject objPrefab = null;
	    if (weaponOrItem)
        {
            TPlayerItem weapon = UserContext.instance.GetWeapon(slug);
			Hashtable effect = ItemConfigManager.ShowWeaponEffect(weapon);
			objPrefab = Weapon.CreateWeaponObject(slug, effect);
            // If the weapon object can't be created, the previous weapon and slug stay.
            if (!objPrefab) {
                return;
            }
            currentSlug = slug;
            HNLocalizationUtils.SetUILabelText(nameLabel, WeaponUtils.GetWeaponDisplayNameBySlug(currentSlug));

            if (currentObject)
            {
                Destroy(currentObject);
            }
            currentObject = objPrefab;
            
			WWWResourceManager.Instance().LoadWeaponTexture(slug, WWWResourceManager.TextureType.WEAPON_MAIN, OnTextureLoaded);

            Transform firstTrans =  currentObject.transform.parent;
            currentObject.transform.parent = transform;
            currentObject.transform.localPosition = Vector3.zero;
            currentObject.transform.localRotation = Quaternion.identity;
            //current object's parent is gun and we should delete it after applying the local position
            Destroy(firstTrans.gameObject);    
            
            //different weapons means different items
            ChallengeScene.instance.itemDisplayer.ToggleItemForChangedWeapon(); 
        }
		else
        {
			currentSlug = slug;
			
			// An empty slug removes the object and shows the no-item label on a resized
			// background; a later item load sets the larger size again.
			if (string.IsNullOrEmpty(currentSlug))
            {
                if (currentObject)
                {
                    Destroy(currentObject);
                }
                HNLocalizationUtils.SetUILabelText(nameLabel, HNStrings.Get(HNString.NAME_NULLITEM));
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, 38f, nameLabel.transform.localPosition.z);
                backgroundTrans.localScale = new Vector3(324f, 162f, 1f);
            }
			else
            {
				// The item is loaded for the weapon currently displayed.
				string weaponSlug = ChallengeScene.instance.weaponDisplayer.currentSlug;
				WWWResourceManager.Instance().LoadDuelItem(slug, weaponSlug, true, OnDuelItemLoaded);
			}
		}
	}
	
	public bool CurrentWeaponIsRevolver()
	{
		// Matches by substring, so any slug containing "revolver" counts.
		if (!string.IsNullOrEmpty(currentSlug) && currentSlug.Contains("revolver"))
        {
			return true;
		}			
		return false;
	}	
	
	public bool CurrentItemIsSpeedLoader()
	{
		if (!string.IsNullOrEmpty(currentSlug) && currentSlug.Contains("speedloader"))
        {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ChallengeScene.SpeedLoaderItemCheck calls this to drop a speedloader paired with a
	/// non-revolver.
	/// </summary>
	public void SetNullItem()
	{
		currentSlug =  string.Empty;
		this.Display(currentSlug);
	}
}
