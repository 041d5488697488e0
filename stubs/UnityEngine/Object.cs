// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only what the game's scripts call. No engine runs here; Engine.cs
// plays the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		internal virtual bool IsDestroyed => destroyed;

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.IsDestroyed, bNull = (object)b == null || b.IsDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		internal Object Clone() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object {
			if (original is GameObject go)
				return (T)(Object)GameObject.Copy(go);
			return (T)original.Clone();
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// rotation is ignored here; Unity applies it.
			T copy = Instantiate(original);
			(copy as GameObject).transform.position = position;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj != null)
				Engine.doomed.Add(obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Wake(this);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			Engine.Wake(this);
			return component;
		}

		void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// Copies the object with its children and components; references to the original's own
		/// objects point at the copy's.
		/// </summary>
		internal static GameObject Copy(GameObject original) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name += "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
							f.SetValue(c, mapped);
			Engine.Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				var clone = (Component)c.Clone();
				clone.Copied();
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in original.transform)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		internal override bool IsDestroyed => destroyed || gameObject.destroyed;

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal virtual void Copied() { }

		/// <summary>
		/// Returns the object's own component even when the object is inactive; Unity skips
		/// components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform)
				if (found == null && child.gameObject.activeInHierarchy)
					found = child.GetComponentInChildren<T>();
			return found;
		}
	}

	/// <summary>Positions are kept relative to the parent, without rotation or scale.</summary>
	public class Transform : Component, IEnumerable {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}

		/// <summary>
		/// Only direct children by exact name; Unity's Find also takes paths like a/b.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		/// <summary>
		/// Matches by routine alone, whatever behaviour started it; Unity stops only coroutines of
		/// this behaviour.
		/// </summary>
		public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ScriptableObject : Object {
	}
}
