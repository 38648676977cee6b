/*
 * Saves and loads an OcclusionData, whose only field is a JSON string, as one XML document per
 * character name. The files live in a folder beside Unity's data folder. StoreToFile serializes
 * with XmlSerializer. LoadFromFile deserializes, decodes the JSON with MiniJSON into a Hashtable,
 * and places it in a newly created CharacterOcclusionData ScriptableObject.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


public class OcclusionData
{
	private const string FOLDER_NAME = "OcclusionData";

	/// <summary>
	/// プレイヤーを取り巻くオブジェクトのリスト
	/// </summary>
	public string jsonData;

	public OcclusionData() 
	{
	}

	public static string OcclusionDataRoot 
	{
		get
		{
			//Win32とAndroidとOSX、Unity上で動作するよう調整。
			string path = Application.dataPath + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + FOLDER_NAME;

			if(!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			path += Path.DirectorySeparatorChar;	
			return path;
		}
	}

	public static void StoreToFile(string characterName, OcclusionData data) 
	{
		StreamWriter sw;
		string path = OcclusionDataRoot + characterName;

		FileInfo info = new FileInfo(path);
		// CreateText replaces any existing file for this character.
		sw = info.CreateText();

		string xml = SerializeObject(data);
		sw.WriteLine(xml);
		sw.Close();
	}

	public static CharacterOcclusionData LoadFromFile(string characterName) 
	{
		CharacterOcclusionData ids = ScriptableObject.CreateInstance<CharacterOcclusionData>();
		string path = OcclusionDataRoot + characterName;

		if (File.Exists(path))
		{
			StreamReader sr = File.OpenText(path);
			// Only the first line is read. This matches the writer, since XmlTextWriter adds no
			// indentation or line breaks by default, as long as jsonData itself has no line
			// breaks.
			string xml = sr.ReadLine();
			OcclusionData data = DeserializeObject(xml) as OcclusionData;
			sr.Close();

			// A missing file skips this step, and the returned instance keeps its data field
			// unset.
			Hashtable json = MiniJSON.JsonDecode(data.jsonData) as Hashtable;
			ids.data = json;
		}

		return ids;
	}

	private static string SerializeObject(object pObject)
	{
		string xml = string.Empty;
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

		XmlSerializer xs = new XmlSerializer(typeof(OcclusionData));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

		xs.Serialize(xmlTextWriter, pObject);
		// The base stream is the MemoryStream created above, so ToArray gives the serialized
		// bytes, which are then decoded as UTF-8.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		xml = UTF8ByteArrayToString(memoryStream.ToArray());

		return xml;
	}

	private static object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(OcclusionData));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		// With a null resolver, external resources the XML refers to are not fetched.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(memoryStream, settings);
		return xs.Deserialize(reader);
	}

	private static string UTF8ByteArrayToString(byte[] bytes)
	{        

		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		string str = encoding.GetString(bytes);
		
		return str;
	}
	
	private static byte[] StringToUTF8ByteArray(string pXmlString)
	{
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		byte[] UTF8ByteArray = encoding.GetBytes(pXmlString);
		return UTF8ByteArray;
	}

}
