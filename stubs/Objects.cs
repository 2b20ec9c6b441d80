// Stand-in for the Unity engine, not the engine itself: objects, their components and the
// transform hierarchy, with only the members that src/ and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>
		/// Copies name, tag and active state to a new root object at the given place.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject from = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = new GameObject(from.name);
			copy.tag = from.tag;
			copy.SetActive(from.activeSelf);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return (T)(original is GameObject ? copy : (Object)copy.transform);
		}

		/// <summary>
		/// Removes the object, with its children, from its parent and the scene at once.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			Remove(go);
		}

		static void Remove(GameObject go) {
			Engine.objects.Remove(go);
			foreach (Transform child in go.transform) {
				Remove(child.gameObject);
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Finds a component of this object by its class name.
		/// </summary>
		public Component GetComponent(string type) {
			return gameObject.components.Find(c => c.GetType().Name == type);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Calls the script's own Awake, Start or Update, if it has one.
		/// </summary>
		internal void Send(string message) {
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
			GetType().GetMethod(message, flags, null, Type.EmptyTypes, null)?.Invoke(this, flags, null, null, null);
		}
	}

	/// <summary>
	/// Children follow their parent's position; rotation is kept on each transform alone.
	/// </summary>
	public class Transform : Component, IEnumerable {
		Transform mParent;
		readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return mParent; }
			set {
				mParent?.children.Remove(this);
				mParent = value;
				mParent?.children.Add(this);
			}
		}

		public Vector3 position {
			get { return mParent == null ? local : mParent.position + local; }
			set { local = mParent == null ? value : value - mParent.position; }
		}

		public Transform Find(string name) {
			return children.Find(c => c.name == name);
		}

		public int GetChildCount() {
			return children.Count;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			localRotation = turn * localRotation;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) {
		}
	}
}
