/*
 * Zooms the camera by a relative factor on enter and undoes it on exit. Exit takes the holder's
 * localZoom, or _targetZoom if there is no holder, and zooms by its reciprocal: a localZoom of 0.5
 * gives 1 / 0.5 = 2.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	public class ZoomModifier : BaseWunderCameraModifier
	{
	
		[SerializeField]
		private float _targetZoom;

		[SerializeField]
		private float _enterDuration;

		[SerializeField]
		private float _exitDuration;

		private WunderCameraHelper.RelativeZoomTweenHolder _tweenHolder;

		public override void OnEnter( WunderCamera camera )
		{
			base.OnEnter ( camera );
			// Any running zoom tween is stopped first so two relative zooms do not stack.
			WunderCameraHelper.KillSafe ( _tweenHolder );
			_tweenHolder = WunderCameraHelper.DoRelativeZoom ( camera , _targetZoom , _enterDuration , 0f );
		}

		public override void OnExit( WunderCamera camera )
		{
			base.OnExit ( camera );

			float zoom = _targetZoom;
			if ( null != _tweenHolder )
			{
				zoom = _tweenHolder.localZoom;
			}
			float reverseZoom = 1f / zoom;

			WunderCameraHelper.KillSafe ( _tweenHolder );
			_tweenHolder = WunderCameraHelper.DoRelativeZoom ( camera , reverseZoom , _exitDuration , 0f );
		}

	}

}
