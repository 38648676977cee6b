using UnityEngine;

/// <summary>
/// One dressing element ("hat_female_cut1_xmasknittedhat_red"): a material for the mesh named by
/// the slug up to its last underscore. The asset manager loads it and sets material and status.
/// </summary>
public class AvatarElement
{
	public string name;
	public string meshName;
	public string categoryName;
	public Material material;
	public BaseAsset.Status status;

	public AvatarElement(string name)
	{
		this.name = name;
		int colorStart = name.LastIndexOf('_');
		meshName = colorStart < 0 ? name : name.Substring(0, colorStart);
		categoryName = GameUtils.GetDressingCategory(name);
	}
}
