/*
 * Loads store item textures from the StoreItems path; small icons take their slug from the text
 * after "Item-" in the parent object's name.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class StoreItemImageLoader : ImageLoader
{
	public StoreItemImageLoader() : base()
	{
	}

	public override void Start()
	{
		if (small) {
			Slug = Regex.Split(transform.parent.gameObject.name, "Item-")[1];
		}

		priorDownload = !small;
		relativePath = "StoreItems";
	}

	protected override UITexture FindUITexture()
	{
		return transform.Find(small ? "ItemImage" : "UpperTable/000-ItemImage").gameObject.GetComponent<UITexture>();
	}
}
