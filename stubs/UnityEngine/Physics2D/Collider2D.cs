// Stand-in for the engine's 2D colliders: shapes, flags and world bounds computed from the transform; no contacts are found.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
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
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			min = this.offset - this.size * 0.5f;
			max = this.offset + this.size * 0.5f;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void GetLocalBox(out Vector2 min, out Vector2 max)
		{
			Vector2 r = new Vector2(this.radius, this.radius);
			min = this.offset - r;
			max = this.offset + r;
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
	}

	public sealed class PhysicsMaterial2D : Object
	{
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }

		public Vector2 relativeVelocity { get; internal set; }
	}
}
