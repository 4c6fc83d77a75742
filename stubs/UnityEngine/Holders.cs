// Stand-in for the Unity engine: Animation (named states that advance with time and raise their clips' events), and
// the inert holders of what the scripts set and read — audio, rendering, cameras (with pinhole maths), particles, GUI, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } public AddComponentMenu(string menu, int order) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// The limits are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in its
	/// min and max fields.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }

	// ---- animation ----
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object {
		public float length = 1, frameRate = 30;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	/// A call the clip makes when its playing state passes `time`: the function of that name on the object's
	/// scripts, given the parameter its signature takes (an enum takes intParameter).
	public class AnimationEvent {
		public float time, floatParameter;
		public int intParameter;
		public string functionName, stringParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions;
	}

	[Serializable]
	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float time, speed = 1, weight, length = 1;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;
		public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
		public void AddMixingTransform(Transform mix) { }
		public void AddMixingTransform(Transform mix, bool recursive) { }
	}

	/// Named states (an unknown name makes a 1-second state); playing states advance their time each frame.
	public class Animation : Behaviour, IEnumerable {
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queue = new List<string>();

		/// <summary>
		/// An unknown name adds and returns a new state in this stub, unlike Unity, which answers
		/// null.
		/// </summary>
		public AnimationState this[string name] => State(name);
		AnimationState State(string name) {
			if (name == null) return null;
			AnimationState s = states.Find(x => x.name == name);
			if (s == null) { s = new AnimationState { name = name, wrapMode = wrapMode }; states.Add(s); }
			return s;
		}
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
		public bool isPlaying => states.Exists(s => s.enabled);
		public void AddClip(AnimationClip c, string name) { AnimationState s = State(name); s.clip = c; s.length = c?.length ?? 1; }
		public bool Play() => Play(clip?.name ?? (states.Count > 0 ? states[0].name : null));
		public bool Play(PlayMode mode) => Play();
		public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
		/// <summary>
		/// An unknown name still gets a state here and the call returns true, unlike Unity, which
		/// returns false when no such animation exists.
		/// </summary>
		public bool Play(string name, PlayMode mode) {
			if (name == null) return false;
			AnimationState s = State(name);
			foreach (AnimationState o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.weight = 0; }
			queue.Clear();
			if (!s.enabled) s.time = 0;
			s.enabled = true; s.weight = 1;
			return true;
		}
		public void CrossFade(string name) => Play(name);
		/// <summary>
		/// The fade length is ignored, so the named state takes full weight at once and the others
		/// on its layer drop at once, unlike Unity, which fades weights over fadeLength.
		/// </summary>
		public void CrossFade(string name, float fadeLength) => Play(name);
		public void CrossFade(string name, float fadeLength, PlayMode mode) => Play(name, mode);
		/// <summary>
		/// The weight is set at once and fadeLength is ignored, unlike Unity, which blends toward
		/// targetWeight over fadeLength.
		/// </summary>
		public void Blend(string name, float targetWeight = 1, float fadeLength = 0.3f) { AnimationState s = State(name); s.enabled = true; s.weight = targetWeight; }
		public AnimationState PlayQueued(string name) => PlayQueued(name, QueueMode.CompleteOthers);
		public AnimationState PlayQueued(string name, QueueMode mode) {
			if (mode == QueueMode.PlayNow || !isPlaying) { Play(name); return State(name); }
			queue.Add(name); return State(name);
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) => State(name).time = 0;
		/// <summary>
		/// Empty in this stub, unlike Unity, which applies the animations' current state to the
		/// object.
		/// </summary>
		public void Sample() { }

		internal void Advance(float dt) {
			bool ended = false;
			foreach (AnimationState s in states.ToArray()) {
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				Fire(s, from, w);
				if (w == WrapMode.Once && (s.speed >= 0 ? s.time >= s.length : s.time <= 0)) { s.enabled = false; s.time = 0; ended = true; }
			}
			if (ended && queue.Count > 0 && !isPlaying) { string n = queue[0]; queue.RemoveAt(0); AnimationState s = State(n); s.enabled = true; s.weight = 1; s.time = 0; }
		}

		/// Sends the clip's events whose time the state passed this frame (on every lap of a looping clip).
		void Fire(AnimationState s, float from, WrapMode w) {
			if (s.clip is null || s.speed <= 0 || s.length <= 0) return;
			foreach (AnimationEvent e in s.clip.events.ToArray())
				for (float t = e.time + (w == WrapMode.Loop ? (float)System.Math.Ceiling((from - e.time) / s.length) * s.length : 0); t >= from && t < s.time; t += s.length) {
					Messages.Event(gameObject, e);
					if (w != WrapMode.Loop) break;
				}
		}
	}

	public class Animator : Behaviour {
		public float speed = 1;
		/// <summary>
		/// Both calls are empty here, so the Animator neither changes state nor keeps parameters,
		/// unlike Unity.
		/// </summary>
		public void Play(string state) { }
		public void SetFloat(string name, float v) { }
	}

	[Serializable]
	public struct Keyframe {
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inT, float outT) { this.time = time; this.value = value; inTangent = inT; outTangent = outT; }
	}
	/// Piecewise-linear between keys.
	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }
		public int length => keys.Length;
		public Keyframe this[int i] => keys[i];
		public float Evaluate(float t) {
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
			return keys[keys.Length - 1].value;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		/// <summary>
		/// Gives a straight line in this stub, unlike Unity, which eases in and out with flat
		/// tangents at both keys.
		/// </summary>
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
	}

	// ---- audio ----
	public class AudioClip : Object { public float length = 1; public int channels = 1, frequency = 44100, samples = 44100; }
	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, minDistance = 1, maxDistance = 500, panStereo, spatialBlend, priority = 128;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, bypassEffects;
		bool playing; float startedAt;
		public bool isPlaying => playing && (loop || Time.realtimeSinceStartup - startedAt < (clip?.length ?? 0) / Mathf.Max(Mathf.Abs(pitch), 0.01f));
		public void Play() { playing = !(clip is null); startedAt = Time.realtimeSinceStartup; }
		/// <summary>
		/// The delay is ignored and playback starts at once, unlike Unity, which waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		/// <summary>
		/// The one-shot and at-point calls play nothing in this stub, unlike Unity, which plays the
		/// clip (PlayClipAtPoint through a temporary source).
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	// ---- rendering ----
	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { objName = name };
		public int renderQueue = 2000;
	}
	public class Texture : Object {
		public int width = 1, height = 1, anisoLevel;
		public FilterMode filterMode; public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture {
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		public void Apply() { }
	}
	public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }
	public class RenderTexture : Texture {
		public RenderTexture() { }
		public RenderTexture(int w, int h, int depth) { width = w; height = h; }
		public RenderTexture(int w, int h, int depth, RenderTextureFormat f) : this(w, h, depth) { }
		public static RenderTexture active { get; set; }
		public void Release() { }
	}
	public class Material : Object {
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); renderQueue = source.renderQueue; objName = source.objName; }
		public Material(string contents) { shader = new Shader(); }
		public Material() : this(new Shader()) { }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0;
		public void SetInt(string n, int v) => props[n] = (float)v;
		public int GetInt(string n) => (int)GetFloat(n);
		public void SetColor(string n, Color v) => props[n] = v;
		public Color GetColor(string n) => props.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
		public void SetVector(string n, Vector4 v) => props[n] = v;
		public void SetTexture(string n, Texture t) => props[n] = t;
	}

	public class Renderer : Behaviour {
		public Material[] sharedMaterials = new Material[1];
		public bool castShadows, receiveShadows, useLightProbes, isVisible = true;
		public int lightmapIndex = -1, sortingOrder;
		[NonSerialized] bool own;
		public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; own = false; } }
		/// The renderer's own copy of its material, made at first use (as Unity does).
		public Material material {
			get {
				if (!own) { Material m = sharedMaterial; sharedMaterial = m is null ? new Material() : new Material(m) { objName = m.objName + " (Instance)" }; own = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
		public Material[] materials { get { if (!own) { _ = material; } return sharedMaterials; } set { sharedMaterials = value; own = true; } }
		/// <summary>
		/// A box at the transform's position sized by its absolute lossy scale, unlike Unity, which
		/// bounds the rendered mesh in world space.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, lossy());
		Vector3 lossy() { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; public bool updateWhenOffscreen; public Transform[] bones = new Transform[0]; }
	public class ParticleRenderer : Renderer { }
	public class LineRenderer : Renderer {
		public bool useWorldSpace = true;
	}
	public class TrailRenderer : Renderer { public float time = 5, startWidth = 1, endWidth = 1; public bool autodestruct; }
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}
	public class Projector : Behaviour {
		public float nearClipPlane = 0.1f, farClipPlane = 100, fieldOfView = 60, aspectRatio = 1, orthographicSize = 2;
		public bool orthographic; public Material material; public int ignoreLayers;
	}
	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1, range = 10, spotAngle = 30; public LightType type = LightType.Point; public int cullingMask = -1; }
	public class Font : Object { public Material material; }
	public class LensFlare : Behaviour { public float brightness = 1, fadeSpeed = 3; public Color color = Color.white; }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public class Sprite : Object { }

	// ---- cameras ----
	[Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
	/// A pinhole camera looking down its +Z axis over the whole fixed screen.
	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth, orthographicSize = 5, aspect = Screen.width / (float)Screen.height;
		public bool orthographic;
		public int cullingMask = -1, eventMask = -1;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }

		/// The first enabled camera tagged MainCamera.
		public static Camera main { get { foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c; return null; } }
		public static Camera mainCamera => main;
		/// <summary>
		/// Always the main camera here, unlike Unity, where current is the camera now rendering.
		/// </summary>
		public static Camera current => main;
		public static Camera[] allCameras => Engine.FindLive(typeof(Camera)).ConvertAll(o => (Camera)o).FindAll(c => c.enabled).ToArray();

		Vector3 ViewDir(Vector3 viewport) {
			if (orthographic) return Vector3.forward;
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((viewport.x * 2 - 1) * h * aspect, (viewport.y * 2 - 1) * h, 1);
		}
		Vector3 OrthoOffset(Vector3 v) => orthographic ? new Vector3((v.x * 2 - 1) * orthographicSize * aspect, (v.y * 2 - 1) * orthographicSize, 0) : Vector3.zero;
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		/// <summary>
		/// Perspective rays start at the camera's position in this stub, unlike Unity, which starts
		/// them on the near clip plane.
		/// </summary>
		public Ray ViewportPointToRay(Vector3 v) => new Ray(transform.position + transform.rotation * OrthoOffset(v), transform.rotation * ViewDir(v));
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
		public Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2, (l.y / orthographicSize + 1) / 2, l.z);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3((l.x / (z * h * aspect) + 1) / 2, (l.y / (z * h) + 1) / 2, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
	}
	public static class Graphics {
		/// <summary>
		/// Copies nothing in this stub, unlike Unity, which draws the source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
	}

	// ---- particles ----
	public class ParticleSystem : Component {
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float duration = 5, startDelay, startLifetime = 5, startSpeed = 5, startSize = 1, startRotation, emissionRate = 10, playbackSpeed = 1, time;
		bool playing;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		/// <summary>
		/// Always 0 here, and Emit makes no particles, unlike Unity.
		/// </summary>
		public int particleCount => 0;
		public void Play() => playing = true;
		public void Play(bool withChildren) => Play();
		public void Stop() => playing = false;
		public void Stop(bool withChildren) => Stop();
		public void Pause() => playing = false;
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		public bool IsAlive() => playing;
		public bool IsAlive(bool withChildren) => playing;
	}
	public class ParticleEmitter : Component {
		public bool emit = true, useWorldSpace = true, enabled = true;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50, angularVelocity, rndAngularVelocity, emitterVelocityScale = 0.05f;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public int particleCount => 0;
		public void Emit() { }
		public void Emit(int count) { }
	}
	public class ParticleAnimator : Component { public bool autodestruct, doesAnimateColor; public Vector3 force, rndForce; public float damping = 1; }

	// ---- legacy GUI ----
	public class GUIElement : Behaviour { public bool HitTest(Vector3 screenPosition) => false; }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public class GUIText : GUIElement {
		public string text = "";
		public Vector2 pixelOffset;
		public Material material;
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}
	public class GUITexture : GUIElement { public Texture texture; public Color color = Color.gray; public Rect pixelInset; }
	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize; public Font font; public TextAnchor alignment; public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; font = other.font; alignment = other.alignment; }
	}
	public class GUISkin : Object { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(); }
	/// Immediate-mode GUI: nothing is drawn, buttons are never pressed, text fields keep their text.
	public static class GUI {
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool Button(Rect r, string text) => false;
		public static bool Button(Rect r, string text, GUIStyle style) => false;
		public static bool Button(Rect r, Texture image) => false;
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static string TextField(Rect r, string text) => text;
		public static string TextField(Rect r, string text, GUIStyle style) => text;
		public static string TextField(Rect r, string text, int maxLength) => text;
	}
	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, Repaint = 7, Layout = 8 }
	/// <summary>
	/// Each read makes a new Repaint event here, unlike Unity, which gives the event being
	/// processed.
	/// </summary>
	public class Event { public static Event current => new Event(); public EventType type = EventType.Repaint; public KeyCode keyCode; public Vector2 mousePosition; public void Use() { } }

	// ---- device ----
}
