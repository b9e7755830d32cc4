/*
 * A follower target that reads the transform's position afresh on every access, so a moving
 * transform is tracked.
 */
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Follows a transform's current position.
	/// </summary>
	public class TransformFollowerTarget : BaseFollowerTarget
	{
		private readonly Transform _target;

		public TransformFollowerTarget(Transform target, Vector2 influence, Vector3 offset)
			: base(influence, offset)
		{
			_target = target;
		}

		public override Vector3 position
		{
			get { return _target.position; }
		}
	}
}
