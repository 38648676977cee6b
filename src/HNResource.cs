/// <summary>
/// Holds the file-name suffix string for asset bundles as a shared constant.
/// </summary>
public class HNResource
{
	public const string AssetBundleSuffix = ".assetbundle";
}
