// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) {
			return o != null;
		}

		/// <summary>
		/// The copy keeps the original's name, where Unity adds "(Clone)". Its components get Awake
		/// on the next Step, not during this call.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			Component comp = original as Component;
			GameObject root = comp != null ? comp.gameObject : original as GameObject;
			if (root == null) {
				return (T)original.MemberwiseClone();
			}
			List<Object> originals = new List<Object>();
			Collect(root, originals);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			foreach (Object o in originals) {
				map[o] = RuntimeHelpers.GetUninitializedObject(o.GetType());
			}
			foreach (Object o in originals) {
				for (Type t = o.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(map[o], Remap(f.GetValue(o), map));
					}
				}
				Object copy = (Object)map[o];
				if (copy is Component) {
					((Component)copy).awoken = ((Component)copy).started = false;
				} else {
					EngineLoop.objects.Add((GameObject)copy);
				}
			}
			((GameObject)map[root]).transform.parentT = null;
			return (T)map[original];
		}

		static void Collect(GameObject g, List<Object> list) {
			list.Add(g);
			list.AddRange(g.components);
			foreach (Transform child in g.transform.children) {
				Collect(child.gameObject, list);
			}
		}

		static object Remap(object v, Dictionary<object, object> map) {
			object copy;
			if (v == null) {
				return null;
			}
			if (map.TryGetValue(v, out copy)) {
				return copy;
			}
			Array a = v as Array;
			if (a != null && a.Rank == 1) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) {
					n.SetValue(Remap(a.GetValue(i), map), i);
				}
				return n;
			}
			if (a != null) {
				return map[v] = a.Clone();
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v) {
					l.Add(Remap(e, map));
				}
				return l;
			}
			return v;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		Transform tr;

		public GameObject(string name) {
			this.name = name;
			tr = AddComponent<Transform>();
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only the flag changes here; OnEnable and OnDisable are never called, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				received |= EngineLoop.Call(c, methodName);
			}
			if (!received) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public void SendMessage(string methodName) {
			go.SendMessage(methodName);
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			EngineLoop.routines.Add(c);
			EngineLoop.Advance(c);
			return c;
		}
	}

	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set {
				if (parentT != null) {
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>
		/// Only direct children are matched, by exact name. Unity's Find also follows paths such as
		/// "a/b" down to grandchildren.
		/// </summary>
		public Transform Find(string name) {
			return children.Find(c => c.name == name);
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public void Translate(float x, float y, float z) {
			localPosition = localPosition + new Vector3(x, y, z);
		}
	}
}
