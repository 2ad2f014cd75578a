// Stand-in of the engine's player loop, driven by the host: each Frame() sends OnEnable to new
// behaviours, Start once, Update, resumes coroutines, runs OnGUI for each GUI event, then carries
// out due destroys. Also Time, Input and Screen, whose values the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, FieldInfo[]> referenceFields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Where Debug.Log and the stand-ins print.</summary>
		public static TextWriter output = Console.Out;
		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool quit;
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Forgets the scene: a new one can be built in the same process.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); colliders.Clear(); coroutines.Clear(); destroys.Clear();
			Time.time = 0; quit = false;
			Input.EndFrame();
		}

		internal static void Register(Component c)
		{
			if (c is Collider2D col) colliders.Add(col);
			MonoBehaviour b = c as MonoBehaviour;
			if (b is null) return;
			b.started = b.enabledOnce = false;
			// Only these five messages are bound here. Awake, OnDisable, LateUpdate, FixedUpdate
			// and the others that Unity sends never run.
			b.start = Message(b, "Start"); b.update = Message(b, "Update"); b.ongui = Message(b, "OnGUI");
			b.onenable = Message(b, "OnEnable"); b.ondestroy = Message(b, "OnDestroy");
			behaviours.Add(b);
		}
		static Action Message(MonoBehaviour b, string name)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
			}
			return null;
		}
		static bool Running(MonoBehaviour b) { return b.alive && b.gameObject.activeInHierarchy; }
		/// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
		internal static void Send(Action message)
		{
			if (message == null) return;
			try { message(); }
			catch (Exception e) { Debug.Log(e); }
		}

		internal static void SendEnable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.alive) { b.enabledOnce = true; Send(b.onenable); }
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) SendEnable(child.gameObject);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b.enabledOnce && Running(b)) { b.enabledOnce = true; Send(b.onenable); }
			foreach (MonoBehaviour b in list)
				if (!b.started && Running(b)) { b.started = true; Send(b.start); }
			foreach (MonoBehaviour b in list)
				if (b.started && Running(b)) Send(b.update);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.owner.alive) { coroutines.Remove(co); continue; }
				// A coroutine whose object is inactive only pauses here and resumes when the
				// object is reactivated. Unity stops such a coroutine for good when its GameObject
				// is deactivated.
				if (!co.owner.gameObject.activeInHierarchy) continue;
				if (co.waiting is WaitForSeconds && Time.time < co.until) continue;
				Send(() => Step(co));
			}
			foreach (EventType type in GUI.Events())
			{
				GUI.BeginEvent(type);
				foreach (MonoBehaviour b in list)
					if (b.started && Running(b)) Send(b.ongui);
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
		}
		/// <summary>Runs to the next yield: null waits a frame, WaitForSeconds game time; a WWW is done when made.</summary>
		static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { coroutines.Remove(co); return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void DestroyNow(Object obj)
		{
			if (!obj.alive) return;
			GameObject go = obj as GameObject;
			// A lone component is only marked destroyed. Unlike Unity, its OnDestroy is not sent,
			// and it stays on its GameObject's component list.
			if (go is null) { obj.destroyed = true; return; }
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b) { Send(b.ondestroy); behaviours.Remove(b); }
				if (c is Collider2D col) colliders.Remove(col);
			}
			go.transform.SetParentLocal(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Copies the hierarchy with its components; references inside it point at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			copy.transform.localRotation = original.transform.rotation;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour || o is Collider2D) Remap((Component)o, map);
			if (copy.activeInHierarchy) SendEnable(copy);
			return copy;
		}
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.active = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (!(parent is null)) go.transform.SetParentLocal(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, private and non-serialized ones too, and the
				// copy shares lists and other reference values with the original. Unity's
				// Instantiate copies only serialized fields and gives the copy its own arrays and
				// lists.
				Component k = (Component)c.ShallowCopy();
				go.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in ReferenceFields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
				else if (v is Object[] a && Array.Exists(a, e => !(e is null) && map.ContainsKey(e)))
				{
					Array copy = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++)
						if (!(a[i] is null) && map.TryGetValue(a[i], out Object m)) copy.SetValue(m, i);
					f.SetValue(c, copy);
				}
			}
		}
		static FieldInfo[] ReferenceFields(Type type)
		{
			if (referenceFields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Object[]).IsAssignableFrom(f.FieldType)) list.Add(f);
			return referenceFields[type] = list.ToArray();
		}
	}

	public static class Time
	{
		/// <summary>
		/// This stays at 1/60 s unless the host sets it, whereas Unity measures it anew each frame.
		/// </summary>
		public static float deltaTime = 1 / 60f;
		/// <summary>
		/// Nothing here reads timeScale, so setting it to 0 does not stop Time.time or
		/// WaitForSeconds, as it does in Unity.
		/// </summary>
		public static float timeScale = 1;
		internal static float time;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>Mouse and keys of the current frame, set by the host; a press or release holds for one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool mouseDown, mouseUp;
		static KeyCode keyDown, keyUp;
		public static void SetMouse(Vector3 position, bool down, bool up) { mousePosition = position; mouseDown = down; mouseUp = up; }
		public static void SetKey(KeyCode key, bool down) { if (down) keyDown = key; else keyUp = key; }
		internal static void EndFrame() { mouseDown = mouseUp = false; keyDown = keyUp = KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && keyUp == key; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}
}
