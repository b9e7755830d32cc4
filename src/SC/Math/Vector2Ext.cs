using UnityEngine;

namespace SC.Math
{
	/// <summary>
	/// Vector2 helpers.
	/// </summary>
	public static class Vector2Ext
	{
		/// <summary>
		/// Turns the vector counter-clockwise by angle degrees about the origin: (1, 0) by 90 gives (0, 1).
		/// </summary>
		public static Vector2 Rotate(this Vector2 v, float angle)
		{
			float radians = angle * Mathf.Deg2Rad;
			float sin = Mathf.Sin(radians);
			float cos = Mathf.Cos(radians);
			return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
		}
	}
}
