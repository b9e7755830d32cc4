/*
 * Moves a guide transform on screen and keeps it circling a looped path of waypoints that travels
 * with Chu. Awake caches the trajectory root's children as waypoints and hides the object. Init
 * must run before Appear, because Appear reads the camera anchors and the Chu transform that Init
 * stores. Appear places the guide at a camera anchor, starts a per-frame coroutine that moves the
 * trajectory root onto Chu, and tweens the guide to the starting waypoint, after which it loops
 * through the waypoints indefinitely. Disappear stops both coroutines and tweens the guide out to
 * the right camera anchor, hiding the object when it arrives.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
	public abstract class BaseSpolohGuideController : MonoBehaviour
	{
		[SerializeField]
		protected Transform _spoloh;

		[SerializeField]
		protected Transform _infinityTrajectoryRoot;

		[SerializeField]
		protected float _appearanceSpeed = 1;

		[SerializeField]
		protected float _disappearanceSpeed = 1;

		[SerializeField]
		protected float _waitingSpeed = 1;

		[SerializeField]
		protected Vector3 _appearanceOffset;

		[SerializeField]
		protected Vector3 _disappearanceOffset;

		[SerializeField]
		protected Vector3 _infinityOffset;

		[SerializeField]
		protected int _initialInfinityIndex;

		[SerializeField]
		protected WunderCamera.AnchorStableEnum _startPositionCameraAnchor;

		protected WunderCameraAnchors _cameraAnchors;

		protected Transform[] _infinityPoints;

		protected Transform _chuTransform;

		protected Tween _moveTween;

		protected Coroutine _trajectoryFollowCoroutine;
		protected Coroutine _moveAlongInfinityCoroutine;

		protected virtual void Awake()
		{
			GetInfinityPoints();
			// The object starts hidden; Appear is what reactivates it.
			gameObject.SetActive(false);
		}

		public void Init(BaseVehicleController vehicle)
		{
			_chuTransform = vehicle.chuDriver.transform;
			var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
			_cameraAnchors = camera.anchors;
		}

		public void Appear()
		{
			var appearancePos = _cameraAnchors[_startPositionCameraAnchor] + _appearanceOffset;
			TweenUtility.KillSafe(_moveTween);
			_spoloh.position = appearancePos;
			// The object is activated before FollowChu, because Unity cannot start a coroutine on
			// an inactive GameObject.
			gameObject.SetActive(true);

			FollowChu();

			var firstInfinityPointPos = _infinityPoints[_initialInfinityIndex].position + _infinityOffset;
			// Duration is distance divided by speed, so the speed stays constant: for example, 6
			// units at speed 2 takes 3 seconds.
			var duration = (firstInfinityPointPos - appearancePos).magnitude / _appearanceSpeed;
			// X and Y are tweened separately with opposite sine easings, both inserted at time 0,
			// so the guide follows a curved path rather than a straight line.
			_moveTween = DOTween.Sequence()
				.Insert(0, _spoloh.DOMoveX(firstInfinityPointPos.x, duration).SetEase(Ease.InSine))
				.Insert(0, _spoloh.DOMoveY(firstInfinityPointPos.y, duration).SetEase(Ease.OutSine))
				.OnComplete(() => _moveAlongInfinityCoroutine = StartCoroutine(MoveAlongInfinityTrajectory()));
		}

		public void Disappear()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _moveAlongInfinityCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _trajectoryFollowCoroutine);
			TweenUtility.KillSafe(_moveTween);

			// The exit target is always the right camera anchor, whichever anchor the guide
			// appeared from.
			var disappearancePos = _cameraAnchors[WunderCamera.Anchor.Right] + _disappearanceOffset;
			var duration = (disappearancePos - _spoloh.position).magnitude / _disappearanceSpeed;

			_moveTween = DOTween.Sequence()
				.Insert(0, _spoloh.DOMoveX(disappearancePos.x, duration).SetEase(Ease.OutSine))
				.Insert(0, _spoloh.DOMoveY(disappearancePos.y, duration).SetEase(Ease.InSine))
				.OnComplete(() => gameObject.SetActive(false));
		}

		private System.Collections.IEnumerator MoveAlongInfinityTrajectory()
		{
			var childCount = _infinityTrajectoryRoot.childCount;
			var index = _initialInfinityIndex;
			while (true)
			{
				// The index wraps around the waypoints: with 4 children and a start index of 3,
				// the legs go to 0, 1, 2, 3, 0 and so on. Only Disappear stopping the coroutine
				// ends the loop.
				index = ++index % childCount;
				// Waypoint positions are read fresh on each leg, because the root moves with Chu
				// every frame.
				var position = _infinityPoints[index].position + _infinityOffset;
				var duration = (position - _spoloh.position).magnitude / _waitingSpeed;
				_moveTween = _spoloh.DOMove(position, duration).SetEase(Ease.Linear);
				yield return _moveTween.WaitForCompletion();
			}
		}

		private void FollowChu()
		{
			_trajectoryFollowCoroutine = StartCoroutine(FollowChuCoroutine());
		}

		private System.Collections.IEnumerator FollowChuCoroutine()
		{
			while (true)
			{
				// Snapping the root to Chu every frame carries every waypoint along with Chu.
				_infinityTrajectoryRoot.position = _chuTransform.position;
				yield return null;
			}
		}

		private void GetInfinityPoints()
		{
			var childCount = _infinityTrajectoryRoot.childCount;
			_infinityPoints = new Transform[childCount];
			for (int i = 0; i < childCount; i++)
			{
				_infinityPoints[i] = _infinityTrajectoryRoot.GetChild(i);
			}

			// Keeps the configured start index inside the waypoint range: for example, 7 with 5
			// children becomes 4.
			_initialInfinityIndex = Mathf.Clamp(_initialInfinityIndex, 0, childCount - 1);
		}
	}
}
