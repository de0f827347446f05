// Stand-in for UnityEngine's physics, enough for the run: a Rigidbody that is not kinematic moves by its
// velocity each fixed step and is tested against the live colliders (boxes and spheres in their object's
// frame). Trigger pairs get OnTriggerEnter/Exit; solid pairs push the body out along the axis of least
// overlap, cancel its velocity along it and get OnCollisionEnter/Exit while the contact lasts.
// Written from the callers, not Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal Transform attachedTransform
		{
			get { Rigidbody rb = attachedRigidbody; return rb != null ? rb.transform : transform; }
		}

		internal bool Live { get { return !m_destroyed && enabled && m_gameObject.m_activeInHierarchy; } }

		internal virtual Physics.Shape Shape() { return default(Physics.Shape); }

		public Bounds bounds
		{
			get
			{
				Physics.Shape s = Shape();
				Vector3 e = s.sphere ? new Vector3(s.radius, s.radius, s.radius) : s.Extent();
				return new Bounds(s.center, e * 2f);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Physics.Shape Shape()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			return new Physics.Shape
			{
				center = t.TransformPoint(center),
				ax = r * Vector3.right,
				ay = r * Vector3.up,
				az = r * Vector3.forward,
				half = new Vector3(Math.Abs(s.x * size.x) / 2, Math.Abs(s.y * size.y) / 2, Math.Abs(s.z * size.z) / 2)
			};
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Physics.Shape Shape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			return new Physics.Shape
			{
				sphere = true,
				center = t.TransformPoint(center),
				radius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)))
			};
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// This stub never reads this flag and never rotates a body, while Unity's bodies turn
		/// under contacts unless it is set.
		/// </summary>
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
		/// <summary>
		/// The body is empty here because this stub never puts a body to sleep; in Unity it wakes a
		/// sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	/// <summary>
	/// Carries only the other collider and its object here; Unity's Collision also gives contact
	/// points, impulse and relative velocity.
	/// </summary>
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.attachedTransform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		const float Skin = 0.01f;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal struct Shape
		{
			internal bool sphere;
			internal Vector3 center, ax, ay, az, half;
			internal float radius;

			internal Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
			internal float Half(int i) { return i == 0 ? half.x : i == 1 ? half.y : half.z; }
			internal float BoundRadius { get { return sphere ? radius : half.magnitude; } }

			internal Vector3 Extent()
			{
				return new Vector3(
					Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
					Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
					Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
			}

			internal float Project(Vector3 l)
			{
				return Math.Abs(Vector3.Dot(ax, l)) * half.x + Math.Abs(Vector3.Dot(ay, l)) * half.y + Math.Abs(Vector3.Dot(az, l)) * half.z;
			}

			internal Vector3 Closest(Vector3 p)
			{
				Vector3 d = p - center, q = center;
				for (int i = 0; i < 3; i++)
					q += Axis(i) * Mathf.Clamp(Vector3.Dot(d, Axis(i)), -Half(i), Half(i));
				return q;
			}
		}

		static readonly HashSet<(Collider, Collider)> s_triggers = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			s_triggers.Clear();
			s_contacts.Clear();
		}

		// Whether a overlaps b (grown by skin); push moves a out of b by the least overlap.
		static bool Overlap(Shape a, Shape b, float skin, out Vector3 push)
		{
			push = Vector3.zero;
			Vector3 d = b.center - a.center;
			if (d.magnitude > a.BoundRadius + b.BoundRadius + skin)
				return false;
			if (a.sphere && b.sphere)
			{
				float depth = a.radius + b.radius - d.magnitude;
				if (depth + skin < 0)
					return false;
				push = (d.sqrMagnitude > 1e-8f ? -d.normalized : Vector3.up) * Math.Max(depth, 0);
				return true;
			}
			if (a.sphere || b.sphere)
			{
				Shape box = a.sphere ? b : a, ball = a.sphere ? a : b;
				Vector3 q = box.Closest(ball.center);
				Vector3 n = ball.center - q;
				float dist = n.magnitude;
				if (dist > ball.radius + skin)
					return false;
				Vector3 dir;
				float depth;
				if (dist > 1e-6f)
				{
					dir = n / dist;
					depth = ball.radius - dist;
				}
				else
				{
					dir = Vector3.up;
					depth = ball.radius;
				}
				push = (a.sphere ? dir : -dir) * Math.Max(depth, 0);
				return true;
			}
			float best = float.MaxValue;
			Vector3 bestAxis = Vector3.up;
			for (int i = 0; i < 6; i++)
			{
				Vector3 l = i < 3 ? a.Axis(i) : b.Axis(i - 3);
				float dist = Vector3.Dot(d, l);
				float overlap = a.Project(l) + b.Project(l) - Math.Abs(dist);
				if (overlap + skin < 0)
					return false;
				if (overlap < best)
				{
					best = overlap;
					bestAxis = dist > 0 ? -l : l;
				}
			}
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					Vector3 l = Vector3.Cross(a.Axis(i), b.Axis(j));
					if (l.sqrMagnitude < 1e-6f)
						continue;
					l = l.normalized;
					if (a.Project(l) + b.Project(l) + skin < Math.Abs(Vector3.Dot(d, l)))
						return false;
				}
			push = bestAxis * Math.Max(best, 0);
			return true;
		}

		internal static void Simulate(float dt)
		{
			HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Lifecycle.s_bodies.ToArray())
			{
				if (body.m_destroyed || !body.m_gameObject.m_activeInHierarchy || body.isKinematic)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				List<Collider> own = new List<Collider>();
				foreach (Collider c in body.GetComponentsInChildren<Collider>())
					if (c.Live && c.attachedRigidbody == body)
						own.Add(c);
				foreach (Collider a in own)
					foreach (Collider b in Lifecycle.s_colliders)
					{
						if (!b.Live || own.Contains(b) || b.attachedRigidbody == body)
							continue;
						Vector3 push;
						if (a.isTrigger || b.isTrigger)
						{
							if (Overlap(a.Shape(), b.Shape(), 0, out push))
								triggers.Add((a, b));
						}
						else if (Overlap(a.Shape(), b.Shape(), Skin, out push))
						{
							contacts.Add((a, b));
							if (push.sqrMagnitude > 0)
							{
								// Only the moving body is pushed and has its velocity along the
								// normal cancelled; the other collider's body keeps its motion,
								// unlike Unity, which resolves both bodies by their masses.
								body.transform.position += push;
								Vector3 n = push.normalized;
								float into = Vector3.Dot(body.velocity, n);
								if (into < 0)
									body.velocity -= n * into;
							}
						}
					}
			}
			Report(s_triggers, triggers, "OnTriggerEnter", "OnTriggerExit", false);
			Report(s_contacts, contacts, "OnCollisionEnter", "OnCollisionExit", true);
		}

		static void Report(HashSet<(Collider, Collider)> old, HashSet<(Collider, Collider)> now, string enter, string exit, bool collision)
		{
			foreach ((Collider a, Collider b) in now)
				if (!old.Contains((a, b)))
					Notify(a, b, enter, collision);
			foreach ((Collider a, Collider b) in old)
				if (!now.Contains((a, b)) && a.Live && b.Live)
					Notify(a, b, exit, collision);
			old.Clear();
			old.UnionWith(now);
		}

		static void Notify(Collider a, Collider b, string message, bool collision)
		{
			if (b.m_gameObject.m_activeInHierarchy)
				Lifecycle.Send(b.m_gameObject, message, collision ? (object)new Collision { gameObject = a.gameObject, collider = a } : a);
			if (a.m_gameObject.m_activeInHierarchy)
				Lifecycle.Send(a.m_gameObject, message, collision ? (object)new Collision { gameObject = b.gameObject, collider = b } : b);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Lifecycle.s_colliders)
			{
				BoxCollider box = c as BoxCollider;
				// Only box colliders are tested here, so spheres are never hit, unlike Unity,
				// which hits every collider type.
				if (box == null || !c.Live || ((1 << c.m_gameObject.layer) & layerMask) == 0)
					continue;
				Shape s = box.Shape();
				// With tmin starting at 0, a box that contains the origin is hit at distance 0;
				// Unity's raycasts don't report colliders the ray starts inside.
				float tmin = 0, tmax = distance;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					Vector3 axis = s.Axis(i);
					float o = Vector3.Dot(origin - s.center, axis), v = Vector3.Dot(dir, axis), h = s.Half(i);
					if (Math.Abs(v) < 1e-8f)
					{
						hit = Math.Abs(o) <= h;
						continue;
					}
					float t1 = (-h - o) / v, t2 = (h - o) / v;
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
					hit = tmin <= tmax;
				}
				if (hit)
					hits.Add(new RaycastHit { collider = c, distance = tmin, point = origin + dir * tmin });
			}
			return hits.ToArray();
		}
	}
}
