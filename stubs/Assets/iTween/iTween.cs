/*
 * Stands in for iTween (the tweening library). Each call adds an iTween component to the tweened
 * object; the value moves from where it is to its end over "time" (or distance / "speed") after
 * "delay", eased as iTween eases (default easeOutExpo), in game time or, with "ignoretimescale",
 * real time. "onupdate" is sent each frame (with the current value for ValueTo), "oncomplete" at
 * the end (with "oncompleteparams" if given), both by SendMessage to their "...target" object
 * (default: the tweened object); then the component removes itself. A new tween of the same kind
 * on an object replaces the older one, as in iTween.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Launch starts elapsed at minus the delay, so Update waits that out before Begin reads the start
/// values; Apply then sets the eased value each frame, and Call sends the update and completion
/// messages.
/// </summary>
public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these six ease types exist here, while iTween has many more (such as spring and
	/// easeOutBounce); naming one of those by string in "easetype" makes Enum.Parse throw here.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeOutQuint, easeOutExpo, easeOutBack, linear }

	public string type;
	public Hashtable args;
	private bool started;
	private bool finished;
	private float elapsed, duration, lastReal, lastEase;
	private EaseType ease = EaseType.easeOutExpo;
	private Vector3 from, to;
	private Vector3[] path;
	private float fromPitch, toPitch;
	private AudioSource audioSource;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, "rotateadd", Hash("amount", amount, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "punchposition", args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, "punchrotation", args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { Launch(target, "audio", Hash("volume", volume, "pitch", pitch, "time", time)); }

	public static void Pause(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.enabled = false;
	}

	private static void Launch(GameObject target, string type, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.type == type)
			{
				old.finished = true;
				Destroy(old);
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		t.lastReal = Time.realtimeSinceStartup;
		t.elapsed = -Number("delay", args, 0);
	}

	private static float Number(string key, Hashtable args, float byDefault)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : byDefault;
	}

	private bool Has(string key) { return args.Contains(key); }
	private bool IsLocal { get { return Has("islocal") && (bool)args["islocal"]; } }

	/// <summary>
	/// "looptype" and "onstart" are never read: every tween here runs once and sends no start
	/// message, unlike iTween, which can loop or ping-pong and sends onstart when the tween begins.
	/// </summary>
	void Update()
	{
		if (finished || args == null)
			return;
		float now = Time.realtimeSinceStartup;
		elapsed += Has("ignoretimescale") && (bool)args["ignoretimescale"] ? now - lastReal : Time.deltaTime;
		lastReal = now;
		if (elapsed < 0)
			return;
		if (!started)
			Begin();
		float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		float e = type.StartsWith("punch") ? p : Ease(ease, p);
		Apply(e, p);
		if (p < 1)
			return;
		finished = true;
		Call("oncomplete", null);
		Destroy(this);
	}

	private void Begin()
	{
		started = true;
		if (Has("easetype"))
			ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)System.Enum.Parse(typeof(EaseType), (string)args["easetype"], true);
		Transform t = transform;
		switch (type)
		{
		case "move":
			from = IsLocal ? t.localPosition : t.position;
			if (Has("path"))
				path = Spline((Vector3[])args["path"], from, !Has("movetopath") || (bool)args["movetopath"]);
			else
				to = (Vector3)args["position"];
			break;
		case "rotate":
			from = IsLocal ? t.localEulerAngles : t.eulerAngles;
			to = (Vector3)args["rotation"];
			for (int i = 0; i < 3; i++)
				to[i] = from[i] + Mathf.DeltaAngle(from[i], to[i]);
			break;
		case "scale":
			from = t.localScale;
			to = (Vector3)args["scale"];
			break;
		case "value":
			from = new Vector3(Number("from", args, 0), 0, 0);
			to = new Vector3(Number("to", args, 0), 0, 0);
			break;
		case "audio":
			audioSource = GetComponent<AudioSource>();
			from = new Vector3(audioSource.volume, 0, 0);
			to = new Vector3(Number("volume", args, 0), 0, 0);
			fromPitch = audioSource.pitch;
			toPitch = Number("pitch", args, fromPitch);
			break;
		default: // moveby, rotateadd and the punches work by amount
			to = (Vector3)args["amount"];
			break;
		}
		duration = Number("time", args, 1);
		if (Has("speed"))
		{
			float length = 0;
			if (path != null)
				for (int i = 2; i < path.Length - 1; i++)
					length += Vector3.Distance(path[i - 1], path[i]);
			else
				length = Vector3.Distance(from, to);
			duration = length / Number("speed", args, 1);
		}
	}

	private void Apply(float e, float p)
	{
		Transform t = transform;
		Vector3 v = from + (to - from) * e;
		switch (type)
		{
		case "move":
			if (path != null)
			{
				v = Interp(path, Mathf.Clamp01(e));
				// The look-ahead is fixed at 0.05 here and any "lookahead" argument is ignored,
				// unlike iTween, which reads that argument and uses 0.05 only as its default.
				if (Has("orienttopath") && (bool)args["orienttopath"])
					t.LookAt(Interp(path, Mathf.Min(1, e + 0.05f)));
			}
			if (IsLocal) t.localPosition = v; else t.position = v;
			break;
		case "rotate":
			if (IsLocal) t.localEulerAngles = v; else t.eulerAngles = v;
			break;
		case "scale":
			t.localScale = v;
			break;
		case "value":
			break;
		case "audio":
			audioSource.volume = v.x;
			audioSource.pitch = fromPitch + (toPitch - fromPitch) * e;
			break;
		case "moveby":
			t.Translate(to * (e - lastEase));
			break;
		case "rotateadd":
			t.Rotate(to * (e - lastEase));
			break;
		default: // punches: shake around the start and come back to it
			float now = Punch(p), before = Punch(lastEase);
			if (type == "punchposition") t.Translate(to * (now - before)); else t.Rotate(to * (now - before));
			e = p;
			break;
		}
		lastEase = e;
		Call("onupdate", type == "value" ? (object)v.x : null);
	}

	private void Call(string key, object value)
	{
		if (!Has(key))
			return;
		GameObject target = Has(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (value == null && Has(key + "params"))
			value = args[key + "params"];
		if (value != null)
			target.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
		else
			target.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
	}

	private static float Ease(EaseType type, float v)
	{
		switch (type)
		{
		case EaseType.linear: return v;
		case EaseType.easeInQuad: return v * v;
		case EaseType.easeOutQuad: return -v * (v - 2);
		case EaseType.easeOutQuint: v--; return v * v * v * v * v + 1;
		case EaseType.easeOutBack: v--; return v * v * (2.70158f * v + 1.70158f) + 1;
		default: return v >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * v);
		}
	}

	private static float Punch(float v)
	{
		if (v <= 0 || v >= 1)
			return 0;
		return Mathf.Pow(2, -10 * v) * Mathf.Sin(v * 2 * Mathf.PI / 0.3f);
	}

	// iTween's path: a Catmull-Rom curve through the points, from the current position first if
	// "movetopath", with a mirrored control point at each end.
	private static Vector3[] Spline(Vector3[] points, Vector3 current, bool fromCurrent)
	{
		int offset = fromCurrent && current != points[0] ? 3 : 2;
		Vector3[] pts = new Vector3[points.Length + offset];
		if (offset == 3)
			pts[1] = current;
		System.Array.Copy(points, 0, pts, offset - 1, points.Length);
		pts[0] = pts[1] + (pts[1] - pts[2]);
		int last = pts.Length - 1;
		pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
		return pts;
	}

	private static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
