// Stands in for the Unity player loop: the host API (Reset, Frame, Run, keys, pause/quit) and the script life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Drives the scene as Unity's player loop does. Awake/OnEnable/OnDisable run at once when a script's
	/// object becomes active or inactive (AddComponent, SetActive, SetParent, enabled, Instantiate);
	/// Frame() then runs Start (for scripts enabled before the frame), FixedUpdate, Update, LateUpdate,
	/// the coroutines, the pending Destroys, and advances Time.
	/// Exceptions thrown by script messages and coroutines are logged (Debug.LogException) and the loop
	/// goes on; every logged error is also kept in Errors.
	/// </summary>
	public static class Engine
	{
		/// <summary>Unscaled seconds per frame; Time.deltaTime = FrameTime * Time.timeScale.</summary>
		public const float FrameTime = 0.02f;

		/// <summary>What Application.platform answers (Android after Reset).</summary>
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

		/// <summary>Every address Application.OpenURL was given.</summary>
		public static List<string> OpenedUrls { get; } = new List<string>();

		/// <summary>Every method called on the device (AndroidJavaObject.Call), such as moveTaskToBack.</summary>
		public static List<string> DeviceCalls { get; } = new List<string>();

		/// <summary>Every Debug.LogError/LogException message, incl. exceptions thrown by scripts.</summary>
		public static List<string> Errors { get; } = new List<string>();

		/// <summary>Whether Debug output goes to standard error (default true).</summary>
		public static bool LogToStderr { get; set; } = true;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
		static readonly List<GameObject> s_PendingDestroy = new List<GameObject>();

		/// <summary>Every live GameObject (active or not), in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return LiveObjects(); } }

		internal static GameObject[] LiveObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

		// ==== host API ====

		/// <summary>
		/// Destroys every object (OnDisable/OnDestroy run), resets Time, Input, the platform (Android),
		/// OpenedUrls, DeviceCalls and Errors, makes the folder and reloads PlayerPrefs from it.
		/// </summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in LiveObjects())
				if (g.transform.parent == null)
					DestroyGameObject(g);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();

			Time.Reset();
			Input.Reset();
			Platform = RuntimePlatform.Android;
			OpenedUrls.Clear();
			DeviceCalls.Clear();
			Errors.Clear();

			string dir = Path.GetFullPath(persistentDataPath);
			Directory.CreateDirectory(dir);
			Application.persistentDataPath = dir;
			PlayerPrefs.Load();
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Input.BeginFrame();

			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.m_EnableCalled || b.m_Started) continue;
				b.m_Started = true;
				Send(b, "Start");
			}

			// FixedUpdate runs exactly once per frame here, just before Update; Unity runs it on
			// its own fixed timestep, so a frame may get zero, one or several calls.
			UpdatePhase("FixedUpdate");
			UpdatePhase("Update");
			UpdatePhase("LateUpdate");

			// Coroutines resume here only after LateUpdate; in Unity, yield null and
			// WaitForSeconds resume after Update and before LateUpdate.
			foreach (CoroutineState s in s_Coroutines.ToArray())
			{
				if (s.Done) continue;
				if (s.Owner.m_Destroyed || !s.Owner.gameObject.activeInHierarchy) { s.Done = true; continue; }
				if (IsReady(s)) Step(s);
			}
			s_Coroutines.RemoveAll(s => s.Done);

			GameObject[] due = s_PendingDestroy.ToArray();
			s_PendingDestroy.Clear();
			foreach (GameObject g in due)
				DestroyGameObject(g);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);

			Input.EndFrame();
			Time.s_Time += (double)Time.deltaTime;
			Time.s_UnscaledTime += FrameTime;
		}

		/// <summary>Runs frames for that many seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Input.GetKeyUp/GetKey(key) answer true during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>OnApplicationPause(paused) on every script of an active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationPause", paused);
		}

		/// <summary>OnApplicationQuit on every script of an active object, then PlayerPrefs.Save (as Unity does on quit).</summary>
		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void UpdatePhase(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Started && b.m_EnableCalled)
					Send(b, message);
		}

		// ==== registration and activation ====

		internal static void Register(GameObject g) { s_Objects.Add(g); }
		internal static void Register(MonoBehaviour b) { s_Behaviours.Add(b); }

		/// <summary>Brings every script under g in line with its active/enabled state (Awake, OnEnable, OnDisable).</summary>
		internal static void Refresh(GameObject g)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject o in g.Subtree(true))
				list.AddRange(o.m_Components.OfType<MonoBehaviour>());
			foreach (MonoBehaviour b in list)
				RefreshBehaviour(b);
		}

		internal static void RefreshBehaviour(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_GameObject == null || b.m_GameObject.m_Destroyed || b.m_GameObject.m_Destroying) return;
			GameObject g = b.m_GameObject;
			if (g.activeInHierarchy && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Send(b, "Awake");
				if (b.m_Destroyed) return;
			}
			bool enable = b.m_Awoken && b.enabled && g.activeInHierarchy;
			if (enable && !b.m_EnableCalled)
			{
				b.m_EnableCalled = true;
				Send(b, "OnEnable");
			}
			else if (!enable && b.m_EnableCalled)
			{
				b.m_EnableCalled = false;
				Send(b, "OnDisable");
			}
			if (!g.activeInHierarchy)
				StopCoroutines(b);
		}

		// ==== messages ====

		static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_Messages.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
				if (found != null) break;
			}
			s_Messages[key] = found;
			return found;
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMessage(b.GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				m.Invoke(b, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}

		// ==== coroutines ====

		internal sealed class CoroutineState
		{
			public MonoBehaviour Owner;
			public IEnumerator Routine;
			public object Wait;
			public int YieldFrame;
			public double WaitUntil;
			public bool Done;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine got no routine");
				return;
			}
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("StartCoroutine on " + owner.name + ", which is not active");
				return;
			}
			var s = new CoroutineState { Owner = owner, Routine = routine };
			s_Coroutines.Add(s);
			Step(s);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (CoroutineState s in s_Coroutines)
				if (!s.Done && ReferenceEquals(s.Owner, owner))
					s.Done = true;
		}

		/// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
		static void Step(CoroutineState s)
		{
			bool moved;
			try
			{
				moved = s.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				s.Done = true;
				return;
			}
			if (s.Done || !moved) { s.Done = true; return; }
			s.Wait = s.Routine.Current;
			s.YieldFrame = Time.frameCount;
			if (s.Wait is WaitForSeconds w) s.WaitUntil = Time.s_Time + w.m_Seconds;
		}

		static bool IsReady(CoroutineState s)
		{
			if (Time.frameCount <= s.YieldFrame) return false;
			switch (s.Wait)
			{
				case WaitForSeconds _:
					return Time.s_Time + 1e-5 >= s.WaitUntil;
				case CustomYieldInstruction cy:
					try
					{
						return !cy.keepWaiting;
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						s.Done = true;
						return false;
					}
				// Anything else, WaitForFixedUpdate included, resumes on the next frame; Unity
				// resumes WaitForFixedUpdate after the next FixedUpdate.
				default:
					return true;
			}
		}

		// ==== destroy ====

		internal static void ScheduleDestroy(GameObject g) { s_PendingDestroy.Add(g); }

		static void DestroyGameObject(GameObject g)
		{
			if (g.m_Destroyed || g.m_Destroying) return;
			GameObject[] tree = g.Subtree(true).ToArray();
			foreach (GameObject o in tree) o.m_Destroying = true;
			foreach (GameObject o in tree)
				foreach (MonoBehaviour b in o.m_Components.OfType<MonoBehaviour>().ToArray())
					if (b.m_EnableCalled) { b.m_EnableCalled = false; Send(b, "OnDisable"); }
			foreach (GameObject o in tree)
				foreach (MonoBehaviour b in o.m_Components.OfType<MonoBehaviour>().ToArray())
					if (b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.m_Components)
				{
					if (c is MonoBehaviour b) StopCoroutines(b);
					c.m_Destroyed = true;
				}
				o.m_Destroyed = true;
			}
			if (g.transform.m_Parent != null) g.transform.m_Parent.RemoveChild(g.transform);
			s_Objects.RemoveAll(o => o.m_Destroyed);
		}

		// ==== find ====

		/// <summary>Objects of the type on active objects, in creation order.</summary>
		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject g in LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) { yield return g; continue; }
				foreach (Component c in g.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// ==== instantiate ====

		internal static GameObject Clone(GameObject source)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneTree(source, null, map, pairs);
			foreach (var p in pairs)
				CopySerialized(p.Key, p.Value, p.Key.GetType(), map, 0);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;

			Refresh(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(source.name);
			g.m_IsActive = source.m_IsActive;
			g.tag = source.tag;
			map[source] = g;
			map[source.transform] = g.transform;
			pairs.Add(new KeyValuePair<Component, Component>(source.transform, g.transform));
			if (parent != null)
			{
				g.transform.m_Parent = parent;
				parent.m_Children.Add(g.transform);
			}
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in source.transform.m_Children)
				CloneTree(child.gameObject, g.transform, map, pairs);
			return g;
		}

		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Copies the fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		static void CopySerialized(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
				}
		}

		static bool IsSerializable(Type t)
		{
			// Any struct counts here and CopyValue copies it whole, with every field; Unity
			// serializes only custom structs marked [Serializable], and only their serialized
			// fields.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(object).Assembly
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				var o = value as Object;
				if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object copy)) return copy;
				return value;
			}
			if (type.IsValueType || type == typeof(string)) return value;
			if (depth > 7) return null;
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				var a = value as Array;
				Array n = Array.CreateInstance(e, a == null ? 0 : a.Length);
				for (int i = 0; a != null && i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), e, map, depth + 1), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type e = type.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(type);
				if (value is IList l)
					foreach (object item in l)
						n.Add(CopyValue(item, e, map, depth + 1));
				return n;
			}
			object instance;
			try { instance = Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { instance = RuntimeHelpers.GetUninitializedObject(type); }
			if (value != null) CopySerialized(value, instance, type, map, depth + 1);
			return instance;
		}
	}
}
