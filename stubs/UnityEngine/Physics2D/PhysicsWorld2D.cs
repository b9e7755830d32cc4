// Stand-in for the engine's 2D physics step (not an engine API: EngineLoop calls Step after the FixedUpdate messages).
// It does, in its plainest form:
// - moves each simulated Dynamic Rigidbody2D by its velocity (AddForce/AddTorque already changed it), gravityScale times
//   Physics2D.gravity and its drag, and turns it by its angularVelocity; a Kinematic body moves by its velocity only
//   (MovePosition moves it at once); a Static body stays. A body moves its GameObject's transform, so its children too;
//   a body under another simulated non-static body's GameObject is carried by it as if its joints held it fast (its
//   colliders count as the outer body's; a force on the outer body moves the masses of the dynamic bodies it carries);
// - keeps each enabled DistanceJoint2D's simulated dynamic body (on the joint's GameObject) at the joint's distance from its
//   connected anchor (at most that far with maxDistanceOnly), one pass in the order the joints were made: the body is moved
//   along the line between them and loses its velocity along it;
// - pushes a dynamic body out of the solid (non-trigger) colliders of other bodies and of static colliders, along the
//   shortest axis of overlap, and takes away its velocity into them;
// - finds which colliders touch (box, circle and edge by their real shapes, within the engine's contact offset) and sends
//   OnTriggerEnter2D/Stay2D/Exit2D(Collider2D) when either is a trigger, else OnCollisionEnter2D/Stay2D/Exit2D(Collision2D),
//   to the MonoBehaviours (enabled or not) of each collider's GameObject and of its body's GameObject;
// - steps the particles of the particle systems (ParticleSystem.Step) among the solid colliders.
// A pair is met only when one side has a simulated non-static body (a collision: a dynamic one); colliders of one body never
// meet; nor do colliders whose GameObjects' layers are set to ignore each other (Physics2D.IgnoreLayerCollision).
// It does not: solve rotation from contacts, bounce, rub (no friction), sweep fast bodies (they may pass through thin
// colliders), sleep, or solve other joints (they keep their values; bodies apart in the hierarchy are not held together by them).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PhysicsWorld2D
	{
		// The engine's default contact offset: colliders this close count as touching.
		private const float kContactOffset = 0.01f;

		// A collider's world shape: a convex set of points widened by a radius (a box: 4 points; a circle: its centre and
		// radius; an edge segment: 2 points).
		internal struct Shape
		{
			public Vector2[] points;
			public float radius;
		}

		private sealed class Entry
		{
			public Collider2D collider;
			public Rigidbody2D body;
			public List<Shape> shapes = new List<Shape>();
			public Vector2 min;
			public Vector2 max;

			// How far the body moved in this step (the side it came from decides where it is pushed back to).
			public Vector2 Shift
			{
				get { return this.body != null ? this.body.stepVelocity * Time.fixedDeltaTime : Vector2.zero; }
			}

			public bool IsMoving
			{
				get { return this.body != null && this.body.bodyType != RigidbodyType2D.Static; }
			}

			public bool IsDynamic
			{
				get { return this.body != null && this.body.bodyType == RigidbodyType2D.Dynamic; }
			}

			public void Measure()
			{
				this.shapes.Clear();
				this.collider.GetWorldShapes(this.shapes);
				this.min = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
				this.max = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
				foreach (Shape shape in this.shapes)
				{
					foreach (Vector2 p in shape.points)
					{
						this.min = new Vector2(Mathf.Min(this.min.x, p.x - shape.radius), Mathf.Min(this.min.y, p.y - shape.radius));
						this.max = new Vector2(Mathf.Max(this.max.x, p.x + shape.radius), Mathf.Max(this.max.y, p.y + shape.radius));
					}
				}
			}

			public bool NearBounds(Entry other)
			{
				return this.min.x <= other.max.x + kContactOffset && other.min.x <= this.max.x + kContactOffset
					&& this.min.y <= other.max.y + kContactOffset && other.min.y <= this.max.y + kContactOffset;
			}
		}

		private struct Pair : IEquatable<Pair>
		{
			public Collider2D a;
			public Collider2D b;

			public Pair(Collider2D x, Collider2D y)
			{
				bool ordered = x.GetInstanceID() < y.GetInstanceID();
				this.a = ordered ? x : y;
				this.b = ordered ? y : x;
			}

			public bool Equals(Pair other)
			{
				return ReferenceEquals(this.a, other.a) && ReferenceEquals(this.b, other.b);
			}

			public override int GetHashCode()
			{
				return this.a.GetInstanceID() * 397 ^ this.b.GetInstanceID();
			}
		}

		private static readonly List<Collider2D> colliders = new List<Collider2D>();
		private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		private static readonly List<DistanceJoint2D> joints = new List<DistanceJoint2D>();
		private static readonly List<ParticleSystem> particleSystems = new List<ParticleSystem>();
		// The pairs touching after the last step, and whether each is a trigger contact.
		private static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();
		private static readonly Dictionary<string, Dictionary<Type, MethodInfo>> messageCache = new Dictionary<string, Dictionary<Type, MethodInfo>>();

		internal static void Add(Collider2D collider)
		{
			PhysicsWorld2D.colliders.Add(collider);
		}

		internal static void Add(Rigidbody2D body)
		{
			PhysicsWorld2D.bodies.Add(body);
		}

		internal static void Add(DistanceJoint2D joint)
		{
			PhysicsWorld2D.joints.Add(joint);
		}

		internal static void Add(ParticleSystem system)
		{
			PhysicsWorld2D.particleSystems.Add(system);
		}

		internal static void Reset()
		{
			PhysicsWorld2D.joints.Clear();
			PhysicsWorld2D.particleSystems.Clear();
			PhysicsWorld2D.colliders.Clear();
			PhysicsWorld2D.bodies.Clear();
			PhysicsWorld2D.touching.Clear();
		}

		internal static bool IsLive(Component component)
		{
			return !component.isDestroyed && !component.gameObject.IsAsset && component.gameObject.activeInHierarchy;
		}

		/// <summary>One fixed step of dt seconds: bodies move, dynamic ones are pushed out of solids, contacts are reported.</summary>
		internal static void Step(float dt)
		{
			if (Time.timeScale <= 0f)
			{
				return;
			}
			PhysicsWorld2D.colliders.RemoveAll(c => c.isDestroyed);
			PhysicsWorld2D.bodies.RemoveAll(b => b.isDestroyed);

			foreach (Rigidbody2D body in PhysicsWorld2D.bodies.ToArray())
			{
				body.stepVelocity = Vector2.zero;
				if (PhysicsWorld2D.IsLive(body) && body.simulated && PhysicsWorld2D.Carrier(body) == body)
				{
					PhysicsWorld2D.Integrate(body, dt);
				}
			}
			PhysicsWorld2D.joints.RemoveAll(j => j.isDestroyed);
			foreach (DistanceJoint2D joint in PhysicsWorld2D.joints)
			{
				PhysicsWorld2D.Hold(joint);
			}

			List<Entry> entries = new List<Entry>();
			foreach (Collider2D collider in PhysicsWorld2D.colliders)
			{
				Rigidbody2D carrier;
				if (!PhysicsWorld2D.Place(collider, out carrier))
				{
					continue;
				}
				Entry entry = new Entry { collider = collider, body = carrier };
				entry.Measure();
				if (entry.shapes.Count > 0)
				{
					entries.Add(entry);
				}
			}

			PhysicsWorld2D.Separate(entries);
			PhysicsWorld2D.Report(entries);

			PhysicsWorld2D.particleSystems.RemoveAll(p => p.isDestroyed);
			List<Collider2D> solids = entries.FindAll(e => !e.collider.isTrigger).ConvertAll(e => e.collider);
			foreach (ParticleSystem system in PhysicsWorld2D.particleSystems.ToArray())
			{
				if (PhysicsWorld2D.IsLive(system))
				{
					system.Step(dt, solids);
				}
			}
		}

		private static void Hold(DistanceJoint2D joint)
		{
			Rigidbody2D body = joint.GetComponent<Rigidbody2D>();
			Rigidbody2D other = joint.connectedBody;
			if (!joint.enabled || !PhysicsWorld2D.IsLive(joint) || body == null || !body.simulated || body.bodyType != RigidbodyType2D.Dynamic
				|| PhysicsWorld2D.Carrier(body) != body || (other != null && !other.simulated))
			{
				return;
			}
			Vector2 anchor = other != null ? (Vector2)other.transform.TransformPoint(joint.connectedAnchor) : joint.connectedAnchor;
			Vector2 offset = (Vector2)joint.transform.TransformPoint(joint.anchor) - anchor;
			float length = offset.magnitude;
			if (length < 1e-6f || (joint.maxDistanceOnly && length <= joint.distance))
			{
				return;
			}
			Vector2 direction = offset / length;
			body.position += direction * (joint.distance - length);
			body.velocity -= direction * Vector2.Dot(body.velocity, direction);
		}

		// One walk up from an enabled collider: false when it is inactive, in a prefab or on a body not simulated; else the
		// body it moves with (the carrier of its attached body; null: a static collider).
		private static bool Place(Collider2D collider, out Rigidbody2D carrier)
		{
			carrier = null;
			if (!collider.enabled)
			{
				return false;
			}
			bool attached = false;
			for (Transform t = collider.transform; ; t = t.parent)
			{
				GameObject gameObject = t.gameObject;
				if (!gameObject.activeSelf)
				{
					return false;
				}
				Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
				if (body != null && !attached)
				{
					if (!body.simulated)
					{
						return false;
					}
					attached = true;
					carrier = body;
				}
				else if (body != null && body.simulated && body.bodyType != RigidbodyType2D.Static)
				{
					carrier = body;
				}
				if (t.parent == null)
				{
					return !gameObject.isPrefabAsset;
				}
			}
		}

		// The body that moves this one: the outermost simulated non-static body it is under (itself when none is): a body
		// under another one's GameObject is carried along with it, as if its joints held it fast.
		internal static Rigidbody2D Carrier(Rigidbody2D body)
		{
			Rigidbody2D carrier = body;
			for (Transform t = body.transform.parent; t != null; t = t.parent)
			{
				Rigidbody2D outer = t.GetComponent<Rigidbody2D>();
				if (outer != null && outer.simulated && outer.bodyType != RigidbodyType2D.Static)
				{
					carrier = outer;
				}
			}
			return carrier;
		}

		private static void Integrate(Rigidbody2D body, float dt)
		{
			if (body.bodyType == RigidbodyType2D.Static)
			{
				return;
			}
			Vector2 velocity = body.velocity;
			float angularVelocity = body.angularVelocity;
			if (body.bodyType == RigidbodyType2D.Dynamic)
			{
				velocity += Physics2D.gravity * (body.gravityScale * dt);
				velocity *= 1f / (1f + dt * body.drag);
				angularVelocity *= 1f / (1f + dt * body.angularDrag);
				body.velocity = velocity;
				body.angularVelocity = angularVelocity;
				velocity = body.velocity;
				angularVelocity = body.angularVelocity;
			}
			body.stepVelocity = velocity;
			if (velocity != Vector2.zero)
			{
				body.position += velocity * dt;
			}
			if (angularVelocity != 0f)
			{
				body.rotation += angularVelocity * dt;
			}
		}

		// Pushes each dynamic body out of the solid colliders it sinks into (one pass).
		private static void Separate(List<Entry> entries)
		{
			foreach (Entry mover in entries)
			{
				if (!mover.IsDynamic || mover.collider.isTrigger)
				{
					continue;
				}
				mover.Measure();
				foreach (Entry other in entries)
				{
					if (other.collider.isTrigger || ReferenceEquals(other.body, mover.body) || PhysicsWorld2D.Ignored(mover, other))
					{
						continue;
					}
					if (other.IsMoving)
					{
						other.Measure();
					}
					Vector2 normal;
					float depth;
					if (!mover.NearBounds(other) || !PhysicsWorld2D.Overlap(mover, other, out normal, out depth) || depth <= 0f)
					{
						continue;
					}
					// The normal points from the mover into the other: move back along it, stop going into it.
					Rigidbody2D body = mover.body;
					body.position -= normal * depth;
					mover.Measure();
					Vector2 otherVelocity = other.body != null ? other.body.velocity : Vector2.zero;
					float into = Vector2.Dot(body.velocity - otherVelocity, normal);
					if (into > 0f)
					{
						body.velocity -= normal * into;
					}
				}
			}
		}

		private static bool Ignored(Entry a, Entry b)
		{
			return Physics2D.GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer);
		}

		// The deepest overlap of two colliders' shapes (negative: the gap), with the unit normal from a to b.
		private static bool Overlap(Entry a, Entry b, out Vector2 normal, out float depth)
		{
			Vector2 shift = a.Shift - b.Shift;
			normal = Vector2.zero;
			depth = float.NegativeInfinity;
			bool found = false;
			// Two edges never meet, as in the engine.
			if (a.collider is EdgeCollider2D && b.collider is EdgeCollider2D)
			{
				return false;
			}
			foreach (Shape sa in a.shapes)
			{
				foreach (Shape sb in b.shapes)
				{
					Vector2 n;
					float d = PhysicsWorld2D.Overlap(sa, sb, shift, out n);
					if (d > depth)
					{
						depth = d;
						normal = n;
						found = true;
					}
				}
			}
			return found;
		}

		// Separating axes of two convex shapes: the least overlap over the axes (negative: apart) and its axis, from a to b.
		// On each axis the overlap is taken on the side a came from (its centre before its shift relative to b this step),
		// so a shape that went deep in is pushed back out where it entered.
		private static float Overlap(Shape a, Shape b, Vector2 shift, out Vector2 normal)
		{
			float least = float.PositiveInfinity;
			normal = Vector2.up;
			Vector2 centreA = PhysicsWorld2D.Centre(a) - shift;
			Vector2 centreB = PhysicsWorld2D.Centre(b);
			List<Vector2> axes = new List<Vector2>();
			PhysicsWorld2D.AddAxes(a, b, axes);
			PhysicsWorld2D.AddAxes(b, a, axes);
			foreach (Vector2 axis in axes)
			{
				float minA, maxA, minB, maxB;
				PhysicsWorld2D.Project(a, axis, out minA, out maxA);
				PhysicsWorld2D.Project(b, axis, out minB, out maxB);
				bool forward = Vector2.Dot(centreB - centreA, axis) >= 0f;
				float overlap = forward ? maxA - minB : maxB - minA;
				if (overlap < least)
				{
					least = overlap;
					normal = forward ? axis : -axis;
				}
			}
			return least;
		}

		private static void AddAxes(Shape shape, Shape other, List<Vector2> axes)
		{
			Vector2[] points = shape.points;
			if (points.Length == 1)
			{
				// A circle: the axis towards the other shape's nearest point.
				Vector2 nearest = other.points[0];
				foreach (Vector2 p in other.points)
				{
					if ((p - points[0]).sqrMagnitude < (nearest - points[0]).sqrMagnitude)
					{
						nearest = p;
					}
				}
				Vector2 toward = nearest - points[0];
				axes.Add(toward.sqrMagnitude > 1e-12f ? toward.normalized : Vector2.up);
				return;
			}
			int count = points.Length == 2 ? 1 : points.Length;
			for (int i = 0; i < count; i++)
			{
				Vector2 edge = points[(i + 1) % points.Length] - points[i];
				if (edge.sqrMagnitude > 1e-12f)
				{
					axes.Add(new Vector2(-edge.y, edge.x).normalized);
				}
			}
		}

		private static void Project(Shape shape, Vector2 axis, out float min, out float max)
		{
			min = float.PositiveInfinity;
			max = float.NegativeInfinity;
			foreach (Vector2 p in shape.points)
			{
				float d = Vector2.Dot(p, axis);
				min = Mathf.Min(min, d);
				max = Mathf.Max(max, d);
			}
			min -= shape.radius;
			max += shape.radius;
		}

		private static Vector2 Centre(Shape shape)
		{
			Vector2 sum = Vector2.zero;
			foreach (Vector2 p in shape.points)
			{
				sum += p;
			}
			return sum / shape.points.Length;
		}

		// Finds the touching pairs and sends their messages: enters and stays, then exits.
		private static void Report(List<Entry> entries)
		{
			foreach (Entry entry in entries)
			{
				if (entry.IsMoving)
				{
					entry.Measure();
				}
			}
			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			List<KeyValuePair<Pair, bool>> begun = new List<KeyValuePair<Pair, bool>>();
			List<KeyValuePair<Pair, bool>> kept = new List<KeyValuePair<Pair, bool>>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				if (!a.IsMoving)
				{
					continue;
				}
				for (int j = 0; j < entries.Count; j++)
				{
					Entry b = entries[j];
					if (i == j || (b.IsMoving && j < i) || ReferenceEquals(a.body, b.body) || PhysicsWorld2D.Ignored(a, b))
					{
						continue;
					}
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!trigger && !a.IsDynamic && !b.IsDynamic)
					{
						continue;
					}
					Vector2 normal;
					float depth;
					if (!a.NearBounds(b) || !PhysicsWorld2D.Overlap(a, b, out normal, out depth) || depth <= -kContactOffset)
					{
						continue;
					}
					Pair pair = new Pair(a.collider, b.collider);
					if (now.ContainsKey(pair))
					{
						continue;
					}
					bool wasTrigger;
					bool was = PhysicsWorld2D.touching.TryGetValue(pair, out wasTrigger);
					now[pair] = was ? wasTrigger : trigger;
					(was ? kept : begun).Add(new KeyValuePair<Pair, bool>(pair, now[pair]));
				}
			}
			Dictionary<Pair, bool> before = PhysicsWorld2D.touching;
			PhysicsWorld2D.touching = now;
			foreach (KeyValuePair<Pair, bool> contact in begun)
			{
				PhysicsWorld2D.Send(contact.Key, contact.Value, "Enter2D");
			}
			foreach (KeyValuePair<Pair, bool> contact in kept)
			{
				PhysicsWorld2D.Send(contact.Key, contact.Value, "Stay2D");
			}
			foreach (KeyValuePair<Pair, bool> contact in before)
			{
				if (!now.ContainsKey(contact.Key))
				{
					PhysicsWorld2D.Send(contact.Key, contact.Value, "Exit2D");
				}
			}
		}

		private static void Send(Pair pair, bool trigger, string phase)
		{
			PhysicsWorld2D.SendTo(pair.a, pair.b, trigger, phase);
			PhysicsWorld2D.SendTo(pair.b, pair.a, trigger, phase);
		}

		// To the scripts of the collider's GameObject and of its body's: OnTrigger…(other) or OnCollision…(a Collision2D).
		private static void SendTo(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self.isDestroyed || !self.gameObject.activeInHierarchy)
			{
				return;
			}
			object argument = other;
			if (!trigger)
			{
				Rigidbody2D selfBody = self.attachedRigidbody != null ? PhysicsWorld2D.Carrier(self.attachedRigidbody) : null;
				Rigidbody2D otherBody = !other.isDestroyed && other.attachedRigidbody != null ? PhysicsWorld2D.Carrier(other.attachedRigidbody) : null;
				Vector2 selfVelocity = selfBody != null ? selfBody.stepVelocity : Vector2.zero;
				Vector2 otherVelocity = otherBody != null ? otherBody.stepVelocity : Vector2.zero;
				argument = new Collision2D { collider = other, relativeVelocity = otherVelocity - selfVelocity };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Type argumentType = trigger ? typeof(Collider2D) : typeof(Collision2D);
			PhysicsWorld2D.SendToScripts(self.gameObject, message, argument, argumentType);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
			{
				PhysicsWorld2D.SendToScripts(body.gameObject, message, argument, argumentType);
			}
		}

		internal static void SendToScripts(GameObject gameObject, string message, object argument, Type argumentType)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.isDestroyed)
				{
					continue;
				}
				MethodInfo method = PhysicsWorld2D.FindMessage(behaviour.GetType(), message, argumentType);
				if (method == null)
				{
					continue;
				}
				try
				{
					method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { argument });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e, behaviour);
				}
			}
		}

		// The message method of the type or its bases, taking the argument's type or nothing; cached.
		private static MethodInfo FindMessage(Type type, string message, Type argumentType)
		{
			Dictionary<Type, MethodInfo> byType;
			if (!PhysicsWorld2D.messageCache.TryGetValue(message, out byType))
			{
				byType = new Dictionary<Type, MethodInfo>();
				PhysicsWorld2D.messageCache[message] = byType;
			}
			MethodInfo found;
			if (byType.TryGetValue(type, out found))
			{
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				found = t.GetMethod(message, flags, null, new Type[] { argumentType }, null) ?? t.GetMethod(message, flags, null, Type.EmptyTypes, null);
			}
			byType[type] = found;
			return found;
		}
	}
}
