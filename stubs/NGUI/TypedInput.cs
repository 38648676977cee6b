// Replacement for the NGUI toolkit: its touch input. Typed commands (the Player's `click`, `type`, `slide`, `show`,
// and the tests) reach the UI the way NGUI's camera delivers touches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace NGUI.StandIn
{
	public static class TypedInput
	{
		/// <summary>
		/// Touches the active object named so, or whose path ends with the given `A/B/C`: OnPress(true), selection,
		/// OnPress(false), OnClick, as NGUI sends them (UIEventListener and UICheckbox answer these messages). Objects with a
		/// collider come first, the top screen first. An object whose colliders are all off takes no touch, nor does a 3D
		/// object (a collider with nothing on it that answers a touch: a finger taps it, see Engine.TapTargets). With no such
		/// object, an OnGUI button of that text is pressed in the next frame. False when nothing took the click.
		/// </summary>
		public static bool Click(string nameOrPath)
		{
			// Objects of one path (the items of a list) are told apart as NAME#2, NAME#3... in the order `show` lists them.
			int nth = 1;
			int hash = nameOrPath.LastIndexOf('#');
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out nth)) nameOrPath = nameOrPath.Substring(0, hash);
			else nth = 1;
			GameObject go = Find(nameOrPath, g => !Is3D(g)).Where(Touchable).Skip(nth - 1).FirstOrDefault();
			if (go == null)
			{
				if (!GUIInput.Texts.Contains(nameOrPath)) return false;
				GUIInput.Click(nameOrPath);
				return true;
			}
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			UICamera.selectedObject = go;
			if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go != null) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>
		/// Types into the UIInput on the object named so (or on its children): selects it, sets its text (cut at maxChars)
		/// and submits it as the return key does. False when there is no such input.
		/// </summary>
		public static bool Type(string nameOrPath, string text)
		{
			UIInput input = Find(nameOrPath, g => g.GetComponentsInChildren<UIInput>().Length > 0).Where(Touchable)
				.Select(g => g.GetComponentsInChildren<UIInput>()[0]).FirstOrDefault();
			if (input == null) return false;
			input.selected = true;
			input.text = text;
			input.Submit();
			return true;
		}

		/// <summary>
		/// Drags the thumb of the slider on the object named so (or on its children) to a place between its ends (0 to 1), as
		/// NGUI's slider takes a drag: the value moves there and the slider sends OnSliderChange. False when there is no slider.
		/// </summary>
		public static bool Slide(string nameOrPath, float value)
		{
			UISlider slider = Find(nameOrPath, g => g.GetComponentsInChildren<UISlider>().Length > 0).Where(Touchable)
				.Select(g => g.GetComponentsInChildren<UISlider>()[0]).FirstOrDefault();
			if (slider == null) return false;
			slider.sliderValue = value;
			return true;
		}

		/// <summary>
		/// What a person would see: the texts of the active labels (not empty, not faded out or shrunk to nothing), then `[click] NAME` for each
		/// active object that takes touches, `[slide] NAME` for each slider, `[tap X Y] NAME` for each 3D object a finger can tap (Engine.TapTargets), then `[gui] TEXT` for the last OnGUI pass. The top screen comes first: the
		/// roots of the scene in the reverse order of their making, each root's objects in hierarchy order.
		/// </summary>
		public static List<string> Show()
		{
			List<GameObject> all = Ordered();
			List<string> lines = new List<string>();
			foreach (GameObject g in all)
				foreach (UILabel l in g.GetComponents<UILabel>())
					if (l.enabled && l.text.Trim().Length > 0 && Alpha(l) > 0f && Shown(g)) lines.Add(l.text);
			List<GameObject> clickable = all.Where(g => Touchable(g) && !Is3D(g) && (g.GetComponents<Collider>().Length > 0 || g.GetComponents<UIButton>().Length > 0 || g.GetComponents<UIEventListener>().Length > 0)).ToList();
			foreach (GameObject g in clickable)
			{
				List<GameObject> same = clickable.Where(o => PathOf(o) == PathOf(g)).ToList();
				lines.Add("[click] " + ShortName(g, clickable) + (same.Count > 1 && same[0] != g ? "#" + (same.IndexOf(g) + 1) : ""));
			}
			List<GameObject> sliders = all.Where(g => g.GetComponents<UISlider>().Length > 0 && Touchable(g)).ToList();
			foreach (GameObject g in sliders) lines.Add("[slide] " + ShortName(g, sliders));
			List<KeyValuePair<GameObject, Vector2>> taps = Engine.TapTargets();
			foreach (KeyValuePair<GameObject, Vector2> t in taps) lines.Add("[tap " + t.Value.x + " " + t.Value.y + "] " + ShortName(t.Key, taps.Select(o => o.Key).ToList()));
			foreach (string t in GUIInput.Texts) lines.Add("[gui] " + t);
			return lines;
		}

		static List<GameObject> Ordered()
		{
			List<GameObject> active = Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().ToList();
			List<Transform> roots = active.Select(g => g.transform.root).Distinct().Reverse().ToList();
			return roots.SelectMany(r => active.Where(g => g.transform.root == r)).ToList();
		}

		static IEnumerable<GameObject> Find(string nameOrPath, System.Func<GameObject, bool> which)
		{
			string path = nameOrPath.Trim().Trim('/');
			List<GameObject> found = Ordered().Where(g => Matches(g, path) && which(g)).ToList();
			return found.Where(g => g.GetComponents<Collider>().Length > 0).Concat(found.Where(g => g.GetComponents<Collider>().Length == 0));
		}

		static bool Is3D(GameObject g) { return g.GetComponents<Collider>().Length > 0 && !Engine.TakesTouch(g); }

		static bool Touchable(GameObject g)
		{
			Collider[] colliders = g.GetComponents<Collider>();
			return Shown(g) && (colliders.Length == 0 || colliders.Any(c => c.enabled));
		}

		// What is shrunk to nothing (a closed popup, scaled down), or stands in something that is, is not seen; a UI root (its
		// manualHeight) scales the UI to the screen.
		static bool Shown(GameObject g)
		{
			for (Transform t = g.transform; t != null; t = t.parent)
				if ((Mathf.Abs(t.localScale.x) <= 0.01f || Mathf.Abs(t.localScale.y) <= 0.01f)
					&& !t.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetField("manualHeight") != null)) return false;
			return true;
		}

		static float Alpha(UIWidget w)
		{
			float a = w.alpha;
			for (Transform t = w.transform; t != null; t = t.parent)
				foreach (UIPanel p in t.GetComponents<UIPanel>()) a *= p.alpha;
			return a;
		}

		public static bool Matches(GameObject g, string path) { return ("/" + PathOf(g)).EndsWith("/" + path); }

		static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

		// The name, or the shortest end of the path that tells it from the others listed.
		static string ShortName(GameObject g, List<GameObject> others)
		{
			string[] parts = PathOf(g).Split('/');
			for (int n = 1; n < parts.Length; n++)
			{
				string tail = string.Join("/", parts.Skip(parts.Length - n));
				if (others.Count(o => Matches(o, tail)) == 1) return tail;
			}
			return PathOf(g);
		}
	}
}
