// Stand-in for the Unity engine: Application (scenes), Time, Input, Screen, PlayerPrefs, Resources, Debug,
// AsyncOperation and the UnityEngine.SceneManagement / UnityEngine.UI namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's player-side classes with fixed platform and screen values, scene loads run
	/// by the stub engine, input fed in by the host and prefs kept in a JSON file.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>
		/// Always Android in this stub, where Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static bool isLoadingLevel => Engine.pendingScene != null || Engine.loads.Exists(o => !o.isDone);
		/// Loaded at the end of the current frame.
		public static void LoadLevel(string name) => Engine.pendingScene = name;
		public static void LoadLevel(int index) => LoadLevel(Engine.SceneNames[index]);
		public static AsyncOperation LoadLevelAsync(string name) { AsyncOperation op = new AsyncOperation { scene = name }; Engine.loads.Add(op); return op; }
		public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(Engine.SceneNames[index]);
		public static void Quit() {
			foreach (MonoBehaviour b in Engine.behaviours.ToArray()) if (!b.destroyed && b.enableCalled) Messages.Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
		/// <summary>
		/// Only logs the URL; nothing is opened as it would be in Unity.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public class AsyncOperation : YieldInstruction {
		internal string scene;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		/// Loads over two frames to 0.9; holds there while activation is held back, then builds the scene.
		internal void Advance() {
			if (progress < 0.9f) { progress = Mathf.Min(0.9f, progress + 0.45f); return; }
			if (!allowSceneActivation) return;
			Engine.loads.Remove(this);
			Engine.LoadScene(scene);
			progress = 1; isDone = true;
		}
	}

	public static class Time {
		internal static float dt, realtime, levelStart, maxDelta = 1f / 3f;
		internal static bool inFixed;
		public static float time { get; internal set; }
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float smoothDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup => realtime;
		public static float timeSinceLevelLoad => time - levelStart;
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float maximumDeltaTime { get => maxDelta; set => maxDelta = value; }
		internal static void Reset() { dt = realtime = levelStart = 0; maxDelta = 1f / 3f; time = 0; smoothDeltaTime = 0; fixedDeltaTime = 0.02f; frameCount = 0; timeScale = 1; inFixed = false; }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Menu = 319
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase) : this() {
			this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase; tapCount = 1;
		}
	}

	/// Keys, mouse and touches as the host sets them; "down"/"up" last one frame.
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get; set; }
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetKey(string k) => GetKey(Parse(k));
		public static bool GetKeyDown(string k) => GetKeyDown(Parse(k));
		public static bool GetKeyUp(string k) => GetKeyUp(Parse(k));
		public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
		/// <summary>
		/// An unknown name gives false here, where Unity throws ArgumentException; names are
		/// matched as KeyCode names with spaces removed, so "left shift" works but Unity's "up"
		/// does not, and a digit string such as "1" parses as a raw enum number, not Alpha1.
		/// </summary>
		static KeyCode Parse(string k) => Enum.TryParse(k.Replace(" ", ""), true, out KeyCode c) ? c : KeyCode.None;

		public static void SetKey(KeyCode k, bool pressed) {
			if (pressed && held.Add(k)) down.Add(k);
			else if (!pressed && held.Remove(k)) up.Add(k);
		}
		public static void SetMouseButton(int b, bool pressed) => SetKey(KeyCode.Mouse0 + b, pressed);
		public static void SetMousePosition(Vector3 p) => mousePosition = p;
		public static void SetTouches(params Touch[] t) => touchList = t ?? new Touch[0];
		public static void ClearTouches() => touchList = new Touch[0];
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); touchList = new Touch[0]; mousePosition = Vector3.zero; multiTouchEnabled = true; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 960 by 640 here, not the real screen size as in Unity.
		/// </summary>
		public static int width => 960;
		public static int height => 640;
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}

	/// The phone's key/value store, kept as JSON (a string→value object) in PLAYERPREFS_FILE or
	/// ~/.zombie-sniper/playerprefs.json; read at first use and on Engine.Reset, written on Save and on quit.
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		internal static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != ""
			? p : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zombie-sniper", "playerprefs.json");
		static Dictionary<string, object> Data { get { if (data == null) Load(); return data; } }
		internal static void Load() {
			data = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					data[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
						: p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
		}
		public static void Save() {
			string dir = Path.GetDirectoryName(FilePath);
			if (dir != "") Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteAll() => Data.Clear();
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int def) => Data.TryGetValue(key, out object v) && v is int i ? i : def;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float def) => Data.TryGetValue(key, out object v) && (v is float || v is int) ? Convert.ToSingle(v) : def;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string def) => Data.TryGetValue(key, out object v) && v is string s ? s : def;
		public static void SetInt(string key, int value) => Data[key] = value;
		public static void SetFloat(string key, float value) => Data[key] = value;
		public static void SetString(string key, string value) => Data[key] = value ?? "";
	}

	public class TextAsset : Object {
		public string text { get; internal set; } = "";
		public byte[] bytes { get; internal set; } = new byte[0];
	}

	/// Text assets from Resources/ beside the game assembly, prefabs the host registered, blank placeholders for art.
	public static class Resources {
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		public static Object Load(string path) => Prefab(path) ?? (Object)Text(path);
		public static Object Load(string path, Type type) {
			if (type == typeof(Object)) return Load(path);
			if (type == typeof(GameObject)) return Prefab(path);
			if (type == typeof(TextAsset)) return Text(path);
			if (typeof(Component).IsAssignableFrom(type)) return Prefab(path)?.GetComponent(type);
			string key = type.FullName + ":" + path;
			// Any other type gets a blank object made and cached per type and path, where Unity's
			// Resources.Load returns null for a path with no asset.
			if (!placeholders.TryGetValue(key, out Object o) || Object.Dead(o)) {
				o = (Object)Activator.CreateInstance(type, true);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
				placeholders[key] = o;
			}
			return o;
		}
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		static GameObject Prefab(string path) {
			if (Engine.prefabs.TryGetValue(path, out GameObject g)) return g;
			foreach (var kv in Engine.prefabs) if (string.Equals(kv.Key, path, StringComparison.OrdinalIgnoreCase)) return kv.Value;
			return null;
		}
		static TextAsset Text(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in new[] { ".txt", ".json", ".bytes", "" }) {
				string f = Path.Combine(dir, path + ext);
				if (File.Exists(f)) {
					byte[] b = File.ReadAllBytes(f);
					return new TextAsset { objName = Path.GetFileName(path), bytes = b, text = System.Text.Encoding.UTF8.GetString(b).TrimStart('\uFEFF') };
				}
			}
			return null;
		}
	}

	public static class Debug {
		static void Write(string kind, object message) {
			string s = kind + (message is null ? "Null" : message.ToString());
			if (kind != "") lock (Engine.Errors) Engine.Errors.Add(s);
			Engine.LogWriter?.WriteLine(s);
		}
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Engine.LogWriter?.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception e) => Write("Exception: ", e);
		/// <summary>
		/// The draw methods draw nothing in this stub.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 b, Color c, float d) { }
	}

}

namespace UnityEngine.SceneManagement {
	/// Only the namespace is used by the game.
	class Namespace { }
}

namespace UnityEngine.UI {
	/// Only the namespace is used by the game.
	class Namespace { }
}
