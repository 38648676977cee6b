// Stand-in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, Invoke,
// Destroy, Instantiate, levels, placeholders for editor-made content). The Player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> endOfFrame = new List<Action>();
		internal static bool creatingAsset;
		static string pendingLevel;
		static bool pendingAdditive;
		static int placeholderDepth;
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		internal static GameObject fallbackCamera;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested;

		/// <summary>What the accelerometer reads (Input.acceleration): the device lies flat, face up, until the Player tilts it.</summary>
		public static Vector3 Acceleration = new Vector3(0f, 0f, -1f);

		/// <summary>Runs at the end of each frame, before destroys: the input stand-in hooks in here.</summary>
		public static event Action FrameEnded;

		/// <summary>Runs when a level replaces the loaded one, after its objects are gone and before the new level's root is made.</summary>
		public static event Action LevelLoading;

		/// <summary>Runs when Reset has removed every object: the stand-ins drop what a new player start would not have.</summary>
		public static event Action Resetting;

		/// <summary>Removes every object and pending work, as a new player start.</summary>
		public static void Reset()
		{
			// A second pass takes what OnDestroy made during the first (a singleton asked for again).
			for (int pass = 0; pass < 2; pass++) foreach (GameObject go in roots.ToList()) DestroyNow(go);
			Resetting?.Invoke();
			roots.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); endOfFrame.Clear(); pendingWake.Clear();
			pendingLevel = null; QuitRequested = false; Application.logCallback = null; Acceleration = new Vector3(0f, 0f, -1f);
			Time.time = 0f; Time.frameCount = 0; Time.realtimeSinceStartup = 0f;
			Application.loadedLevelName = null; Application.loadedLevel = -1;
		}

		/// <summary>Runs one frame: Start, Update, coroutines, Invoke, LateUpdate, OnGUI, end of frame.</summary>
		public static void Tick()
		{
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameStep;
			Time.frameCount++;
			if (pendingLevel != null) DoLoadLevel();
			// What a Start makes starts too before the first Update, which only started components get.
			for (int pass = 0; pass < 5; pass++)
			{
				List<MonoBehaviour> fresh = Live().Where(mb => !mb.started).ToList();
				if (fresh.Count == 0) break;
				// As in the engine, one that an earlier Start turned off waits for its Start until it is on again.
				foreach (MonoBehaviour mb in fresh) if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "Update");
			RunCoroutines(c => !(c.waiting is WaitForEndOfFrame));
			RunInvokes();
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, "OnGUI");
			GUIInput.EndFrame();
			RunCoroutines(c => c.waiting is WaitForEndOfFrame);
			FrameEnded?.Invoke();
			foreach (Action a in endOfFrame.ToList()) { endOfFrame.Remove(a); a(); }
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
				if (d.Value <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
		}

		public static void Tick(int frames) { for (int i = 0; i < frames; i++) Tick(); }

		/// <summary>
		/// Runs frames until the condition holds or the frame budget runs out; tells which. Each frame
		/// gives the other threads (sockets, HTTP) a millisecond; while a WWW request is out, a frame
		/// lasts its step of real time, as in the Player, so the game's timeouts on it (counted in game
		/// time) don't run out before a local answer can arrive on a busy machine.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				long start = clock.ElapsedMilliseconds;
				Tick();
				do System.Threading.Thread.Sleep(1); while (WWW.InFlight > 0 && clock.ElapsedMilliseconds - start < FrameStep * 1000);
			}
			return condition();
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in Walk(root)) yield return go;
		}

		static IEnumerable<GameObject> Walk(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToList())
				foreach (GameObject g in Walk(c.gameObject)) yield return g;
		}

		static List<MonoBehaviour> Live()
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(m => m.enabled && !m.destroyed && m.awoken).ToList();
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			return methods[(type, name)] = LookUpMethod(type, name);
		}

		static MethodInfo LookUpMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) return m;
			}
			return null;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			if (mb.destroyed || mb.gameObject == null) return null;
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasArg || arg != null ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e && (name == "Start" || name == "OnLevelWasLoaded")) StartCoroutine(mb, e, null);
				return result;
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		// What the placeholders of editor-made content hold wakes once all of it is there, as a loaded scene does.
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
			if (placeholderDepth > 0) pendingWake.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool value)
		{
			if (value) Wake(mb);
			else if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<MonoBehaviour> all = Walk(go).Where(g => g.activeSelfFlag || g == go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.gameObject.activeInHierarchy && now) continue;
				if (now) Wake(mb);
				else
				{
					if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
					coroutines.RemoveAll(c => c.owner == mb);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component comp) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				coroutines.RemoveAll(r => r.owner == mb);
				invokes.RemoveAll(i => i.target == mb);
			}
			c.destroyed = true;
		}

		internal static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool path = name.Contains('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (!path ? go.name == name : PathOf(go).EndsWith(name.TrimStart('/')) && (!name.StartsWith("/") || PathOf(go) == name.TrimStart('/'))) return go;
			}
			// A level's root and a clone exist only once a level load or Instantiate made them.
			string last = name.Substring(name.LastIndexOf('/') + 1);
			return BuildLevels.Contains(last) || last.EndsWith("(Clone)") ? null : Placeholder(last, null);
		}

		static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		/// <summary>A blank object standing for editor-made content that no code made.</summary>
		public static GameObject Placeholder(string name, Transform parent)
		{
			GameObject go = new GameObject(name) { isPlaceholder = true };
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		internal static Transform PlaceholderAt(Transform from, string path)
		{
			Transform t = from;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => c.name == part);
				t = next != null ? next : Placeholder(part, t).transform;
				// One named after a handler of its screen (a button's Lock: OnLock) is a button of that handler.
				if (next == null && ScreenOf(t) is Component screen && Handlers(screen).Contains(part)) t.gameObject.AddComponent<BoxCollider>();
			}
			return t;
		}

		/// <summary>Gives a component on a placeholder blank objects for the fields the editor would have set
		/// (also inside a [Serializable] class field that holds such fields, which Unity always makes), each in a
		/// group of its own as in a made scene; arrays of them are empty.</summary>
		internal static void FillPlaceholders(Component c)
		{
			FillFields(c, c);
			if (placeholderDepth == 0) WakePending();
		}

		static void WakePending()
		{
			List<MonoBehaviour> made = pendingWake.ToList();
			pendingWake.Clear();
			foreach (MonoBehaviour mb in made) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void FillFields(object o, Component owner)
		{
			if (placeholderDepth > 5) return;
			placeholderDepth++;
			if (o == owner) filling.Add(owner);
			try
			{
				FieldInfo part = o == owner ? ButtonPart(owner.GetType()) : null;
				for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f == part ? 0 : 1))
					{
						// What the inspector doesn't show, the editor didn't set.
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector))) continue;
						if (f.FieldType.IsAbstract && !IsReference(f.FieldType)) continue;
						object value = f.GetValue(o);
						if (IsReferenceGroup(f.FieldType) && o.GetType().Assembly == f.FieldType.Assembly)
						{
							if (value == null) f.SetValue(o, value = Activator.CreateInstance(f.FieldType));
							string outer = groupName;
							groupName = f.Name;
							try { FillFields(value, owner); } finally { groupName = outer; }
						}
						if ((value == null || value is IList empty && empty.Count == 0) && EditorSet(o, f, owner)) continue;
						if (value != null) continue;
						// Unity never leaves a serialized string null.
						if (f.FieldType == typeof(string)) { f.SetValue(o, ""); continue; }
						// Nor a field of a serializable class of the game's.
						if (f.FieldType.IsSerializable && f.FieldType.IsClass && !f.FieldType.IsArray && f.FieldType.Assembly == o.GetType().Assembly && f.FieldType.GetConstructor(Type.EmptyTypes) != null) { f.SetValue(o, Activator.CreateInstance(f.FieldType)); continue; }
						// Unity makes a serialized array or list that the editor left empty.
						if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						// Sounds are blank: a list of them that the editor filled holds one blank sound.
						if (f.FieldType == typeof(AudioClip[])) f.SetValue(o, new[] { new AudioClip() });
						if (f.FieldType == typeof(AnimationCurve)) f.SetValue(o, new AnimationCurve());
						if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
						if (!IsReference(f.FieldType)) continue;
						// A collider field named as the engine's shortcut to the object's own collider is that collider.
						if (o == owner && f.Name == "collider" && typeof(Collider).IsAssignableFrom(f.FieldType)) { f.SetValue(o, owner.gameObject.GetComponents(f.FieldType).FirstOrDefault() ?? owner.gameObject.AddComponent(f.FieldType)); continue; }
						// A link back to the game's component that holds this one is that component, as the editor set it; so is a
						// link of the same name and class to one made already in the same screen (a field of the component's own),
						// but for one inside another object of the component's kind (a second table's).
						Component holder = IsStandIn(f.FieldType) ? null : Ancestors(owner).FirstOrDefault(a => a != owner && f.FieldType.IsInstanceOfType(a))
							?? (o != owner ? null : Walk(Ancestors(owner).Last().gameObject).Where(g => g.name == f.Name + "Group").SelectMany(g => g.transform.children)
								.SelectMany(c => c.gameObject.components).FirstOrDefault(c => c.GetType() == f.FieldType
									&& !Ancestors(c).Any(a => a != owner && (a.GetType().IsInstanceOfType(owner) || owner.GetType().IsInstanceOfType(a)))));
						if (holder != null) { f.SetValue(o, holder); continue; }
						// The editor links a field of a game's class to the object that a component holding this one has in
						// a field of that class (one HUD for a table and for the table's store), or is of that class (a HUD's scene).
						object linked = filling.Where(h => h != owner).Select(h => f.FieldType.IsInstanceOfType(h) ? h : LinkedTo(h, f.FieldType)).LastOrDefault(v => v != null);
						if (linked != null && f.FieldType.Assembly == o.GetType().Assembly && !IsButton(f))
						{
							f.SetValue(o, linked);
							continue;
						}
						// A game component that another class hands to this one is the code's to set.
						if (!IsStandIn(f.FieldType) && SetByOtherClass(f)) continue;
						// The UI root the editor linked is the root of the hierarchy the object stands in.
						if (f.FieldType == typeof(GameObject) && f.Name == "uiRoot") { f.SetValue(o, owner.transform.root.gameObject); continue; }
						if (LeftEmpty.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
						Type made = PlaceholderType(new[] { owner }, f.FieldType) ?? (AssignedByCode(f) ? null : ConcreteType(f.FieldType)) ?? f.FieldType;
						if (made.IsAbstract) continue;
						Transform parent = IsButton(f) && part != null && f != part ? ((part.GetValue(o) as GameObject)?.transform ?? (part.GetValue(o) as Component)?.transform ?? owner.transform) : owner.transform;
						// A field named ...Prefab links a prefab (a list's row, say): an asset, not an object of the scene.
						bool prefab = f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase), wasAsset = creatingAsset;
						creatingAsset |= prefab;
						GameObject go;
						string named = PlaceholderNames.GetValueOrDefault(f.DeclaringType.Name + "." + f.Name);
						// A name "A/B" is the child B of the object A that the component holds already.
						GameObject within = named != null && named.Contains('/') ? Walk(owner.gameObject).FirstOrDefault(g => g.name == named.Split('/')[0]) : null;
						try { go = within != null ? PlaceholderAt(within.transform, named.Substring(named.IndexOf('/') + 1)).gameObject : Placeholder(named ?? HandlerNamed(owner, f.Name, o == owner ? null : groupName) ?? f.Name, prefab ? null : Placeholder(f.Name + "Group", parent).transform); }
						finally { creatingAsset = wasAsset; }
						// An NGUI button or checkbox is an object with a collider that takes the touch.
						if (IsButton(f) && !(typeof(Collider).IsAssignableFrom(made))) go.AddComponent<BoxCollider>();
						f.SetValue(o, f.FieldType == typeof(GameObject) ? go : (object)(go.GetComponents(made).FirstOrDefault() ?? go.AddComponent(made)));
					}
				if (o == owner) { AddButtonPlaceholders(owner); AddNamedButtons(owner); AddFirstChildren(owner); }
				if (o == owner) WireInputs(owner);
			}
			finally
			{
				placeholderDepth--;
				if (o == owner) filling.Remove(owner);
			}
		}

		static readonly List<Component> filling = new List<Component>();

		static object LinkedTo(Component holder, Type type)
		{
			for (Type t = holder.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (f.FieldType == type && f.GetValue(holder) != null) return f.GetValue(holder);
			return null;
		}

		/// <summary>
		/// What the editor set on a prefab's field that neither the code nor the rules here tell, by "Class.field" (the
		/// component's class or a base class that declares the field): an object for each entry (one for a single field, one
		/// for each element of an array or list; a single field's further entries are objects inside its own, as a revolver's
		/// chamber holds its bullets), made as a placeholder is. An entry is the object's name (a path "A/B": B inside
		/// a new A), then the game's components it holds besides the field's type, "field=value" for their serialized fields
		/// and "@x,y,z" for where it stands, blank-separated.
		/// </summary>
		public static readonly Dictionary<string, string[]> EditorFields = new Dictionary<string, string[]>();

		static bool EditorSet(object o, FieldInfo f, Component owner)
		{
			string[] entries = null;
			for (Type t = o.GetType(); t != null && entries == null; t = t.BaseType) EditorFields.TryGetValue(t.Name + "." + f.Name, out entries);
			if (entries == null) return false;
			bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : list ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
			// A field named ...Prefab links prefabs: assets outside the scene, which the clones of the object that links them share.
			bool prefab = f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase), wasAsset = creatingAsset;
			creatingAsset |= prefab;
			Transform group = Placeholder(f.Name + "Group", prefab ? null : owner.transform).transform;
			IList made = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
			foreach (string entry in entries)
			{
				string[] words = entry.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				GameObject go = f.FieldType.IsArray || list || made.Count == 0 ? group.gameObject : (made[0] as GameObject ?? ((Component)made[0]).gameObject);
				foreach (string name in words[0].Split('/')) go = Placeholder(name, go.transform);
				foreach (string w in words.Skip(1).Where(w => !w.Contains('=') && !w.StartsWith("@"))) go.AddComponent(FindType(w));
				if (IsButton(f)) go.AddComponent<BoxCollider>();
				object item = type == typeof(GameObject) ? go : (object)(go.GetComponents(type).FirstOrDefault() ?? go.AddComponent(PlaceholderType(new[] { owner }, type) ?? type));
				foreach (string w in words.Skip(1).Where(w => w.Contains('='))) SetSerialized(go, w);
				foreach (string w in words.Where(w => w.StartsWith("@")))
				{
					float[] xyz = w.Substring(1).Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
					go.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
				}
				made.Add(item);
			}
			creatingAsset = wasAsset;
			if (f.FieldType.IsArray) { Array a = Array.CreateInstance(type, made.Count); made.CopyTo(a, 0); f.SetValue(o, a); }
			else f.SetValue(o, list ? made : made[0]);
			return true;
		}

		/// <summary>A serialized field that the editor set ("field=value") on the object's component that has it.</summary>
		internal static void SetSerialized(GameObject go, string assignment)
		{
			string[] kv = assignment.Split('=');
			FieldInfo set = go.components.SelectMany(c => Hierarchy(c.GetType())).Select(t => t.GetField(kv[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).FirstOrDefault(x => x != null);
			set.SetValue(go.components.First(c => set.DeclaringType.IsInstanceOfType(c)), Convert.ChangeType(kv[1], set.FieldType, System.Globalization.CultureInfo.InvariantCulture));
		}

		static IEnumerable<Type> Hierarchy(Type t) { for (; t != null; t = t.BaseType) yield return t; }
		/// <summary>
		/// The part of a view that holds its buttons: the GameObject or Transform field whose colliders its own
		/// AddUIEventListeners wires (ldfld of the field, then GetComponentsInChildren), or another of its methods (then
		/// GetComponentsInChildren of a collider type); null when it wires its own.
		/// </summary>
		static FieldInfo ButtonPart(Type type)
		{
			foreach (MethodInfo m in Hierarchy(type).TakeWhile(t => t.Assembly != typeof(Engine).Assembly)
				.SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(x => x.Name == "AddUIEventListeners" ? 0 : 1)))
			{
				Type t = m.DeclaringType;
				bool listeners = m.Name == "AddUIEventListeners" && m.GetParameters().Length == 0;
				byte[] il = m.GetMethodBody()?.GetILAsByteArray();
				for (int i = 0; il != null && i + 10 < il.Length; i++)
				{
					// The call may follow a one-byte argument (includeInactive: ldc.i4.0 or ldc.i4.1).
					int at = il[i + 5] == 0x16 || il[i + 5] == 0x17 ? i + 6 : i + 5;
					if (il[i] != 0x7B || il[at] != 0x6F && il[at] != 0x28) continue;
					try
					{
						FieldInfo f = t.Module.ResolveField(BitConverter.ToInt32(il, i + 1));
						MethodBase call = t.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1));
						if ((f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform)) && call.Name == "GetComponentsInChildren"
							&& (listeners || call.IsGenericMethod && typeof(Collider).IsAssignableFrom(call.GetGenericArguments()[0]))) return f;
					}
					catch (Exception) { }
				}
			}
			return null;
		}

		/// <summary>
		/// A component whose click handler (a method taking the touched GameObject) tells its buttons apart by one name
		/// prefix ("Button - ") and the word after it gets a blank button named so for each word the handler compares with
		/// ("Button - Send"), as the editor named them.
		/// </summary>
		static void AddNamedButtons(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.GetParameters().Length != 1 || m.GetParameters()[0].ParameterType != typeof(GameObject)) continue;
					byte[] il = m.GetMethodBody()?.GetILAsByteArray();
					List<string> literals = new List<string>();
					for (int i = 0; il != null && i + 4 < il.Length; i++)
					{
						if (il[i] != 0x72) continue;
						try { literals.Add(t.Module.ResolveString(BitConverter.ToInt32(il, i + 1))); }
						catch (Exception) { }
					}
					List<string> prefixes = literals.Select(l => Regex.Match(l, @"^(\w+) -\s?$")).Where(x => x.Success).Select(x => x.Groups[1].Value).Distinct().ToList();
					if (prefixes.Count != 1) continue;
					foreach (string word in literals.Where(l => Regex.IsMatch(l, "^[A-Z][a-z]+$")).Distinct())
					{
						string name = prefixes[0] + " - " + word;
						if (!c.transform.children.Any(x => x.name == name)) Placeholder(name, c.transform).AddComponent<BoxCollider>();
					}
				}
		}

		/// <summary>
		/// A component whose code takes the first T among its own children (GetComponentsInChildren&lt;T&gt;(...)[0] on itself:
		/// ldarg.0, an optional bool, the call, ldc.i4.0, ldelem) holds a blank child with a T, as the editor made it (a
		/// slider's sprite).
		/// </summary>
		static void AddFirstChildren(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					byte[] il = m.GetMethodBody()?.GetILAsByteArray();
					for (int i = 1; il != null && i + 6 < il.Length; i++)
					{
						if (il[i] != 0x28 && il[i] != 0x6F || il[i + 5] != 0x16 || il[i + 6] != 0x9A && il[i + 6] != 0xA3) continue;
						if (il[i - 1] != 0x02 && (i < 2 || il[i - 2] != 0x02 || il[i - 1] != 0x16 && il[i - 1] != 0x17)) continue;
						MethodBase call;
						try { call = t.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1)); }
						catch (Exception) { continue; }
						if (call.Name != "GetComponentsInChildren" || !call.IsGenericMethod) continue;
						Type wanted = call.GetGenericArguments()[0];
						if (!wanted.IsAbstract && c.gameObject.GetComponentsInChildren(wanted, true).Length == 0) Placeholder(wanted.Name, c.transform).AddComponent(wanted);
					}
				}
		}

		/// <summary>The names the editor gave the objects of some fields ("Class.field"), where the code finds them by a name of its own.</summary>
		public static readonly Dictionary<string, string> PlaceholderNames = new Dictionary<string, string>();

		/// <summary>Fields ("Class.field") that the editor left empty for the code to set.</summary>
		public static readonly HashSet<string> LeftEmpty = new HashSet<string>();

		static IEnumerable<Component> Ancestors(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				foreach (Component a in t.gameObject.components) yield return a;
		}

		static bool IsReferenceGroup(Type type)
		{
			return type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
				&& type.GetFields().Any(f => IsReference(f.FieldType));
		}

		static bool IsReference(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }

		static string groupName;

		static bool IsButton(FieldInfo f)
		{
			string type = f.FieldType.Name, name = f.Name.ToLowerInvariant();
			return type.Contains("Button") || type.Contains("Checkbox") || typeof(Collider).IsAssignableFrom(f.FieldType)
				|| f.FieldType == typeof(GameObject) && (name.EndsWith("button") || name.EndsWith("btn") || name.EndsWith("itemprefab"));
		}

		// A field that its class's own code sets (stfld, IL 0x7D and a field token) holds what the code makes.
		static bool AssignedByCode(FieldInfo field)
		{
			foreach (Type t in new[] { field.DeclaringType }.Concat(field.DeclaringType.GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public)))
				foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Cast<MethodBase>())
				{
					byte[] il = m.GetMethodBody()?.GetILAsByteArray();
					for (int i = 0; il != null && i + 4 < il.Length; i++)
					{
						if (il[i] != 0x7D) continue;
						try { if (t.Module.ResolveField(BitConverter.ToInt32(il, i + 1)) == field) return true; }
						catch (Exception) { }
					}
				}
			return false;
		}

		static HashSet<FieldInfo> setByOtherClass;

		// The fields that a class of the game sets on an object of another class (stfld, IL 0x7D and a field token).
		static bool SetByOtherClass(FieldInfo field)
		{
			if (setByOtherClass == null)
			{
				setByOtherClass = new HashSet<FieldInfo>();
				foreach (Type t in field.DeclaringType.Assembly.GetTypes())
					foreach (MethodBase m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Cast<MethodBase>())
					{
						byte[] il = m.GetMethodBody()?.GetILAsByteArray();
						for (int i = 0; il != null && i + 4 < il.Length; i++)
						{
							if (il[i] != 0x7D) continue;
							try
							{
								FieldInfo set = t.Module.ResolveField(BitConverter.ToInt32(il, i + 1));
								Type owner = set.DeclaringType;
								if (owner != t && owner != t.DeclaringType && !owner.IsAssignableFrom(t)) setByOtherClass.Add(set);
							}
							catch (Exception) { }
						}
					}
			}
			return setByOtherClass.Contains(field);
		}

		// An abstract field type that the code doesn't set takes the first of the classes that derive from it (by name) that can be made.
		static Type ConcreteType(Type type)
		{
			if (!type.IsAbstract) return null;
			return new[] { type.Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == type.Assembly.GetName().Name)))
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
				.Where(t => type.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).OrderBy(t => t.Name).FirstOrDefault();
		}

		/// <summary>
		/// The screen a component belongs to: the nearest component up the hierarchy that takes UI events (HandleUIEvent).
		/// </summary>
		static Component ScreenOf(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				foreach (Component s in t.gameObject.components)
					if (UIEventBase(s.GetType()) != null) return s;
			return null;
		}

		// The most basic class of the type that declares HandleUIEvent, or null.
		static Type UIEventBase(Type type)
		{
			Type found = null;
			for (Type t = type; t != null; t = t.BaseType)
				if (t.GetMethod("HandleUIEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) found = t;
			return found;
		}

		/// <summary>
		/// The button names a screen's code waits for: its own public On&lt;Name&gt;() or On&lt;Name&gt;(GameObject) handlers, the
		/// ones its classes introduce below the class that takes the UI events (server message handlers aside).
		/// </summary>
		static List<string> Handlers(Component screen)
		{
			Type bottom = UIEventBase(screen.GetType());
			return screen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => m.DeclaringType != bottom && bottom.IsAssignableFrom(m.DeclaringType) && m.GetBaseDefinition().DeclaringType == m.DeclaringType
					&& m.Name.StartsWith("On") && m.Name.Length > 2 && char.IsUpper(m.Name[2]) && !m.IsSpecialName && !m.Name.EndsWith("Message") && !engineMessages.Contains(m.Name)
					&& (m.GetParameters().Length == 0 || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject)))
				.Select(m => m.Name.Substring(2)).Distinct().ToList();
		}

		/// <summary>
		/// The editor named a button after the handler it calls: a placeholder for a field (or a field of a [Serializable]
		/// group) that a handler of the screen names, less a "Button", "Btn" or "Tab" ending, takes the handler's name.
		/// </summary>
		static string HandlerNamed(Component owner, string field, string group)
		{
			Component screen = ScreenOf(owner);
			if (screen == null) return null;
			List<string> handlers = Handlers(screen);
			foreach (string name in new[] { field, group })
			{
				if (name == null) continue;
				string bare = Regex.Replace(name, "(Button|Btn|Tab)$", "", RegexOptions.IgnoreCase);
				string found = handlers.FirstOrDefault(h => string.Equals(h, name, StringComparison.OrdinalIgnoreCase) || string.Equals(h, bare, StringComparison.OrdinalIgnoreCase))
					?? handlers.FirstOrDefault(h => bare.Length >= 8 && OneEditApart(h.ToLowerInvariant(), bare.ToLowerInvariant()));
				if (found != null) return found;
			}
			return null;
		}

		// Two names that one typo tells apart (a letter left out, added or changed).
		static bool OneEditApart(string a, string b)
		{
			if (Math.Abs(a.Length - b.Length) > 1 || a == b) return false;
			int i = 0;
			while (i < a.Length && i < b.Length && a[i] == b[i]) i++;
			return a.Substring(Math.Min(i + (a.Length >= b.Length ? 1 : 0), a.Length)) == b.Substring(Math.Min(i + (b.Length >= a.Length ? 1 : 0), b.Length));
		}

		static readonly string[] engineMessages = { "OnEnable", "OnDisable", "OnDestroy", "OnGUI", "OnApplicationPause", "OnApplicationQuit", "OnApplicationFocus", "OnClick", "OnPress", "OnDrag", "OnDrop", "OnHover", "OnSelect", "OnSubmit", "OnLevelWasLoaded" };

		/// <summary>
		/// The game's screens take a button's click as a UI event from their view controller, which their HandleUIEvent turns
		/// into a call of their On&lt;ButtonName&gt;(); a placeholder screen gets its view controller (the game's
		/// &lt;Screen&gt;ViewController, or &lt;Screen&gt; less "Scene", or the one its code casts to) and under it a blank button (a
		/// collider named ButtonName) for each such handler that no button stands for (a field's, one of its name with a "Button"
		/// ending, or a "Prefix - Name" one).
		/// </summary>
		static void AddButtonPlaceholders(Component c)
		{
			if (UIEventBase(c.GetType()) == null) return;
			Transform parent = c.transform;
			MemberInfo member = c.GetType().GetMember("viewController", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault();
			Type wanted = (member as FieldInfo)?.FieldType ?? (member as PropertyInfo)?.PropertyType;
			if (wanted != null && typeof(Component).IsAssignableFrom(wanted))
			{
				Component vc = (member as FieldInfo)?.GetValue(c) as Component;
				// Not the view controller of a panel of its own inside the screen (a board that takes its own UI events).
				if (vc == null || vc.destroyed) vc = c.gameObject.GetComponentsInChildren(wanted, true).FirstOrDefault(v => ScreenOf(v) == c);
				if (vc == null)
				{
					string screen = c.GetType().Name;
					Type made = new[] { screen + "ViewController", Regex.Replace(screen, "Scene$", "") + "ViewController" }.Select(FindType)
						.FirstOrDefault(t => t != null && wanted.IsAssignableFrom(t)) ?? PlaceholderType(c.gameObject, wanted);
					if (made != null) vc = c.gameObject.AddComponent(made);
				}
				if (vc != null) parent = vc.transform;
				// A view controller's OnClick that waits for a button by its name (a literal read after the clicked object's name) has it.
				if (vc != null) foreach (string name in NamesWaitedFor(vc.GetType())) if (!vc.transform.children.Any(t => t.name == name)) Placeholder(name, vc.transform).AddComponent<BoxCollider>();
			}
			List<string> names = Walk(c.gameObject).Select(g => g.name).ToList();
			foreach (string button in Handlers(c))
				if (!names.Contains(button) && !names.Contains(button + "Button") && !names.Any(n => n.EndsWith(" - " + button))) Placeholder(button, parent).AddComponent<BoxCollider>();
		}

		// The literals that OnClick(GameObject) loads (ldstr, IL 0x72) right after reading a name (a call of get_name).
		static List<string> NamesWaitedFor(Type type)
		{
			List<string> names = new List<string>();
			MethodInfo m = type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(GameObject) }, null);
			byte[] il = m?.GetMethodBody()?.GetILAsByteArray();
			for (int i = 0; il != null && i + 9 < il.Length; i++)
			{
				if (il[i] != 0x6F || il[i + 5] != 0x72) continue;
				try { if (type.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1)).Name == "get_name") names.Add(type.Module.ResolveString(BitConverter.ToInt32(il, i + 6))); }
				catch (Exception) { }
			}
			return names;
		}

		/// <summary>
		/// The editor wired an input to the handler that takes its text: for each public On&lt;Name&gt;Submit(string) of the
		/// component, the input of its &lt;name&gt;Input field (or a new input named so) shows the &lt;name&gt;Label field's label and
		/// sends its text there. Likewise a checkbox in its &lt;name&gt; field sends its state to its On&lt;Name&gt;Activate(bool).
		/// </summary>
		static void WireInputs(Component c)
		{
			Type input = FindType("UIInput");
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				Match check = Regex.Match(m.Name, "^On(\\w+)Activate$");
				if (check.Success && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(bool)
					&& c.GetType().GetField(char.ToLowerInvariant(check.Groups[1].Value[0]) + check.Groups[1].Value.Substring(1))?.GetValue(c) is Component checkbox
					&& checkbox.GetType().GetField("functionName") != null)
				{
					checkbox.GetType().GetField("eventReceiver").SetValue(checkbox, c.gameObject);
					checkbox.GetType().GetField("functionName").SetValue(checkbox, m.Name);
				}
				Match name = Regex.Match(m.Name, "^On(\\w+)Submit$");
				if (input == null || !name.Success || m.GetParameters().Length != 1 || m.GetParameters()[0].ParameterType != typeof(string)) continue;
				string field = char.ToLowerInvariant(name.Groups[1].Value[0]) + name.Groups[1].Value.Substring(1);
				Component box = c.GetType().GetField(field + "Input")?.GetValue(c) as Component ?? Placeholder(field + "Input", c.transform).AddComponent(input);
				object label = c.GetType().GetField(field + "Label")?.GetValue(c);
				if (label != null) input.GetField("label").SetValue(box, label);
				input.GetField("eventReceiver").SetValue(box, c.gameObject);
				input.GetField("functionName").SetValue(box, m.Name);
			}
		}

		/// <summary>
		/// The component a placeholder gets when the code asks it for a T it lacks: the subclass of T
		/// that the code of the components on it casts to (as the editor would have set it), else T
		/// itself when T can be made.
		/// </summary>
		internal static Type PlaceholderType(GameObject go, Type wanted) { return PlaceholderType(go.components.ToList(), wanted); }

		static Type PlaceholderType(IEnumerable<Component> owners, Type wanted)
		{
			if (!typeof(Component).IsAssignableFrom(wanted)) return null;
			foreach (Component c in owners)
				for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
					foreach (Type cast in CastTargets(t))
						if (cast != wanted && wanted.IsAssignableFrom(cast) && !cast.IsAbstract) return cast;
			return wanted.IsAbstract || wanted.IsInterface ? null : wanted;
		}

		static readonly Dictionary<Type, List<Type>> castTargets = new Dictionary<Type, List<Type>>();

		// The types named by castclass/isinst (IL 0x74/0x75 and a type token) in a class's own methods.
		static List<Type> CastTargets(Type type)
		{
			if (castTargets.TryGetValue(type, out List<Type> found)) return found;
			found = new List<Type>();
			foreach (MethodBase m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Cast<MethodBase>()
				.Concat(type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)))
			{
				byte[] il = m.GetMethodBody()?.GetILAsByteArray();
				if (il == null) continue;
				for (int i = 0; i + 4 < il.Length; i++)
				{
					if (il[i] != 0x74 && il[i] != 0x75) continue;
					try
					{
						Type t = type.Module.ResolveType(BitConverter.ToInt32(il, i + 1));
						if (!found.Contains(t)) found.Add(t);
					}
					catch (Exception) { }
				}
			}
			castTargets[type] = found;
			return found;
		}

		internal static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
			found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (Transform c in go.transform.children.ToList()) Collect(c.gameObject, type, includeInactive, found);
		}

		internal static void Send(GameObject go, string method, object value)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, value, value != null);
		}

		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		/// <summary>The game's type of that name, found in the loaded assemblies.</summary>
		public static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type cached)) return cached;
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic || a.FullName.StartsWith("System") || a.FullName.StartsWith("Microsoft")) continue;
				try { found = a.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsNested); } catch (ReflectionTypeLoadException) { }
				if (found != null) break;
			}
			if (found != null) typeCache[name] = found;
			return found;
		}

		// Instantiate: the clone's hierarchy and components, with references inside the original pointing into the clone.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (object o in map.Values.ToList()) if (o is Component c) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (GameObject g in Walk(copy).ToList())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
					if (g.activeInHierarchy) Wake(mb);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { activeSelfFlag = src.activeSelfFlag, tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			if (parent != null) { roots.Remove(go); parent.children.Add(t); SetParentField(t, parent); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = CopyComponent(c);
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.enabledCalled = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>
		/// A component's copy: a game class gets its own field initializers and what the engine serializes (public or
		/// [SerializeField] fields); the stand-ins' own classes are copied whole.
		/// </summary>
		static Component CopyComponent(Component c)
		{
			Component copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
			if (IsStandIn(c.GetType())) return copy;
			Component made = (Component)Activator.CreateInstance(c.GetType(), true);
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsStandIn(t) && (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute)))) continue;
					f.SetValue(made, f.GetValue(copy));
				}
			return made;
		}

		static bool IsStandIn(Type t) { return t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "NGUI" || t.Assembly.GetName().Name == "Plugins"; }

		static void SetParentField(Transform t, Transform parent)
		{
			typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent);
		}

		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				if (t.Assembly != typeof(Engine).Assembly || t == c.GetType()) RemapFields(c, t, map, 0);
		}

		// Unity copies the [Serializable] objects a component holds along with it: the clone gets its own, remapped likewise.
		static void RemapFields(object holder, Type t, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				object v = f.GetValue(holder);
				if (v == null) continue;
				if (map.TryGetValue(v, out object mapped)) f.SetValue(holder, mapped);
				else if ((v is Array || v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) && !IsStandIn(t) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
				{
					// A serialized array or list is the clone's own, its references pointing into the clone.
					System.Collections.IList list = v is Array a ? (System.Collections.IList)a.Clone() : (System.Collections.IList)Activator.CreateInstance(v.GetType(), v);
					for (int i = 0; i < list.Count; i++) if (list[i] != null && map.TryGetValue(list[i], out object item)) list[i] = item;
					f.SetValue(holder, list);
				}
				else if (depth < 2 && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && IsReferenceGroup(f.FieldType))
				{
					object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
					map[v] = copy;
					f.SetValue(holder, copy);
					for (Type n = v.GetType(); n != typeof(object); n = n.BaseType) RemapFields(copy, n, map, depth + 1);
				}
			}
		}

		// Levels
		internal static void LoadLevel(string name, bool additive)
		{
			pendingLevel = name;
			pendingAdditive = additive;
		}

		/// <summary>The build's levels in their build order (the level index); a level not listed is added at the end.</summary>
		public static readonly List<string> BuildLevels = new List<string>();

		/// <summary>
		/// What a level's scene holds, as the build's scenes did: the game's components by name on the level's root object,
		/// or "Object/Component" on an object of its own beside it (one named Main Camera is the scene's main camera). A
		/// level not listed holds the game's component named after it. A prefab that isn't shipped holds, by its Resources
		/// path, "Child/Component" entries (" tag=TAG" after one gives the child that tag).
		/// </summary>
		public static readonly Dictionary<string, string[]> LevelContents = new Dictionary<string, string[]>();

		/// <summary>What a prefab held that its name doesn't tell, by its path under Resources: the game's components by name, each
		/// followed by "field=value" for what the editor set on its serialized fields.</summary>
		public static readonly Dictionary<string, string[]> PrefabContents = new Dictionary<string, string[]>();

		/// <summary>Where an object of LevelContents, or one that the level's component links, stands, by "Level/Object" (a prefab's
		/// by its Resources path): its position, then its rotation (Euler angles); a prefab's child may add its scale.</summary>
		public static readonly Dictionary<string, Vector3[]> LevelPlaces = new Dictionary<string, Vector3[]>();

		/// <summary>The Java side that the Android Java bridge reaches, by Java class name: an object whose public methods answer the Java methods of their name.</summary>
		public static readonly Dictionary<string, object> JavaClasses = new Dictionary<string, object>();

		/// <summary>The player goes to the background (true) or comes back to the front (false): OnApplicationPause to every live behaviour.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnApplicationPause", paused, true);
		}

		static void DoLoadLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			if (!pendingAdditive)
				foreach (GameObject go in roots.ToList()) if (!go.keepOnLoad) DestroyNow(go);
			if (!pendingAdditive) LevelLoading?.Invoke();
			if (!BuildLevels.Contains(name)) BuildLevels.Add(name);
			Application.loadedLevelName = name;
			Application.loadedLevel = BuildLevels.IndexOf(name);
			GameObject root = Placeholder(name, null);
			// All that the level holds is there before any of it wakes.
			placeholderDepth++;
			try { MakeLevelContents(name, root); }
			finally { placeholderDepth--; }
			// What the level's own component links (a placeholder of the level, by name) stands where the scene put it.
			foreach (GameObject go in Walk(root).ToList())
				if (LevelPlaces.TryGetValue(name + "/" + go.name, out Vector3[] place) && go != root) Place(go, place);
			WakePending();
			foreach (GameObject go in SceneObjects().ToList())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
		}

		static void MakeLevelContents(string name, GameObject root)
		{
			if (!LevelContents.TryGetValue(name, out string[] contents))
			{
				Type t = FindType(name) ?? FindType(name + "Scene");
				if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t)) root.AddComponent(t);
				return;
			}
			foreach (string entry in contents)
			{
				string[] parts = entry.Split('/');
				GameObject holder = parts.Length == 1 ? root : Placeholder(parts[0], null);
				// The level's own main camera takes the place of the one that stood in while no level held one.
				if (holder.name == "Main Camera") { holder.tag = "MainCamera"; DestroyNow(fallbackCamera); }
				if (LevelPlaces.TryGetValue(name + "/" + holder.name, out Vector3[] place)) Place(holder, place);
				holder.AddComponent(FindType(parts[parts.Length - 1]));
			}
		}

		// A placed object, and what it holds, stands in the 3D world that the main camera shows.
		static void Place(GameObject go, Vector3[] place)
		{
			go.transform.position = place[0];
			go.transform.eulerAngles = place[1];
			go.inWorld = true;
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			CoroutineRun run = new CoroutineRun { owner = owner, methodName = methodName };
			run.stack.Push(routine);
			coroutines.Add(run);
			Step(run);
			return run;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<CoroutineRun, bool> which)
		{
			coroutines.RemoveAll(c => c.owner == owner && which(c));
		}

		static void RunCoroutines(Func<CoroutineRun, bool> which)
		{
			foreach (CoroutineRun run in coroutines.ToList())
			{
				if (!coroutines.Contains(run) || !which(run)) continue;
				if (run.owner.destroyed || !run.owner.gameObject.activeInHierarchy) { coroutines.Remove(run); continue; }
				if (!Ready(run.waiting)) continue;
				Step(run);
			}
		}

		static bool Ready(object waiting)
		{
			if (waiting is WaitForSeconds w) return Time.time >= w.until;
			if (waiting is CoroutineRun inner) return inner.done;
			if (waiting is IWaitable a) return a.isDone;
			return true;
		}

		static void Step(CoroutineRun run)
		{
			while (run.stack.Count > 0)
			{
				IEnumerator top = run.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; run.stack.Clear(); }
				if (!more) { if (run.stack.Count > 0) run.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { run.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
				run.waiting = y;
				if (y is CoroutineRun inner && inner.done) continue;
				return;
			}
			run.done = true;
			coroutines.Remove(run);
		}

		// Invoke
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToList())
			{
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
				if (!i.target.destroyed && i.target.gameObject.activeInHierarchy) Call(i.target, i.method);
			}
		}

		internal static void AtEndOfFrame(Action a) { endOfFrame.Add(a); }

		/// <summary>
		/// True when some component of the object answers a touch (OnPress/OnClick), as an NGUI widget on a screen does; a
		/// widget that stands in the 3D world (placed by the level, see LevelPlaces) is tapped by a finger, as a 3D object is.
		/// </summary>
		public static bool TakesTouch(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.inWorld) return false;
			return go.components.OfType<MonoBehaviour>().Any(m => FindMethod(m.GetType(), "OnClick") != null || FindMethod(m.GetType(), "OnPress") != null);
		}

		/// <summary>
		/// The 3D objects a finger can tap now: each enabled collider that takes no touch of its own, with the point on the
		/// screen where a tap's ray through the main camera hits it first.
		/// </summary>
		public static List<KeyValuePair<GameObject, Vector2>> TapTargets()
		{
			List<KeyValuePair<GameObject, Vector2>> found = new List<KeyValuePair<GameObject, Vector2>>();
			Camera cam = Camera.main;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
			{
				if (!c.enabled || TakesTouch(c.gameObject)) continue;
				Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
				if (p.z <= 0f || p.x < 0f || p.y < 0f || p.x > Screen.width || p.y > Screen.height) continue;
				if (Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider == c) found.Add(new KeyValuePair<GameObject, Vector2>(c.gameObject, new Vector2(Mathf.Round(p.x), Mathf.Round(p.y))));
			}
			return found;
		}
	}

	public class CoroutineRun : Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal bool done;

		internal bool Holds(IEnumerator e) { return stack.Contains(e); }
	}

	internal class InvokeEntry
	{
		public MonoBehaviour target;
		public string method;
		public float at, repeat;
	}

	/// <summary>Something a coroutine may wait on until it reports done (WWW, AsyncOperation).</summary>
	public interface IWaitable
	{
		bool isDone { get; }
	}
}
