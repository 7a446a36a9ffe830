// Stands in for Unity's engine: a plain physics of rigid spheres against boxes and spheres
// (no friction, bounce or spin), with collision and trigger messages and raycasts.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange
	}

	public class Rigidbody : Component
	{
		Vector3 mVelocity;
		/// <summary>
		/// Only Sleep() sets this here, and setting velocity or a Push clears it; Unity's physics
		/// also puts a slow-moving body to sleep by itself.
		/// </summary>
		internal bool sleeping;
		public bool useGravity = true;
		public float drag;

		public Vector3 velocity
		{
			get { return mVelocity; }
			set { mVelocity = value; sleeping = false; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}

		public void Sleep()
		{
			sleeping = true;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		internal void Push(Vector3 normal, float depth)
		{
			transform.position += normal * depth;
			float into = Vector3.Dot(mVelocity, normal);
			if (into < 0f)
				mVelocity -= normal * into;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual void Closest(Vector3 point, out Vector3 surface, out Vector3 normal, out bool inside)
		{
			surface = normal = Vector3.zero;
			inside = false;
		}

		internal virtual bool Cast(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	/// <summary>A box of size in local units, placed, turned and scaled by its transform.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		Vector3 Half()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		Vector3 Center()
		{
			return transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
		}

		/// <summary>The point of the surface nearest to a point, and the normal there pointing out toward it.</summary>
		internal override void Closest(Vector3 point, out Vector3 surface, out Vector3 normal, out bool inside)
		{
			Quaternion rot = transform.rotation;
			Vector3 h = Half();
			Vector3 c = Center();
			Vector3 p = Quaternion.Inverse(rot) * (point - c);
			Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
			Vector3 n;
			inside = p.x == q.x && p.y == q.y && p.z == q.z;
			if (inside)
			{
				float dx = h.x - Mathf.Abs(p.x), dy = h.y - Mathf.Abs(p.y), dz = h.z - Mathf.Abs(p.z);
				if (dx <= dy && dx <= dz)
				{
					n = new Vector3(p.x < 0f ? -1f : 1f, 0f, 0f);
					q.x = n.x * h.x;
				}
				else if (dy <= dz)
				{
					n = new Vector3(0f, p.y < 0f ? -1f : 1f, 0f);
					q.y = n.y * h.y;
				}
				else
				{
					n = new Vector3(0f, 0f, p.z < 0f ? -1f : 1f);
					q.z = n.z * h.z;
				}
			}
			else
			{
				n = (p - q).normalized;
			}
			surface = c + rot * q;
			normal = rot * n;
		}

		internal override bool Cast(Ray ray, out float distance)
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 h = Half();
			Vector3 o = inv * (ray.origin - Center());
			Vector3 d = inv * ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i])
						return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			// A ray that starts inside does not hit the box.
			if (near > far || near < 0f)
				return false;
			distance = near;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal Vector3 WorldCenter()
		{
			return transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
		}

		internal float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}

		internal override void Closest(Vector3 point, out Vector3 surface, out Vector3 normal, out bool inside)
		{
			Vector3 c = WorldCenter();
			Vector3 d = point - c;
			inside = d.magnitude < WorldRadius();
			normal = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
			surface = c + normal * WorldRadius();
		}

		internal override bool Cast(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - WorldCenter();
			float r = WorldRadius();
			float b = Vector3.Dot(oc, ray.direction);
			float c = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - c;
			distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
			// A ray that starts inside does not hit the sphere.
			return c > 0f && disc >= 0f && distance >= 0f;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// Fixed here; Unity lets scripts change gravity through Physics.gravity, which starts at
		/// this same value.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float skin = 0.01f;

		class Contact
		{
			public SphereCollider body;
			public Collider other;
			public bool trigger;
			public Vector3 point, normal, bodyVelocity, otherVelocity;
		}

		static Dictionary<string, Contact> sContacts = new Dictionary<string, Contact>();

		internal static void Reset()
		{
			sContacts.Clear();
		}

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in Host.objects)
				if (!g.destroyed && g.active)
					foreach (Component c in g.components)
						if (c is Collider && !c.destroyed && ((Collider)c).enabled)
							all.Add((Collider)c);
			return all;
		}

		/// <summary>One fixed step: bodies move, touching pairs are pushed apart, then Enter, Stay and Exit are sent.</summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Host.objects)
			{
				Rigidbody r = g.destroyed || !g.active ? null : g.GetComponent<Rigidbody>();
				if (r != null && !r.sleeping)
					bodies.Add(r);
			}
			foreach (Rigidbody r in bodies)
			{
				Vector3 v = r.velocity;
				if (r.useGravity)
					v += gravity * dt;
				v *= Mathf.Max(0f, 1f - r.drag * dt);
				r.velocity = v;
				r.transform.position += v * dt;
			}
			Dictionary<string, Contact> now = new Dictionary<string, Contact>();
			foreach (Rigidbody r in bodies)
			{
				// A body needs an enabled SphereCollider on its own object to collide. A body with
				// only a box, or with colliders on its children, still moves under gravity but
				// passes through everything, whereas Unity would collide those shapes too.
				SphereCollider sphere = r.GetComponent<SphereCollider>();
				if (sphere == null || !sphere.enabled)
					continue;
				foreach (Collider other in colliders)
				{
					if (other.gameObject == r.gameObject)
						continue;
					Contact c = Touch(sphere, r, other);
					if (c == null)
						continue;
					string key = Key(sphere, other, c.trigger);
					string back = Key(other, sphere, c.trigger);
					if (!now.ContainsKey(back))
						now[key] = c;
				}
			}
			Dictionary<string, Contact> before = sContacts;
			sContacts = now;
			foreach (KeyValuePair<string, Contact> p in now)
				Dispatch(p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			// A sleeping body keeps its contacts, with no Stay or Exit, until it is awake again.
			foreach (KeyValuePair<string, Contact> p in before)
				if (!now.ContainsKey(p.Key) && Alive(p.Value.body) && Alive(p.Value.other))
				{
					if (p.Value.body.rigidbody.sleeping)
						now[p.Key] = p.Value;
					else
						Dispatch(p.Value, "Exit");
				}
		}

		static bool Alive(Collider c)
		{
			return c && c.enabled && c.gameObject.active;
		}

		static string Key(Collider a, Collider b, bool trigger)
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) + ":" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b) + (trigger ? "t" : "c");
		}

		static Contact Touch(SphereCollider sphere, Rigidbody body, Collider other)
		{
			Vector3 center = sphere.WorldCenter();
			float radius = sphere.WorldRadius();
			Vector3 surface, normal;
			bool inside;
			other.Closest(center, out surface, out normal, out inside);
			float depth = inside ? radius + (surface - center).magnitude : radius - (center - surface).magnitude;
			bool trigger = sphere.isTrigger || other.isTrigger;
			if (depth <= (trigger ? 0f : -skin))
				return null;
			Contact c = new Contact();
			c.body = sphere;
			c.other = other;
			c.trigger = trigger;
			c.point = surface;
			c.normal = normal;
			c.bodyVelocity = body.velocity;
			Rigidbody otherBody = other.GetComponent<Rigidbody>();
			c.otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
			if (!trigger && depth > 0f)
				body.Push(normal, depth);
			return c;
		}

		static void Dispatch(Contact c, string phase)
		{
			GameObject a = c.body.gameObject, b = c.other.gameObject;
			if (c.trigger)
			{
				a.Send("OnTrigger" + phase, c.other, true);
				b.Send("OnTrigger" + phase, c.body, true);
				return;
			}
			bool exit = phase == "Exit";
			Collision toBody = new Collision();
			toBody.collider = c.other;
			toBody.contacts = exit ? new ContactPoint[0] : new ContactPoint[] { new ContactPoint { point = c.point, normal = c.normal } };
			toBody.relativeVelocity = exit ? Vector3.zero : c.otherVelocity - c.bodyVelocity;
			Collision toOther = new Collision();
			toOther.collider = c.body;
			toOther.contacts = exit ? new ContactPoint[0] : new ContactPoint[] { new ContactPoint { point = c.point, normal = -c.normal } };
			toOther.relativeVelocity = -toBody.relativeVelocity;
			a.Send("OnCollision" + phase, toBody, true);
			b.Send("OnCollision" + phase, toOther, true);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			Ray ray = new Ray(origin, direction);
			hitInfo = new RaycastHit();
			float best = distance;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				float d;
				if (c.Cast(ray, out d) && d <= best)
				{
					best = d;
					hit = true;
					hitInfo.collider = c;
					hitInfo.distance = d;
					hitInfo.point = ray.GetPoint(d);
				}
			}
			return hit;
		}
	}
}
