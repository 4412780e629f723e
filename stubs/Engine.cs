// Stand-in for the game engine's (Unity's) player loop: life cycle by name, frames of 1/30 s, Invoke,
// coroutines, Destroy at the end of the frame and scene loading. host/ calls Frame; the engine itself
// would run it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Pending {
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<Routine> routines = new List<Routine>();
		static List<Object> toDestroy = new List<Object>();
		static List<KeyValuePair<Object, float>> later = new List<KeyValuePair<Object, float>>();
		static string sceneToLoad;

		/// <summary>Builds the named scene; set by the host.</summary>
		public static Action<string> sceneLoader;

		public static GameObject root(string name) {
			return roots.FirstOrDefault(g => g.name == name && !g.destroyed);
		}

		/// <summary>Destroys every object, kept ones too, and forgets all that was pending.</summary>
		public static void Reset() {
			foreach (GameObject g in roots.ToList()) destroy(g, 0);
			destroyPending();
			kept.Clear();
			invokes.Clear();
			routines.Clear();
			later.Clear();
			sceneToLoad = null;
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours()) {
				if (!b.started && b.isActiveAndEnabled && !b.gone) {
					b.started = true;
					call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours()) {
				if (b.started && b.isActiveAndEnabled && !b.gone) call(b, "Update");
			}
			foreach (Pending p in invokes.Where(p => p.at <= Time.time + 0.0001f).ToList()) {
				invokes.Remove(p);
				if (!p.owner.gone) call(p.owner, p.method);
			}
			foreach (var d in later.Where(d => d.Value <= Time.time + 0.0001f).ToList()) {
				later.Remove(d);
				destroy(d.Key, 0);
			}
			resume(r => r.body.Current == null && r.frame < Time.frameCount
				|| r.body.Current is WaitForSeconds w && w.until <= Time.time + 0.0001f);
			destroyPending();
			resume(r => r.body.Current is WaitForEndOfFrame);
			destroyPending();
			if (sceneToLoad != null) {
				string name = sceneToLoad;
				sceneToLoad = null;
				foreach (GameObject g in roots.Where(g => !kept.Contains(g)).ToList()) destroy(g, 0);
				destroyPending();
				sceneLoader(name);
			}
		}

		internal static void loadScene(string name) {
			sceneToLoad = name;
		}

		static List<MonoBehaviour> behaviours() {
			return roots.ToList().SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).ToList();
		}

		/// <summary>Awake for the scripts of an object that has become active, and of those below it.</summary>
		internal static void wake(GameObject g) {
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>()) {
				if (!b.awoken) {
					b.awoken = true;
					call(b, "Awake");
				}
			}
		}

		/// <summary>Calls a method with no argument found by name on the script's class or a base of it.</summary>
		internal static void call(MonoBehaviour b, string method) {
			for (Type t = b.GetType(); t != null; t = t.BaseType) {
				// Only a method's return value is dropped here, so an IEnumerator Start or other
				// message is called but its body never runs, whereas Unity runs such a Start as a
				// coroutine.
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke(b, null);
					return;
				}
			}
		}

		internal static void step(Routine r) {
			routines.Remove(r);
			if (r.owner.gone || !r.body.MoveNext()) return;
			r.frame = Time.frameCount;
			if (r.body.Current is WaitForSeconds w) w.until = Time.time + w.seconds;
			routines.Add(r);
		}

		static void resume(Func<Routine, bool> due) {
			foreach (Routine r in routines.Where(due).ToList()) step(r);
		}

		internal static void destroy(Object o, float t) {
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (t > 0) {
				later.Add(new KeyValuePair<Object, float>(o, Time.time + t));
				return;
			}
			o.dying = true;
			toDestroy.Add(o);
		}

		static void destroyPending() {
			while (toDestroy.Count > 0) {
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject g) {
					if (g.transform.parent == null) roots.Remove(g);
					else g.transform.parent.children.Remove(g.transform);
					finish(g);
				} else if (o is Component c) {
					c.gameObject.components.Remove(c);
					finish(c);
				} else {
					o.destroyed = true;
				}
			}
		}

		static void finish(GameObject g) {
			foreach (Component c in g.components.ToList()) finish(c);
			foreach (Transform child in g.transform.children.ToList()) finish(child.gameObject);
			g.destroyed = g.transform.destroyed = true;
			kept.Remove(g);
		}

		static void finish(Component c) {
			if (c is MonoBehaviour b && b.awoken) call(b, "OnDestroy");
			c.destroyed = true;
		}
	}

	public class WaitForSeconds {
		internal float seconds, until;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}
}
