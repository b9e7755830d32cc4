/*
 * A follower target at a point fixed at construction; influence and offset are passed to the base
 * class.
 */
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Follows a fixed world point.
	/// </summary>
	public class PositionFollowerTarget : BaseFollowerTarget
	{
		private readonly Vector3 _position;

		public PositionFollowerTarget(Vector3 position, Vector2 influence, Vector3 offset)
			: base(influence, offset)
		{
			_position = position;
		}

		public override Vector3 position
		{
			get { return _position; }
		}
	}
}
