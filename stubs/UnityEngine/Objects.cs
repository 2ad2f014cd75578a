// Stand-in of the engine's object model: objects, game objects, components, transforms and
// behaviours, with deferred Destroy and Instantiate copying a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool alive { get { return !destroyed; } }

		public static implicit operator bool(Object o) { return !(o is null) && o.alive; }
		/// <summary>A destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || !a.alive, bn = b is null || !b.alive;
			if (an || bn) return an && bn && (a is null || b is null || ReferenceEquals(a, b));
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject can be cloned here, and passing a component throws
		/// InvalidCastException. Unity copies the component's GameObject and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Engine.Clone((GameObject)original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
		/// <summary>Takes effect at the end of the frame; null does nothing.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.ScheduleDestroy(obj, t); }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;
		internal bool active = true;
		public string tag { get; set; } = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Engine.objects.Add(this);
		}
		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (_transform.parent is null || _transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Activation runs OnEnable at once on what becomes active; Start waits for the next frame.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.SendEnable(this);
		}
		/// <summary>
		/// The new component gets neither Awake nor OnEnable now: OnEnable waits for the next Frame
		/// and Awake never comes. On an active object, Unity calls both before AddComponent
		/// returns.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }
		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			Engine.Register(c);
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}
		/// <summary>This object's first, then those of its active descendants, depth first in child order.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list)
		{
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go._transform.children)
				if (child.gameObject.activeSelf) Collect(child.gameObject, list);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		internal override bool alive { get { return !destroyed && !(owner is null) && !owner.destroyed; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started, enabledOnce;
		internal Action start, update, ongui, onenable, ondestroy;

		public static void print(object message) { Debug.Log(message); }
		/// <summary>
		/// This starts even when the GameObject is inactive and runs to the first yield, whereas
		/// Unity refuses and logs an error.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		/// <summary>Finds the method by name, private ones too.</summary>
		public void StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waiting;
		internal float until;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped here, while Unity's RangeAttribute keeps them in public min and
		/// max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>Local position, rotation and scale under a parent; world values go through the parents.</summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 lpos, lscale = new Vector3(1, 1, 1);
		Quaternion lrot = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		internal Quaternion localRotation { get { return lrot; } set { lrot = value.normalized; } }
		internal Vector3 lossyScale { get { return _parent is null ? lscale : Vector3.Scale(_parent.lossyScale, lscale); } }

		public Vector3 position
		{
			get { return _parent is null ? lpos : Vector3.Add(_parent.position, _parent.rotation * Vector3.Scale(_parent.lossyScale, lpos)); }
			set
			{
				if (_parent is null) { lpos = value; return; }
				lpos = Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
			}
		}
		public Quaternion rotation
		{
			get { return _parent is null ? lrot : _parent.rotation * lrot; }
			set { lrot = _parent is null ? value.normalized : (Quaternion.Inverse(_parent.rotation) * value.normalized).normalized; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Keeps the world position, rotation and scale; the child goes last.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
				lscale = _parent is null ? s : Divide(s, _parent.lossyScale);
			}
		}
		internal void SetParentLocal(Transform value)
		{
			if (!(_parent is null)) _parent.children.Remove(this);
			_parent = value;
			if (!(value is null)) value.children.Add(this);
		}
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position = Vector3.Add(position, rotation * translation); }
		/// <summary>Turns about the object's own axes, in degrees.</summary>
		public void Rotate(Vector3 eulers) { localRotation = lrot * Quaternion.Euler(eulers); }
		/// <summary>A direct child by name, inactive ones too; null when there is none.</summary>
		public Transform FindChild(string name)
		{
			// This compares only the name of direct children, whereas Unity's FindChild, like
			// Transform.Find, also takes a slash-separated path to a deeper child.
			foreach (Transform c in children) if (c.name == name) return c;
			return null;
		}
		/// <summary>The direct children in order, inactive ones too.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
