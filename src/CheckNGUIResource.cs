/*
 * Keeps an unpacked copy of the NGUI asset bundles in step with the shipped ones by comparing two
 * JSON checksum lists: the one beside the source bundles and the one written into the unpack
 * folder. Check chooses between two paths. A coroutine path using WWW runs when the source
 * location is a URL, and a synchronous File path runs otherwise. Both run the same comparison, and
 * when the unpacked list is missing or differs, both delete the unpack folder and rebuild it. In
 * the coroutine path every step records failures in bundleFailed, and the unpacked list is written
 * only if that flag stays false.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class CheckNGUIResource : MonoBehaviour {

	/// <summary>
	/// Outcome of one comparison; only MD5_FILE_INCONSISTENT and DST_MD5_FILE_NOT_EXSIT lead to a
	/// rebuild, every other non-success state is only logged.
	/// </summary>
	enum NGUI_RESOURCE_STATE {
		CHECK_SUCCESS,
		SRC_MD5_FILE_NOT_EXSIT,
		SRC_MD5_FILE_EMPTY,
		SRC_JSON_DECODE_ERROR,
		DST_MD5_FILE_NOT_EXSIT,
		DST_MD5_FILE_EMPTY,
		DST_JSON_DECODE_ERROR,
		MD5_FILE_INCONSISTENT
	}
	
	/// <summary>
	/// Checksum list shipped with the source bundles, compared against dstMD5File inside the unpack
	/// folder.
	/// </summary>
	private static readonly string srcMD5File = Path.Combine(GameUtils.NGUI_BUNDLES_SOURCE_PATH, GameUtils.NGUI_MD5_FILE);
	private static readonly string dstMD5File = Path.Combine(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH, GameUtils.NGUI_MD5_FILE);
	
	private static CheckNGUIResource _instance;
	/// <summary>
	/// Set by any failed download, decode or copy during one coroutine unpack; reset near the start
	/// of CoDecompressNGUIResource and checked before the unpacked list is written.
	/// </summary>
	private bool bundleFailed;
	/// <summary>
	/// Created on first access by adding the component to a new GameObject, because the coroutines
	/// here need a live MonoBehaviour to call StartCoroutine on.
	/// </summary>
	public static CheckNGUIResource instance {
		get {
			if (null == _instance) {
				GameObject go = new GameObject("CheckNGUIResource");
				_instance = go.AddComponent<CheckNGUIResource>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Must be run as a coroutine; the component is destroyed once the comparison and any rebuild
	/// are done.
	/// </summary>
	public IEnumerator Check ()
	{
		// A path containing a URL scheme cannot be read with File APIs, so WWW is used; otherwise
		// the files are read directly.
		if (Application.streamingAssetsPath.Contains("://")) {
			yield return StartCoroutine (CoCompareMD5File());
		}
		else {
			CompareMD5File();
		}
		
		if (null != _instance) {
			Destroy(_instance);
		}
	}
	
	private IEnumerator CoCompareMD5File ()
	{
		HNDebug.Log(string.Format("Compare {0}\n{1}", srcMD5File, dstMD5File));
		
		WWW srcMD5www = new WWW(srcMD5File);
		yield return srcMD5www;
		NGUI_RESOURCE_STATE state;
		// A WWW error is treated as the source list being absent, which ends the check without a
		// rebuild.
		if (!string.IsNullOrEmpty(srcMD5www.error)) {
			HNDebug.LogError (string.Format("www load {0} failed : {1}", srcMD5File, srcMD5www.error));
			state = NGUI_RESOURCE_STATE.SRC_MD5_FILE_NOT_EXSIT;
		}
		else if (!File.Exists(dstMD5File)) {
			HNDebug.Log (string.Format("{0} not exsits", dstMD5File));
			state = NGUI_RESOURCE_STATE.DST_MD5_FILE_NOT_EXSIT;
		}
		else {
			string srcMD5Text = srcMD5www.text;
			string dstMD5Text = File.ReadAllText(dstMD5File);
			state = CompareMD5s(srcMD5Text, dstMD5Text);
		}
		srcMD5www.Dispose();
		
		HNDebug.Log (string.Format("NGUI Resource state : {0}", state));
		
		if (state == NGUI_RESOURCE_STATE.MD5_FILE_INCONSISTENT || state == NGUI_RESOURCE_STATE.DST_MD5_FILE_NOT_EXSIT) {
			yield return StartCoroutine(CoUpdateNGUIResource());
		}
	}
	
	private IEnumerator CoUpdateNGUIResource ()
	{
		HNDebug.Log("CoUpdateNGUIResource : update ngui resource");
		// The whole unpack folder, including its old checksum list, is removed first so nothing
		// stale survives the rebuild.
		if (Directory.Exists(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH)) {
			Directory.Delete(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH,true);
		}
		yield return StartCoroutine (CoDecompressNGUIResource(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH));
	}
	
	public IEnumerator CoDecompressNGUIResource(string path)
	{
		string md5File = Path.Combine(GameUtils.NGUI_BUNDLES_SOURCE_PATH, GameUtils.NGUI_MD5_FILE);
		WWW md5Filewww = new WWW(md5File);
		yield return md5Filewww;
		if (!string.IsNullOrEmpty(md5Filewww.error)) {
			HNDebug.LogError(string.Format("www load {0} failed : {1}",md5File, md5Filewww.error));
			md5Filewww.Dispose();
			yield break;
		}
		// Only the keys of this table are read below, each naming one listed file.
		Hashtable table = MiniJSON.JsonDecode(md5Filewww.text) as Hashtable;
		
		string targetMd5Path = Path.GetDirectoryName(dstMD5File);
		if(!Directory.Exists(targetMd5Path)) {
			Directory.CreateDirectory(targetMd5Path);
		}
		// The destination list is written only after every bundle is unpacked, so an interrupted
		// or failed unpack leaves no matching list and is retried on the next check.
		string md5Text = md5Filewww.text;
		bundleFailed = false;
		md5Filewww.Dispose();
		
		bool needCopyUncompressedFileFlag = false;
		
		// Keys are visited in Hashtable order; at the first key ending with ASSETBUNDLE_SUFFIX the
		// loop stops and every listed file is copied as-is instead, while keys visited before it
		// have already been unpacked.
		foreach (string key in table.Keys) {
			if (key.EndsWith(GameUtils.ASSETBUNDLE_SUFFIX)) {
				needCopyUncompressedFileFlag = true;
				break;
			}
			string fileName = Path.GetFileNameWithoutExtension(key);
			string fileUrl =  Misc.Join("/", GameUtils.NGUI_BUNDLES_SOURCE_PATH, fileName, key);
			// For key "shop.bin" fileName is "shop", fileUrl joins the source path, "shop" and
			// "shop.bin", and the target is
			// NGUI_BUNDLES_DECOMPRESS_PATH/shop/shop.<ASSETBUNDLE_SUFFIX>.
			string targetPath = string.Format("{0}/{1}/{1}.{2}", GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH, fileName, GameUtils.ASSETBUNDLE_SUFFIX);
			yield return StartCoroutine(DecompressFileByWWW(fileUrl, targetPath));
		}
		
		if (needCopyUncompressedFileFlag) {
			yield return StartCoroutine(CoCopyUncompressedAssetbundles(table,GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH));
		}
		
		if (!bundleFailed) {
			File.WriteAllText(dstMD5File, md5Text);
		}
		
		yield break;
	}
	
	/// <summary>
	/// Downloads one compressed bundle and unpacks it with HNLZMA into dst, creating the parent
	/// folder first; a failure sets bundleFailed and the caller moves on to the next key.
	/// </summary>
	private IEnumerator DecompressFileByWWW (string url,string dst)
	{
		HNDebug.Log(string.Format("try decode {0} to {1} by WWW", url, dst));
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			HNDebug.LogError(string.Format("www load {0} failed : {1}",url,www.error));
			bundleFailed = true;
			www.Dispose();
			yield break;
		}
		string targetPath = Path.GetDirectoryName(dst);
		if(!Directory.Exists(targetPath)) {
			Directory.CreateDirectory(targetPath);
		}
		// A nonzero result is logged and recorded; the partially written file stays.
		if (HNLZMA.DecodeBytes(www.bytes,dst) != 0) {
			HNDebug.LogError(string.Format("decode {0} failed",url));
			bundleFailed = true;
		}
		www.Dispose();
	}
	
	/// <summary>
	/// Copies every listed file unchanged, one WWW request at a time; targets are built from
	/// NGUI_BUNDLES_DECOMPRESS_PATH and keep each key's file name and extension.
	/// </summary>
	private IEnumerator CoCopyUncompressedAssetbundles (
		Hashtable table,
		string dst)
	{
		HNDebug.Log(string.Format("CoCopyUncompressedAssetbundles : copy uncompressed assetbundle to {0}",dst));
		
		foreach (string key in table.Keys) {
			string fileName = Path.GetFileNameWithoutExtension(key);
			string source = Misc.Join("/", GameUtils.NGUI_BUNDLES_SOURCE_PATH, fileName, key);
			string target = Misc.Join("/", GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH, fileName, key);
			
			yield return StartCoroutine(CopyFileByWWW(source, target));
		}
		
		yield break;
	}
	
	private IEnumerator CopyFileByWWW(string src, string dst) {
		WWW www = new WWW(src);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			HNDebug.LogError(string.Format("WWW load {0} failed : {1}", src, www.error));
			bundleFailed = true;
			www.Dispose();
			yield break;
		}
		string targetPath = Path.GetDirectoryName(dst);
		if (!string.IsNullOrEmpty(targetPath) && !Directory.Exists(targetPath)) {
			Directory.CreateDirectory(targetPath);
		}
		File.WriteAllBytes(dst, www.bytes);
		www.Dispose();
	}
	
	/// <summary>
	/// Synchronous counterpart of CoCompareMD5File for a source folder reachable through File APIs;
	/// a missing source list is logged and nothing is rebuilt.
	/// </summary>
	private void CompareMD5File()
	{
		HNDebug.Log(string.Format("Compare {0}\n{1}", srcMD5File, dstMD5File));
		NGUI_RESOURCE_STATE state;
		if (!File.Exists(srcMD5File)) {
			HNDebug.LogError(string.Format("{0} not exists", srcMD5File));
			state = NGUI_RESOURCE_STATE.SRC_MD5_FILE_NOT_EXSIT;
		}
		else if (!File.Exists(dstMD5File)) {
			HNDebug.Log (string.Format("{0} not exists", dstMD5File));
			state = NGUI_RESOURCE_STATE.DST_MD5_FILE_NOT_EXSIT;
		}
		else {
			string srcMD5Text = File.ReadAllText(srcMD5File);
			string dstMD5Text = File.ReadAllText(dstMD5File);
			state = CompareMD5s(srcMD5Text, dstMD5Text);
		}
		
		HNDebug.Log (string.Format("NGUI Resource state : {0}", state));
		
		if (state == NGUI_RESOURCE_STATE.MD5_FILE_INCONSISTENT || state == NGUI_RESOURCE_STATE.DST_MD5_FILE_NOT_EXSIT) {
			UpdateNGUIResource();
		}
	}
	
	private void UpdateNGUIResource ()
	{
		HNDebug.Log("UpdateNGUIResource : update ngui resource");
		if (Directory.Exists(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH)) {
			Directory.Delete(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH,true);
		}
		// The native decompressor is tried first; any nonzero return falls back to copying the
		// uncompressed bundles found in the source folder.
		int ret = HNNGUIPackage.DecompressNGUIAssetbundles(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH);
		if (0 != ret) {
			CopyUncompressedAssetbundles(GameUtils.NGUI_BUNDLES_DECOMPRESS_PATH);
		}
	}
	
	private void CopyUncompressedAssetbundles (string dst)
	{
		string md5file = Path.Combine(GameUtils.NGUI_BUNDLES_SOURCE_PATH, GameUtils.NGUI_MD5_FILE);
		// Without the checksum list nothing is copied.
		if (!File.Exists(md5file)) {
			HNDebug.LogError(string.Format("{0} does not exsits, please check", md5file));
			return;
		}
		// Every *.assetbundle under the source folder, at any depth, goes to
		// dst/<name>/<name>.assetbundle, so source/a/b/map.assetbundle becomes
		// dst/map/map.assetbundle.
		string[] uncompressedFiles = Directory.GetFiles(GameUtils.NGUI_BUNDLES_SOURCE_PATH, "*.assetbundle", SearchOption.AllDirectories);
		if (uncompressedFiles.Length == 0) {
			HNDebug.LogError(string.Format("cannot find any assetbundle under {0}, please check", GameUtils.NGUI_BUNDLES_SOURCE_PATH));
			return;
		}
		foreach (string path in uncompressedFiles) {
			string folder = Path.GetFileNameWithoutExtension(path);
			string bundleTarget = Misc.Join("/", dst, folder, Path.GetFileName(path));
			CopyFile(path, bundleTarget);
		}
		// The checksum list is copied last, so an interrupted copy leaves no matching list and is
		// retried on the next check.
		CopyFile(md5file, Path.Combine(dst, GameUtils.NGUI_MD5_FILE));
	}
	
	private void CopyFile (string src, string dst)
	{
		string targetPath = Path.GetDirectoryName(dst);
		if (!string.IsNullOrEmpty(targetPath)) {
			if(!Directory.Exists(targetPath)) {
				Directory.CreateDirectory(targetPath);
			}
		}
		File.Copy(src, dst, true);
	}
	
	/// <summary>
	/// Checks run in a fixed order, so an empty source list is reported before anything about the
	/// destination, and a source that fails to decode is reported before the destination is
	/// decoded.
	/// </summary>
	private NGUI_RESOURCE_STATE CompareMD5s (string srcMD5Text, string dstMD5Text)
	{
		if (string.IsNullOrEmpty(srcMD5Text)) {
			return NGUI_RESOURCE_STATE.SRC_MD5_FILE_EMPTY;
		}
		
		if (string.IsNullOrEmpty(dstMD5Text)) {
			return NGUI_RESOURCE_STATE.DST_MD5_FILE_EMPTY;
		}
		
		Hashtable srcMD5Table = MiniJSON.JsonDecode(srcMD5Text) as Hashtable;
		
		if (null == srcMD5Table) {
			return NGUI_RESOURCE_STATE.SRC_JSON_DECODE_ERROR;
		}
		
		Hashtable dstMD5Table = MiniJSON.JsonDecode(dstMD5Text) as Hashtable;
		
		if (null == dstMD5Table) {
			return NGUI_RESOURCE_STATE.DST_JSON_DECODE_ERROR;
		}
		
		if (CompareHashTables(srcMD5Table, dstMD5Table)) {
			return NGUI_RESOURCE_STATE.CHECK_SUCCESS;
		}
		
		return NGUI_RESOURCE_STATE.MD5_FILE_INCONSISTENT;
	}
	
	/// <summary>
	/// Equal only when both tables have the same count and each source key maps to an Equals value
	/// in the destination; {"a":"x"} against {"a":"y"} gives false, and with matching counts the
	/// one-way key check also proves both key sets are the same.
	/// </summary>
	private bool CompareHashTables(Hashtable src, Hashtable dst)
	{
		if (src.Count != dst.Count) {
			return false;
		}
		
		foreach (string key in src.Keys) {
			if (!dst.Contains(key) || !src[key].Equals(dst[key])) {
				return false;
			}
		}
		return true;
	}
}
