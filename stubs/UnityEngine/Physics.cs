// Stand-in for the Unity engine: colliders as boxes/spheres in their own space, raycasts against them,
// rigidbodies moved by velocity and gravity each fixed step (a body resting on a collider stays on it),
// contact messages, and a NavMeshAgent that walks straight over the ground to its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity physics with box overlaps instead of real contact solving: bodies fall and
	/// rest on the tops of colliders, a colliding body stops, and only enter and exit messages are
	/// sent, never the per-step stay messages Unity sends.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = ~0, IgnoreRaycastLayer = 1 << 2;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static float minPenetrationForPenalty { set { } }
		static readonly bool[,] ignored = new bool[32, 32];
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int a, int b) => IgnoreLayerCollision(a, b, true);
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { ignored[a, b] = ignore; ignored[b, a] = ignore; }
		internal static void Reset() { Array.Clear(ignored, 0, ignored.Length); touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static List<Collider> Live() {
			List<Collider> l = new List<Collider>();
			foreach (Object o in Engine.FindLive(typeof(Collider))) if (((Collider)o).enabled) l.Add((Collider)o);
			return l;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Live())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
			// Hits come back sorted nearest first here, while Unity makes no promise about the
			// order of RaycastAll results.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), distance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit[] a = RaycastAll(ray, distance, layerMask);
			hit = a.Length > 0 ? a[0] : default;
			return a.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out RaycastHit _, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out RaycastHit _, distance, layerMask);
		public static bool Linecast(Vector3 a, Vector3 b, int layerMask = DefaultRaycastLayers) => Raycast(a, b - a, (b - a).magnitude, layerMask);
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int layerMask = DefaultRaycastLayers) => Raycast(a, b - a, out hit, (b - a).magnitude, layerMask);

		/// One fixed step: bodies move, then contacts that began or ended send their messages.
		internal static void Simulate(float dt) {
			foreach (Object o in Engine.FindLive(typeof(Rigidbody))) ((Rigidbody)o).Move(dt);
			List<Collider> all = Live();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in all) {
				if (!a.Moves) continue;
				Bounds ba = a.bounds;
				foreach (Collider b in all) {
					if (ReferenceEquals(a, b) || b.Moves && b.GetInstanceID() < a.GetInstanceID() || ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody) && !(a.attachedRigidbody is null)) continue;
					if (ignored[a.gameObject.layer, b.gameObject.layer] || !ba.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) Contact(a, b, true);
					Rest(a, b); Rest(b, a);
				}
			}
			foreach (var p in touching) if (!now.Contains(p) && !Object.Dead(p.Item1) && !Object.Dead(p.Item2)) Contact(p.Item1, p.Item2, false);
			touching.Clear(); touching.UnionWith(now);
		}

		/// A body on a collider (above its centre, and in it less deep than across) rests on it: lifted onto its
		/// top, its fall stopped.
		static void Rest(Collider a, Collider b) {
			Rigidbody r = a.attachedRigidbody;
			if (r is null || r.isKinematic || a.isTrigger || b.isTrigger || Object.Dead(a) || Object.Dead(b)) return;
			Bounds ba = a.bounds, bb = b.bounds;
			Vector3 lo = Vector3.Max(ba.min, bb.min), hi = Vector3.Min(ba.max, bb.max);
			float up = bb.max.y - ba.min.y;
			if (ba.center.y < bb.center.y || up > hi.x - lo.x || up > hi.z - lo.z) return;
			r.position += Vector3.up * (up - 0.001f);
			if (r.velocity.y < 0) r.velocity = new Vector3(r.velocity.x, 0, r.velocity.z);
		}

		static void Contact(Collider a, Collider b, bool enter) {
			if (a.isTrigger || b.isTrigger) {
				string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Tell(a.gameObject, m, b); Tell(b.gameObject, m, a);
				return;
			}
			string n = enter ? "OnCollisionEnter" : "OnCollisionExit";
			// On first contact the moving body just stops dead here, where Unity would resolve the
			// contact with bounce and friction.
			if (enter && !(a.attachedRigidbody is null) && !a.attachedRigidbody.isKinematic) a.attachedRigidbody.velocity = Vector3.zero;
			Tell(a.gameObject, n, new Collision(b, a)); Tell(b.gameObject, n, new Collision(a, b));
		}

		static void Tell(GameObject g, string m, object arg) {
			if (Object.Dead(g)) return;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, m, arg, true);
		}
	}

	public class Collision {
		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public Collision(Collider other, Collider self) {
			collider = other;
			relativeVelocity = (self.attachedRigidbody?.velocity ?? Vector3.zero) - (other.attachedRigidbody?.velocity ?? Vector3.zero);
		}
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}
	public class ControllerColliderHit {
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}
	public class PhysicMaterial : Object { public float bounciness, dynamicFriction, staticFriction; }

	public class Collider : Behaviour {
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal bool Moves => !(attachedRigidbody is null) || this is CharacterController;
		/// The collider's box in its own space (spheres answer their own test below).
		internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds {
			get {
				Bounds l = Local; Bounds w = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					w.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return w;
			}
		}
		public virtual bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = default;
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			if (!Local.IntersectRay(new Ray(o, d), out float t)) return false;
			Vector3 lp = o + d.normalized * t, wp = transform.TransformPoint(lp);
			float dist = (wp - ray.origin).magnitude;
			if (dist > distance) return false;
			Bounds l = Local; Vector3 q = lp - l.center, n = Vector3.zero; float best = -1;
			for (int i = 0; i < 3; i++) { float r = l.extents[i] == 0 ? 1 : Mathf.Abs(q[i]) / l.extents[i]; if (r > best) { best = r; n = Vector3.zero; n[i] = Mathf.Sign(q[i]); } }
			hit = new RaycastHit { point = wp, distance = dist, normal = transform.TransformDirection(n).normalized, collider = this };
			return true;
		}
	}
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		internal override Bounds Local => new Bounds(center, size);
	}
	public class SphereCollider : Collider {
		public Vector3 center; public float radius = 0.5f;
		internal override Bounds Local => new Bounds(center, Vector3.one * radius * 2);
		public override bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			hit = default;
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			// An origin inside the sphere gives a hit at distance 0 here, while Unity's raycasts
			// do not detect a collider the ray starts inside.
			if (t < 0) t = oc.sqrMagnitude <= r * r ? 0 : -1;
			if (t < 0 || t > distance) return false;
			Vector3 p = ray.GetPoint(t);
			hit = new RaycastHit { point = p, distance = t, normal = (p - c).normalized, collider = this };
			return true;
		}
	}
	public class CapsuleCollider : Collider {
		public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
		/// <summary>
		/// Capsules are treated as boxes here for overlaps and raycasts, unlike Unity's rounded
		/// capsule shape.
		/// </summary>
		internal override Bounds Local { get { Vector3 s = Vector3.one * radius * 2; s[direction] = Mathf.Max(height, radius * 2); return new Bounds(center, s); } }
	}
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		/// <summary>
		/// Normals, colors and uv2 survive Clear here, whereas Unity's Mesh.Clear drops all vertex
		/// data.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
	}
	public class MeshCollider : Collider {
		public Mesh sharedMesh; public bool convex;
		/// <summary>
		/// Mesh colliders test against the mesh's stored bounds box here, not against its triangles
		/// as in Unity.
		/// </summary>
		internal override Bounds Local => sharedMesh is null ? base.Local : sharedMesh.bounds;
	}
	public class CharacterController : Collider {
		public Vector3 center; public float radius = 0.5f, height = 2, slopeLimit = 45, stepOffset = 0.3f;
		public bool detectCollisions = true;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		internal override Bounds Local { get { Vector3 s = Vector3.one * radius * 2; s.y = Mathf.Max(height, radius * 2); return new Bounds(center, s); } }
		/// Moves by `motion`; grounded when a downward move meets a non-trigger collider below.
		public CollisionFlags Move(Vector3 motion) {
			// Only ground below is checked: walls, ceilings, slopes and steps are not, so Sides
			// and Above are never set, where Unity would stop or slide the controller along
			// obstacles.
			collisionFlags = CollisionFlags.None;
			if (motion.y < 0) {
				Vector3 foot = transform.TransformPoint(center) + Vector3.down * (height / 2 * transform.lossyScale.y - 0.01f);
				foreach (RaycastHit h in Physics.RaycastAll(new Ray(foot, Vector3.down), -motion.y + 0.02f))
					if (!h.collider.isTrigger && !ReferenceEquals(h.collider, this)) { motion.y = -Mathf.Max(0, h.distance - 0.01f); collisionFlags = CollisionFlags.Below; break; }
			}
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			isGrounded = collisionFlags == CollisionFlags.Below;
			return collisionFlags;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, sleepVelocity, sleepAngularVelocity;
		public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
		public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
		public void AddForce(Vector3 f, ForceMode mode) {
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			// Velocity changes at once here, where Unity gathers forces and applies them in the
			// next physics step.
			velocity += mode == ForceMode.Force ? f * dt / mass : mode == ForceMode.Impulse ? f / mass : mode == ForceMode.Acceleration ? f * dt : f;
		}
		public void AddRelativeForce(Vector3 f) => AddForce(transform.TransformDirection(f));
		public void AddRelativeForce(Vector3 f, ForceMode mode) => AddForce(transform.TransformDirection(f), mode);
		/// <summary>
		/// The position is ignored here, so no torque results, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 f, Vector3 p) => AddForce(f);
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode) => AddForce(f, mode);
		public void AddTorque(Vector3 t) { if (!isKinematic && !freezeRotation) angularVelocity += t * Time.fixedDeltaTime / mass; }
		/// <summary>
		/// The mode is ignored here, unlike Unity.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode) => AddTorque(t);
		internal void Move(float dt) {
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Max(0, 1 - drag * dt);
			transform.position += velocity * dt;
			if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}


	/// Walks straight over the ground (at its own height) toward its destination at its speed, turning (while it moves) at its angular speed.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
		public bool updatePosition = true, updateRotation = true, autoTraverseOffMeshLink = true, autoBraking = true;
		Vector3 dest; bool path, stopped;
		public Vector3 velocity { get; set; }
		public Vector3 destination { get => dest; set => SetDestination(value); }
		public bool hasPath => path;
		/// Paths are found at once, so none is ever pending.
		public bool pathPending => false;
		public bool isStopped { get => stopped; set => stopped = value; }
		/// The way to the destination over the ground.
		Vector3 Flat { get { Vector3 d = dest - transform.position; d.y = 0; return d; } }
		/// No path when already there (within stoppingDistance).
		public bool SetDestination(Vector3 target) { dest = target; path = !Arrived; return true; }
		bool Arrived => Flat.magnitude <= Mathf.Max(stoppingDistance, 0.01f);
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) => Stop();
		public void Resume() => stopped = false;
		/// <summary>
		/// Does nothing in this stub.
		/// </summary>
		public void ActivateCurrentOffMeshLink(bool activated) { }
		internal void Advance(float dt) {
			if (!path || stopped) { velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, d = Flat;
			float dist = d.magnitude;
			float step = Mathf.Min(speed * dt, dist);
			// Velocity jumps straight to full speed; acceleration and autoBraking are not used
			// here, unlike Unity.
			velocity = d / dist * speed;
			if (updatePosition) transform.position = pos + d / dist * step;
			Vector3 flat = new Vector3(d.x, 0, d.z);
			if (updateRotation && step > 0 && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			if (Arrived) { path = false; velocity = Vector3.zero; }
		}
	}
	public class NavMeshObstacle : Behaviour {
		public float radius = 0.5f, height = 2; public bool carving; public Vector3 velocity;
	}
}
