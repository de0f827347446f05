// Stand-in for the Unity player's run-time: the scene, the life cycle (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnGUI), invokes, coroutines, SendMessage, Instantiate and Destroy, and the frame loop
// at 60 frames a second of game time. Written from the scripts' calls, not Unity's source.
// EngineLoop is what the host drives: it registers the levels it builds, feeds the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static List<GameObject> roots = new List<GameObject>();

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (GameObject go in Walk(root.m_transform))
					yield return go;
		}

		static IEnumerable<GameObject> Walk(Transform t)
		{
			if (!t.gameObject.m_activeInHierarchy)
				yield break;
			yield return t.gameObject;
			foreach (Transform child in t.m_children.ToArray())
				foreach (GameObject go in Walk(child))
					yield return go;
		}
	}

	internal sealed class MessageTable
	{
		static readonly Dictionary<Type, MessageTable> s_tables = new Dictionary<Type, MessageTable>();
		/// <summary>
		/// Only these messages are ever called, so OnDestroy, OnApplicationQuit and the other
		/// messages Unity sends never run here.
		/// </summary>
		internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable;

		internal static MessageTable For(Type t)
		{
			MessageTable m;
			if (!s_tables.TryGetValue(t, out m))
			{
				m = new MessageTable();
				if (typeof(MonoBehaviour).IsAssignableFrom(t) || t.Assembly != typeof(MessageTable).Assembly)
				{
					m.Awake = Lifecycle.FindMethod(t, "Awake", 0);
					m.Start = Lifecycle.FindMethod(t, "Start", 0);
					m.Update = Lifecycle.FindMethod(t, "Update", 0);
					m.FixedUpdate = Lifecycle.FindMethod(t, "FixedUpdate", 0);
					m.LateUpdate = Lifecycle.FindMethod(t, "LateUpdate", 0);
					m.OnGUI = Lifecycle.FindMethod(t, "OnGUI", 0);
					m.OnEnable = Lifecycle.FindMethod(t, "OnEnable", 0);
					m.OnDisable = Lifecycle.FindMethod(t, "OnDisable", 0);
				}
				s_tables[t] = m;
			}
			return m;
		}
	}

	internal static class Lifecycle
	{
		internal static int s_suspended;
		static int s_order;
		internal static readonly List<Behaviour> s_live = new List<Behaviour>();
		static readonly HashSet<Behaviour> s_inLive = new HashSet<Behaviour>();
		static bool s_liveDirty;
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type t, string name, int argCount)
		{
			string key = t.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type cur = t; cur != null && cur != typeof(object) && found == null; cur = cur.BaseType)
				foreach (MethodInfo m in cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			s_methods[key] = found;
			return found;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			c.m_order = ++s_order;
			go.m_components.Add(c);
			if (c is Collider)
				s_colliders.Add((Collider)c);
			else if (c is Rigidbody)
				s_bodies.Add((Rigidbody)c);
		}

		internal static void ComponentAdded(Component c)
		{
			if (s_suspended == 0 && c.m_gameObject.m_inScene)
				UpdateLive(c);
		}

		// Recomputes which objects under go are live and runs Awake, OnEnable and OnDisable where that changed.
		internal static void Refresh(GameObject go, bool wholeTree)
		{
			Transform p = go.m_transform.m_parent;
			bool parentActive = p == null ? go.m_inScene : p.gameObject.m_activeInHierarchy;
			Refresh(go, parentActive, wholeTree);
		}

		static void Refresh(GameObject go, bool parentActive, bool wholeTree)
		{
			bool now = parentActive && go.m_activeSelf && go.m_inScene && !go.m_destroyed;
			if (now == go.m_activeInHierarchy && !wholeTree)
				return;
			go.m_activeInHierarchy = now;
			if (s_suspended == 0)
				foreach (Component c in go.m_components.ToArray())
					UpdateLive(c);
			foreach (Transform child in go.m_transform.m_children.ToArray())
				Refresh(child.gameObject, go.m_activeInHierarchy, wholeTree);
		}

		internal static void UpdateLive(Component c)
		{
			if (c.m_destroyed || s_suspended > 0)
				return;
			bool objLive = c.m_gameObject.m_activeInHierarchy;
			if (objLive && !c.m_awoken)
			{
				c.m_awoken = true;
				Call(c, MessageTable.For(c.GetType()).Awake);
				objLive = c.m_gameObject.m_activeInHierarchy;
			}
			Behaviour b = c as Behaviour;
			bool live = objLive && (b == null || b.m_enabled) && !c.m_destroyed;
			if (live == c.m_live)
				return;
			c.m_live = live;
			if (b == null)
				return;
			if (live)
			{
				if (s_inLive.Add(b))
				{
					s_live.Add(b);
					s_liveDirty = true;
				}
				Call(b, MessageTable.For(b.GetType()).OnEnable);
			}
			else
			{
				s_liveDirty = true;
				if (!objLive && b is MonoBehaviour)
					Scheduler.StopCoroutines((MonoBehaviour)b);
				Call(b, MessageTable.For(b.GetType()).OnDisable);
			}
		}

		internal static Behaviour[] LiveSnapshot()
		{
			if (s_liveDirty)
			{
				s_live.RemoveAll(b => { bool drop = !b.m_live || b.m_destroyed; if (drop) s_inLive.Remove(b); return drop; });
				s_live.Sort((a, b) => a.m_order.CompareTo(b.m_order));
				s_liveDirty = false;
			}
			return s_live.ToArray();
		}

		internal static void StartPending()
		{
			foreach (Behaviour b in LiveSnapshot())
				if (b.m_live && !b.m_started)
				{
					b.m_started = true;
					MethodInfo start = MessageTable.For(b.GetType()).Start;
					if (start != null && typeof(IEnumerator).IsAssignableFrom(start.ReturnType))
						Scheduler.StartCoroutine((MonoBehaviour)b, (IEnumerator)Invoke(b, start, null));
					else
						Call(b, start);
				}
		}

		internal static void Call(Component c, MethodInfo m)
		{
			if (m != null)
				Invoke(c, m, null);
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			string[] lines = e.ToString().Split('\n');
			string text = lines[0].Trim();
			for (int i = 1; i < lines.Length && i < 4; i++)
				text += " | " + lines[i].Trim();
			Debug.LogError(text);
		}

		// SendMessage: every MonoBehaviour on the object with a method of that name; one returning IEnumerator runs as a coroutine.
		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed)
					continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, 1);
				object[] args = null;
				if (m != null)
					args = new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
				else
					m = FindMethod(c.GetType(), methodName, 0);
				if (m == null)
					continue;
				received = true;
				object result = Invoke(mb, m, args);
				if (result is IEnumerator)
					Scheduler.StartCoroutine(mb, (IEnumerator)result);
			}
			return received;
		}

		static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value))
				return value;
			try
			{
				return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return value;
			}
		}

		/// <summary>
		/// Destroy takes effect at once here, while Unity waits until after the current frame's
		/// update loop before destroying the object.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.m_activeSelf = false;
				Refresh(go, false);
				MarkDestroyed(go.m_transform);
				if (go.m_transform.m_parent != null)
					go.m_transform.m_parent.m_children.Remove(go.m_transform);
				else
					Scene.roots.Remove(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Destroy(c.gameObject);
					return;
				}
				if (c.m_live && c is Behaviour)
					Call(c, MessageTable.For(c.GetType()).OnDisable);
				c.m_destroyed = true;
				c.m_live = false;
				c.m_gameObject.m_components.Remove(c);
				Unregister(c);
				return;
			}
			obj.m_destroyed = true;
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.m_destroyed = true;
			foreach (Component c in t.gameObject.m_components)
			{
				c.m_destroyed = true;
				c.m_live = false;
				Unregister(c);
			}
			foreach (Transform child in t.m_children)
				MarkDestroyed(child);
		}

		static void Unregister(Component c)
		{
			if (c is Collider)
				s_colliders.Remove((Collider)c);
			else if (c is Rigidbody)
				s_bodies.Remove((Rigidbody)c);
			if (c is MonoBehaviour)
				Scheduler.StopCoroutines((MonoBehaviour)c);
			s_liveDirty = true;
		}

		internal static void UnloadScene()
		{
			foreach (GameObject root in Scene.roots.ToArray())
				MarkDestroyed(root.m_transform);
			Scene.roots.Clear();
			s_colliders.Clear();
			s_bodies.Clear();
			s_live.Clear();
			s_inLive.Clear();
			Scheduler.Clear();
			Physics.Clear();
		}
	}

	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_refFields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.NewIdentity();
				copy.OnObjectCloned();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Lifecycle.s_suspended++;
			GameObject clone;
			try
			{
				clone = CloneTree(source.m_transform, map);
				clone.name = source.name + "(Clone)";
				clone.m_transform.localPosition = source.m_transform.position;
				clone.m_transform.localRotation = source.m_transform.rotation;
				foreach (Object o in map.Values)
					if (o is Component && !(o is Transform))
						Remap((Component)o, map);
			}
			finally
			{
				Lifecycle.s_suspended--;
			}
			Lifecycle.Refresh(clone, true);
			return go != null ? (Object)clone : map[comp];
		}

		static GameObject CloneTree(Transform src, Dictionary<Object, Object> map)
		{
			GameObject from = src.gameObject;
			GameObject to = new GameObject(from.name, true);
			to.layer = from.layer;
			to.tag = from.tag;
			to.m_activeSelf = from.m_activeSelf;
			to.m_transform.CopyLocal(src);
			map[from] = to;
			map[src] = to.m_transform;
			foreach (Component c in from.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				// The copy keeps every field, private ones too, and Remap fixes references in all
				// of them, while Unity copies only serialized fields, so unserialized private
				// fields start from their initial values there.
				Component copy = (Component)c.ShallowCopy();
				copy.NewIdentity();
				copy.m_awoken = false;
				copy.m_live = false;
				if (copy is Behaviour)
					((Behaviour)copy).m_started = false;
				Lifecycle.Attach(to, copy);
				copy.OnCloned();
				map[c] = copy;
			}
			foreach (Transform child in src.m_children)
			{
				GameObject childCopy = CloneTree(child, map);
				childCopy.m_transform.SetParent(to.m_transform, false);
			}
			return to;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in RefFields(c.GetType()))
			{
				object value = f.GetValue(c);
				Object single = value as Object;
				Object mapped;
				if ((object)single != null)
				{
					if (map.TryGetValue(single, out mapped))
						f.SetValue(c, mapped);
					continue;
				}
				System.Array array = value as System.Array;
				if (array == null)
					continue;
				System.Array copy = null;
				for (int i = 0; i < array.Length; i++)
				{
					Object item = array.GetValue(i) as Object;
					if ((object)item != null && map.TryGetValue(item, out mapped))
					{
						if (copy == null)
							copy = (System.Array)array.Clone();
						copy.SetValue(mapped, i);
					}
				}
				if (copy != null)
					f.SetValue(c, copy);
			}
		}

		static FieldInfo[] RefFields(Type t)
		{
			FieldInfo[] fields;
			if (s_refFields.TryGetValue(t, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type cur = t; cur != null && cur != typeof(Component); cur = cur.BaseType)
				foreach (FieldInfo f in cur.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (typeof(Object).IsAssignableFrom(ft) || (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())))
						list.Add(f);
				}
			fields = list.ToArray();
			s_refFields[t] = fields;
			return fields;
		}
	}

	internal static class Scheduler
	{
		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double time;
			internal float rate;
			internal bool cancelled;
		}

		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		internal static void Clear()
		{
			s_invokes.Clear();
			s_coroutines.Clear();
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = EngineLoop.s_time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (e.owner == owner && (method == null || e.method == method))
					e.cancelled = true;
			s_invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (!e.cancelled && (object)e.owner == owner && (method == null || e.method == method))
					return true;
			return false;
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.cancelled || e.owner.m_destroyed || EngineLoop.s_time + 1e-9 < e.time)
					continue;
				if (e.rate > 0)
					e.time += e.rate;
				else
					e.cancelled = true;
				MethodInfo m = Lifecycle.FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else
					Lifecycle.Invoke(e.owner, m, null);
			}
			s_invokes.RemoveAll(e => e.cancelled || e.owner.m_destroyed);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.m_activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done)
				s_coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines)
				if ((object)co.owner == owner)
					co.done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved = false;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Lifecycle.LogException(e);
					co.done = true;
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				object y = top.Current;
				co.waitFor = null;
				co.resumeTime = 0;
				co.resumeFrame = EngineLoop.s_frame + 1;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				// Any other yielded value resumes on the next frame, while Unity waits for the
				// fixed step on WaitForFixedUpdate and for the frame's end on WaitForEndOfFrame.
				if (y is WaitForSeconds)
					co.resumeTime = EngineLoop.s_time + ((WaitForSeconds)y).m_seconds;
				else if (y is Coroutine)
					co.waitFor = (Coroutine)y;
				return;
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.m_destroyed || !co.owner.gameObject.m_activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (EngineLoop.s_frame < co.resumeFrame || EngineLoop.s_time + 1e-9 < co.resumeTime || (co.waitFor != null && !co.waitFor.done))
					continue;
				Step(co);
			}
			s_coroutines.RemoveAll(c => c.done);
		}
	}

	// What the host drives: levels, input, frames.
	public static class EngineLoop
	{
		public const int FramesPerSecond = 60;
		public const float FixedStep = 0.02f;

		internal static int s_frame;
		internal static double s_time;
		internal static float s_deltaTime;
		internal static double s_levelLoadTime;
		static int s_fixedSteps;
		static string s_pendingLevel;
		static string s_loadedLevel = string.Empty;
		static readonly Dictionary<string, Action> s_levels = new Dictionary<string, Action>();
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static TextWriter Output = Console.Out;
		public static bool QuitRequested { get; internal set; }

		public static void RegisterLevel(string name, Action build) { s_levels[name] = build; }

		public static void PressKey(KeyCode key) { s_keysDown.Add(key); }
		public static void SetAcceleration(Vector3 acceleration) { Input.s_acceleration = acceleration; }

		// The scene's objects: the host's screen, inspect and add commands read them.
		public static GameObject[] Roots() { return Scene.roots.ToArray(); }

		internal static void RequestLevel(string name) { s_pendingLevel = name; }

		// Builds a level now, as the player does with the first scene.
		public static void LoadLevel(string name)
		{
			Action build;
			if (!s_levels.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Lifecycle.UnloadScene();
			s_loadedLevel = name;
			s_levelLoadTime = s_time;
			Lifecycle.s_suspended++;
			try
			{
				build();
			}
			finally
			{
				Lifecycle.s_suspended--;
			}
			foreach (GameObject root in Scene.roots.ToArray())
				if (!root.m_destroyed)
					Lifecycle.Refresh(root, true);
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Round(seconds * FramesPerSecond);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		public static void Frame()
		{
			s_frame++;
			// Game time moves exactly 1/60 s each frame, whatever Application.targetFrameRate
			// holds.
			s_time = (double)s_frame / FramesPerSecond;
			Lifecycle.StartPending();
			while ((s_fixedSteps + 1) * (double)FixedStep <= s_time + 1e-9)
			{
				s_fixedSteps++;
				s_deltaTime = FixedStep;
				foreach (Behaviour b in Lifecycle.LiveSnapshot())
					if (b.m_live && b.m_started)
						Lifecycle.Call(b, MessageTable.For(b.GetType()).FixedUpdate);
				Physics.Simulate(FixedStep);
			}
			s_deltaTime = 1f / FramesPerSecond;
			Lifecycle.StartPending();
			foreach (Behaviour b in Lifecycle.LiveSnapshot())
				if (b.m_live && b.m_started)
					Lifecycle.Call(b, MessageTable.For(b.GetType()).Update);
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			foreach (Behaviour b in Lifecycle.LiveSnapshot())
				if (b.m_live && b.m_started)
					Lifecycle.Call(b, MessageTable.For(b.GetType()).LateUpdate);
			foreach (Behaviour b in Lifecycle.LiveSnapshot())
				if (b.m_live && b.m_started)
					Lifecycle.Call(b, MessageTable.For(b.GetType()).OnGUI);
			s_keysDown.Clear();
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevel(level);
			}
		}
	}

	public static class Time
	{
		public static float time { get { return (float)EngineLoop.s_time; } }
		public static float deltaTime { get { return EngineLoop.s_deltaTime; } }
		public static float fixedDeltaTime { get { return EngineLoop.FixedStep; } }
		public static float timeSinceLevelLoad { get { return (float)(EngineLoop.s_time - EngineLoop.s_levelLoadTime); } }
		/// <summary>
		/// Real time since startup equals game time here, not the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)EngineLoop.s_time; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		/// <summary>
		/// The platform is always Android here, while Unity reports the one it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel(string name) { EngineLoop.RequestLevel(name); }
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 480 by 800 pixels, while Unity reports the real display.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Debug
	{
		static void Write(string text)
		{
			EngineLoop.Output.WriteLine(text);
			EngineLoop.Output.Flush();
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + message); }
	}
}
