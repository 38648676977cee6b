// Stand-in for the Unity engine: the built-in components and assets. Art, sound and meshes are blank;
// animations and sounds keep their playing state over the stand-in's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material(new Shader());
		/// <summary>
		/// Material and sharedMaterial are one and the same here, where Unity's material gives the
		/// renderer its own copy of the shared one.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		/// <summary>
		/// Only one material is kept here: the getter always gives a one-element array and the
		/// setter keeps only the first, where Unity keeps every slot.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		/// <summary>
		/// A box at the object's position sized by its lossy scale, where Unity gives the world
		/// bounds of the drawn mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		/// <summary>
		/// Being enabled and active is enough here, where Unity counts a renderer visible only when
		/// some camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Bounds localBounds;
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh, sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		public void RecalculateNormals() { }
		public void Optimize() { }

		/// <summary>Appends each mesh's vertices, placed by its matrix, and its triangles.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				int first = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
				u.AddRange(c.mesh.uv);
				t.AddRange(c.mesh.triangles.Select(i => i + first));
			}
			vertices = v.ToArray(); uv = u.ToArray(); triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Shader : Object
	{
		public int maximumLOD = -1;
		public bool isSupported { get { return true; } }
		public int renderQueue = 2000;

		/// <summary>
		/// Any name gives a new shader here, where Unity gives null for a name it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public TextureFormat format = TextureFormat.RGBA32;
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Gives an empty array here, where Unity encodes the texture's pixels as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public enum TextureFormat { Alpha8, ARGB4444, RGB24, RGBA32, ARGB32, RGB565, RGBA4444, PVRTC_RGB2, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4 }

	public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, RGB565, ARGB4444, Default = 7 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Cubemap : Texture { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public bool SetPass(int pass) { return true; }
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;

		public Material(Shader shader) { this.shader = shader; }

		/// <summary>
		/// Only _Color, and _MainTex below, are kept; SetFloat and SetVector drop their values,
		/// where Unity stores every property.
		/// </summary>
		public void SetColor(string name, Color value) { if (name == "_Color") color = value; }
		public void SetFloat(string name, float value) { }
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
		public void SetVector(string name, Vector4 value) { }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		/// <summary>A scene has its main camera: with none tagged so, the first enabled camera whose projection the code shaped
		/// as a 3D view stands for the one the editor tagged (the duel's player camera); with none, a placeholder one.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				Camera shaped = go == null || go == StandIn.Engine.fallbackCamera ? allCameras.FirstOrDefault(c => c.projectionSet != null && !c.orthographic) : null;
				if (shaped != null) return shaped;
				if (go == null) { go = StandIn.Engine.fallbackCamera = StandIn.Engine.Placeholder("Main Camera", null); go.tag = "MainCamera"; }
				return go.GetComponent<Camera>();
			}
		}
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		/// <summary>
		/// The camera's rect is ignored, so pixel sizes and viewport conversions here always span
		/// the whole screen, unlike Unity's.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		float aspectSet;
		/// <summary>The screen's width over its height, unless the code sets one.</summary>
		public float aspect { get { return aspectSet > 0f ? aspectSet : (float)Screen.width / Screen.height; } set { aspectSet = value; } }
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		Matrix4x4? projectionSet;
		/// <summary>The projection the camera's rays and screen points go through: the one the code set (an off-centre one
		/// shifts the picture), else the one its field of view, aspect and clip planes make.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (projectionSet != null) return projectionSet.Value;
				float f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				Matrix4x4 m = Matrix4x4.zero;
				m[0, 0] = f / aspect; m[1, 1] = f; m[2, 2] = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane);
				m[2, 3] = -2f * farClipPlane * nearClipPlane / (farClipPlane - nearClipPlane); m[3, 2] = -1f;
				return m;
			}
			set { projectionSet = value; }
		}

		public void ResetProjectionMatrix() { projectionSet = null; }
		public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }

		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; orthographicSize = other.orthographicSize;
			depth = other.depth; aspect = other.aspect; orthographic = other.orthographic; cullingMask = other.cullingMask; backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags; rect = other.rect; projectionSet = other.projectionSet;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }

		// A pinhole camera looking along the transform's forward, through its projection (the view's x and y over the
		// depth z, shifted by the projection's off-centre terms).
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = transform.InverseTransformPoint(p);
			if (orthographic) return new Vector3(Screen.width / 2f + v.x / orthographicSize * Screen.height / 2f, Screen.height / 2f + v.y / orthographicSize * Screen.height / 2f, v.z);
			Matrix4x4 m = projectionMatrix;
			float z = v.z == 0f ? 1e-5f : v.z;
			return new Vector3((m[0, 0] * v.x / z - m[0, 2] + 1f) * Screen.width / 2f, (m[1, 1] * v.y / z - m[1, 2] + 1f) * Screen.height / 2f, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			if (orthographic) return transform.TransformPoint(new Vector3((s.x - Screen.width / 2f) * orthographicSize * 2f / Screen.height, (s.y - Screen.height / 2f) * orthographicSize * 2f / Screen.height, s.z));
			Matrix4x4 m = projectionMatrix;
			return transform.TransformPoint(new Vector3((s.x * 2f / Screen.width - 1f + m[0, 2]) * s.z / m[0, 0], (s.y * 2f / Screen.height - 1f + m[1, 2]) * s.z / m[1, 1], s.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		/// <summary>
		/// The ray starts at the camera's position here, where Unity starts it on the near clip
		/// plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s) { Vector3 o = transform.position; return new Ray(o, ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - o); }
	}

	public static class GeometryUtility
	{
		/// <summary>The six planes (left, right, bottom, top, near, far) of the camera's view, normals inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Transform t = cam.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			float v = cam.fieldOfView * Mathf.Deg2Rad / 2f, h = Mathf.Atan(Mathf.Tan(v) * cam.aspect);
			return new[] {
				new Plane(Quaternion.AngleAxis(-h * Mathf.Rad2Deg, u) * r, p), new Plane(Quaternion.AngleAxis(h * Mathf.Rad2Deg, u) * -r, p),
				new Plane(Quaternion.AngleAxis(v * Mathf.Rad2Deg, r) * u, p), new Plane(Quaternion.AngleAxis(-v * Mathf.Rad2Deg, r) * -u, p),
				new Plane(f, p + f * cam.nearClipPlane), new Plane(-f, p + f * cam.farClipPlane) };
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds b)
		{
			foreach (Plane pl in planes)
			{
				Vector3 far = b.center + new Vector3(pl.normal.x >= 0f ? b.extents.x : -b.extents.x, pl.normal.y >= 0f ? b.extents.y : -b.extents.y, pl.normal.z >= 0f ? b.extents.z : -b.extents.z);
				if (pl.GetDistanceToPoint(far) < 0f) return false;
			}
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Unity's collider bounds are the world box around the collider's shape, not this box from
		/// position and scale.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box's rotation is ignored here, where Unity's bounds enclose the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f, emissionRate;
		public bool enableEmission = true;

		/// <summary>
		/// Play and Stop do nothing in this stub, where Unity starts and stops the system.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationBlendMode { Blend, Additive }

	public enum PlayMode { StopSameLayer, StopAll = 4 }

	public struct Keyframe
	{
		public float time, value;
	}

	/// <summary>A curve through its keys, straight between them and flat past the ends.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			// Unity blends between keys along their tangents, so its values between keys differ
			// from these straight lines unless the tangents are linear.
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		internal AnimationClip clipRef;
		public string name;
		public bool enabled;
		public float time, speed = 1f, weight, length;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public AnimationClip clip { get { return clipRef; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public void AddMixingTransform(Transform mix) { }
		public static implicit operator bool(AnimationState state) { return state != null; }
	}

	/// <summary>Keeps its clips as named states; Play marks one playing until its length has passed, unless it loops.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		float playStart;
		AnimationState playingState;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		/// <summary>A state by name; on a placeholder (art that isn't shipped) every name has a blank clip, as the editor gave one.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState found = states.FirstOrDefault(s => s.name == name);
				if (found == null && name != null && gameObject != null && gameObject.isPlaceholder) AddClip(new AnimationClip { name = name }, name);
				return found ?? states.FirstOrDefault(s => s.name == name);
			}
		}
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clipRef = clip, name = newName, length = clip.length, wrapMode = clip.wrapMode });
		}

		public bool isPlaying { get { return playingState != null && IsPlaying(playingState.name); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			if (s == null || s != playingState || !s.enabled) return false;
			WrapMode m = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
			return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || Time.time - playStart < s.length / Math.Max(0.0001f, Math.Abs(s.speed));
		}

		public bool Play() { return clip != null ? Play(clip.name) : states.Count > 0 && Play(states[0].name); }

		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			// Every state stops here whatever the mode, where Unity's StopSameLayer stops only
			// those on the played state's layer.
			foreach (AnimationState o in states) o.enabled = false;
			s.enabled = true;
			// Always rewinds here, where Unity leaves an already playing clip where it is.
			s.time = 0f;
			playingState = s;
			playStart = Time.time;
			return true;
		}

		/// <summary>
		/// The switch is instant here whatever fadeLength is, where Unity fades the weights over
		/// it.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public void Blend(string name) { AnimationState s = this[name]; if (s != null) s.enabled = true; }
		public void Blend(string name, float targetWeight, float fadeLength) { Blend(name); }
		/// <summary>
		/// Plays at once here, where Unity waits for the playing animations to end first.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public void Stop() { foreach (AnimationState s in states) s.enabled = false; playingState = null; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; if (s == playingState) playingState = null; } }
		public void Sample() { }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float started;

		public AudioClip clip;
		public bool loop, playOnAwake = true, mute;
		public float volume = 1f;

		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - started < clip.length); } }
		public void Play() { playing = true; started = Time.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Does nothing in this stub, where Unity plays the clip once at volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>Casts against the bounds of the enabled colliders of the active objects, nearest first; as in the engine, a
	/// collider that holds the ray's origin is not hit.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				if (!c.enabled) continue;
				Bounds b = c.bounds;
				Vector3 lo3 = b.min, hi3 = b.max, o3 = ray.origin;
				if (o3.x > lo3.x && o3.x < hi3.x && o3.y > lo3.y && o3.y < hi3.y && o3.z > lo3.z && o3.z < hi3.z) continue;
				float near = 0f, far = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-6f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				// The hit's normal is left zero here, where Unity gives the surface normal at the
				// hit point.
				if (!miss) hits.Add(new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) });
			}
			// Unity's RaycastAll gives its hits in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	/// <summary>
	/// The Android Java bridge: on the desktop player there is no Java side, so calls answer nothing: default values, and a
	/// blank Java object where one is asked for; where the Player gives a Java class a stand-in (Engine.JavaClasses), the
	/// stand-in's public method of the Java method's name answers.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		object javaSide;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		AndroidJavaObject(object javaSide, bool wrap) { this.javaSide = javaSide; }
		public void Call(string methodName, params object[] args) { Invoke<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Nothing<T>(); }
		public void CallStatic(string methodName, params object[] args) { Invoke<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
		public void Dispose() { }
		// A blank Java object asked of a class stands for an object of that class, whose stand-in may come later.
		T Nothing<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T); }

		T Invoke<T>(string methodName, object[] args)
		{
			if (javaSide == null && className != null) StandIn.Engine.JavaClasses.TryGetValue(className, out javaSide);
			System.Reflection.MethodInfo method = javaSide?.GetType().GetMethod(methodName);
			if (method == null) return Nothing<T>();
			object result = method.Invoke(javaSide, args);
			if (typeof(T) == typeof(AndroidJavaObject)) return result == null ? Nothing<T>() : (T)(object)new AndroidJavaObject(result, true);
			return result == null ? default(T) : (T)result;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
