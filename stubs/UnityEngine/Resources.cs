// Stand-in for the Unity engine: Resources (text files from a Resources folder beside the running
// program, placeholders for prefabs that aren't shipped), TextAsset and the asset cache (Caching).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string _text;

		internal TextAsset(string text) { _text = text; }

		public string text { get { return _text; } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A new player start (Engine.Reset) has loaded nothing yet: its prefabs are made from the tables it gives the engine.
		static Resources() { Engine.Resetting += loaded.Clear; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// A text file under Resources/ gives a TextAsset; any other path a GameObject or Object
		/// is asked for gives a blank prefab named after it (see Engine.Placeholder).
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (loaded.TryGetValue(path, out Object cached) && cached != null && systemTypeInstance.IsInstanceOfType(cached)) return cached;
			Object asset = null;
			foreach (string extension in textExtensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) { asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) }; break; }
			}
			if (asset == null && (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))) asset = PlaceholderPrefab(Path.GetFileName(path), path);
			if (asset is GameObject prefab && Engine.LevelPlaces.TryGetValue(path, out Vector3[] place)) { prefab.transform.position = place[0]; prefab.transform.eulerAngles = place[1]; }
			if (asset == null || !systemTypeInstance.IsInstanceOfType(asset)) return null;
			loaded[path] = asset;
			return asset;
		}

		static GameObject PlaceholderPrefab(string name, string path)
		{
			Engine.creatingAsset = true;
			try
			{
				GameObject go = new GameObject(name) { isPlaceholder = true };
				// What the prefab held, as Engine.LevelContents gives it by the prefab's path: children with a component each
				// (and the tag that a " tag=TAG" gives), where Engine.LevelPlaces puts them and as large as it says.
				if (Engine.LevelContents.TryGetValue(path, out string[] held))
					foreach (string entry in held)
					{
						string[] words = entry.Split(" tag=");
						GameObject child = Engine.Placeholder(words[0].Split('/')[0], go.transform);
						if (Engine.LevelPlaces.TryGetValue(path + "/" + child.name, out Vector3[] place)) { child.transform.localPosition = place[0]; child.transform.localEulerAngles = place[1]; }
						if (place != null && place.Length > 2) child.transform.localScale = place[2];
						if (words.Length > 1) child.tag = words[1];
						child.AddComponent(Engine.FindType(words[0].Split('/')[^1]));
					}
				// An NGUI button, or a list's row (an ...Item), is an object with a collider that takes the touch.
				if (name.Contains("Button") || name.EndsWith("Item")) go.AddComponent<BoxCollider>();
				foreach (string typeName in new[] { name, name + "ViewController", name + "Controller" })
				{
					Type t = Engine.FindType(typeName);
					// A class the game derives from is left out: the editor set one of them, or the code adds it.
					if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.Assembly.GetTypes().Any(s => s.BaseType == t)) { go.AddComponent(t); break; }
				}
				if (Engine.PrefabContents.TryGetValue(path, out string[] contents))
					foreach (string[] words in contents.Select(entry => entry.Split(' ')))
					{
						go.AddComponent(Engine.FindType(words[0]));
						foreach (string assignment in words.Skip(1)) Engine.SetSerialized(go, assignment);
					}
				return go;
			}
			finally { Engine.creatingAsset = false; }
		}

		/// <summary>An editor-only load: a player build finds nothing.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }

		/// <summary>Loaded assets are blank and hold nothing, so there is nothing to free.</summary>
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	/// <summary>The asset bundle cache: always ready, and nothing is kept in it.</summary>
	public static class Caching
	{
		public static bool ready { get { return true; } }

		public static bool CleanCache() { return true; }
	}
}
