// Stand-in for the Unity engine: time, application and levels, logging, screen, PlayerPrefs,
// Resources, yield instructions, IMGUI and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Always the Linux player here, where Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; } = -1;
		public static int targetFrameRate = 30;
		public static string unityVersion { get { return "4.3.4f1"; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string persistentDataPath { get { return PlayerPrefs.Folder; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }
		/// <summary>
		/// Unity loads in the background; here Engine.LoadLevel is called before returning, and the
		/// operation's isDone turns true one frame after it was made.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadLevel(name, false); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { Engine.LoadLevel(name, true); return new AsyncOperation(); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Only logs the address, where Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// Unity passes every logged message to the handler given to RegisterLogCallback; in this
		/// stub only LogException does.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); Application.logCallback?.Invoke(exception.Message, System.Text.RegularExpressions.Regex.Replace(exception.StackTrace ?? "", @"(?m)^\s*at ", ""), LogType.Exception); }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	/// <summary>The desktop player's machine: no phone sensors, no graphics device.</summary>
	public static class QualitySettings
	{
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		/// <summary>
		/// Empty: the quality level never changes here, unlike Unity.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
		public static BlendWeights blendWeights = BlendWeights.FourBones;
	}

	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	/// <summary>Low-level drawing: nothing is drawn on the stand-in.</summary>
	public static class GL
	{
		public const int TRIANGLES = 4, QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get { return false; } }
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static readonly bool supportsAccelerometer, supportsVibration, supportsLocationService, supportsShadows, supportsRenderTextures, supportsImageEffects, supportsVertexPrograms;
		public static readonly string graphicsDeviceName = "None", graphicsDeviceVersion = "None";
		public static readonly int graphicsDeviceID, graphicsMemorySize, graphicsShaderLevel, graphicsPixelFillrate = -1, supportedRenderTargetCount;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	public static class Input
	{
		public static readonly Gyroscope gyro = new Gyroscope();
		public static Vector3 acceleration { get { return StandIn.Engine.Acceleration; } }
		public static bool multiTouchEnabled;
	}

	/// <summary>The 640x960 portrait screen the game is made for (its UI roots, aim spread and camera shaping).</summary>
	public static class Screen
	{
		/// <summary>
		/// Fixed whatever the window, where Unity reports the real screen's pixels.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	/// <summary>Key/value settings kept in a file in the working folder (Folder), written at each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string folder = Directory.GetCurrentDirectory();

		public static string Folder
		{
			get { return folder; }
			set { folder = value; values = null; }
		}

		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
					}
				return values;
			}
		}

		/// <summary>
		/// Every change rewrites the whole file, where Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction, IWaitable
	{
		internal int readyFrame = Time.frameCount + 1;

		public bool isDone { get { return Time.frameCount >= readyFrame; } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	/// <summary>Unity's built-in layers keep their numbers; every other name gets the next free layer from 8 on first use.</summary>
	public struct LayerMask
	{
		static readonly List<string> layerNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			// Unity gives -1 for a name not set up in the project; this stub gives -1 only once
			// all 32 layers are held.
			if (!layerNames.Contains(layerName)) { if (layerNames.Count == 32) return -1; layerNames.Add(layerName); }
			return layerNames.IndexOf(layerName);
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	/// <summary>Immediate-mode GUI buttons; a typed click on a button's text presses it in the next OnGUI pass.</summary>
	public static class GUILayout
	{
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { GUIInput.Shown(text); }
		public static bool Button(string text) { return GUIInput.Pressed(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUIInput.Pressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUIInput.Shown(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIInput.Shown(text); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIInput.Pressed(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUIInput.Pressed(text) ? !value : value; }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++) if (GUIInput.Pressed(texts[i])) return i;
			return selected;
		}
	}

	public class GUILayoutOption { }

	public class GUIStyle
	{
		public float fixedWidth;
		public static GUIStyle none { get { return new GUIStyle(); } }
		/// <summary>
		/// Unity looks the name up in the current skin; this stub ignores it and gives a blank
		/// style.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISkin
	{
		public GUIStyle verticalScrollbar = new GUIStyle();
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return GUIInput.Pressed(text); }
		public static bool Toggle(Rect position, bool value, string text) { return GUIInput.Pressed(text) ? !value : value; }
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static readonly GUISkin skin = new GUISkin();
		public static string TextField(Rect position, string text) { return text; }
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>The IMGUI side of the typed input: `click TEXT` on an OnGUI button, `show` of its texts.</summary>
	public static class GUIInput
	{
		static string pending;
		static readonly List<string> shown = new List<string>(), current = new List<string>();

		/// <summary>Asks for a press of the OnGUI button with this text in the next frame.</summary>
		public static void Click(string text) { pending = text; }

		/// <summary>The button and label texts of the last OnGUI pass.</summary>
		public static IList<string> Texts { get { return shown; } }

		internal static void Shown(string text) { current.Add(text); }

		internal static bool Pressed(string text)
		{
			current.Add(text);
			if (pending == null || pending != text) return false;
			pending = null;
			return true;
		}

		internal static void EndFrame()
		{
			shown.Clear();
			shown.AddRange(current);
			current.Clear();
		}
	}
}
