// Stand-in for the engine's 2D physics queries: no physics world exists, so every query finds nothing.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }

		public Vector2 point { get; set; }

		public Vector2 normal { get; set; }

		public float distance { get; set; }

		public Transform transform
		{
			get { return this.collider != null ? this.collider.transform : null; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public struct ContactFilter2D
	{
		public bool useTriggers;
		public bool useLayerMask;
		public LayerMask layerMask;
		public bool useDepth;
		public float minDepth;
		public float maxDepth;

		public void SetLayerMask(LayerMask layerMask)
		{
			this.layerMask = layerMask;
			this.useLayerMask = true;
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}

		public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
		{
			return 0;
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return 0;
		}

		public static int BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
		{
			return 0;
		}

		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
		{
			return 0;
		}

		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask)
		{
			return 0;
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
		{
			return 0;
		}

		public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask)
		{
			return 0;
		}
	}
}
