// Stand-in for the engine's 2D colliders: shapes, flags and world bounds computed from the transform; a ray meets the shape
// (Physics2D.Raycast); the physics step (PhysicsWorld2D) finds their contacts by the same shapes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Collider2D()
		{
			PhysicsWorld2D.Add(this);
		}

		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public PhysicsMaterial2D sharedMaterial { get; set; }

		// The body this collider moves with: the nearest Rigidbody2D up the hierarchy.
		public Rigidbody2D attachedRigidbody
		{
			get { return this.GetComponentInParent<Rigidbody2D>(); }
		}

		// World box around the shape; empty while the collider is inactive, as in the engine.
		public Bounds bounds
		{
			get
			{
				if (!this.isActiveAndEnabled)
				{
					return new Bounds();
				}
				Vector2 min;
				Vector2 max;
				this.GetLocalBox(out min, out max);
				Transform t = this.transform;
				Bounds result = new Bounds(t.TransformPoint(new Vector3(min.x, min.y, 0f)), Vector3.zero);
				result.Encapsulate(t.TransformPoint(new Vector3(max.x, min.y, 0f)));
				result.Encapsulate(t.TransformPoint(new Vector3(min.x, max.y, 0f)));
				result.Encapsulate(t.TransformPoint(new Vector3(max.x, max.y, 0f)));
				return result;
			}
		}

		// The local rectangle that encloses the shape.
		internal virtual void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			min = this.offset;
			max = this.offset;
		}

		// The world shape as convex pieces, for the contacts of the physics step.
		internal virtual void GetWorldShapes(List<PhysicsWorld2D.Shape> shapes)
		{
		}

		// The convex piece of local points placed by the transform.
		internal PhysicsWorld2D.Shape WorldShape(float radius, params Vector2[] localPoints)
		{
			Vector2[] points = new Vector2[localPoints.Length];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = this.transform.TransformPoint(this.offset + localPoints[i]);
			}
			return new PhysicsWorld2D.Shape { points = points, radius = radius };
		}

		// Where a ray (unit direction) first meets the world shape within distance; from inside a closed shape, at once.
		internal virtual bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
		{
			hitDistance = 0f;
			normal = Vector2.zero;
			return false;
		}

		// The same against a path of local points (closed: a polygon) placed by the transform.
		internal bool RaycastPath(Vector2[] localPoints, bool closed, Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
		{
			Vector2[] points = new Vector2[localPoints.Length];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = this.transform.TransformPoint(this.offset + localPoints[i]);
			}
			hitDistance = float.PositiveInfinity;
			normal = -direction;
			bool inside = false;
			for (int i = 0, count = closed ? points.Length : points.Length - 1; i < count; i++)
			{
				Vector2 a = points[i];
				Vector2 b = points[(i + 1) % points.Length];
				if ((a.y > origin.y) != (b.y > origin.y) && origin.x < a.x + (origin.y - a.y) / (b.y - a.y) * (b.x - a.x))
				{
					inside = !inside;
				}
				Vector2 edge = b - a;
				Vector2 w = a - origin;
				float denominator = direction.x * edge.y - direction.y * edge.x;
				if (Mathf.Abs(denominator) < 1e-7f)
				{
					continue;
				}
				float t = (w.x * edge.y - w.y * edge.x) / denominator;
				float s = (w.x * direction.y - w.y * direction.x) / denominator;
				if (t >= 0f && t <= distance && s >= 0f && s <= 1f && t < hitDistance)
				{
					hitDistance = t;
					normal = new Vector2(-edge.y, edge.x).normalized;
					if (Vector2.Dot(normal, direction) > 0f)
					{
						normal = -normal;
					}
				}
			}
			if (closed && inside)
			{
				hitDistance = 0f;
				normal = -direction;
			}
			return hitDistance <= distance;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			min = this.offset - this.size * 0.5f;
			max = this.offset + this.size * 0.5f;
		}

		internal override void GetWorldShapes(List<PhysicsWorld2D.Shape> shapes)
		{
			Vector2 h = this.size * 0.5f;
			shapes.Add(this.WorldShape(0f, new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y)));
		}

		internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
		{
			Vector2 h = this.size * 0.5f;
			Vector2[] corners = new Vector2[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) };
			return this.RaycastPath(corners, true, origin, direction, distance, out hitDistance, out normal);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		/// <summary>
		/// The box is the radius in local space, so bounds scales and rotates it per axis. Unity
		/// keeps the circle round, with its radius times the larger absolute scale, as
		/// GetWorldShapes and Raycast below do. Example: radius 0.5 and scale (2, 1) give bounds 2
		/// wide and 1 tall here, but 2 by 2 in Unity. A 45° turn widens the box here too.
		/// </summary>
		internal override void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			Vector2 r = new Vector2(this.radius, this.radius);
			min = this.offset - r;
			max = this.offset + r;
		}

		internal override void GetWorldShapes(List<PhysicsWorld2D.Shape> shapes)
		{
			Vector3 scale = this.transform.lossyScale;
			shapes.Add(this.WorldShape(this.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), Vector2.zero));
		}

		internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
		{
			Vector3 scale = this.transform.lossyScale;
			float radius = this.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			Vector2 center = this.transform.TransformPoint(this.offset);
			Vector2 f = origin - center;
			float b = Vector2.Dot(f, direction);
			float c = Vector2.Dot(f, f) - radius * radius;
			hitDistance = c <= 0f ? 0f : -b - Mathf.Sqrt(Mathf.Max(b * b - c, 0f));
			normal = c <= 0f ? -direction : (f + direction * hitDistance).normalized;
			return b * b - c >= 0f && hitDistance >= 0f && hitDistance <= distance;
		}
	}

	public sealed class EdgeCollider2D : Collider2D
	{
		private Vector2[] pointsValue = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		public Vector2[] points
		{
			get { return (Vector2[])this.pointsValue.Clone(); }
			set { this.pointsValue = (Vector2[])value.Clone(); }
		}

		internal override void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			min = this.offset + this.pointsValue[0];
			max = min;
			foreach (Vector2 point in this.pointsValue)
			{
				Vector2 p = this.offset + point;
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}

		// Each segment is a piece.
		internal override void GetWorldShapes(List<PhysicsWorld2D.Shape> shapes)
		{
			for (int i = 0; i + 1 < this.pointsValue.Length; i++)
			{
				shapes.Add(this.WorldShape(0f, this.pointsValue[i], this.pointsValue[i + 1]));
			}
		}

		internal override bool Raycast(Vector2 origin, Vector2 direction, float distance, out float hitDistance, out Vector2 normal)
		{
			return this.RaycastPath(this.pointsValue, false, origin, direction, distance, out hitDistance, out normal);
		}
	}

	/// <summary>
	/// This class is empty here, so a material carries no friction or bounciness, both of which
	/// Unity's PhysicsMaterial2D has.
	/// </summary>
	public sealed class PhysicsMaterial2D : Object
	{
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }

		public Vector2 relativeVelocity { get; internal set; }
	}
}
