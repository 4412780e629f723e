// Stand-in for the game engine (Unity): objects, components and transforms. Not the engine: a plain
// stand-in that lets the pages run from host/; only the members that src/ and host/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool dying, destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool gone { get { return dying || destroyed; } }

		static bool isNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return !isNull(o);
		}

		public static bool operator ==(Object a, Object b) {
			if (isNull(a) || isNull(b)) return isNull(a) && isNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Object other ? this == other : o == null && isNull(this);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name;
		}

		public static void Destroy(Object o, float t = 0) {
			Engine.destroy(o, t);
		}

		public static void DontDestroyOnLoad(Object o) {
			Engine.kept.Add(o as GameObject ?? ((Component)o).gameObject);
		}

		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = source.copy(null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			Engine.wake(copy);
			if (original is GameObject) return copy as T;
			return copy.components[source.components.IndexOf(original as Component)] as T;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.roots.Add(this);
		}

		internal override bool gone {
			get { return base.gone || (transform.parent != null && transform.parent.gameObject.gone); }
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			if (activeInHierarchy) Engine.wake(this);
		}

		/// <summary>
		/// The transform is held in its own field and not in components. So in this stub
		/// GetComponent&lt;Transform&gt;() gives null, unlike Unity, which returns the object's
		/// Transform.
		/// </summary>
		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.wake(this);
			return c;
		}

		/// <summary>This object and those below it, depth first, skipping inactive ones.</summary>
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		void collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.collect(found);
		}

		/// <summary>Calls the named method, with no argument, on every script of this object that has it.</summary>
		public void SendMessage(string method) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.call(b, method);
		}

		internal GameObject copy(Transform parent) {
			GameObject c = new GameObject(name);
			c.active = active;
			c.transform.SetParent(parent);
			c.transform.localPosition = transform.localPosition;
			c.transform.localRotation = transform.localRotation;
			c.transform.localScale = transform.localScale;
			foreach (Component k in components) {
				// MemberwiseClone copies fields shallowly. In this stub a cloned script still
				// points at the original's objects, unlike Unity, which redirects references
				// inside the cloned hierarchy to the copies.
				Component k2 = k.copy();
				k2.gameObject = c;
				c.components.Add(k2);
			}
			foreach (Transform child in transform.children) child.gameObject.copy(c.transform);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool gone { get { return base.gone || gameObject.gone; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}

		internal virtual Component copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke(string method, float time) {
			Engine.invokes.Add(new Engine.Pending { owner = this, method = method, at = Time.time + time });
		}

		public void CancelInvoke(string method) {
			Engine.invokes.RemoveAll(p => p.owner == this && p.method == method);
		}

		public void StartCoroutine(IEnumerator routine) {
			Engine.step(new Engine.Routine { owner = this, body = routine });
		}

		public void SendMessageUpwards(string method, SendMessageOptions options) {
			for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method);
		}

		internal override Component copy() {
			MonoBehaviour b = (MonoBehaviour)base.copy();
			b.awoken = b.started = false;
			return b;
		}
	}

	public enum Space { Self, World }

	/// <summary>Place in the tree; world = parent + local, translation only.</summary>
	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public Vector3 position {
			get { return (parentTransform == null ? Vector3.zero : parentTransform.position) + localPosition; }
			set { localPosition = value - (parentTransform == null ? Vector3.zero : parentTransform.position); }
		}

		/// <summary>
		/// In this stub the world rotation is just the local one and ignores parents, unlike Unity,
		/// which combines the rotations up the tree.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Transform GetChild(int i) {
			return children[i];
		}

		/// <summary>A child, or a path of children such as "a/b", inactive ones included.</summary>
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>Keeps the world position.</summary>
		public void SetParent(Transform newParent) {
			Vector3 world = position;
			if (parentTransform == null) Engine.roots.Remove(gameObject);
			else parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent == null) Engine.roots.Add(gameObject);
			else newParent.children.Add(this);
			position = world;
		}

		public int GetSiblingIndex() {
			return parentTransform.children.IndexOf(this);
		}

		public void SetAsLastSibling() {
			parentTransform.children.Remove(this);
			parentTransform.children.Add(this);
		}

		public void Rotate(Vector3 eulers, Space relativeTo) {
			// In this stub relativeTo is ignored and the angles are simply added, unlike Unity,
			// which rotates differently in Self and in World space.
			localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
		}
	}
}
