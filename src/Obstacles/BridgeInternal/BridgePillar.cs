/*
 * Computes a rope's pillar point and knot point for a ratio between the top and bottom rope
 * origins.
 */
using UnityEngine;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgePillar : MonoBehaviour
	{
		//================================================
		[SerializeField]
		private Transform _knotOrigin = null;
		[SerializeField]
		private Transform _topRopeOrigin = null;
		[SerializeField]
		private Transform _bottomRopeOrigin = null;

		//================================================
		public void GetPoints(out Vector2 pillarPoint, out Vector2 knotPoint, float ratio)
		{
			var topPoint = _topRopeOrigin.position;
			var bottomPoint = _bottomRopeOrigin.position;
			var knotPos = _knotOrigin.position;

			// Lerp clamps the ratio to 0..1, so 0 gives the top origin, 1 gives the bottom origin
			// and 0.5 gives the midpoint.
			pillarPoint = Vector2.Lerp(topPoint, bottomPoint, ratio);
			knotPoint = pillarPoint;
			// The knot keeps the pillar point's height but sits at the knot origin's x.
			knotPoint.x = knotPos.x;
		}
	}
}
