/// <summary>
/// One item as the store shows it. popupModelAttrs is null for items whose detail popup shows no
/// 3D model.
/// </summary>
public class StoreItemInfo
{
	public class PopupModelAttrs
	{
		public float placeHolderHeight;
		public float modelScaleFactor;
		public bool needHairStand;
		public bool needDoubleSidedShader;
	}

	public string slug;
	public string title;
	public string desc;
	public string desc2;
	public string descRight;
	public string effectDesc;
	public string gunClass;
	public PopupModelAttrs popupModelAttrs;

	public StoreItemInfo(string slug, string title, string desc, string effectDesc)
	{
		this.slug = slug;
		this.title = title;
		this.desc = desc;
		this.effectDesc = effectDesc;
	}
}
