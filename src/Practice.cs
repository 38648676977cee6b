/*
 * Creates the practice HUD from the NGUI/Practice prefab under the saloon scene on the first call
 * and returns that same object afterwards.
 */
using UnityEngine;

public class Practice : HNNGUIiHud
{
	static GameObject go;
	
	public static GameObject Open()
	{
		if (go == null) {
			go = NGUITools.AddChild(SaloonScene.instance.gameObject, Resources.Load("NGUI/Practice") as GameObject);
			go.transform.localPosition = new Vector3(-(10f - 2 * SaloonCharacterManager.POSITION_INTERVAL) + 3, -2f, 1.3f);
		}

		return go;
	}
}
