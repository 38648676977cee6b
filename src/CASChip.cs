/*
 * Displays a chip whose denomination selects its material. The material is built from one of the
 * texture fields and cached statically per value, so all chips of a value share it. Chips are
 * cloned from a template under a shared pool root, and GoTo animates a chip onto a target
 * transform and destroys it on arrival.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Reflection;

public class CASChip : HNBaseBehaviour {
	#region properties
	private CASChipValue chipValue;
	public CASChipValue Value
	{
		get 
		{
			return chipValue;
		}
		set
		{
			chipValue = value;
			UpdateTexture();
		}
	}
	#endregion
	
	#region variables
	/// <summary>
	/// The cache is shared by every chip, so the texture comes from whichever instance first asks
	/// for a value.
	/// </summary>
	private static Dictionary<CASChipValue, Material> ChipValueToMaterialMap = new Dictionary<CASChipValue, Material>();
	public Texture2D textureForValueTen;
	public Texture2D textureForValueTwentyFive;
	public Texture2D textureForValueFifty;
	public Texture2D textureForValueOneHundred;
	public Texture2D textureForValueFiveHundred;
	public Texture2D textureForValueOneThousand;
	public Texture2D textureForValueFiveThousand;
	public Texture2D textureForValueFiftyThousand;
	public Texture2D textureForValueOneHundredThousand;
	public Texture2D textureForValueFiveHundredThousand;
	
	private static Transform gChipsParent = null;
	private static Transform chipsParent {
		get {
			if (gChipsParent == null) {
				// The root is created lazily the first time a chip is cloned, so all moveable
				// chips share one root.
				GameObject go = new GameObject("ChipsPool");
				gChipsParent = go.transform;
			}
			
			return gChipsParent;
		}
	}
	
	#endregion
	
	void Start()
	{
		UpdateTexture();
	}
	
	public static CASChip CreateMoveableChip(CASChipValue chipValue, CASChip template)
	{
		// The clone spawns below the scene and is then re-parented; the template's local position
		// and rotation are copied under the new parent.
		GameObject go = (GameObject) GameObject.Instantiate(template.gameObject, new Vector3(0, -10, 0), Quaternion.identity);
		go.transform.parent = chipsParent;
		go.transform.localPosition = template.transform.localPosition;
		go.transform.localRotation = template.transform.localRotation;
		go.name = "Chip (" + (int)chipValue + ")";
		
		CASChip chip = go.GetComponent<CASChip>();
		chip.Value = chipValue;
		
		return chip;
	}

	private void UpdateTexture() {
		if (Value != CASChipValue.Invalid) {
			renderer.material = GetMaterialForChipValue(Value);
		}
	}
	
	// Smoothly move a chip into a new position
	public IEnumerator GoTo(Transform destination, float animTimeSecs = 1.0f)
	{
		float progress = 0.0f;
		
		while (progress < 1.0f) {
			// Each frame lerps from the current pose, so the movement eases out; once progress
			// reaches 1, the lerp lands exactly on the destination.
			progress += Time.deltaTime / animTimeSecs;
			transform.position = Vector3.Lerp(transform.position, destination.position, progress);
			transform.localScale = Vector3.Lerp(transform.localScale, destination.localScale, progress);
			transform.rotation = Quaternion.Lerp(transform.rotation, destination.rotation, progress);
			
			yield return new WaitForEndOfFrame();
		}
		// Delete the chip since gotoing is always the last thing we do
		Destroy(gameObject);
	}
	
	#region helperfunctions
	private Material GetMaterialForChipValue(CASChipValue value)
	{
		if (!ChipValueToMaterialMap.ContainsKey(value)) {
			// use reflection to read texture variables by type name
			FieldInfo valueField = typeof(CASChip).GetField("textureForValue" + Value);
			if (valueField == null) {
				CASDebug.LogError("No field name of " + ("textureForValue" + Value));
			}
			
			Texture2D tex = (Texture2D) valueField.GetValue(this);
			Material result = new Material(Shader.Find("Mobile/Unlit (Supports Lightmap)"));
			result.mainTexture = tex;
			
			ChipValueToMaterialMap[value] = result;
		}
		
		return ChipValueToMaterialMap[value];
	}
	#endregion
}
