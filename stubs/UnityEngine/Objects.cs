// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, Transform),
// Instantiate/Destroy and the scripts' component queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		static int lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objName = "";
		[NonSerialized] readonly int id = ++lastId;

		public string name {
			get => this is Component c ? (c.go is null ? "" : c.go.objName) : objName;
			set { if (this is Component c) { if (!(c.go is null)) c.go.objName = value; } else objName = value; }
		}
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
		public override int GetHashCode() => id;

		internal static bool Dead(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) { bool an = Dead(a), bn = Dead(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation, null, false);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, null, null, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool worldStays) => Cloner.Clone(original, null, null, parent, worldStays);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null, false);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, null, null, parent, false);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		/// Destroyed at the end of the frame in which `t` seconds (game time) have passed.
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// Both DestroyImmediate overloads ignore allowDestroyingAssets, so assets are destroyed
		/// like any other object, unlike Unity, which refuses to destroy an asset unless that
		/// argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj) {
			GameObject g = obj as GameObject ?? (obj as Component)?.go;
			if (!(g is null)) g.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) { foreach (Object o in Engine.FindLive(type)) return o; return null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Engine.FindLive(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindLive(typeof(T)).ConvertAll(o => (T)o).ToArray();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeFlag = true, keep, isAsset;
		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings; Unity throws
		/// when a tag that is not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { objName = name; comps.Add(new Transform { go = this }); Engine.objects.Add(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		internal bool IsAsset { get { for (Transform t = transform; !(t is null); t = t.par) if (t.go.isAsset) return true; return false; } }
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy { get { for (Transform t = transform; !(t is null); t = t.par) if (!t.go.activeFlag) return false; return true; } }
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value) {
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			bool now = activeInHierarchy;
			if (was && !now) Engine.Deactivate(this); else if (!was && now) Engine.Activate(this);
		}
		public void SetActiveRecursively(bool value) {
			foreach (Transform c in transform.kids.ToArray()) c.go.SetActiveRecursively(value);
			SetActive(value);
		}
		public bool CompareTag(string t) => tag == t;

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this; comps.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 }) if (t != null && GetComponent(t) is null) AddComponent(t);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.TypeByName(className));

		public Component GetComponent(Type type) { foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) { foreach (Component c in comps) if (!c.destroyed && Engine.TypeNamed(c.GetType(), type)) return c; return null; }
		public Component[] GetComponents(Type type) => comps.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => comps.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) { Component[] a = GetComponentsInChildren(type, includeInactive); return a.Length > 0 ? a[0] : null; }
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> l = new List<Component>(); Collect(type, includeInactive, l); return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		void Collect(Type type, bool inactive, List<Component> l) {
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
			foreach (Transform t in transform.kids) t.go.Collect(type, inactive, l);
		}
		public Component GetComponentInParent(Type type) {
			for (Transform t = transform; !(t is null); t = t.par) { Component c = t.go.GetComponent(type); if (!(c is null)) return c; }
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component[] GetComponentsInParent(Type type) {
			List<Component> l = new List<Component>();
			for (Transform t = transform; !(t is null); t = t.par) l.AddRange(t.go.GetComponents(type));
			return l.ToArray();
		}
		public T[] GetComponentsInParent<T>() => Array.ConvertAll(GetComponentsInParent(typeof(T)), c => (T)(object)c);

		public void SendMessage(string methodName) => Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, Messages.NoArg, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options);
		public void SendMessageUpwards(string methodName) => Messages.Upwards(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => Messages.Upwards(this, methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Messages.Upwards(this, methodName, Messages.NoArg, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Messages.Upwards(this, methodName, value, options);
		public void BroadcastMessage(string methodName) => Messages.Broadcast(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => Messages.Broadcast(this, methodName, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Messages.Broadcast(this, methodName, Messages.NoArg, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Messages.Broadcast(this, methodName, value, options);

		/// First active object with that name; "a/b" is a path, a leading "/" starts at a root.
		public static GameObject Find(string name) {
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (g.destroyed || g.objName != parts[parts.Length - 1] || g.IsAsset || !g.activeInHierarchy) continue;
				Transform t = g.transform; int i = parts.Length - 1;
				while (i > 0 && !(t.par is null) && t.par.go.objName == parts[i - 1]) { t = t.par; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.par is null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(g => !g.destroyed && g.tag == tag && !g.IsAsset && g.activeInHierarchy).ToArray();

		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject g = new GameObject(type.ToString());
			// The MeshFilter gets a new, empty Mesh, unlike Unity, which assigns the built-in mesh
			// of that primitive.
			g.AddComponent<MeshFilter>().mesh = new Mesh();
			g.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Cube) g.AddComponent<BoxCollider>();
			else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder) g.AddComponent<CapsuleCollider>();
			else g.AddComponent<MeshCollider>();
			return g;
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => go.BroadcastMessage(methodName, value);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => go.BroadcastMessage(methodName, value, options);

		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Renderer renderer => go.GetComponent<Renderer>();
		public Collider collider => go.GetComponent<Collider>();
		public Animation animation => go.GetComponent<Animation>();
		public AudioSource audio => go.GetComponent<AudioSource>();
		public Camera camera => go.GetComponent<Camera>();
		public Light light => go.GetComponent<Light>();
		public GUIText guiText => go.GetComponent<GUIText>();
		public GUITexture guiTexture => go.GetComponent<GUITexture>();
		public ParticleSystem particleSystem => go.GetComponent<ParticleSystem>();
		public ParticleEmitter particleEmitter => go.GetComponent<ParticleEmitter>();
	}

	public class Behaviour : Component {
		bool m_Enabled = true;
		[NonSerialized] internal bool awoken, enableCalled, started;
		public bool enabled {
			get => m_Enabled;
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (go is null || !awoken || destroyed) return;
				if (value) Engine.Wake(this); else Engine.Disable(this);
			}
		}
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Transform par;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value.Normalized(); }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position {
			get => par is null ? lp : par.TransformPoint(lp);
			set => lp = par is null ? value : par.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => par is null ? lr : par.rotation * lr;
			set => lr = (par is null ? value : Quaternion.Inverse(par.rotation) * value).Normalized();
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		/// <summary>
		/// Built from the world position, rotation and lossyScale, so it matches Unity only when no
		/// ancestor combines rotation with non-uniform scale; Unity multiplies the parents'
		/// matrices, which can include skew.
		/// </summary>
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public Vector3 TransformPoint(Vector3 p) { Vector3 r = lp + lr * Vector3.Scale(ls, p); return par is null ? r : par.TransformPoint(r); }
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (!(par is null)) p = par.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(ls.x == 0 ? 0 : v.x / ls.x, ls.y == 0 ? 0 : v.y / ls.y, ls.z == 0 ? 0 : v.z / ls.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));

		public Transform parent { get => par; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		/// <summary>
		/// No check stops p from being this transform or one of its descendants, unlike Unity,
		/// which refuses such a parent and keeps the old one.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, par)) return;
			Vector3 wp = position, sc = lossyScale; Quaternion wr = rotation;
			bool was = go.activeInHierarchy, asset = go.IsAsset;
			par?.kids.Remove(this);
			par = p;
			p?.kids.Add(this);
			if (worldPositionStays) {
				position = wp; rotation = wr;
				if (!(p is null)) { Vector3 ps = p.lossyScale; ls = new Vector3(ps.x == 0 ? 0 : sc.x / ps.x, ps.y == 0 ? 0 : sc.y / ps.y, ps.z == 0 ? 0 : sc.z / ps.z); } else ls = sc;
			}
			bool now = go.activeInHierarchy && !go.IsAsset;
			if ((was && !asset) && !now) Engine.Deactivate(go); else if (!(was && !asset) && now) Engine.Activate(go);
		}
		public void DetachChildren() { foreach (Transform k in kids.ToArray()) k.parent = null; }
		public Transform root { get { Transform t = this; while (!(t.par is null)) t = t.par; return t; } }
		public int childCount => kids.Count;
		public int GetChildCount() => kids.Count;
		public Transform GetChild(int i) => kids[i];
		/// Child by name (inactive ones too); "a/b" walks down.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform n = null;
				foreach (Transform k in t.kids) if (!k.destroyed && k.go.objName == part) { n = k; break; }
				if (n is null) return null;
				t = n;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public bool IsChildOf(Transform p) { for (Transform t = this; !(t is null); t = t.par) if (ReferenceEquals(t, p)) return true; return false; }
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public void Translate(Vector3 v) => Translate(v, Space.Self);
		public void Translate(Vector3 v, Space space) => position += space == Space.Self ? TransformDirection(v) : v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(float x, float y, float z, Space space) => Translate(new Vector3(x, y, z), space);
		public void Translate(Vector3 v, Transform relativeTo) => position += relativeTo is null ? v : relativeTo.TransformDirection(v);
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space space) {
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space space) => Rotate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space space) {
			if (space == Space.Self) localRotation = lr * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		/// The old form: turns about `axis` (world space) through the object's own position.
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 up) => LookAt(target.position, up);
		public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
		public void LookAt(Vector3 p, Vector3 up) { Vector3 d = p - position; if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, up); }
	}

	/// Instantiate: a deep copy of the hierarchy, its components' fields copied as Unity serializes them
	/// (public, private and [SerializeField] fields; arrays, lists and [Serializable] classes copied; engine
	/// objects inside the copied hierarchy remapped to their copies, others shared).
	static class Cloner {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldStays) {
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (original is Material mat) return new Material(mat) { objName = mat.objName + "(Clone)" };
			if (src is null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				copy.objName = original.objName + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Tree(src, map);
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component c && !(kv.Key is Transform)) CopyFields(c, kv.Value, c.GetType(), typeof(Component), map);
			root.objName = src.objName + "(Clone)";
			Transform rt = root.transform;
			if (!(parent is null)) {
				rt.par = parent; parent.kids.Add(rt);
				if (worldStays) { rt.position = src.transform.position; rt.rotation = src.transform.rotation; }
			} else if (pos == null) { rt.lp = src.transform.position; rt.lr = src.transform.rotation; }
			if (pos != null) { rt.position = pos.Value; rt.rotation = rot.Value; }
			Engine.Activate(root);
			return (Object)map[original];
		}

		static GameObject Tree(GameObject src, Dictionary<object, object> map) {
			GameObject g = new GameObject(src.objName) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			map[st] = t; t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			foreach (Component c in src.comps) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g; g.comps.Add(n); map[c] = n;
			}
			foreach (Transform k in st.kids) {
				if (k.destroyed) continue;
				GameObject kg = Tree(k.go, map);
				kg.transform.par = t; t.kids.Add(kg.transform);
			}
			return g;
		}

		static FieldInfo[] Fields(Type type, Type stop) {
			lock (fieldCache) {
				if (fieldCache.TryGetValue(type, out FieldInfo[] f)) return f;
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!fi.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(fi.FieldType) && !fi.IsInitOnly) l.Add(fi);
				return fieldCache[type] = l.ToArray();
			}
		}

		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<object, object> map) {
			foreach (FieldInfo f in Fields(type, stop)) {
				object v = Copy(f.GetValue(src), map);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object Copy(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (map.TryGetValue(v, out object done)) return done;
			Type t = v.GetType();
			if (v is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = n;
				for (int i = 0; i < a.Length; i++) { object e = Copy(a.GetValue(i), map); n.SetValue(e == Skip ? null : e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t); map[v] = n;
				foreach (object e in (IList)v) { object c = Copy(e, map); n.Add(c == Skip ? null : c); }
				return n;
			}
			if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate)) {
				object n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, t, typeof(object), map);
				return n;
			}
			return Skip;
		}
	}
}
