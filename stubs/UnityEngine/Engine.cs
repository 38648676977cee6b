// Stand-in for the Unity engine: the player loop (frames, lifecycle messages, coroutines, Invoke,
// Destroy, Instantiate, levels, placeholders for editor-made content). The Player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested;

		/// <summary>Runs at the end of each frame, before destroys: the input stand-in hooks in here.</summary>
		public static event Action FrameEnded;

		/// <summary>Runs when a level replaces the loaded one, after its objects are gone and before the new level's root is made.</summary>
		public static event Action LevelLoading;

		/// <summary>Removes every object and pending work, as a new player start.</summary>
		public static void Reset()
		{
			// A second pass takes what OnDestroy made during the first (a singleton asked for again).
			for (int pass = 0; pass < 2; pass++) foreach (GameObject go in roots.ToList()) DestroyNow(go);
			roots.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); endOfFrame.Clear();
			pendingLevel = null; QuitRequested = false; Application.logCallback = null;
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
			foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Live()) Call(mb, "Update");
			RunCoroutines(c => !(c.waiting is WaitForEndOfFrame));
			RunInvokes();
			foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in Live()) Call(mb, "OnGUI");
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
		/// gives the other threads (sockets, HTTP) a millisecond, so the game's own timeouts, counted
		/// in frames, don't run out before a local answer can arrive.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Tick(); System.Threading.Thread.Sleep(1); }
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

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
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
			return Placeholder(name.Substring(name.LastIndexOf('/') + 1), null);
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
			}
			return t;
		}

		/// <summary>Gives a component on a placeholder blank objects for the fields the editor would have set
		/// (also inside a [Serializable] class field that holds such fields, which Unity always makes), each in a
		/// group of its own as in a made scene; arrays of them are empty.</summary>
		internal static void FillPlaceholders(Component c) { FillFields(c, c); }

		static void FillFields(object o, Component owner)
		{
			if (placeholderDepth > 5) return;
			placeholderDepth++;
			try
			{
				for (Type t = o.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsDefined(typeof(NonSerializedAttribute))) continue;
						if (f.FieldType.IsAbstract) continue;
						object value = f.GetValue(o);
						if (IsReferenceGroup(f.FieldType) && o.GetType().Assembly == f.FieldType.Assembly)
						{
							if (value == null) f.SetValue(o, value = Activator.CreateInstance(f.FieldType));
							FillFields(value, owner);
						}
						if (value != null) continue;
						// Unity makes a serialized array or list that the editor left empty.
						if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
						if (!IsReference(f.FieldType)) continue;
						GameObject go = Placeholder(f.Name, Placeholder(f.Name + "Group", owner.transform).transform);
						Type made = PlaceholderType(new[] { owner }, f.FieldType) ?? f.FieldType;
						f.SetValue(o, f.FieldType == typeof(GameObject) ? go : (object)(go.GetComponents(made).FirstOrDefault() ?? go.AddComponent(made)));
					}
				if (placeholderDepth == 1 && o == owner) AddButtonPlaceholders(owner);
			}
			finally { placeholderDepth--; }
		}

		static bool IsReferenceGroup(Type type)
		{
			return type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
				&& type.GetFields().Any(f => IsReference(f.FieldType));
		}

		static bool IsReference(Type type) { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }

		static readonly string[] engineMessages = { "OnEnable", "OnDisable", "OnDestroy", "OnGUI", "OnApplicationPause", "OnApplicationQuit", "OnApplicationFocus", "OnClick", "OnPress", "OnDrag", "OnDrop", "OnHover", "OnSelect", "OnSubmit", "OnLevelWasLoaded" };

		/// <summary>
		/// The game's screens take a button's click as a UI event that their HandleUIEvent turns into a call of
		/// their public On&lt;ButtonName&gt;(); a placeholder screen gets a blank button (a collider named
		/// ButtonName) for each such method of its own.
		/// </summary>
		static void AddButtonPlaceholders(Component c)
		{
			if (c.GetType().GetMethod("HandleUIEvent") == null) return;
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (!m.Name.StartsWith("On") || m.Name.Length < 3 || !char.IsUpper(m.Name[2]) || m.GetParameters().Length > 0 || m.IsSpecialName || engineMessages.Contains(m.Name)) continue;
				string button = m.Name.Substring(2);
				if (c.transform.children.Any(ch => ch.name == button)) continue;
				Placeholder(button, c.transform).AddComponent<BoxCollider>();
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
				Component copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				copy.gameObject = go;
				if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.enabledCalled = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map);
			return go;
		}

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
			Type t = FindType(name) ?? FindType(name + "Scene");
			if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t)) root.AddComponent(t);
			foreach (GameObject go in SceneObjects().ToList())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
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
