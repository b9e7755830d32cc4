using System;
using UnityEngine;

namespace WunderCameraInternal
{
	/// <summary>
	/// The camera's framed area for one screen aspect: its anchored position and size.
	/// </summary>
	[Serializable]
	public struct Bound
	{
		public Vector2	position;
		public Vector2	size;
		public float	aspect;

		public static readonly Bound zero = new Bound();

		/// <summary>
		/// The same height and position as other, made as wide as the given aspect asks.
		/// </summary>
		public Bound(Bound other, float aspect)
		{
			this.position = other.position;
			this.size = new Vector2(other.size.y * aspect, other.size.y);
			this.aspect = aspect;
		}

		/// <summary>
		/// Moves the bound so its position is the focus point (given in the master's space and
		/// divided by its scale) without moving the framed area, and returns that point as the
		/// pivot (0..1 per axis) of the area.
		/// </summary>
		public Vector2 SetLocalFocusPoint(Vector2 point, Vector2 scale)
		{
			Vector2 local = new Vector2(point.x / scale.x, point.y / scale.y);
			Vector2 min = position - size * 0.5f;
			Vector2 pivot = new Vector2((local.x - min.x) / size.x, (local.y - min.y) / size.y);

			position = local;

			return pivot;
		}

		/// <summary>
		/// Blends by where aspect lies between the two bounds' aspects, clamped to the ends.
		/// </summary>
		public static Bound Lerp(Bound from, Bound to, float aspect)
		{
			float t = Mathf.InverseLerp(from.aspect, to.aspect, aspect);

			var result = new Bound();
			result.position = Vector2.Lerp(from.position, to.position, t);
			result.size = Vector2.Lerp(from.size, to.size, t);
			result.aspect = aspect;
			return result;
		}
	}
}
