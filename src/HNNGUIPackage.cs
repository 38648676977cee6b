using System.Collections;
using System.IO;

public class HNNGUIPackage
{
	/// <summary>
	/// Unpacks every compressed interface bundle listed in the source checksum file into
	/// path/name/name.suffix and writes the checksum list there. Returns 0 when all were
	/// unpacked, 1 when the list is missing or unreadable, a bundle fails, or the source holds
	/// uncompressed bundles (the caller then copies those instead).
	/// </summary>
	public static int DecompressNGUIAssetbundles(string path)
	{
		string md5File = Path.Combine(GameUtils.NGUI_BUNDLES_SOURCE_PATH, GameUtils.NGUI_MD5_FILE);
		if (!File.Exists(md5File))
		{
			return 1;
		}
		string md5Text = File.ReadAllText(md5File);
		Hashtable table = MiniJSON.JsonDecode(md5Text) as Hashtable;
		if (table == null)
		{
			return 1;
		}
		foreach (string key in table.Keys)
		{
			if (key.EndsWith(GameUtils.ASSETBUNDLE_SUFFIX))
			{
				return 1;
			}
		}
		foreach (string key in table.Keys)
		{
			string fileName = Path.GetFileNameWithoutExtension(key);
			string source = Misc.Join("/", GameUtils.NGUI_BUNDLES_SOURCE_PATH, fileName, key);
			string target = string.Format("{0}/{1}/{1}.{2}", path, fileName, GameUtils.ASSETBUNDLE_SUFFIX);
			if (!File.Exists(source))
			{
				return 1;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			if (HNLZMA.DecodeBytes(File.ReadAllBytes(source), target) != 0)
			{
				return 1;
			}
		}
		Directory.CreateDirectory(path);
		File.WriteAllText(Path.Combine(path, GameUtils.NGUI_MD5_FILE), md5Text);
		return 0;
	}
}
