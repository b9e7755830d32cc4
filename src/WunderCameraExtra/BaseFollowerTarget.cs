using DG.Tweening;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// A point the camera follower pulls the camera towards. Influence weighs the pull per axis
	/// (0 = none, 1 = full); the offset is added to the point.
	/// </summary>
	public abstract class BaseFollowerTarget
	{
		private Vector2 _influence;
		private Vector3 _offset;

		protected BaseFollowerTarget(Vector2 influence, Vector3 offset)
		{
			_influence = influence;
			_offset = offset;
		}

		public Vector2 influence
		{
			get { return _influence; }
			set { _influence = value; }
		}

		public Vector3 offset
		{
			get { return _offset; }
			set { _offset = value; }
		}

		/// <summary>
		/// A tween running on this target (usually on its influence), kept so it can be killed.
		/// </summary>
		public Tween tween { get; set; }

		/// <summary>
		/// The followed point, without the offset.
		/// </summary>
		public abstract Vector3 position { get; }

		/// <summary>
		/// A null target converts to false, so `if (target)` checks for one.
		/// </summary>
		public static implicit operator bool(BaseFollowerTarget target)
		{
			return (object)target != null;
		}
	}
}
