using System.Collections;
using UnityEngine;

/// <summary>
/// The occlusion table of one character, as OcclusionData.LoadFromFile decodes it.
/// </summary>
public class CharacterOcclusionData : ScriptableObject
{
	public Hashtable data;
}
