/*
 * Targets the same anchor point as its base, but eases toward it on x and y with SmoothDamp, using
 * a separate smoothing time per axis.
 */
using SC.Math;
using UnityEngine;

namespace WunderCameraExtra
{

	[ExecuteInEditMode]
	public class WunderCameraSmoothAnchorPin : WunderCameraAnchorPin
	{

		private Vector2 _currentVelocity = Vector2.zero;

		[SerializeField]
		private Vector2 _smooth;

		public Vector2 smooth
		{
			get
			{
				return _smooth;
			}
			set
			{
				_smooth = value;
			}
		}

		protected override void Init()
		{
			base.Init();
			// Snaps to the anchor once at start so the easing begins from the target spot.
			_transform.position = worldPosition + _offset;
		}

		public override void Apply()
		{
			Vector3 position = _transform.position;
			Vector3 worldPosition = this.worldPosition + _offset;
			Vector2 result;
			result.x = MathExt.SmoothDamp( position.x, worldPosition.x, ref _currentVelocity.x, _smooth.x, float.PositiveInfinity );
			result.y = MathExt.SmoothDamp( position.y, worldPosition.y, ref _currentVelocity.y, _smooth.y, float.PositiveInfinity );
			// The Vector2 converts with z set to 0, so the object's depth is not kept here.
			_transform.position = result;
		}

	}

}
