using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Changes single components of a transform's position, scale and rotation, and faces a
	/// transform left or right by the sign of its local x scale (positive faces right).
	/// </summary>
	public static class TransformUtility
	{
		public static void ReplaceLocalX(this Transform transform, float x)
		{
			Vector3 position = transform.localPosition;
			position.x = x;
			transform.localPosition = position;
		}

		public static void ReplaceLocalY(this Transform transform, float y)
		{
			Vector3 position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;
		}

		public static void ReplaceLocalZ(this Transform transform, float z)
		{
			Vector3 position = transform.localPosition;
			position.z = z;
			transform.localPosition = position;
		}

		/// <summary>
		/// Keeps the local z.
		/// </summary>
		public static void ReplaceLocalXY(this Transform transform, Vector2 xy)
		{
			transform.localPosition = new Vector3(xy.x, xy.y, transform.localPosition.z);
		}

		public static void ReplaceX(this Transform transform, float x)
		{
			Vector3 position = transform.position;
			position.x = x;
			transform.position = position;
		}

		public static void ReplaceY(this Transform transform, float y)
		{
			Vector3 position = transform.position;
			position.y = y;
			transform.position = position;
		}

		public static void ReplaceZ(this Transform transform, float z)
		{
			Vector3 position = transform.position;
			position.z = z;
			transform.position = position;
		}

		/// <summary>
		/// Sets the world x and y and keeps the world z.
		/// </summary>
		public static void ReplaceXY(this Transform transform, Vector2 xy)
		{
			transform.ReplaceXY(xy.x, xy.y);
		}

		public static void ReplaceXY(this Transform transform, float x, float y)
		{
			transform.position = new Vector3(x, y, transform.position.z);
		}

		public static void RescaleLocalX(this Transform transform, float x)
		{
			Vector3 scale = transform.localScale;
			scale.x = x;
			transform.localScale = scale;
		}

		public static void RescaleLocalY(this Transform transform, float y)
		{
			Vector3 scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
		}

		public static void RescaleLocalXY(this Transform transform, float x, float y)
		{
			transform.localScale = new Vector3(x, y, transform.localScale.z);
		}

		/// <summary>
		/// Turns the transform by angle degrees about its local z axis, on top of its current
		/// rotation.
		/// </summary>
		public static void RotateLocalZ(this Transform transform, float angle)
		{
			transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, angle);
		}

		/// <summary>
		/// Zero local position, no local rotation and unit local scale.
		/// </summary>
		public static void ResetLocal(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		public static void FlipLeft(this Transform transform)
		{
			Vector3 scale = transform.localScale;
			scale.x = -Mathf.Abs(scale.x);
			transform.localScale = scale;
		}

		public static void FlipRight(this Transform transform)
		{
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Abs(scale.x);
			transform.localScale = scale;
		}

		/// <summary>
		/// Turns the transform to face the other way.
		/// </summary>
		public static void FlipX(this Transform transform)
		{
			Vector3 scale = transform.localScale;
			scale.x = -scale.x;
			transform.localScale = scale;
		}

		public static bool IsLookingLeft(this Transform transform)
		{
			return transform.localScale.x < 0f;
		}
	}
}
