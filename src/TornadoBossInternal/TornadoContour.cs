/*
 * Gives the x position of the tornado's outline at a given height by interpolating between marker
 * transforms sorted by height. GetRadius finds the segment by binary search, then lerps x between
 * its two ends. Init must sort the markers first.
 */
using DALRITRO.Utilities;
using System.Linq;
using UnityEngine;

namespace TornadoBossInternal
{
	public class TornadoContour : MonoBehaviour
	{
		#region Editor

		[SerializeField]
		private Transform[] _points = null;

		#endregion

		public void Init()
		{
			SortPoints();
		}

		/// <summary>
		/// Example: markers at y 0, 2, 4 with x 1, 3, 5 and height 3 find segment 1, so t = 0.5 and
		/// the result is 4. Above the top marker, the last x is returned. Below the first marker,
		/// the search ends on index 0 and InverseLerp clamps t to 0, giving the first x.
		/// </summary>
		public float GetRadius(float height)
		{
			if(_points.IsNullOrEmpty()) return 0.0f;

			var lastIndex = _points.Length - 1;
			var leftIndex = BinarySearch(height);

			// Boundaries check.
			if(leftIndex < 0)        return _points[0].position.x; // If point is too low, the 0-index has returned.
			if(leftIndex >= lastIndex)  return _points[lastIndex].position.x; // If point is too high, the last-index has returned.

			var rightIndex = leftIndex + 1;
			var left = _points[leftIndex];
			var right = _points[rightIndex]; 

			// Calc interpolation factor.
			var leftPos = (Vector2)left.position;
			var rightPos = (Vector2)right.position;
			var t = Mathf.InverseLerp(leftPos.y, rightPos.y, height);

			return Mathf.Lerp(leftPos.x, rightPos.x, t);
		}

		private int BinarySearch(float height)
		{
			var leftIndex = 0;
			var midIndex = -1;
			var rightIndex = _points.Length - 1;

			while(leftIndex <= rightIndex)
			{
				midIndex = leftIndex + (rightIndex - leftIndex) / 2;
				var betweenState = GetBetweenState(midIndex, height);

				if(betweenState == 0) return midIndex;
				else if(betweenState < 0) rightIndex = midIndex - 1;
				else leftIndex = midIndex + 1;
			}

			return midIndex;
		}

		/// <summary>
		/// Returns -1 if height is below marker leftIndex, 0 if it lies from that marker up to the
		/// next one, and 1 otherwise, including at the last marker.
		/// </summary>
		private int GetBetweenState(int leftIndex, float height)
		{
			// Check if we are in current between.
			var left = _points[leftIndex];
			if(height < left.position.y) return -1; // Check left boundary.

			var listLenth = _points.Length;
			var rightIndex = leftIndex + 1;
			if(rightIndex <= listLenth - 1) // Right boundary.
			{
				var right = _points[rightIndex];
				if(height < right.position.y) return 0; // Within.
			}

			return 1;
		}

		private void SortPoints() => _points = _points.OrderBy(p => p.localPosition.y).ToArray();
	}
}
