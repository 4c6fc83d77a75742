// Stand-in for the Unity engine: MonoBehaviour, messages found by reflection (as Unity finds them: any
// access level, the most-derived class that declares the name), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Runs coroutines and delayed Invoke calls from the shared Engine lists, and finds named
	/// messages by reflection. StartCoroutine runs a routine up to its first yield at once, and the
	/// stop and cancel calls only mark entries as done.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, Messages.NoArg);
		/// By name: an argument to a parameterless coroutine is dropped.
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Messages.Pick(this, Messages.Find(GetType(), methodName), value, true);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = Messages.Invoke(this, m, value) as IEnumerator;
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.routines) if (c.owner == (object)this && c.method == methodName) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.routines) if (c.owner == (object)this && c.root == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (!(routine is null)) routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in Engine.routines) if (c.owner == (object)this) c.done = true; }

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 });
		public void CancelInvoke() { foreach (Invocation i in Engine.invokes) if (i.owner == (object)this) i.done = true; }
		public void CancelInvoke(string methodName) { foreach (Invocation i in Engine.invokes) if (i.owner == (object)this && i.method == methodName) i.done = true; }
		public bool IsInvoking() => Engine.invokes.Exists(i => i.owner == (object)this && !i.done);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == (object)this && i.method == methodName && !i.done);
	}

	class Invocation { internal MonoBehaviour owner; internal string method; internal float at, repeat; internal bool done; }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner; internal string method; internal IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait; float until; int readyFrame;
		internal enum Phase { Update, Fixed, EndOfFrame }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, method = method, root = routine };
			c.stack.Push(routine);
			Engine.routines.Add(c);
			c.Advance();
			return c;
		}

		Phase phase => wait is WaitForFixedUpdate ? Phase.Fixed : wait is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Update;

		internal bool Ready(Phase p) {
			if (done || Object.Dead(owner)) return false;
			if (p != phase || p != Phase.EndOfFrame && Time.frameCount < readyFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			return true;
		}

		internal void Advance() {
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); if (stack.Count == 0) { done = true; return; } continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				wait = y;
				readyFrame = Time.frameCount + 1;
				if (y is WaitForSeconds ws) until = Time.time + ws.seconds;
				return;
			}
		}
	}

	static class Messages {
		internal static readonly object NoArg = new object();
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// The methods of that name on the most-derived class (below MonoBehaviour) that declares it.
		internal static MethodInfo[] Find(Type type, string name) {
			lock (cache) {
				if (cache.TryGetValue((type, name), out MethodInfo[] r)) return r;
				r = Array.Empty<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
					MethodInfo[] ms = Array.FindAll(t.GetMethods(Flags), m => m.Name == name && !m.IsGenericMethodDefinition);
					if (ms.Length > 0) { r = ms; break; }
				}
				return cache[(type, name)] = r;
			}
		}

		/// A one-parameter method that takes the value, else a parameterless one (which drops it).
		internal static MethodInfo Pick(object target, MethodInfo[] ms, object value, bool quiet) {
			if (value != NoArg)
				foreach (MethodInfo m in ms) {
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			if (ms.Length > 0 && !quiet)
				Debug.LogError("Failed to call function " + ms[0].Name + " of class " + target.GetType().Name + (value == NoArg
					? ": calling it with no parameters but the function requires 1." : ": the argument (" + (value?.GetType().Name ?? "null") + ") does not match its parameter."));
			return null;
		}

		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value) {
			try {
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value == NoArg ? null : value });
				return r;
			} catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		/// An engine message (Awake, Update, OnLevelWasLoaded…): a coroutine if it returns IEnumerator.
		internal static void Call(MonoBehaviour target, string name, object value = null, bool hasArg = false) {
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return;
			MethodInfo m = Pick(target, ms, hasArg ? value : NoArg, true);
			if (m == null) return;
			if (Invoke(target, m, hasArg ? value : NoArg) is IEnumerator e && !Object.Dead(target)) Coroutine.Start(target, e, null);
		}

		static bool Deliver(GameObject go, string name, object value) {
			bool found = false;
			foreach (Component c in go.comps.ToArray()) {
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo[] ms = Find(c.GetType(), name);
				if (ms.Length == 0) continue;
				found = true;
				MethodInfo m = Pick(mb, ms, value, false);
				if (m != null && Invoke(mb, m, value) is IEnumerator e && !Object.Dead(mb)) Coroutine.Start(mb, e, null);
			}
			return found;
		}

		/// An animation event: each script's method of that name, given the parameter its signature takes.
		internal static void Event(GameObject go, AnimationEvent e) {
			bool found = false;
			foreach (Component c in go.comps.ToArray()) {
				if (!(c is MonoBehaviour mb) || c.destroyed) continue;
				MethodInfo m = Array.Find(Find(c.GetType(), e.functionName), x => x.GetParameters().Length <= 1);
				if (m == null) continue;
				found = true;
				Type t = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
				Invoke(mb, m, t == null ? NoArg : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter : t.IsEnum ? Enum.ToObject(t, e.intParameter)
					: t == typeof(string) ? e.stringParameter : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter);
			}
			if (!found && e.messageOptions == SendMessageOptions.RequireReceiver) Debug.LogError("AnimationEvent '" + e.functionName + "' on " + go.name + " has no receiver!");
		}

		static void Missing(bool found, string name, SendMessageOptions o) {
			if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions o) => Missing(Deliver(go, name, value), name, o);

		internal static void Upwards(GameObject go, string name, object value, SendMessageOptions o) {
			bool found = false;
			for (Transform t = go.transform; !(t is null); t = t.par) found |= Deliver(t.go, name, value);
			Missing(found, name, o);
		}

		internal static void Broadcast(GameObject go, string name, object value, SendMessageOptions o) {
			bool found = false;
			void Walk(GameObject g) {
				if (!g.activeInHierarchy || g.destroyed) return;
				found |= Deliver(g, name, value);
				foreach (Transform k in g.transform.kids.ToArray()) Walk(k.go);
			}
			Walk(go);
			Missing(found, name, o);
		}
	}
}
