// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour),
// written from the scripts' calls, not Unity's source. Activation works as in Unity 4: SetActive sets the
// object's own flag, an object is live only when it and its parents are, `active` reads and sets the object's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_instanceId = ++s_nextId;
		internal bool m_destroyed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals here is plain reference identity, so a destroyed object is not Equal to null;
		/// Unity's Equals uses the same null-aware comparison as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return m_instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }

		public static void Destroy(Object obj) { Lifecycle.Destroy(obj); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
		internal virtual void OnObjectCloned() { }
		internal void NewIdentity() { m_instanceId = ++s_nextId; m_destroyed = false; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_activeInHierarchy;
		internal bool m_inScene;

		public int layer;
		/// <summary>
		/// Any string can be assigned to this tag; Unity's tag setter throws when the tag is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			m_transform = new Transform();
			Lifecycle.Attach(this, m_transform);
			if (inScene)
			{
				Scene.roots.Add(this);
				m_activeInHierarchy = true;
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeInHierarchy; } }
		public bool active { get { return m_activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			Lifecycle.Refresh(this, false);
		}

		public void SetActiveRecursively(bool state)
		{
			SetSelfRecursively(m_transform, state);
			Lifecycle.Refresh(this, true);
		}

		static void SetSelfRecursively(Transform t, bool state)
		{
			t.gameObject.m_activeSelf = state;
			foreach (Transform child in t.m_children)
				SetSelfRecursively(child, state);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
				return m_transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Lifecycle.Attach(this, c);
			Lifecycle.ComponentAdded(c);
			return c;
		}

		public Component AddComponent(string className) { return AddComponent(TypeByName(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal static Type TypeByName(string className)
		{
			Type found = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			if (found != null)
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(m_transform, type, includeInactive, list);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			GameObject go = t.gameObject;
			if (!includeInactive && !go.m_activeInHierarchy)
				return;
			foreach (Component c in go.m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			foreach (Transform child in t.m_children)
				Collect(child, type, includeInactive, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Lifecycle.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in Scene.roots)
				{
					GameObject hit = FindPath(root.m_transform, parts);
					if (hit != null)
						return hit;
				}
				if (rooted)
					return null;
				foreach (GameObject go in Scene.ActiveObjects())
				{
					GameObject hit = FindPath(go.m_transform, parts);
					if (hit != null)
						return hit;
				}
				return null;
			}
			foreach (GameObject go in Scene.ActiveObjects())
				if (go.name == name)
					return go;
			return null;
		}

		static GameObject FindPath(Transform start, string[] parts)
		{
			if (start.gameObject.name != parts[0])
				return null;
			Transform t = start;
			for (int i = 1; i < parts.Length && t != null; i++)
				t = t.FindChild(parts[i]);
			return t != null && t.gameObject.m_activeInHierarchy ? t.gameObject : null;
		}

		/// <summary>
		/// An undefined tag just yields null here; Unity throws when asked to find an undefined
		/// tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Scene.ActiveObjects())
				if (go.tag == tag)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Scene.ActiveObjects())
				if (go.tag == tag)
					list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal int m_order;
		internal bool m_awoken;
		internal bool m_live;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool active { get { return m_gameObject.active; } set { m_gameObject.active = value; } }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public AudioSource audio { get { return m_gameObject.audio; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		// Engine components deep-copy their own state after Instantiate has copied the fields.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				Lifecycle.UpdateLive(this);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Local scales are multiplied component by component up the parent chain, ignoring
		/// rotation. Unity derives lossyScale from the full world matrix, so the two differ under a
		/// rotated, non-uniformly scaled parent. TransformPoint and InverseTransformPoint build on
		/// this value and differ with it.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, m_parent))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			GameObject go = gameObject;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			else
				Scene.roots.Remove(go);
			m_parent = newParent;
			if (newParent != null)
				newParent.m_children.Add(this);
			else if (go.m_inScene)
				Scene.roots.Add(go);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Lifecycle.Refresh(go, false);
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException; Unity
		/// throws its own UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.gameObject.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Enumeration walks a snapshot of the children, so reparenting or destroying children
		/// inside a foreach neither skips nor repeats any of them. Unity's enumerator reads
		/// children by index from the live transform, so the same loop can skip children there.
		/// </summary>
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		internal void CopyLocal(Transform from)
		{
			m_localPosition = from.m_localPosition;
			m_localRotation = from.m_localRotation;
			m_localScale = from.m_localScale;
		}
	}
}
