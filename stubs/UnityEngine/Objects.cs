// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Clone(original.name + "(Clone)", null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes effect immediately, so the object reads as null and leaves the scene within the
		/// same frame, where Unity finishes destruction after the current update loop; an argument
		/// that is not a GameObject is ignored, though Unity destroys components too.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject o = obj as GameObject;
			if (o == null)
				return;
			o.transform.Adopt(null);
			foreach (GameObject part in o.Tree()) {
				part.destroyed = true;
				Engine.scene.Remove(part);
			}
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aLive = (object)a != null && !a.destroyed, bLive = (object)b != null && !b.destroyed;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return this == other as Object; }
		public override int GetHashCode () { return base.GetHashCode(); }
	}

	public class GameObject : Object {
		public bool active = true;
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public Renderer renderer { get; private set; }
		public ParticleEmitter particleEmitter { get; private set; }

		/// <summary>
		/// Every object here gets a Renderer and a ParticleEmitter, where a new Unity GameObject
		/// has only a Transform and its renderer and particleEmitter are null.
		/// </summary>
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			renderer = AddComponent<Renderer>();
			particleEmitter = AddComponent<ParticleEmitter>();
			Engine.scene.Add(this);
		}

		// Host hook: puts a component or script on the object.
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault(o => o.active && o.name == name);
		}

		public void SetActiveRecursively (bool state) {
			foreach (GameObject o in Tree())
				o.active = state;
		}

		public void SendMessage (string methodName) { SendMessage(methodName, new object[0]); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, new[] { value }); }

		void SendMessage (string methodName, object[] args) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= b.Call(methodName, args);
			if (!received)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// This object and all below it.
		internal IEnumerable<GameObject> Tree () {
			return new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));
		}

		internal GameObject Clone (string cloneName, Transform parent) {
			GameObject copy = new GameObject(cloneName);
			copy.active = active;
			copy.components.Clear();
			foreach (Component c in components) {
				// A shallow copy: script fields that point into the copied tree still point at the
				// originals, where Unity redirects them to the copies, and an already started
				// behaviour stays started, so Start never runs on its clone.
				Component part = c.Copy(copy);
				copy.components.Add(part);
				if (part is Transform) copy.transform = (Transform)part;
				if (part is Renderer) copy.renderer = (Renderer)part;
				if (part is ParticleEmitter) copy.particleEmitter = (ParticleEmitter)part;
			}
			copy.transform.Adopt(parent);
			foreach (Transform child in transform.children)
				child.gameObject.Clone(child.name, copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }

		internal virtual Component Copy (GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Calls a script's own method, public or not; what it throws is logged, as in Unity.
		internal bool Call (string methodName, object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			try {
				m.Invoke(this, args);
			}
			catch (Exception e) {
				Debug.Log(e.InnerException ?? e);
			}
			return true;
		}
	}

	public class Transform : Component, IEnumerable {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : Unscale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }

		// Reparenting keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Adopt(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : Unscale(s, value.lossyScale);
			}
		}

		internal Vector3 lossyScale { get { return parent == null ? localScale : Scale(parent.lossyScale, localScale); } }

		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate (Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAroundLocal (Vector3 axis, float angle) { Rotate(axis, angle); }

		public void LookAt (Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt (Vector3 target, Vector3 up) {
			Vector3 direction = target - position;
			if (direction.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(direction, up);
		}

		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }

		internal void Adopt (Transform newParent) {
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		internal override Component Copy (GameObject owner) {
			Transform t = (Transform)base.Copy(owner);
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}

		static Vector3 Scale (Vector3 a, Vector3 b) { return Vector3.From(a.n * b.n); }
		static Vector3 Unscale (Vector3 a, Vector3 b) { return Vector3.From(a.n / b.n); }
	}

	public class Renderer : Component {
		public Material material;
		public bool enabled = true;
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
	}

	public class BoxCollider : Component {
	}

	public class Material {
		Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		public string name;

		public Material (string name) { this.name = name; }

		public void SetMatrix (string propertyName, Matrix4x4 matrix) { matrices[propertyName] = matrix; }
		public Matrix4x4 GetMatrix (string propertyName) { return matrices[propertyName]; }
	}
}
