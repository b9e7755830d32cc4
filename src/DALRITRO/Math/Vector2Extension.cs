using UnityEngine;

namespace DALRITRO.Math
{
	/// <summary>
	/// The Vector2 helpers under the name DALRITRO.Math.Vector2Extension that some files use; the work
	/// is done by SC.Math.Vector2Ext.
	/// </summary>
	public static class Vector2Extension
	{
		/// <summary>
		/// Turns the vector counter-clockwise by angle degrees about the origin.
		/// </summary>
		public static Vector2 Rotate(Vector2 v, float angle)
		{
			return SC.Math.Vector2Ext.Rotate(v, angle);
		}
	}
}
