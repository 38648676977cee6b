/*
 * Shows one reward item: a quantity label plus an icon loaded asynchronously from the local
 * StoreItems resources by slug. ItemSize gives FacebookRewardContainer the size it lays items out
 * with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookRewardItem : MonoBehaviour
{
	[SerializeField]
	private UILabel quantityLabel;
	
	[SerializeField]
	private UITexture itemTexture;
	
	[SerializeField]
	private UITexture bgTexture;
	
	public Vector2 ItemSize
	{
		get
		{
			// Size comes from bgTexture's scale; it is zero when itemTexture is not assigned.
			if (this.itemTexture != null)
			{
				return new Vector2(this.bgTexture.transform.localScale.x, this.bgTexture.transform.localScale.y);
			}
			return Vector2.zero;
		}
	}
	
	public void UpdateContent(string itemSlug, int quantity)
	{
		HNLocalizationUtils.SetUILabelText(this.quantityLabel, quantity.ToString());
		StartCoroutine(this.LoadTexture(itemSlug));
	}
	
	private IEnumerator LoadTexture(string itemSlug)
	{
		// Slug "hat" loads "store_hat.jpg" from StoreItems/; a failed load only logs, leaving the
		// previous texture in place.
		string filePath = FileLoader.LocalResourceUrl("StoreItems/", "store_" + itemSlug + ".jpg"); 
		WWW www = new WWW(filePath);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
			this.itemTexture.mainTexture = www.texture;
		}
		else
		{
			HNDebug.LogError("Failed to load item icon: " + filePath + ". Error: " + www.error);
		}
	}
}
