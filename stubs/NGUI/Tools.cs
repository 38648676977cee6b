// Replacement for the NGUI toolkit (2.x), written from the game's callers: NGUITools, BetterList, Localization.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	/// <summary>A copy of the prefab as a child of parent, at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		GameObject child = new GameObject("Sprite");
		child.transform.SetParent(go.transform, false);
		child.layer = go.layer;
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static void AdjustDepth(GameObject go, int adjustment)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += adjustment;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			foreach (T c in t.gameObject.GetComponents<T>()) return c;
		return null;
	}

	/// <summary>The colour written as six hex digits (RRGGBB) at offset.</summary>
	public static Color ParseColor(string text, int offset)
	{
		int r = int.Parse(text.Substring(offset, 2), NumberStyles.HexNumber);
		int g = int.Parse(text.Substring(offset + 2, 2), NumberStyles.HexNumber);
		int b = int.Parse(text.Substring(offset + 4, 2), NumberStyles.HexNumber);
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	/// <summary>Fits the object's box collider around its widgets.</summary>
	public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}

/// <summary>A growable array whose buffer the callers read directly.</summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 32 : size * 2);
		buffer[size++] = item;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

/// <summary>Keeps the chosen language in the player prefs; the game's own tables do the translating.</summary>
public class Localization
{
	static Localization mInstance;

	public static Localization instance { get { return mInstance ?? (mInstance = new Localization()); } }

	public string currentLanguage
	{
		get { return PlayerPrefs.GetString("Language", "English"); }
		set { PlayerPrefs.SetString("Language", value); }
	}
}
