/*
 * Gives the resource updater its version check, local and remote file locations, and hooks on
 * bundle loads. Remote URLs come from one of two format strings chosen by file suffix, and
 * persistent paths sit under the app's persistent data folder.
 */
using UnityEngine;

public class HNResourceDelegate: IResourceManager
{
	public static readonly string LABEL_BEFORE_STORE_TUTORIAL = "before_store_tutorial";
	public static readonly string LABEL_BEFORE_SALOON_TUTORIAL = "before_saloon_tutorial";
	public static readonly string LABEL_BEFORE_STORE = "before_store";
	public static readonly string LABEL_BEFORE_SALOON = "before_saloon";
	public static readonly string LABEL_IN_SALOON = "in_saloon";

	/// <summary>
	/// Empty, so no file is exempt from updating.
	/// </summary>
	private static string[] filesExemptFromUpdate = new string[] {};

	#region IResourceManager interface implementation
	public bool IsAppUpdated {
		// True until AppUpdateDone stores the running version, so any mismatch counts as an
		// update.
		get { return UserContext.StoredAppVersion != Settings.AppVersion; }
	}

	public void AppUpdateDone() {
		UserContext.StoredAppVersion = Settings.AppVersion;
	}

	public void BundleUpdated(string name) {
		// Bundle names lose their folder and extension to match asset names, e.g.
		// "dir/hero.bundle" becomes "hero".
		BaseAsset.RemoveDownloadFailedAssetName(System.IO.Path.GetFileNameWithoutExtension(name));
	}
	public void BundleAlreadyLoaded(string name) {
		BaseAsset.ReleaseAssetWhenRefCountBecomesZero(System.IO.Path.GetFileNameWithoutExtension(name));
	}

	public string RemotePath(string name) {
		string fmt;
		if (name.EndsWith(HNResource.AssetBundleSuffix) ||
		    name.EndsWith("hashes.json") ||
		    name.EndsWith("GameAssetDatabase") ||
		    name.EndsWith("hashes.json.md5")) {
			fmt = HNToolsController.ResourceUpdaterUrlFormatPlatform;
		} else {
			fmt = HNToolsController.ResourceUpdaterUrlFormatGeneric;
		}
		return string.Format(fmt, name);
	}

	public string PersistentPath(string name) {
		return System.IO.Path.Combine(Application.persistentDataPath, name);
	}

	public string AppPath(string relativePath, string name) {
		return FileLoader.AppResourceUrl(relativePath, name);
	}

	public string[] FilesExemptFromUpdate {
		get { return filesExemptFromUpdate; }
	}

	public void LogString(string toLog) {
		HNDebug.LogFatal(toLog);
	}
	#endregion
}
