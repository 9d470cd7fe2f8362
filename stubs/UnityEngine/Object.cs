// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): the scene graph, component lookup, messages, Instantiate and Destroy, as the game's
// scripts use them. Not the engine: Engine.cs plays the host's part around it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored in this stub, so AddComponent adds no required component, unlike
		/// Unity, which adds the components named by RequireComponent along with the script.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public class Object
	{
		internal bool destroyed;

		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }

		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, Tuple.Create(position, rotation));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool isPrefab;

		bool activeSelf = true;

		public string tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			Attach(new Transform());
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>
		/// An inactive object is skipped by Find and gets no messages or updates.
		/// </summary>
		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; if (value) Engine.WakePending(); }
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			if (state) Engine.WakePending();
		}

		internal bool Live { get { return activeSelf && !destroyed && !isPrefab; } }

		internal Component Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			return component;
		}

		public Component AddComponent(Type componentType)
		{
			Component component = Attach((Component)Activator.CreateInstance(componentType, true));
			Engine.Added(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeSelf) return null;
			Component found = GetComponent(type);
			foreach (Transform child in transform.children) {
				if (found != null) break;
				found = child.gameObject.GetComponentInChildren(type);
			}
			return found;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// Calls the method on every script of this object.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Require(Engine.Deliver(this, methodName, value), methodName, options);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>
		/// Calls the method on every script of this object and of its active descendants.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Require(Broadcast(methodName, value), methodName, options);
		}

		bool Broadcast(string methodName, object value)
		{
			if (!activeSelf) return false;
			bool received = Engine.Deliver(this, methodName, value);
			foreach (Transform child in transform.children.ToArray()) received |= child.gameObject.Broadcast(methodName, value);
			return received;
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		/// <summary>
		/// Calls the method on every script of this object and of each of its ancestors.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= Engine.Deliver(t.gameObject, methodName, value);
			Engine.Require(received, methodName, options);
		}

		public static GameObject Find(string name) { return Engine.Find(go => go.name == name); }

		public static GameObject FindWithTag(string tag) { return Engine.Find(go => go.tag == tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.FindAll(go => go.tag == tag); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Camera camera { get { return owner.camera; } }
		public AudioSource audio { get { return owner.audio; } }
		public Renderer renderer { get { return owner.renderer; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { owner.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: setting it calls no OnEnable or OnDisable, unlike Unity,
		/// where changing enabled on a script calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;

		internal bool started;

		public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Vector3 localPositionValue;

		Quaternion localRotationValue = Quaternion.identity;

		Transform parentValue;

		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }

		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value.Normalized(); } }

		public Vector3 position
		{
			// The parent's localScale takes no part in this stub, unlike Unity, where a child's
			// local position is scaled by its parent's scale before it is rotated. Under a scaled
			// parent, both this getter and the setter place children differently from Unity.
			get { return parentValue == null ? localPositionValue : parentValue.position + parentValue.rotation * localPositionValue; }
			set { localPositionValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value.Normalized() : (Quaternion.Inverse(parentValue.rotation) * value.Normalized()).Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, Vector3.up);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}

		/// <summary>
		/// Used by Instantiate: the copy keeps the original's local pose under its new parent.
		/// </summary>
		internal void CopyLocal(Transform source, Transform newParent)
		{
			localPositionValue = source.localPositionValue;
			localRotationValue = source.localRotationValue;
			localScale = source.localScale;
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
		}
	}
}
