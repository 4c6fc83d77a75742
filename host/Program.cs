// The Unity player's part: builds the scenes the game loads, loads the first one, runs frames, and
// takes the player's input as typed lines. The game's Debug.Log goes to standard output.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Run(Console.In);
	}

	/// Loads FirstLoad and plays the commands read from input, one a line, until quit or its end:
	/// wait SECONDS | send OBJECT METHOD [ARG] | key KEYCODE | touch X Y | drag DX DY | quit
	public static void Run(TextReader input) {
		Application.LoadLevel("FirstLoad");
		Engine.Step();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null) {
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			try {
				if (w[0] == "quit") break;
				Do(w);
			} catch (Exception e) {
				Say("? " + line.Trim() + ": " + e.Message);
			}
		}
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

	/// By name or path, as GameObject.Find; else also among inactive objects under live ones.
	static GameObject Find(string name) {
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			Transform hit = t.Find(name);
			if (hit != null) return hit.gameObject;
		}
		return null;
	}

	static object Arg(string s) {
		int i;
		float f;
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
