// Stand-in for the Unity engine: the player loop that Unity runs itself. The host (and the tests)
// drive the game through this class: they register the scenes and prefabs, load the first scene and
// run frames. Nothing in the game's scripts calls it.
//
// Input from the host: before a frame, call Input.SetKey(KeyCode, bool) (GetKeyDown/GetKeyUp answer true for
// the one frame after the change), Input.SetMouseButton(int, bool), Input.SetMousePosition(Vector3) and
// Input.SetTouches(params Touch[]) (a Touch is built with new Touch(fingerId, position, deltaPosition, phase));
// touches stay until set again, Input.ClearTouches() lifts them all. Then call Engine.Step() or Engine.Run(s).
// A scene starts with Application.LoadLevel(name) (built at the end of that frame) or at once with LoadScene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// Scene names in build order: LoadLevel(int) and OnLevelWasLoaded(int) use these indices.
		public static List<string> SceneNames = new List<string>();
		/// Builds the named scene's objects. Awake/OnEnable of what it creates are held back until it
		/// returns, then run (as Unity does for a loaded scene); unknown names build an empty scene.
		public static Action<string> SceneBuilder;
		/// Game time added each frame before timeScale (realtimeSinceStartup advances by it unscaled).
		public static float frameTime = 1f / 30f;
		/// Set by Application.Quit.
		public static bool QuitRequested;
		/// Where Debug.Log writes (Console.Out by default; null keeps quiet). Errors are also counted.
		public static System.IO.TextWriter LogWriter = Console.Out;
		public static List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string pendingScene;
		static bool hold;
		static float fixedAccum;

		/// A prefab asset: it lives outside the scene, gets no messages, and Instantiate copies it. Give it
		/// children by parenting new objects to it before adding their components (a component added to a
		/// loose scene object wakes at once).
		public static GameObject NewPrefab(string name) => new GameObject(name) { isAsset = true };
		/// Resources.Load(path) answers this prefab (paths as the game writes them, e.g. "Story/s1").
		public static void RegisterPrefab(string path, GameObject prefab) { prefab.isAsset = true; prefabs[path] = prefab; }

		/// Loads a scene now (what a pending LoadLevel does at the end of a frame). A name matches a
		/// scene of SceneNames whatever its case, as in Unity; the scene keeps its own name.
		public static void LoadScene(string name) {
			pendingScene = null;
			name = SceneNames.Find(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase)) ?? name;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.par is null && !g.keep && !g.isAsset) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneNames.IndexOf(name);
			Time.levelStart = Time.time;
			hold = true;
			try { SceneBuilder?.Invoke(name); } finally { hold = false; }
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.par is null) Activate(g);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && !b.go.IsAsset && b.go.activeInHierarchy) Messages.Call(b, "OnLevelWasLoaded", Application.loadedLevel, true);
		}

		/// Runs one frame: Start of new components, Update, coroutines, LateUpdate, FixedUpdate,
		/// physics, pending scene load, destroys at the end of the frame.
		public static void Step() {
			Time.frameCount++;
			Time.realtime += frameTime;
			Time.dt = Math.Min(frameTime, Time.maxDelta) * Time.timeScale;
			Time.time += Time.dt;
			Time.smoothDeltaTime = Time.dt;
			foreach (MonoBehaviour b in pendingStart.ToArray()) {
				if (b.destroyed) { pendingStart.Remove(b); continue; }
				if (!b.enableCalled || !b.enabled) continue;
				pendingStart.Remove(b);
				if (!b.started) { b.started = true; Messages.Call(b, "Start"); }
			}
			fixedAccum += Time.dt;
			for (int n = 0; fixedAccum >= Time.fixedDeltaTime && n < 10; n++) {
				fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
				Tick(Coroutine.Phase.Fixed);
			}
			Each("Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (i.done || Object.Dead(i.owner)) { i.done = true; continue; }
				if (Time.time < i.at) continue;
				if (i.repeat > 0) i.at += i.repeat; else i.done = true;
				Messages.Call(i.owner, i.method);
			}
			invokes.RemoveAll(i => i.done);
			Tick(Coroutine.Phase.Update);
			foreach (GameObject g in objects.ToArray()) {
				if (g.destroyed || !g.activeInHierarchy || g.IsAsset) continue;
				foreach (Component c in g.comps.ToArray()) {
					if (c is Animation a && a.enabled) a.Advance(Time.dt);
					else if (c is NavMeshAgent ag && ag.enabled) ag.Advance(Time.dt);
				}
			}
			Each("LateUpdate");
			Each("OnGUI");
			Tick(Coroutine.Phase.EndOfFrame);
			foreach (var kv in destroyQueue.ToArray())
				if (kv.Value <= Time.time) { destroyQueue.Remove(kv); DestroyNow(kv.Key); }
			foreach (AsyncOperation op in loads.ToArray()) op.Advance();
			if (pendingScene != null) LoadScene(pendingScene);
			Input.EndFrame();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			routines.RemoveAll(c => c.done);
		}

		/// Runs frames until this much unscaled time has passed.
		public static void Run(float seconds) {
			for (float end = Time.realtime + seconds - frameTime * 0.001f; Time.realtime < end && !QuitRequested;) Step();
		}

		/// Forgets every object, prefab registration stays; time, input and timeScale back to start;
		/// PlayerPrefs re-read from the PLAYERPREFS_FILE path (or the default); Errors cleared.
		public static void Reset() {
			foreach (GameObject g in objects) if (!g.IsAsset) g.destroyed = true;
			objects.RemoveAll(g => g.destroyed);
			foreach (Component c in behaviours) c.destroyed = true;
			behaviours.Clear(); pendingStart.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); loads.Clear();
			pendingScene = null; hold = false; fixedAccum = 0; QuitRequested = false; Errors.Clear();
			Time.Reset(); Input.Reset(); Random.Reset(); Physics.Reset(); PlayerPrefs.Load();
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			Screen.lockCursor = false; Screen.showCursor = true;
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.enableCalled && b.started) Messages.Call(b, message);
		}

		static void Tick(Coroutine.Phase p) {
			foreach (Coroutine c in routines.ToArray()) {
				if (!c.done && Object.Dead(c.owner)) c.done = true;
				if (c.Ready(p)) c.Advance();
			}
		}

		// ---- lifecycle ----
		internal static void Wake(Component c) {
			if (hold || c.destroyed || !(c is Behaviour b) || c.go.IsAsset || !c.go.activeInHierarchy) return;
			MonoBehaviour mb = b as MonoBehaviour;
			if (!b.awoken) {
				b.awoken = true;
				if (!(mb is null)) { behaviours.Add(mb); Messages.Call(mb, "Awake"); }
			}
			if (b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy) {
				b.enableCalled = true;
				if (!(mb is null)) {
					if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
					Messages.Call(mb, "OnEnable");
				}
			}
		}

		internal static void Disable(Behaviour b) {
			if (!b.enableCalled) return;
			b.enableCalled = false;
			if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
		}

		internal static void Activate(GameObject g) {
			if (hold || g.destroyed || !g.activeInHierarchy || g.IsAsset) return;
			foreach (Component c in g.comps.ToArray()) Wake(c);
			foreach (Transform t in g.transform.kids.ToArray()) Activate(t.go);
		}

		internal static void Deactivate(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (c is Behaviour b) { Disable(b); if (b is MonoBehaviour mb) StopRoutines(mb); }
			foreach (Transform t in g.transform.kids.ToArray()) if (t.go.activeFlag) Deactivate(t.go);
		}

		static void StopRoutines(MonoBehaviour mb) { foreach (Coroutine c in routines) if (c.owner == (object)mb) c.done = true; }

		internal static void DestroyNow(Object o) {
			if (Object.Dead(o)) return;
			if (o is GameObject g) {
				List<Component> all = new List<Component>();
				Teardown(g, all);
				foreach (Component c in all) { c.destroyed = true; c.go.destroyed = true; }
				g.transform.par?.kids.Remove(g.transform);
				g.transform.par = null;
			} else if (o is Component c) {
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				List<Component> one = new List<Component> { c };
				End(one);
				c.destroyed = true;
				c.go.comps.Remove(c);
			} else o.destroyed = true;
		}

		static void Teardown(GameObject g, List<Component> all) {
			if (g.destroyed) return;
			List<Component> mine = new List<Component>(g.comps);
			End(mine);
			all.AddRange(mine);
			foreach (Transform t in g.transform.kids.ToArray()) Teardown(t.go, all);
		}

		static void End(List<Component> cs) {
			foreach (Component c in cs) if (c is Behaviour b) Disable(b);
			foreach (Component c in cs) if (c is MonoBehaviour mb) {
				if (mb.awoken) Messages.Call(mb, "OnDestroy");
				StopRoutines(mb);
				foreach (Invocation i in invokes) if (i.owner == (object)mb) i.done = true;
			}
		}

		internal static List<Object> FindLive(Type type) {
			List<Object> l = new List<Object>();
			foreach (GameObject g in objects) {
				if (g.destroyed || g.IsAsset || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			return l;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type TypeByName(string name) {
			lock (typeCache) {
				if (typeCache.TryGetValue(name, out Type t)) return t;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
					try { foreach (Type x in a.GetTypes()) if (x.Name == name && typeof(Component).IsAssignableFrom(x)) t = x; } catch (ReflectionTypeLoadException) { }
					if (t != null) break;
				}
				return typeCache[name] = t;
			}
		}
		internal static bool TypeNamed(Type t, string name) => t.Name == name || t.FullName == name;
	}
}
