// Stand-in for the Unity engine's 2D physics: rigidbodies, box and circle colliders (a polygon collider is taken as its box),
// layers by name, Linecast, and the step the engine runs after FixedUpdate. There a body that is not kinematic takes its forces
// and gravity into its velocity, moves by it and stops, with friction, at the solid colliders it meets (no rotation, bounce or
// push); then each pair of overlapping colliders with a rigidbody on a side sends OnTrigger…2D (either is a trigger) or, with a
// body that is not kinematic, OnCollision…2D (touching solids) to the objects of both colliders and of their rigidbodies:
// Exit for the pairs that parted first, then Enter for new pairs and Stay for every pair.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// AddForce collects its input in force and impulse, which step consumes and clears on each
	/// physics tick. Step takes every component, rebuilds each collider's bounds, moves the bodies,
	/// then compares the new set of pairs with the stored one to choose the messages; reset clears
	/// that stored set. Linecast reads the colliders through Engine on every call.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public float mass = 1f;
		internal Vector2 force;
		internal Vector2 impulse;

		/// <summary>
		/// The body is empty because bodies in this stub never sleep, while Unity's WakeUp brings a
		/// sleeping body back into the simulation.
		/// </summary>
		public void WakeUp()
		{
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) {
				impulse += force;
			} else {
				this.force += force;
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class PolygonCollider2D : BoxCollider2D
	{
	}

	public class Collision2D
	{
		internal Collider2D collider;
		internal Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	/// <summary>
	/// The hit here carries only the collider. Unity's hit also gives the point, normal, distance,
	/// fraction and rigidbody.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>
		/// An unknown name is added here and given the next index, unlike Unity, which returns -1
		/// for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) {
				names.Add(layerName);
			}
			return names.IndexOf(layerName);
		}
	}

	public static class Physics2D
	{
		private const float SKIN = 0.005f;
		private const float FRICTION = 0.4f;
		private static readonly Vector2 gravity = new Vector2(0f, -9.81f);

		private class Shape
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public float minX, minY, maxX, maxY, radius;
		}

		private class Contact
		{
			public Shape a, b;
			public bool trigger;
		}

		private class PairComparer : IEqualityComparer<KeyValuePair<Collider2D, Collider2D>>
		{
			public bool Equals(KeyValuePair<Collider2D, Collider2D> x, KeyValuePair<Collider2D, Collider2D> y)
			{
				return ReferenceEquals(x.Key, y.Key) && ReferenceEquals(x.Value, y.Value);
			}

			public int GetHashCode(KeyValuePair<Collider2D, Collider2D> pair)
			{
				return RuntimeHelpers.GetHashCode(pair.Key) * 31 + RuntimeHelpers.GetHashCode(pair.Value);
			}
		}

		private static Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact> contacts = new Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact>(new PairComparer());
		private static readonly Dictionary<Rigidbody2D, Vector2> stepVelocity = new Dictionary<Rigidbody2D, Vector2>();

		/// <summary>
		/// With the default mask of -1, every layer is tested here, including Ignore Raycast, which
		/// Unity's default mask leaves out.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float first = float.MaxValue;
			foreach (Object o in Engine.findObjects(typeof(Collider2D))) {
				Collider2D c = (Collider2D)o;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				float t = entry(shape(c, null), start, end - start);
				if (t >= 0f && t < first) {
					first = t;
					hit.collider = c;
				}
			}
			return hit;
		}

		internal static void reset()
		{
			contacts.Clear();
		}

		internal static void step(List<Component> all)
		{
			float dt = Time.deltaTime;
			if (dt <= 0f) {
				return;
			}
			List<Shape> shapes = new List<Shape>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Component c in all) {
				if (c.destroyed || !c.gameObject.activeInHierarchy) {
					continue;
				}
				if (c is Rigidbody2D rb) {
					bodies.Add(rb);
				} else if (c is Collider2D col && col.enabled) {
					shapes.Add(shape(col, col.GetComponentInParent<Rigidbody2D>()));
				}
			}
			stepVelocity.Clear();
			foreach (Rigidbody2D body in bodies) {
				stepVelocity[body] = body.velocity;
				if (!body.isKinematic) {
					move(body, shapes, dt);
				}
				body.force = Vector2.zero;
				body.impulse = Vector2.zero;
			}
			Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact> now = new Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact>(new PairComparer());
			for (int i = 0; i < shapes.Count; i++) {
				Shape a = shapes[i];
				if (a.body == null) {
					continue;
				}
				for (int j = 0; j < shapes.Count; j++) {
					Shape b = shapes[j];
					if (b.body == a.body || b.body != null && j < i) {
						continue;
					}
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!trigger && a.body.isKinematic && (b.body == null || b.body.isKinematic)) {
						continue;
					}
					if (overlaps(a, b, trigger ? 0f : SKIN)) {
						now[new KeyValuePair<Collider2D, Collider2D>(a.collider, b.collider)] = new Contact { a = a, b = b, trigger = trigger };
					}
				}
			}
			Dictionary<KeyValuePair<Collider2D, Collider2D>, Contact> before = contacts;
			contacts = now;
			foreach (KeyValuePair<KeyValuePair<Collider2D, Collider2D>, Contact> pair in before) {
				if (!now.ContainsKey(pair.Key)) {
					send(pair.Value, "Exit");
				}
			}
			foreach (KeyValuePair<KeyValuePair<Collider2D, Collider2D>, Contact> pair in now) {
				if (!before.ContainsKey(pair.Key)) {
					send(pair.Value, "Enter");
				}
				send(pair.Value, "Stay");
			}
		}

		private static void move(Rigidbody2D body, List<Shape> shapes, float dt)
		{
			Vector2 v = body.velocity + body.impulse / body.mass + body.force * (dt / body.mass);
			stepVelocity[body] = v;
			v += gravity * (body.gravityScale * dt);
			List<Shape> own = shapes.FindAll(s => s.body == body);
			List<Shape> solids = shapes.FindAll(s => s.body != body && !s.collider.isTrigger);
			float dx = sweep(own, solids, v.x * dt, true);
			if (dx != v.x * dt) {
				v.y = toward0(v.y, FRICTION * Math.Abs(v.x));
				v.x = 0f;
			}
			float dy = sweep(own, solids, v.y * dt, false);
			if (dy != v.y * dt) {
				v.x = toward0(v.x, FRICTION * Math.Abs(v.y));
				v.y = 0f;
			}
			body.velocity = v;
			body.transform.position += new Vector3(dx, dy, 0f);
		}

		private static float toward0(float value, float by)
		{
			return value > 0f ? Math.Max(0f, value - by) : Math.Min(0f, value + by);
		}

		// How far the body's solids go along one axis before they touch a solid ahead; a solid already overlapped does not stop them.
		private static float sweep(List<Shape> own, List<Shape> solids, float d, bool alongX)
		{
			if (d == 0f) {
				return 0f;
			}
			foreach (Shape a in own) {
				if (a.collider.isTrigger) {
					continue;
				}
				foreach (Shape b in solids) {
					float across = alongX ? Math.Min(a.maxY, b.maxY) - Math.Max(a.minY, b.minY) : Math.Min(a.maxX, b.maxX) - Math.Max(a.minX, b.minX);
					if (across <= SKIN) {
						continue;
					}
					float gap = d > 0f ? (alongX ? b.minX - a.maxX : b.minY - a.maxY) : (alongX ? a.minX - b.maxX : a.minY - b.maxY);
					if (gap >= -SKIN && gap < Math.Abs(d)) {
						d = Math.Sign(d) * Math.Max(0f, gap);
					}
				}
			}
			foreach (Shape a in own) {
				if (alongX) {
					a.minX += d;
					a.maxX += d;
				} else {
					a.minY += d;
					a.maxY += d;
				}
			}
			return d;
		}

		private static Shape shape(Collider2D c, Rigidbody2D body)
		{
			Vector3 scale = c.transform.lossyScale;
			Vector3 at = c.transform.position;
			float x = at.x + scale.x * c.offset.x;
			float y = at.y + scale.y * c.offset.y;
			float w, h, radius = 0f;
			if (c is CircleCollider2D circle) {
				radius = circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
				w = h = radius;
			} else {
				Vector2 size = ((BoxCollider2D)c).size;
				w = Math.Abs(scale.x) * size.x / 2f;
				h = Math.Abs(scale.y) * size.y / 2f;
			}
			return new Shape { collider = c, body = body, minX = x - w, maxX = x + w, minY = y - h, maxY = y + h, radius = radius };
		}

		private static bool overlaps(Shape a, Shape b, float gap)
		{
			if (a.minX >= b.maxX + gap || b.minX >= a.maxX + gap || a.minY >= b.maxY + gap || b.minY >= a.maxY + gap) {
				return false;
			}
			if (a.radius > 0f && b.radius > 0f) {
				return distance(a, (b.minX + b.maxX) / 2f, (b.minY + b.maxY) / 2f) < a.radius + b.radius + gap;
			}
			if (a.radius > 0f || b.radius > 0f) {
				Shape circle = a.radius > 0f ? a : b;
				Shape box = circle == a ? b : a;
				float cx = (circle.minX + circle.maxX) / 2f;
				float cy = (circle.minY + circle.maxY) / 2f;
				float nx = Math.Max(box.minX, Math.Min(cx, box.maxX));
				float ny = Math.Max(box.minY, Math.Min(cy, box.maxY));
				return (cx - nx) * (cx - nx) + (cy - ny) * (cy - ny) < (circle.radius + gap) * (circle.radius + gap);
			}
			return true;
		}

		private static float distance(Shape s, float x, float y)
		{
			float dx = (s.minX + s.maxX) / 2f - x;
			float dy = (s.minY + s.maxY) / 2f - y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		// The part of the segment from p along d that first lies inside the shape, -1 when none does.
		private static float entry(Shape s, Vector2 p, Vector2 d)
		{
			if (s.radius > 0f) {
				float cx = p.x - (s.minX + s.maxX) / 2f;
				float cy = p.y - (s.minY + s.maxY) / 2f;
				float c = cx * cx + cy * cy - s.radius * s.radius;
				if (c < 0f) {
					return 0f;
				}
				float a = d.x * d.x + d.y * d.y;
				float b = 2f * (d.x * cx + d.y * cy);
				float disc = b * b - 4f * a * c;
				if (a == 0f || disc <= 0f) {
					return -1f;
				}
				float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
				return t >= 0f && t <= 1f ? t : -1f;
			}
			float t0 = 0f, t1 = 1f;
			if (!clip(p.x, d.x, s.minX, s.maxX, ref t0, ref t1) || !clip(p.y, d.y, s.minY, s.maxY, ref t0, ref t1)) {
				return -1f;
			}
			return t0 < t1 ? t0 : -1f;
		}

		private static bool clip(float p, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0f) {
				return p > min && p < max;
			}
			float ta = (min - p) / d;
			float tb = (max - p) / d;
			t0 = Math.Max(t0, Math.Min(ta, tb));
			t1 = Math.Min(t1, Math.Max(ta, tb));
			return true;
		}

		private static void send(Contact contact, string phase)
		{
			if (contact.trigger) {
				deliver(contact.a, "OnTrigger" + phase + "2D", contact.b.collider);
				deliver(contact.b, "OnTrigger" + phase + "2D", contact.a.collider);
				return;
			}
			Vector2 va = velocityOf(contact.a.body);
			Vector2 vb = velocityOf(contact.b.body);
			deliver(contact.a, "OnCollision" + phase + "2D", new Collision2D { collider = contact.b.collider, rigidbody = contact.b.body, relativeVelocity = vb - va });
			deliver(contact.b, "OnCollision" + phase + "2D", new Collision2D { collider = contact.a.collider, rigidbody = contact.a.body, relativeVelocity = va - vb });
		}

		private static Vector2 velocityOf(Rigidbody2D body)
		{
			Vector2 v;
			return body == null ? Vector2.zero : stepVelocity.TryGetValue(body, out v) ? v : body.velocity;
		}

		private static void deliver(Shape self, string message, object other)
		{
			deliver(self.collider.gameObject, message, other);
			if (self.body != null && self.body.gameObject != self.collider.gameObject) {
				deliver(self.body.gameObject, message, other);
			}
		}

		private static void deliver(GameObject go, string message, object other)
		{
			if (!go.destroyed && go.activeInHierarchy) {
				go.SendMessage(message, other);
			}
		}
	}
}
