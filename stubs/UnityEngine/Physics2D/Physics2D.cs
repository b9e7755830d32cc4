// Stand-in for the engine's 2D physics queries: raycasts meet the shapes of the active colliders in the loaded scenes, and
// so does a point's overlap; the other queries (casts of shapes, overlaps) find nothing. It keeps the layer collision matrix
// the physics step reads (every pair of layers meets unless set to ignore each other).
using System.Collections.Generic;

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

		// Bit layer2 of entry layer1 (and the mirror) set: the two layers don't meet.
		private static readonly int[] s_IgnoredLayers = new int[32];

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			s_IgnoredLayers[layer1] |= 1 << layer2;
			s_IgnoredLayers[layer2] |= 1 << layer1;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return (s_IgnoredLayers[layer1] & 1 << layer2) != 0;
		}

		// Colliders here read their transforms when asked, so there is nothing to sync.
		public static void SyncTransforms()
		{
		}

		// Triggers are met as by the engine's default (queriesHitTriggers on).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = Physics2D.Cast(origin, direction, distance, layerMask, true);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
		{
			int layerMask = contactFilter.useLayerMask ? contactFilter.layerMask.value : ~0;
			return Physics2D.Fill(Physics2D.Cast(origin, direction, distance, layerMask, contactFilter.useTriggers), results);
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			return Physics2D.Fill(Physics2D.Cast(origin, direction, distance, layerMask, true), results);
		}

		private static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
		{
			int count = System.Math.Min(hits.Count, results.Length);
			hits.CopyTo(0, results, 0, count);
			return count;
		}

		// The hits of the enabled colliders on the mask's layers along the ray within distance, nearest first.
		private static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, bool hitTriggers)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 unit = direction.normalized;
			if (unit == Vector2.zero)
			{
				return hits;
			}
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!collider.isActiveAndEnabled || (collider.isTrigger && !hitTriggers) || (layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				float hitDistance;
				Vector2 normal;
				if (collider.Raycast(origin, unit, distance, out hitDistance, out normal))
				{
					hits.Add(new RaycastHit2D { collider = collider, point = origin + unit * hitDistance, normal = normal, distance = hitDistance });
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static int BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
		{
			return 0;
		}

		// The colliders holding the point (a ray from it meets them at once), triggers too.
		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
		{
			return Physics2D.OverlapPointNonAlloc(point, results, ~0);
		}

		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask)
		{
			List<RaycastHit2D> hits = Physics2D.Cast(point, Vector2.up, 0f, layerMask, true);
			int count = System.Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++)
			{
				results[i] = hits[i].collider;
			}
			return count;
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
