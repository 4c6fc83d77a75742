// Stand-in for the Unity engine: the player loop that Unity runs itself. The host (and the tests)
// drive the game through this class: they register the scenes and prefabs, load the first scene and
// run frames. Nothing in the game's scripts calls it.
using System;
using System.Collections.Generic;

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

		/// A prefab asset: it lives outside the scene, gets no messages, and Instantiate copies it.
		public static GameObject NewPrefab(string name) { throw new NotImplementedException(); }
		/// Resources.Load(path) answers this prefab (paths as the game writes them, e.g. "Story/s1").
		public static void RegisterPrefab(string path, GameObject prefab) { throw new NotImplementedException(); }
		/// Runs one frame: Start of new components, Update, coroutines, LateUpdate, FixedUpdate,
		/// physics, pending scene load, destroys at the end of the frame.
		public static void Step() { throw new NotImplementedException(); }
		/// Runs frames until this much unscaled time has passed.
		public static void Run(float seconds) { throw new NotImplementedException(); }
		/// Forgets every object, prefab registration stays; time, input and timeScale back to start;
		/// PlayerPrefs re-read from the PLAYERPREFS_FILE path (or the default); Errors cleared.
		public static void Reset() { throw new NotImplementedException(); }
	}
}
