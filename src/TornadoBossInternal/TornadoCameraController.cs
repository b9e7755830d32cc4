/*
 * Drives the camera during the tornado boss fight. It blends the zoom, horizontal offset and
 * horizontal influence of a camera-follower target from their values at the last destination
 * change toward the settings of the current destination point. Setting destination records the
 * distance to each threshold and the starting values. Each LateUpdate then blends by the owner's
 * current distance and smooths the result from frame to frame. isYInfluenceEngaged tweens the
 * vertical influence separately, between the ends of _yInfluenceRange. Init must run first, and
 * the component stays disabled until other code enables it.
 */
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

namespace TornadoBossInternal
{
	public class TornadoCameraController : MonoBehaviour
	{
		public Point destination
		{
			get => _destination;
			set 
			{
				// Setting the same value is ignored, so re-setting the current point does not
				// restart the blend.
				if(value != _destination)
				{
					var lastDestination = _destination;

					_destination = value;

					var distance = Mathf.Abs(_owner.realDistance);

					// These distances are the blend range: at this moment relativeDistance in each
					// Update method equals them, which is the end paired with the source value.
					_currentInfluenceDistance = distance - _influencePointThreshold;
					_currentOffsetDistance = distance - _offsetPointThreshold;
					_currentZoomDistance = distance - _zoomPointThreshold;

					// The new point's camera data is the blend target. When the previous
					// destination was None, the start values come from that target, so no blend
					// happens. Otherwise they come from what the follower target holds now.
					_currentCameraData = GetCameraFollowData(_destination);

					// Prevent point skipping (temporary fix).
					_sourceInfluence = Point.None == lastDestination ? _currentCameraData.influence : _followerTarget.influence.x;
					_smoothedInfluence = Point.None == lastDestination ? _currentCameraData.influence : _followerTarget.influence.x;

					_sourceOffset = Point.None == lastDestination ? _currentCameraData.offset : _followerTarget.offset.x;
					_smoothedOffset = Point.None == lastDestination ? _currentCameraData.offset : _followerTarget.offset.x;
					_sourceZoom = _currentLocalZoom;
					_smoothedZoom = _currentLocalZoom;
				}
			}
		}

		public bool isYInfluenceEngaged
		{
			get => _isYInfluenceEngaged;
			set
			{
				if(value != _isYInfluenceEngaged)
				{
					// The running tween is killed first so two tweens do not write _yInfluence at
					// once.
					_yInfluenceTween.KillSafe();
				
					_isYInfluenceEngaged = value;
					var target = _isYInfluenceEngaged ? _yInfluenceRange.max : _yInfluenceRange.min;

					_yInfluenceTween = DOTween.To
					(
						() => _yInfluence, 
						x => _yInfluence = x, 
						target, 
						_yInfluenceSwitchDuration
					);
				}
			}
		}

		#region Editor

		[SerializeField]
		private Transform _cameraFollowPoint = null;

		[SerializeField]
		private float _zoomPointThreshold = 0.05f;

		[SerializeField]
		private float _influencePointThreshold = 0.05f;

		[SerializeField]
		private float _offsetPointThreshold = 0.05f;

		[SerializeField, Range(0.0f, 1.0f)]
		private float _zoomSmoothing = 0.5f;

		[SerializeField, Range(0.0f, 1.0f)]
		private float _influenceSmoothing = 0.5f;

		[SerializeField, Range(0.0f, 1.0f)]
		private float _offsetSmoothing = 0.5f;

		[SerializeField]
		private FloatRange _yInfluenceRange = new FloatRange(0.0f, 16.0f);

		[SerializeField]
		private float _yInfluenceSwitchDuration = 0.5f;

		#endregion

		#region Private

		private WunderCamera _camera = null;
		private WunderCameraFollower _cameraFollower = null;

		private TransformFollowerTarget _followerTarget = null;
	
		private STB_TornaBoss _owner = null;
		private TornadoMovementPoints _points = null;

		private Tween _yInfluenceTween = null;

		private Point _destination = Point.None;
		private CameraData _currentCameraData;

		private float _currentInfluenceDistance = 0.0f;
		private float _currentOffsetDistance = 0.0f;
		private float _currentZoomDistance = 0.0f;

		private float _currentLocalZoom = 1.0f;

		private float _sourceInfluence = 0.0f;
		private float _sourceOffset = 0.0f;
		
		private float _smoothedInfluence = 0.0f;
		private float _smoothedOffset = 0.0f;
		private float _smoothedZoom = 0.0f;

		private float _sourceZoom = 1.0f;

		private float _yInfluence = 0.0f;
		private bool _isYInfluenceEngaged = false;

		/// <summary>
		/// Any other Point, including None, falls back to CameraData.Default.
		/// </summary>
		private CameraData GetCameraFollowData(Point destination)
		{
			switch(destination)
			{
			case Point.AttackSuction: return _points.attackSuction.cameraData;			
			case Point.AttackChase:	 return _points.attackChase.cameraData;			
			case Point.Offscreen:	 return _points.offscreen.cameraData;			
			case Point.Distant:		 return _points.distant.cameraData;			
			default:				 return CameraData.Default;
			}
		}

		private void Awake()
		{
			// LateUpdate needs _owner and _followerTarget from Init, so the component starts
			// disabled.
			enabled = false;
		}

		private void LateUpdate()
		{
			var distance = Mathf.Abs(_owner.realDistance);
			UpdateFollowerInfluece(distance);
			UpdateFollowerOffset(distance);
			UpdateZoom(distance);
		}

		public void Init(STB_TornaBoss owner)
		{
			_owner = owner;
			_points = owner.points;

			_camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
			_cameraFollower = _camera.follower;
			_followerTarget = _cameraFollower.AddTarget(_cameraFollowPoint, Vector2.zero);

			enabled = false;
		}

		/// <summary>
		/// Blends from _sourceInfluence toward the point's influence by distance, then smooths the
		/// result. With _influenceSmoothing 0.5, a blended value of 3 and a previous smoothed value
		/// of 1 give 2. Smoothing 1 would freeze the value, and 0 would turn smoothing off.
		/// </summary>
		private void UpdateFollowerInfluece(float distance)
		{
			// Calc distance relative to the point in pursue.
			var relativeDistance = distance - _influencePointThreshold;

			// If the distance is too low, use current influence, because
			// LerpClamp will return 0 field.
			var currentInfluence = _currentCameraData.influence;
			// Once within the threshold, the source is replaced by the target value, so both ends
			// of the blend match and the result stays at the target even if the distance grows
			// again.
			if(distance <= _influencePointThreshold) _sourceInfluence = currentInfluence;

			// Lerping source->current.
			var influence = MathExt.LerpClamp(relativeDistance, 0.0f, _currentInfluenceDistance, currentInfluence, _sourceInfluence);

			// Smoothing lerp current->smoothed.
			_smoothedInfluence = Mathf.Lerp(influence, _smoothedInfluence, _influenceSmoothing);

			// X follows the blended influence, and Y follows the tweened _yInfluence set through
			// isYInfluenceEngaged.
			_followerTarget.influence = new Vector2(_smoothedInfluence, _yInfluence);
		}

		/// <summary>
		/// Same scheme as UpdateFollowerInfluece, for the horizontal offset with its own threshold
		/// and smoothing; the vertical offset is always 0.
		/// </summary>
		private void UpdateFollowerOffset(float distance)
		{
			// Calc distance relative to the point in pursue.
			var relativeDistance = distance - _offsetPointThreshold;

			// If the distance is too low, use current offset, because
			// LerpClamp will return 0 field.
			var currentOffset = _currentCameraData.offset;
			if(distance <= _offsetPointThreshold) _sourceOffset = currentOffset;
        
			// Lerping source->current.
			var offset = MathExt.LerpClamp(relativeDistance, 0.0f, _currentOffsetDistance, currentOffset, _sourceOffset);

			// Smoothing lerp current->smoothed.
			_smoothedOffset = Mathf.Lerp(offset, _smoothedOffset, _offsetSmoothing);

			_followerTarget.offset = new Vector2(_smoothedOffset, 0.0f);
		}

		/// <summary>
		/// Same blend and smoothing for zoom, but applied relative to the camera's existing zoom
		/// instead of overwriting it. _currentLocalZoom is the factor applied so far, so going from
		/// 0.9 to 0.8 multiplies the camera zoom by 0.8/0.9 and leaves other zoom factors intact.
		/// </summary>
		private void UpdateZoom(float distance)
		{
			// Calc distance relative to the point in pursue.
			var relativeDistance = distance - _zoomPointThreshold;

			// If the distance is too low, use current zoom, because
			// LerpClamp will return 0 field.
			var currentZoom = _currentCameraData.zoom;
			if(distance <= _zoomPointThreshold) _sourceZoom = currentZoom;

			// Lerping source->current.
			var zoom = MathExt.LerpClamp(relativeDistance, 0.0f, _currentZoomDistance, currentZoom, _sourceZoom);

			// Smoothing lerp current->smoothed.
			_smoothedZoom = Mathf.Lerp(zoom, _smoothedZoom, _zoomSmoothing);

			// Caching, multiplying and updating.
			_camera.zoom *= _smoothedZoom / _currentLocalZoom;
			_currentLocalZoom = _smoothedZoom;
		}

		#endregion
	}
}
