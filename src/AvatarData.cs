using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One avatar of the stage index (see StageScript.ConstructIndex): the node is named after the
/// avatar, its "animation" child groups the clip names by prefix, and every other child is an
/// item category folder ("prefix_category") holding mesh nodes whose children are texture files.
/// </summary>
public class AvatarData
{
	private const string CHARACTERS_FOLDER = "Assets/characters/";

	public string avatarName;
	public GameObject avatarObject;
	public XmlNodeList assetsData;
	public string baseFBXPath;
	public string[] categories;
	public List<string> animations = new List<string>();
	public Dictionary<string, Transform> boneInUse = new Dictionary<string, Transform>();
	public Dictionary<string, string> itemInUse = new Dictionary<string, string>();
	public Dictionary<string, string> meshInUse = new Dictionary<string, string>();
	public Dictionary<string, Renderer> smrInUse = new Dictionary<string, Renderer>();

	private XmlNode animationNode;
	private Dictionary<string, XmlNode> categoryNodes = new Dictionary<string, XmlNode>();

	public AvatarData(XmlNode node)
	{
		avatarName = node.Name;
		assetsData = node.ChildNodes;
		baseFBXPath = CHARACTERS_FOLDER + avatarName + "/" + avatarName + "/" + avatarName + ".fbx";

		List<string> categoryNames = new List<string>();
		foreach (XmlNode child in node.ChildNodes)
		{
			if (child.Name == StageScript.ANIMATION_NODE)
			{
				animationNode = child;
				foreach (XmlNode group in child.ChildNodes)
				{
					foreach (XmlNode clip in group.ChildNodes)
					{
						animations.Add(clip.Name);
					}
				}
			}
			else
			{
				string categoryName = child.Name.Split('_')[1];
				categoryNames.Add(categoryName);
				categoryNodes[categoryName] = child;
			}
		}
		categories = categoryNames.ToArray();
	}

	public List<string> GetAnimCategory()
	{
		List<string> groups = new List<string>();
		if (animationNode != null)
		{
			foreach (XmlNode group in animationNode.ChildNodes)
			{
				groups.Add(group.Name);
			}
		}
		return groups;
	}

	public List<string> GetAnimArr(string category)
	{
		List<string> clips = new List<string>();
		if (animationNode != null)
		{
			foreach (XmlNode group in animationNode.ChildNodes)
			{
				if (group.Name == category)
				{
					foreach (XmlNode clip in group.ChildNodes)
					{
						clips.Add(clip.Name);
					}
				}
			}
		}
		return clips;
	}

	/// <summary>
	/// "None" first, then one entry per texture: the third and fourth '_' fields of its file name
	/// ("male_top_shirt_red.png" gives "shirt_red.png").
	/// </summary>
	public List<string> GetItemArr(string category)
	{
		List<string> items = new List<string>();
		items.Add("None");
		XmlNode categoryNode;
		if (categoryNodes.TryGetValue(category, out categoryNode))
		{
			foreach (XmlNode meshNode in categoryNode.ChildNodes)
			{
				foreach (XmlNode textureNode in meshNode.ChildNodes)
				{
					string[] parts = textureNode.Name.Split('_');
					if (parts.Length >= 4)
					{
						items.Add(parts[2] + "_" + parts[3]);
					}
				}
			}
		}
		return items;
	}

	public string GetMeshPath(string category, string meshName)
	{
		return CategoryFolder(category) + meshName + "/" + meshName + ".fbx";
	}

	public string GetTexturePath(string category, string meshName, string textureName)
	{
		return CategoryFolder(category) + meshName + "/textures/" + textureName;
	}

	private string CategoryFolder(string category)
	{
		return CHARACTERS_FOLDER + avatarName + "/" + categoryNodes[category].Name + "/";
	}
}
