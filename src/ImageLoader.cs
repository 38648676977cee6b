using UnityEngine;

/// <summary>
/// Puts the picture of the item named by Slug (StoreItems/store_slug.jpg) on a UITexture, and
/// loads it again whenever Slug changes.
/// </summary>
public class ImageLoader : FileLoader
{
	public delegate void OnTextureChanged();

	public OnTextureChanged onTextureChanged;
	public bool small = true;
	public bool priorDownload;

	private string slug;

	public string Slug
	{
		get
		{
			return slug;
		}
		set
		{
			if (slug != value)
			{
				slug = value;
				Reset();
			}
		}
	}

	public virtual void Start()
	{
		relativePath = "StoreItems";
	}

	protected virtual UITexture FindUITexture()
	{
		return GetComponent<UITexture>();
	}

	protected override string ResFileWithTarget(FileLoader.Target newTarget)
	{
		return string.IsNullOrEmpty(Slug) ? null : "store_" + Slug + ".jpg";
	}

	protected override void OnFileLoaded(WWW loaded)
	{
		UITexture uiTexture = FindUITexture();
		if (uiTexture != null)
		{
			uiTexture.mainTexture = loaded.texture;
		}
		if (onTextureChanged != null)
		{
			onTextureChanged();
		}
	}
}
