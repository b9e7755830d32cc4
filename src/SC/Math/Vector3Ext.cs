using UnityEngine;

namespace SC.Math
{
	/// <summary>
	/// Vector3 helpers.
	/// </summary>
	public static class Vector3Ext
	{
		/// <summary>
		/// The vector with x and y taken from xy; z is kept.
		/// </summary>
		public static Vector3 Set(this Vector3 v, Vector2 xy)
		{
			return new Vector3(xy.x, xy.y, v.z);
		}
	}
}
