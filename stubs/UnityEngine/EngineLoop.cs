// Stand-in for the Unity engine's player loop: Awake/Start/Update, coroutines, pause and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal bool done;
	}

	public static class EngineLoop {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Step(float dt = 1f / 30f) {
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			try {
				List<Component> all = new List<Component>();
				foreach (GameObject g in objects.ToArray()) {
					all.AddRange(g.components);
				}
				foreach (Component c in all) {
					// Awake runs here, on the first Step in which the object is active in the
					// hierarchy. Unity calls Awake inside AddComponent, so here a component added
					// between steps is not awoken until the next Step.
					if (!c.awoken && c.gameObject.activeInHierarchy) {
						c.awoken = true;
						Call(c, "Awake");
					}
				}
				foreach (Component c in all) {
					if (c.awoken && !c.started && Live(c)) {
						c.started = true;
						Call(c, "Start");
					}
				}
				foreach (Component c in all) {
					if (c.started && Live(c)) {
						Call(c, "Update");
					}
				}
				foreach (Coroutine r in routines.ToArray()) {
					if (r.done) {
						continue;
					}
					if (r.owner != null && !r.owner.gameObject.activeInHierarchy) {
						End(r);
					} else if (Ready(r)) {
						Advance(r);
					}
				}
			} catch (Exception e) {
				// An exception from any callback ends the whole step and is passed on to the
				// caller. Unity logs such an exception and goes on with the other components.
				Console.Error.WriteLine(e);
				throw;
			}
		}

		public static void Run(float seconds, float dt = 1f / 30f) {
			for (int n = (int)Math.Ceiling(seconds / dt - 0.001f); n > 0; n--) {
				Step(dt);
			}
		}

		public static void Pause(bool paused) {
			try {
				foreach (GameObject g in objects.ToArray()) {
					if (g.activeInHierarchy) {
						foreach (Component c in g.components.ToArray()) {
							Call(c, "OnApplicationPause", paused);
						}
					}
				}
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				throw;
			}
		}

		public static void Reset() {
			objects.Clear();
			routines.Clear();
			Time.time = 0f;
			Time.timeScale = 1f;
		}

		static bool Live(Component c) {
			return c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled);
		}

		internal static bool Call(Component c, string name, params object[] args) {
			MethodInfo m;
			var key = (c.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out m)) {
				Type[] sig = Array.ConvertAll(args, a => a.GetType());
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
				}
				methods[key] = m;
			}
			if (m == null) {
				return false;
			}
			IEnumerator routine = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (routine != null && c is MonoBehaviour) {
				((MonoBehaviour)c).StartCoroutine(routine);
			}
			return true;
		}

		static bool Ready(Coroutine r) {
			if (r.wait is WaitForSeconds) {
				return Time.time >= r.until - 0.0001f;
			}
			if (r.wait is Coroutine) {
				return ((Coroutine)r.wait).done;
			}
			if (r.wait is WWW) {
				return ((WWW)r.wait).Wait();
			}
			return true;
		}

		internal static void Advance(Coroutine r) {
			bool more;
			try {
				more = r.routine.MoveNext();
			} catch {
				End(r);
				throw;
			}
			if (!more) {
				End(r);
				return;
			}
			object y = r.routine.Current;
			if (y is WaitForSeconds) {
				r.until = Time.time + ((WaitForSeconds)y).seconds;
			} else if (y is IEnumerator) {
				y = r.owner.StartCoroutine((IEnumerator)y);
			}
			r.wait = y;
		}

		// A plug-in's answer, given on the next frame as the real plug-ins answer later.
		internal static void Later(Action answer) {
			Coroutine c = new Coroutine { routine = next(answer) };
			routines.Add(c);
			Advance(c);
		}

		static IEnumerator next(Action answer) {
			yield return null;
			answer();
		}

		internal static void End(Coroutine r) {
			r.done = true;
			routines.Remove(r);
		}
	}
}
