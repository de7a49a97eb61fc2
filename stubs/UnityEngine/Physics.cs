// Stand-in for the Unity engine (not the real engine): plain boxes, turned by their z rotation for contacts, axis-aligned for raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy; } }

		internal void Box(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			Vector2 h = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f;
			min = c - h;
			max = c + h;
		}

		/// <summary>The box turned by the object's z rotation: its centre, its two unit axes and its half size along them.</summary>
		internal Turned Turn()
		{
			Vector3 s = transform.lossyScale;
			Quaternion turn = Quaternion.Euler(0, 0, transform.eulerAngles.z);
			return new Turned
			{
				centre = transform.position + turn * new Vector3(offset.x * s.x, offset.y * s.y, 0),
				u = turn * Vector3.right,
				v = turn * Vector3.up,
				half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f
			};
		}
	}

	internal struct Turned
	{
		public Vector2 centre, u, v, half;

		/// <summary>Half the box's width along an axis.</summary>
		public float Reach(Vector2 axis) { return half.x * Mathf.Abs(Vector3.Dot(u, axis)) + half.y * Mathf.Abs(Vector3.Dot(v, axis)); }

		/// <summary>Separating axes: two boxes overlap unless they lie apart along one of their four axes.</summary>
		public bool Overlaps(Turned o)
		{
			foreach (Vector2 axis in new[] { u, v, o.u, o.v })
				if (Mathf.Abs(Vector3.Dot(o.centre - centre, axis)) >= Reach(axis) + o.Reach(axis)) return false;
			return true;
		}
	}

	public class BoxCollider2D : Collider2D { }
	public class PolygonCollider2D : Collider2D { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		/// <summary>
		/// Every collider is tested here as an axis-aligned box, with its rotation ignored and
		/// polygons treated as boxes, and a ray that starts inside a box misses it. Unity's
		/// Physics2D.Raycast uses each collider's real shape and, by default, reports a collider
		/// that contains the origin.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = distance;
			foreach (Collider2D c in Engine.Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.Box(out Vector2 min, out Vector2 max);
				if (Slab.Hit(origin, direction.normalized, min, max, out float t, out Vector3 n) && t <= bestT)
				{
					bestT = t;
					best = new RaycastHit2D { collider = c, point = origin + direction.normalized * t, normal = n, distance = t };
				}
			}
			return best;
		}

		/// <summary>One physics step: bodies move by their velocity, then contacts are reported.</summary>
		internal static void Step()
		{
			// Bodies move only by their velocity in this stub, with no gravity and no pushing
			// apart of solid colliders. In Unity a Rigidbody2D falls by default and solid contacts
			// stop it.
			foreach (Rigidbody2D rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
				rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
			List<Collider2D> all = Engine.Colliders().ToList();
			List<Turned> boxes = all.Select(c => c.Turn()).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject) continue;
					if (!a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>()) continue;
					if (boxes[i].Overlaps(boxes[j])) now.Add((a, b));
				}
			foreach ((Collider2D a, Collider2D b) in now)
				Report(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
			foreach ((Collider2D a, Collider2D b) in contacts)
				if (!now.Contains((a, b)) && a.Live && b.Live) Report(a, b, "Exit");
			contacts = now;
		}

		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		static void Report(Collider2D a, Collider2D b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			// Solid contacts get no Stay message here, while Unity also sends OnCollisionStay2D on
			// every step they keep touching.
			if (!trigger && phase == "Stay") return;
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			Send(a.gameObject, message, trigger ? (object)b : new Collision2D { collider = b });
			Send(b.gameObject, message, trigger ? (object)a : new Collision2D { collider = a });
		}

		static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (go.activeInHierarchy) Engine.Send(mb, message, arg);
		}
	}

	static class Slab
	{
		/// <summary>Entry distance of a ray into a box; a box holding the origin is not hit.</summary>
		public static bool Hit(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
		{
			t = 0;
			normal = Vector3.zero;
			if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z >= min.z && o.z <= max.z) return false;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					if (i == 0) normal.x = -Mathf.Sign(ds[i]); else if (i == 1) normal.y = -Mathf.Sign(ds[i]); else normal.z = -Mathf.Sign(ds[i]);
				}
				if (t2 < tmax) tmax = t2;
			}
			if (tmin > tmax || tmin < 0) return false;
			t = tmin;
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float bestT = distance;
			// Only enabled BoxColliders count here, as unrotated boxes and with no layer mask.
			// Unity's Physics.Raycast tests every collider shape, rotated.
			foreach (BoxCollider c in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()))
			{
				if (!c.enabled) continue;
				Vector3 s = c.transform.lossyScale, h = Vector3.Scale(c.size, s) / 2f;
				h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
				Vector3 center = c.transform.position + Vector3.Scale(c.center, s);
				if (Slab.Hit(origin, direction.normalized, center - h, center + h, out float t, out Vector3 n) && t <= bestT)
				{
					bestT = t;
					hit = new RaycastHit { collider = c, point = origin + direction.normalized * t, normal = n, distance = t };
				}
			}
			return hit.collider != null;
		}
	}
}
