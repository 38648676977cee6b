using System.Collections.Generic;

/// <summary>
/// Kinds and load states of downloadable avatar assets, and the names the resource updater
/// flags: assets whose download failed (retried once an update brings them) and loaded assets
/// an update replaced (dropped once nothing references them, so the new file loads next time).
/// </summary>
public class BaseAsset
{
	public enum Type
	{
		Mesh,
		Element,
		mesh = Mesh,
		texture = Element
	}

	public enum Status
	{
		NOT_LOADED,
		WWW_LOADING,
		WWW_FAILED,
		BUNDLE_LOADED
	}

	private static readonly HashSet<string> downloadFailedAssetNames = new HashSet<string>();
	private static readonly HashSet<string> assetsToReleaseAtZeroRefCount = new HashSet<string>();

	public static void ReleaseAssetWhenRefCountBecomesZero(string name)
	{
		assetsToReleaseAtZeroRefCount.Add(name);
	}

	public static void RemoveDownloadFailedAssetName(string name)
	{
		downloadFailedAssetNames.Remove(name);
	}

	public static bool IsDownloadFailed(string name)
	{
		return downloadFailedAssetNames.Contains(name);
	}

	/// <summary>
	/// True once for a name an update flagged; the flag is cleared by asking.
	/// </summary>
	public static bool TakeReleaseFlag(string name)
	{
		return assetsToReleaseAtZeroRefCount.Remove(name);
	}
}
