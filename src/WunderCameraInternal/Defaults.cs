using UnityEngine;

namespace WunderCameraInternal
{
	/// <summary>
	/// Shared constant values of the camera code.
	/// </summary>
	public static partial class Defaults
	{
		public static readonly Vector2 half2 = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Framed height of the default bounds, in world units.
		/// </summary>
		private const float kDefaultHeight = 10f;

		/// <summary>
		/// Centred at the origin, 10 units high, for the 4:3, 16:9 and 21:9 aspects.
		/// </summary>
		public static readonly BoundGroup defaultBoundGroup = new BoundGroup(
			CreateBound(4f / 3f),
			CreateBound(16f / 9f),
			CreateBound(21f / 9f));

		private static Bound CreateBound(float aspect)
		{
			var bound = new Bound();
			bound.size = new Vector2(kDefaultHeight * aspect, kDefaultHeight);
			bound.aspect = aspect;
			return bound;
		}
	}
}
