/*
 * A pooled bridge rope is laid out between a pillar point and a bar's rope point, and is later
 * torn with a sound, an animator trigger and a tween. Init must run before Construct or Tear,
 * because Construct uses the transforms it caches and Tear uses its preset. Construct stretches
 * the control root along the pillar-to-bar vector and hides the spline renderer. Tear shows the
 * renderer again and tweens the Y scale down and the root rotation back to zero. Returning the
 * rope to the pool kills the tween and resets the animator to Idle.
 */
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

//================================================
namespace Obstacles.BridgeInternal
{
	public class BridgeRope : Poolable<BridgeRope>
	{
		[SerializeField]
		private Transform _knot = null;
		[SerializeField]
		private Transform _root = null;
		[SerializeField]
		private Transform _controlRoot = null;
		[SerializeField]
		private SplineLineRenderer _renderer = null;
		[SerializeField]
		private Animator _animator = null;
		[SerializeField]
		private BaseAudioClipPlayer _tearAudio = null;
		//================================================
		private BridgeObstaclePreset _preset = null;

		//================================================
		private Transform _transform = null;
		private Transform _tearAudioTransform = null;
		//================================================
		private Tween _tween = null;

		//================================================
		private static readonly int kTearTriggerHash = Animator.StringToHash("Tear");
		private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
		private static readonly Vector3 kDefaultRotation = Vector3.zero;
		//================================================

		public override void OnPop()
		{
			gameObject.SetActive(true);
		}

		public override void OnPush()
		{
			TweenUtility.KillSafe(_tween);

			AnimatorUtility.PlayDefaults(_animator, kIdleStateHash);
			gameObject.SetActive(false);
		}

		//================================================

		public void Init(BridgeObstaclePreset preset)
		{
			_preset = preset;

			_transform = transform;
			_tearAudioTransform = _tearAudio.transform;
		}

		public void Tear()
		{
			_tearAudio.Play();
			_animator.SetTrigger(kTearTriggerHash);
			_renderer.enabled = true;
			_tween = DOTween.Sequence()
				.Insert(0f, _controlRoot.DOScaleY(_preset.shrinkLength, _preset.shrinkDuration).SetEase(_preset.shrinkCurve))
				.Insert(0f, _root.DORotate(kDefaultRotation, _preset.swingDuration).SetEase(_preset.swingCurve));
		}

		public void Construct(Vector2 knotPoint, Vector2 pillarPoint, BridgeBar bar)
		{
			var barPoint = bar.ropePoint;
			var direction = pillarPoint - barPoint;
			var length = direction.magnitude;

			_transform.position = pillarPoint;
			// With Z as forward and direction as up, this turns the root in the 2D plane so that
			// its local up axis points from the bar point toward the pillar point.
			var rotation = Quaternion.LookRotation(Vector3.forward, direction);
			_root.rotation = rotation;
			// The Y scale equals the rope length. For example, a pillar at (0,3) and a bar point
			// at (4,0) give a direction of (-4,3) and a length of 5.
			_controlRoot.localScale = new Vector2(1f, length);
			_knot.position = knotPoint;

			_tearAudioTransform.position = barPoint;
			_renderer.ForceUpdate();
			_renderer.enabled = false;
		}
	}
}
