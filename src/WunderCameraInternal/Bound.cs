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
