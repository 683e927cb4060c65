// Stands in for Unity's 2D physics: colliders with shape and world bounds, trigger callbacks, Linecast/Raycast/Overlap queries, LayerMask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Vector2 Extents { get { return Vector2.zero; } }
		/// <summary>
		/// Rotation is ignored, since the bounds are the offset point with extents scaled per axis.
		/// Unity's bounds enclose the rotated shape and scale a circle's radius by its larger axis.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, e = Extents;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(s.x * e.x), Mathf.Abs(s.y * e.y), 0) * 2);
			}
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Extents { get { return size / 2; } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
	}

	public enum CollisionDetectionMode2D { Continuous = 1 }
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1;
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public bool fixedAngle { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public bool isKinematic { get; set; }
		public void AddForce(Vector2 force) { velocity += force / mass * Engine.Step; }
		internal bool Moving { get { return !isKinematic && gameObject.activeInHierarchy; } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "Ground", "Interface", "CharacterDected", "MonsterDected", "Effect", "", "", "", "", "", "", "", "", "PhysicCharacter", "PhysicMonster" };
		public static int NameToLayer(string layerName) { int i = System.Array.IndexOf(names, layerName); return i >= 0 && layerName != "" ? i : -1; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~4;
		/// <summary>
		/// Gravity is fixed here, whereas Unity's Physics2D.gravity is a public property that can
		/// be set.
		/// </summary>
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(), contacts = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> Active(int mask)
		{
			return Engine.components.OfType<Collider2D>().Where(c => c.isActiveAndEnabled && (mask & (1 << c.gameObject.layer)) != 0);
		}

		internal static bool Overlaps(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D && b is CircleCollider2D)
			{
				Bounds p = a.bounds, q = b.bounds;
				return Vector2.Distance(p.center, q.center) <= p.extents.x + q.extents.x;
			}
			// Any pair other than two circles is tested as axis-aligned boxes, so a circle against
			// a box counts as its enclosing square. Unity tests the actual shapes.
			Bounds x = a.bounds, y = b.bounds;
			return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y;
		}

		internal static void Simulate()
		{
			Collider2D[] all = Engine.components.OfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();
			Rigidbody2D[] rb = all.Select(c => c.attachedRigidbody).ToArray();
			Collider2D[] solid = all.Where((c, i) => !c.isTrigger && !(rb[i] != null && rb[i].Moving)).ToArray();
			var touchingNow = new HashSet<(Collider2D, Collider2D)>();
			float dt = Time.deltaTime;
			foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().Where(b => b.Moving).ToArray())
			{
				// Angular velocity, friction and bounce play no part here, unlike in Unity's
				// solver, and an overlapping body is only pushed out along the shallower axis.
				Vector2 v = (body.velocity + gravity * body.gravityScale * dt) / (1 + body.drag * dt);
				body.transform.position += (Vector3)(v * dt);
				foreach (Collider2D c in all.Where((c, i) => !c.isTrigger && rb[i] == body))
					foreach (Collider2D o in solid)
					{
						if (Ignored(c, o) || !Overlaps(c, o)) continue;
						Bounds a = c.bounds, b = o.bounds;
						float dx = a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x, dy = a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y;
						if (Mathf.Abs(dx) < Mathf.Abs(dy)) { body.transform.position += new Vector3(dx, 0, 0); if (dx * v.x < 0) v.x = 0; }
						else { body.transform.position += new Vector3(0, dy, 0); if (dy * v.y < 0) v.y = 0; }
						touchingNow.Add((c, o));
						if (!contacts.Contains((c, o)))
						{
							// Only the enter message is sent, whereas Unity also sends
							// OnCollisionStay2D and OnCollisionExit2D.
							Engine.Send(new[] { c.gameObject }, "OnCollisionEnter2D", new Collision2D { collider = o }, SendMessageOptions.DontRequireReceiver);
							Engine.Send(new[] { o.gameObject }, "OnCollisionEnter2D", new Collision2D { collider = c }, SendMessageOptions.DontRequireReceiver);
						}
					}
				body.velocity = v;
			}
			contacts.Clear();
			contacts.UnionWith(touchingNow);
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && (rb[i] == null || rb[i] != rb[j]) && !Ignored(all[i], all[j]) && Overlaps(all[i], all[j]))
						now.Add(all[i].GetInstanceID() < all[j].GetInstanceID() ? (all[i], all[j]) : (all[j], all[i]));
			// Triggers get enter and exit messages only, whereas Unity also sends OnTriggerStay2D
			// while they overlap.
			foreach (var p in now.Where(p => !touching.Contains(p))) Notify(p.Item1, p.Item2, "OnTriggerEnter2D");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToArray()) Notify(p.Item1, p.Item2, "OnTriggerExit2D");
			touching.Clear();
			touching.UnionWith(now);
		}

		// The project's layer collision matrix: pairs of layers that do not touch.
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}
		static bool Ignored(Collider2D a, Collider2D b) { return ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)); }

		static void Notify(Collider2D a, Collider2D b, string method)
		{
			if (a && a.gameObject.activeInHierarchy) Engine.Send(new[] { a.gameObject }, method, b, SendMessageOptions.DontRequireReceiver);
			if (b && b.gameObject.activeInHierarchy) Engine.Send(new[] { b.gameObject }, method, a, SendMessageOptions.DontRequireReceiver);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Active(layerMask))
			{
				Bounds b = c.bounds;
				float tmin = 0, tmax = distance;
				bool hit = true;
				for (int k = 0; k < 2 && hit; k++)
				{
					if (Mathf.Abs(d[k]) < 1e-8f) { hit = origin[k] >= b.min[k] && origin[k] <= b.max[k]; continue; }
					float t1 = (b.min[k] - origin[k]) / d[k], t2 = (b.max[k] - origin[k]) / d[k];
					tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
					tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
					hit = tmin <= tmax;
				}
				if (hit) hits.Add(new RaycastHit2D { collider = c, distance = tmin });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			int n = Mathf.Min(hits.Length, results.Length);
			System.Array.Copy(hits, results, n);
			return n;
		}
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) { return RaycastAll(start, end - start, (end - start).magnitude, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Active(layerMask).Where(c => { Bounds b = c.bounds; Vector2 q = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y)); return Vector2.Distance(q, point) <= radius; }).ToArray();
		}
	}
}
