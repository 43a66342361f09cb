// Stand-in for Unity's object model (UnityEngine): not Unity itself. Objects, game objects with their
// components, the transform hierarchy and the script base classes; their life cycle and frame loop
// run in UnityEngine.StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextid;
		readonly int instanceid = ++nextid;
		string objectname = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectname; }
			set { objectname = value; }
		}

		public int GetInstanceID() { return instanceid; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Unity's null: a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool anull = ReferenceEquals(a, null), bnull = ReferenceEquals(b, null);
			if (anull && bnull) return true;
			if (anull) return b.destroyed;
			if (bnull) return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !(o == null); }

		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }

		public override int GetHashCode() { return instanceid; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Engine.Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : (copy as Component).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		/// <summary>Active objects of the type, as Unity finds them.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			if (typeof(GameObject) == typeof(T))
				return Engine.GameObjects.Where(g => g.activeInHierarchy).Cast<T>().ToArray();
			return Engine.GameObjects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<T>()
				.Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform tf;
		bool activeself = true;
		internal bool persistent;
		internal SceneRecord scene;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tf = new Transform();
			tf.go = this;
			components.Add(tf);
			Engine.Register(this);
		}

		public Transform transform { get { return tf; } }

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return activeself; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeself && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeself == value) return;
			bool was = activeInHierarchy;
			activeself = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>Depth first, this object included; only active objects unless asked.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			found.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.tf.children.ToArray()) Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.GameObjects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public class Behaviour : Component
	{
		bool isenabled = true;

		public bool enabled
		{
			get { return isenabled; }
			set
			{
				if (isenabled == value) return;
				isenabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onenabled;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			var routine = (IEnumerator)Engine.FindMessage(GetType(), methodName)?.Invoke(this, null);
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method == methodName); }

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only OnEnable is sent. Unity also calls Awake on a newly created ScriptableObject,
		/// before OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Send(so, "OnEnable", null);
			return so;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localpos = Vector3.zero;
		Quaternion localrot = Quaternion.identity;
		Vector3 localscale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return parentTf; }
			set { SetParent(value, true); }
		}

		public Transform root { get { return parentTf == null ? this : parentTf.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			parentTf?.children.Remove(this);
			parentTf = p;
			p?.children.Add(this);
			// Only position and rotation are kept here. Unity's SetParent with worldPositionStays
			// also adjusts localScale to keep the world scale where it can.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			Engine.ActiveChanged(go, was);
		}

		public Vector3 localPosition
		{
			get { return localpos; }
			set { localpos = value; }
		}

		public Quaternion localRotation
		{
			get { return localrot; }
			set { localrot = value; }
		}

		public Vector3 localScale
		{
			get { return localscale; }
			set { localscale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localrot.eulerAngles; }
			set { localrot = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTf == null ? localscale : Vector3.Scale(parentTf.lossyScale, localscale); }
		}

		public Quaternion rotation
		{
			get { return parentTf == null ? localrot : parentTf.rotation * localrot; }
			set { localrot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentTf == null ? localpos : parentTf.TransformPoint(localpos); }
			set { localpos = parentTf == null ? value : parentTf.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
	}
}
