// Stand-in of the engine's 2D physics queries and the orthographic camera.
using System;

namespace UnityEngine
{
	public class Collider2D : Component
	{
		public bool isTrigger { get; set; }
		internal Vector2 center { get { return transform.position; } }
		internal float scaleX { get { return Math.Abs(transform.lossyScale.x); } }
		internal float scaleY { get { return Math.Abs(transform.lossyScale.y); } }
		internal virtual bool Contains(Vector2 p) { return false; }
		/// <summary>Distance along the ray (dir of unit length) to the collider, or -1.</summary>
		internal virtual float Cast(Vector2 o, Vector2 dir) { return -1; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		float worldRadius { get { return radius * Math.Max(scaleX, scaleY); } }
		internal override bool Contains(Vector2 p) { return Vector2.Distance(p, center) <= worldRadius; }
		internal override float Cast(Vector2 o, Vector2 dir)
		{
			if (Contains(o)) return 0;
			Vector2 c = center;
			float bx = o.x - c.x, by = o.y - c.y, b = bx * dir.x + by * dir.y;
			float disc = b * b - (bx * bx + by * by - worldRadius * worldRadius);
			if (disc < 0) return -1;
			float t = -b - (float)Math.Sqrt(disc);
			return t >= 0 ? t : -1;
		}
	}

	/// <summary>A box centred on its object, turned with it.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		Vector2 Local(Vector2 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * new Vector3(p.x - center.x, p.y - center.y, 0);
			return new Vector2(l.x, l.y);
		}
		internal override bool Contains(Vector2 p)
		{
			Vector2 l = Local(p);
			return Math.Abs(l.x) <= size.x * scaleX / 2 && Math.Abs(l.y) <= size.y * scaleY / 2;
		}
		internal override float Cast(Vector2 o, Vector2 dir)
		{
			Vector2 lo = Local(o);
			Vector3 ld = Quaternion.Inverse(transform.rotation) * new Vector3(dir.x, dir.y, 0);
			float hx = size.x * scaleX / 2, hy = size.y * scaleY / 2, tmin = 0, tmax = float.MaxValue;
			if (!Slab(lo.x, ld.x, hx, ref tmin, ref tmax) || !Slab(lo.y, ld.y, hy, ref tmin, ref tmax)) return -1;
			return tmin;
		}
		static bool Slab(float o, float d, float h, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-7f) return Math.Abs(o) <= h;
			float t1 = (-h - o) / d, t2 = (h - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}
	}

	public struct RaycastHit2D
	{
		internal Collider2D collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D
	{
		/// <summary>Every layer but 2 (Ignore Raycast).</summary>
		const int DefaultMask = ~(1 << 2);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultMask); }
		/// <summary>
		/// A zero direction asks which collider holds the point (the one nearest the camera, lowest
		/// z, when several do); otherwise the nearest hit along the ray within distance.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Collider2D best = null;
			float bestKey = float.MaxValue;
			float m = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			foreach (Collider2D c in Engine.colliders)
			{
				if (!c.alive || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float key;
				if (m == 0)
				{
					if (!c.Contains(origin)) continue;
					key = c.transform.position.z;
				}
				else
				{
					key = c.Cast(origin, new Vector2(direction.x / m, direction.y / m));
					if (key < 0 || key > distance) continue;
				}
				if (key < bestKey) { bestKey = key; best = c; }
			}
			return new RaycastHit2D { collider = best };
		}
	}

	/// <summary>An orthographic camera; Camera.main is the active one tagged MainCamera.</summary>
	public class Camera : Component
	{
		internal float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}
		float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }
		/// <summary>
		/// The camera's rotation is ignored and p.z is added to its z, so this matches Unity only
		/// for an orthographic camera facing along +z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}
		/// <summary>The host's inverse of ScreenToWorldPoint, to aim the mouse at a world point.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, 0);
		}
		/// <summary>
		/// The ray carries only an origin, while Unity's ray also has a direction along the
		/// camera's forward axis.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = ScreenToWorldPoint(p) }; }
	}
}
