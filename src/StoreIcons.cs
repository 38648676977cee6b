/*
 * Builds NGUI icon grids for the store and tracks the selected icon. The base controller keeps
 * icons in a dictionary keyed by category name or color slug, wires each icon's click to a
 * delegate from the caller, and on selection swaps the background sprite's name and scale or
 * toggles a background texture. The category and color subclasses set those names and scales in
 * Init, which Awake calls. Their LoadDataCo rebuilds the icons from a Hashtable, repositions the
 * grid and broadcasts SELECT_EVENT with the key to select first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class StoreBaseIconGroupViewController: HNViewController
{
	public GameObject singleIconPrefab;
	/// <summary>
	/// Null means no icon is selected.
	/// </summary>
	protected string selectedIconKey = null;
	/// <summary>
	/// True while a LoadDataCo run is in progress.
	/// </summary>
	protected bool isLoadingData = false;
	
	public string bgTransformPath;
	
	protected string selectedImageName;
	protected Vector3 selectedImageScale;
	protected string unselectedImageName;
	protected Vector3 unselectedImageScale;
	
	// Key: Category name or gold type
	// This name is used for get slug and display dressing model in 3d panel
	// Since name is unique, it can be unique key to identify different icon
	protected Dictionary<string, Transform> singleIconTransformDict = new Dictionary<string, Transform>();
	
	public string SelectedIconKey
	{
		get
		{
			return selectedIconKey;
		}
	}
	
	public bool IsLoadingData
	{
		get
		{
			return isLoadingData;
		}
	}
	
	public override void Awake() 
	{
		Init();
	}
	
	protected virtual void Init()
	{
		
	}
	
	public virtual void Clear()
	{
		StoreCommon.ClearTransformDict(singleIconTransformDict);
		selectedIconKey = null;
	}
	
	/// <summary>
	/// Returns false and wires nothing when the object has no CustomUIButton. Assigning onClick
	/// replaces any earlier handler.
	/// </summary>
	protected virtual bool InitButtonScript(GameObject go, Color fgColor, UIEventListener.VoidDelegate onClick)
	{
		CustomUIButton button = go.GetComponent<CustomUIButton>();
		if(button == null) return false;
		
		button.enabled = true;
		UIEventListener.Get(go).onClick = onClick;
		return true;
	}

	/// <summary>
	/// A null key or the current key does nothing. The previous key must still be in the
	/// dictionary, or indexing it throws KeyNotFoundException. A new key missing from the
	/// dictionary leaves nothing selected, so selecting "hat" and then an unknown key ends with the
	/// key null.
	/// </summary>
	public virtual void SelectIcon(string newKey)
	{
		if(newKey == null)
		{
			return;
		}
		if(selectedIconKey == newKey)
		{
			return;
		}
		
		if(selectedIconKey != null)
		{
			SetIconSelected(singleIconTransformDict[selectedIconKey], false);
			selectedIconKey = null;
		}
		if(singleIconTransformDict.ContainsKey(newKey))
		{
			selectedIconKey = newKey;
			SetIconSelected(singleIconTransformDict[selectedIconKey], true);
		}
	}
	
	private void SetIconSelected(Transform icon, bool selected)
	{
		// Prefers a UISprite on the background child; if there is none, a UITexture there is shown
		// only while selected.
		UISprite bgSprite = icon.Find(bgTransformPath).gameObject.GetComponent<UISprite>();
        if (null != bgSprite)
        {
            bgSprite.spriteName = selected ? selectedImageName : unselectedImageName;
            bgSprite.transform.localScale = selected ? selectedImageScale : unselectedImageScale;
        }
        else
        {
            UITexture bgTexture = icon.Find(bgTransformPath).gameObject.GetComponent<UITexture>();
            if (null != bgTexture)
            {
                bgTexture.gameObject.SetActive(selected);
            }
        }
	}
}

public class StoreCategoriesViewController: StoreBaseIconGroupViewController
{
	public UIGrid rootGrid;
	
	protected override void Init()
	{
		bgTransformPath = "Background";
        selectedImageName = "wear-selected-bg";
		selectedImageScale = new Vector3(96, 92, 1);
		
		unselectedImageName = "western-border";
		unselectedImageScale =  new Vector3(74, 74, 1);
	}
	
	public override IEnumerator LoadDataCo(Hashtable data)
	{
		isLoadingData = true;
		
		Clear();
		
		string genderName = (string)data["genderName"];
		bool needCategories = (bool)data["needCategories"];
		UIEventListener.VoidDelegate onClick = data["onClick"] as UIEventListener.VoidDelegate;
		// genderName, needCategories and onClick are required keys; autoPopupItemSlug is optional.
		string autoPopupItemSlug = data.ContainsKey("autoPopupItemSlug") ? (string)data["autoPopupItemSlug"] : null;
		
		string firstIconKey = string.Empty;
		if(needCategories)
		{
			List<StoreCategoryInfo> categoryInfos = data["categoryInfos"] as List<StoreCategoryInfo>;
			// An empty categoryInfos list leaves the key empty
			firstIconKey = categoryInfos.Count > 0 ? categoryInfos[0].name : string.Empty;
			for(int i=0; i<categoryInfos.Count; i++)
			{
				StoreCategoryInfo itemCategory = categoryInfos[i];
				string categoryName = itemCategory.name;
				
				// Each category holding the auto-popup item overwrites the first key, so the last
				// matching category wins.
				if(autoPopupItemSlug != null && itemCategory.GetItemInfo(autoPopupItemSlug) != null)
				{
					firstIconKey = categoryName;
				}
				
				GameObject categoryObj = NGUITools.AddChild(gameObject, singleIconPrefab);
				// The zero-padded index prefix gives names such as "003-Category" followed by the
				// title-cased name for i = 3.
				categoryObj.name = string.Format("{0:000}-Category{1}", i, Misc.ToTitleCase(categoryName) );
				UISprite fg = categoryObj.transform.Find("Foreground").gameObject.GetComponent<UISprite>();
				fg.spriteName = GetCategorySpriteName(genderName, categoryName);
				fg.transform.localScale = unselectedImageScale;
				fg.MakePixelPerfect();
				
				InitButtonScript(categoryObj, Color.white, onClick);
				// add to dictionary
				singleIconTransformDict[categoryName] = categoryObj.transform;
			}
		}
		rootGrid.Reposition();
		
		isLoadingData = false;
		// With needCategories false the key broadcast is empty. This loader never yields a frame
		// and clears isLoadingData before broadcasting.
		Messenger.Broadcast<string, string>(MessengerEventType.SELECT_EVENT, "OnCategory", firstIconKey);
		yield break;
	}
	
	/// <summary>
	/// For gender "female" and category "top" this gives "category-female-top"; an empty gender
	/// gives "category-top".
	/// </summary>
	private string GetCategorySpriteName(string genderName, string categoryName)
	{
		string head = "category-";
		if(!string.IsNullOrEmpty(genderName))
		{
			head += genderName + "-";
		}
		return head + categoryName;
	}
}

public class StoreColorsViewController: StoreBaseIconGroupViewController
{
	public UIGrid rootGrid;
	
	/// <summary>
	/// Used when the selected slug holds the no-color keyword, and by SetDefaultIconKey.
	/// </summary>
	private string defaultColor = "darkenbrown";
	
	protected override void Init()
	{
		bgTransformPath = "Background";
        selectedImageName = "wear-selected-bg";
		selectedImageScale = new Vector3(140, 70, 1);
		
        unselectedImageName = "color-bg";
		unselectedImageScale =  new Vector3(108, 56, 1);
	}
	
	/// <summary>
	/// Sets the key without updating any icon or checking the dictionary.
	/// </summary>
	public void SetDefaultIconKey()
	{
		selectedIconKey = defaultColor;
	}
	
	public override IEnumerator LoadDataCo(Hashtable data)
	{
		isLoadingData = true;
		
		Clear();
		
		UIEventListener.VoidDelegate onClick = data["onClick"] as UIEventListener.VoidDelegate;
		List<StoreColorInfo> colorInfos = data["colorInfos"] as List<StoreColorInfo>;
		
		// An empty list returns before reading selectedColorSlug and broadcasts nothing.
		if(colorInfos.Count==0)
		{
			isLoadingData = false;
			yield break;
		}
		
		// ToString requires "selectedColorSlug" to be present and non-null.
		string selectedColorSlug = data["selectedColorSlug"].ToString();
		if(selectedColorSlug.Contains(UserContext.instance.KEY_WORD_NO_COLOR))
		{
			selectedColorSlug = defaultColor;
		}
		for(int i=0; i<colorInfos.Count; i++)
		{
			GameObject colorObject = NGUITools.AddChild(gameObject, singleIconPrefab);
			UISprite fg = colorObject.transform.Find("Foreground").gameObject.GetComponent<UISprite>();
			string colorString = colorInfos[i].color;
			fg.color = NGUITools.ParseColor(colorString, 1);
			string slug = colorInfos[i].slug;
			// An empty selected slug falls back to the first color's slug.
			if(string.IsNullOrEmpty(selectedColorSlug))
			{
				selectedColorSlug = slug;
			}
			colorObject.name = string.Format("{0:000}-Color-{1}", i, slug);
			
			// add to dictionary
			singleIconTransformDict[slug] = colorObject.transform;
			InitButtonScript(colorObject, fg.color, onClick);
		}
		// Waits one frame before repositioning, so this loader spans at least two frames and
		// isLoadingData stays true across them.
		yield return 0;
		rootGrid.Reposition();
		
		isLoadingData = false;
		Messenger.Broadcast<string, string>(MessengerEventType.SELECT_EVENT, "OnColor", selectedColorSlug);
	}	
}
