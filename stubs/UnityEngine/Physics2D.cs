// Stand-in for the Unity engine: plain 2D colliders, bodies, linecasts and trigger messages, with
// no solver beyond what the game's scripts rely on. Not the engine; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		internal abstract void Bounds(out Vector2 min, out Vector2 max);
		internal abstract bool Cast(Vector2 a, Vector2 b, out float t, out Vector2 normal);

		internal Vector3 WorldScale { get { return transform.lossyScale; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>
		/// Bounds use only position, lossy scale and size, so a rotated box stays axis-aligned in
		/// this stub, unlike Unity, where the box turns with its transform.
		/// </summary>
		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector3 s = WorldScale;
			Vector3 p = transform.position;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			min = new Vector2(p.x - hx, p.y - hy);
			max = new Vector2(p.x + hx, p.y + hy);
		}

		internal override bool Cast(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			Bounds(out Vector2 min, out Vector2 max);
			float tMin = 0, tMax = 1;
			normal = (a - b);
			t = 0;
			float[] start = { a.x, a.y }, dir = { b.x - a.x, b.y - a.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (start[i] < lo[i] || start[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - start[i]) / dir[i], t2 = (hi[i] - start[i]) / dir[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin)
				{
					tMin = t1;
					normal = i == 0 ? new Vector2(-Math.Sign(dir[0]), 0) : new Vector2(0, -Math.Sign(dir[1]));
				}
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		Vector2 World(int i)
		{
			Vector3 s = WorldScale;
			Vector3 p = transform.position;
			return new Vector2(p.x + points[i].x * s.x, p.y + points[i].y * s.y);
		}

		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			min = max = World(0);
			for (int i = 1; i < points.Length; i++)
			{
				Vector2 w = World(i);
				min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
				max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
			}
		}

		internal override bool Cast(Vector2 a, Vector2 b, out float t, out Vector2 normal)
		{
			t = float.MaxValue;
			normal = Vector2.zero;
			Vector2 r = b - a;
			for (int i = 0; i + 1 < points.Length; i++)
			{
				Vector2 p = World(i), s = World(i + 1) - p;
				float denom = r.x * s.y - r.y * s.x;
				if (Math.Abs(denom) < 1e-9f) continue;
				Vector2 q = p - a;
				float u = (q.x * r.y - q.y * r.x) / denom, v = (q.x * s.y - q.y * s.x) / denom;
				if (u < -1e-6f || u > 1 + 1e-6f || v < -1e-6f || v > 1 + 1e-6f || v >= t) continue;
				t = v;
				normal = new Vector2(-s.y, s.x);
				if (normal.x * r.x + normal.y * r.y > 0) normal = normal * -1;
				float len = (float)Math.Sqrt(normal.x * normal.x + normal.y * normal.y);
				normal = normal / len;
			}
			return t <= 1;
		}
	}

	public class BoxCollider : Behaviour { }

	public class MeshRenderer : Behaviour { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1;
		Vector2 force;
		public void AddForce(Vector2 value) { force = force + value; }
		/// <summary>
		/// Torque is ignored and bodies never rotate, unlike Unity, where AddTorque changes angular
		/// velocity.
		/// </summary>
		public void AddTorque(float torque) { }

		/// <summary>
		/// Moves the body by gravity and queued force with no collision response, so solid
		/// colliders do not stop it, unlike Unity.
		/// </summary>
		internal void Step(float dt)
		{
			velocity = velocity + new Vector2(0, -9.81f * gravityScale * dt) + force * dt;
			force = Vector2.zero;
			transform.position = transform.position + (Vector3)(velocity * dt);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 normal;
		internal float fraction;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static List<Collider2D> Colliders(int mask)
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in Engine.objects)
			{
				if ((mask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider2D col && col.enabled && go.activeInHierarchy) list.Add(col);
			}
			return list;
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D[] hits = LinecastAll(start, end, layerMask);
			return hits.Length == 0 ? new RaycastHit2D() : hits[0];
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D col in Colliders(layerMask))
				if (col.Cast(start, end, out float t, out Vector2 normal))
					hits.Add(new RaycastHit2D { collider = col, normal = normal, fraction = t });
			hits.Sort((x, y) => x.fraction.CompareTo(y.fraction));
			return hits.ToArray();
		}

		static Rigidbody2D Body(Collider2D col)
		{
			for (Transform t = col.transform; t != null; t = t.parent)
			{
				Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
				if (rb != null) return rb;
			}
			return null;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb != null && !rb.isKinematic && dt > 0 && go.activeInHierarchy) rb.Step(dt);
			}

			List<Collider2D> cols = Colliders(-1);
			var bodies = new Rigidbody2D[cols.Count];
			var min = new Vector2[cols.Count];
			var max = new Vector2[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				bodies[i] = Body(cols[i]);
				cols[i].Bounds(out min[i], out max[i]);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					// Only trigger pairs are tracked, and only enter and exit messages are sent;
					// Unity also sends OnTriggerStay2D each step and collision messages for solid
					// pairs.
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (bodies[i] == bodies[j]) continue;
					if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y) continue;
					now.Add((cols[i], cols[j]));
				}
			foreach (var pair in now)
				if (!contacts.Contains(pair)) Message(pair, "OnTriggerEnter2D");
			foreach (var pair in contacts)
				if (!now.Contains(pair)) Message(pair, "OnTriggerExit2D");
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static void Message((Collider2D a, Collider2D b) pair, string message)
		{
			if (pair.a.destroyed || pair.b.destroyed) return;
			if (pair.a.gameObject.activeInHierarchy) pair.a.gameObject.SendMessage(message, pair.b);
			if (pair.b.gameObject.activeInHierarchy) pair.b.gameObject.SendMessage(message, pair.a);
		}
	}
}
