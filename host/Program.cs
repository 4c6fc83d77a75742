// The Unity player's part: builds the scenes the game loads, loads the first one, runs frames, and
// takes the player's input as typed lines. The game's Debug.Log goes to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Run(Console.In);
	}

	/// Loads FirstLoad and plays the commands read from input, one a line, until quit or its end
	/// (both close the app through Application.Quit, as a phone does):
	/// wait SECONDS | send OBJECT METHOD [ARG...] | key KEYCODE | touch X Y | drag DX DY | quit
	public static void Run(TextReader input) {
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
			string[] w = Words(line);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			try {
				if (w[0] == "quit") break;
				Do(w);
			} catch (Exception e) {
				Say("? " + line.Trim() + ": " + e.Message);
			}
		}
		if (!Engine.QuitRequested) Application.Quit();
	}

	/// Words split at spaces; a "quoted name" is one word.
	static string[] Words(string line) {
		List<string> w = new List<string>();
		foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|\\S+")) w.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
		return w.ToArray();
	}

	static void Do(string[] w) {
		switch (w[0]) {
		case "wait":
			Engine.Run(Num(w[1]));
			break;
		case "send":
			GameObject go = Find(w[1]);
			if (go == null) {
				Say("? no object " + w[1]);
			} else if (w.Length > 4) {
				Call(go, w[2], Array.ConvertAll(w[3..], Arg));
			} else if (w.Length > 3) {
				go.SendMessage(w[2], Arg(w[3]));
			} else {
				go.SendMessage(w[2]);
			}
			Engine.Step();
			break;
		case "key":
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
			Input.SetKey(k, true);
			Engine.Step();
			Input.SetKey(k, false);
			Engine.Step();
			break;
		case "touch":
			Vector2 at = new Vector2(Num(w[1]), Num(w[2]));
			Touches(at, Vector2.zero, TouchPhase.Began, TouchPhase.Ended);
			break;
		case "drag":
			Vector2 d = new Vector2(Num(w[1]), Num(w[2]));
			Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
			Touches(from, d, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
			break;
		default:
			Say("? unknown command " + w[0]);
			break;
		}
	}

	/// One finger, a frame per phase; a move carries the whole delta.
	static void Touches(Vector2 at, Vector2 delta, params TouchPhase[] phases) {
		Input.SetMousePosition(at);
		foreach (TouchPhase p in phases) {
			Vector2 step = p == TouchPhase.Moved ? delta : Vector2.zero;
			at += step;
			Input.SetTouches(new Touch(0, at, step, p));
			Input.SetMouseButton(0, p != TouchPhase.Ended);
			Input.SetMousePosition(at);
			Engine.Step();
		}
		Input.ClearTouches();
	}

	/// A call with several arguments, as an event set up in the inspector makes it: each script of
	/// the object with a method of that name and as many parameters.
	static void Call(GameObject go, string method, object[] args) {
		bool found = false;
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Array.ConvertAll(args, a => a.GetType()), null);
			if (m != null) { found = true; m.Invoke(b, args); }
		}
		if (!found) Say("? no " + method + " taking " + args.Length + " arguments on " + go.name);
	}

	/// By name or path, as GameObject.Find; else also among inactive objects under live ones.
	/// NAME#n is the n-th object of that name in hierarchy order, counting from 1.
	static GameObject Find(string name) {
		int hash = name.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) {
			List<Transform> all = new List<Transform>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.parent == null) Walk(t, all);
			all = all.FindAll(t => t.name == name.Substring(0, hash));
			return n <= all.Count ? all[n - 1].gameObject : null;
		}
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			Transform hit = t.Find(name);
			if (hit != null) return hit.gameObject;
		}
		return null;
	}

	static void Walk(Transform t, List<Transform> all) {
		all.Add(t);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), all);
	}

	/// An int, float, true/false, "X,Y" 2-vector, "@NAME" object of the scene, else a string.
	static object Arg(string s) {
		int i;
		float f;
		bool b;
		string[] xy = s.Split(',');
		if (s.StartsWith("@")) return Find(s.Substring(1));
		if (bool.TryParse(s, out b)) return b;
		if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return new Vector2(f, Num(xy[1]));
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}

	static float Num(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Say(string s) {
		if (Engine.LogWriter != null) Engine.LogWriter.WriteLine(s);
	}
}
