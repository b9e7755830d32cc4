/*
 * Moves a crow along two layered paths and drives its animation from the resulting motion. A
 * coroutine flies the whole object between outer points, alternating between the right and left
 * sets, until an ending request sends it to the end point. Meanwhile a looping DOTween path moves
 * an inner root around a randomly generated ellipse. Every frame the inner root's speed is
 * smoothed and fed to the Animator. A shared Wait instance lets coroutines pause until the first
 * outer segment is done.
 */
namespace DDB
{
	using System.Collections;
	using DG.Tweening;
	using SC.Math;
	using DALRITRO.Utilities;
	using UnityEngine;

	public class DDB_Crow : MonoBehaviour
	{
		private const int kLeftSide = 1;
		private const int kRightSide = 0;

		private const float kMinSpeed = 0f;
		private const float kMaxSpeed = 1f;

		[SerializeField]
		[NormalizedRange]
		private float _speedSmooth = 0.5f;
		[SerializeField]
		private FloatRange _speedRange = new FloatRange(0.07f, 0.12f);
		[SerializeField]
		private FloatRange _animationSpeedRange = new FloatRange(1f, 1.2f);

		[SerializeField]
		private Animator _animator;
		[Header("Outer")]
		[SerializeField]
		private Transform _startPoint;
		[SerializeField]
		private Transform[] _leftPoints;
		[SerializeField]
		private Transform[] _rightPoints;
		[SerializeField]
		private Transform _endPoint;
		[SerializeField]
		private FloatRange _outerSpeedRange = new FloatRange(1f, 1f);
		[SerializeField]
		private AnimationCurve _outerCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		[Header("Inner")]
		[SerializeField]
		private Transform _innerRoot;
		[SerializeField]
		private float _innerSpeed = 1f;
		[SerializeField]
		private Vector2 _innerRadii = Vector2.one;
		[SerializeField]
		private int _innerPointsCount = 8;
		[SerializeField]
		private FloatRange _innerPointsAngleRange = new FloatRange(60f, 110f);
		[SerializeField]
		private float _innerStartDuration = 1f;
		[SerializeField]
		private float _innerStopDuration = 1f;
		[Header("Audio")]
		[SerializeField]
		private float _damageAudioDelay;
		[SerializeField]
		private AudioSource _damageAudio;

		private Transform _transform;
		private Transform _parent;
		/// <summary>
		/// Indexed by kRightSide and kLeftSide, which is why Awake puts _rightPoints first.
		/// </summary>
		private Transform[][] _points;

		private Tween _innerTween;
		private Tween _innerSpeedTween;
		private Vector3[] _innerPoints;

		/// <summary>
		/// Inner root position from the previous Update, used to turn displacement into speed.
		/// </summary>
		private Vector2 _prevPosition;

		private Wait _wait;
		private float _prevSpeed;
		private float _distance;
		/// <summary>
		/// Set after the first outer segment and never cleared, so any later yield on wait finishes
		/// at once.
		/// </summary>
		private bool _isReady;
		private State _state = State.Normal;

		public Wait wait { get { return _wait; } }

		/// <summary>
		/// Inner root's world position in the crow's parent's local space, with z dropped.
		/// </summary>
		private Vector2 innerPosition
		{
			get
			{
				var pos = _innerRoot.position;

				return _parent.InverseTransformPoint(pos);
			}
		}

		private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
		private static readonly int kFlyAwayTriggerHash = Animator.StringToHash("FlyAway");

		/// <summary>
		/// Wait is built in the constructor so the wait property is usable before Awake runs.
		/// </summary>
		protected DDB_Crow()
		{
			_wait = new Wait(this);
		}

		private void Awake()
		{
			_transform = transform;
			_parent = _transform.parent;
			_points = new[] {_rightPoints, _leftPoints};

			GenerateInnerPoints();
		}

		private void Update()
		{
			UpdateAnimationSpeed();
		}

		public void Damage()
		{
			_damageAudio.PlayDelayed(_damageAudioDelay);
		}

		public void Run(bool fromBeneath)
		{
			StartOuterMove(fromBeneath);
			StartInnerMove();
		}

		public void PrepareFlyAway()
		{
			_state = State.Ending;
		}

		public void FlyAway()
		{
			_animator.SetTrigger(kFlyAwayTriggerHash);
		}

		private void StartOuterMove(bool fromBeneath)
		{
			StartCoroutine(OuterMoveCoroutine(fromBeneath));
		}

		private void StartInnerMove()
		{
			// One lap takes the summed chord length divided by _innerSpeed; for example, a 6-unit
			// path at speed 2 loops every 3 seconds.
			var duration = _distance/_innerSpeed;

			TweenUtility.KillSafe(_innerTween);
			TweenUtility.KillSafe(_innerSpeedTween);

			// Closed Catmull-Rom path through the generated points, looped forever with linear
			// ease; earlier tweens are killed first so only one loop runs.
			_innerTween = _innerRoot.DOLocalPath(_innerPoints, duration, PathType.CatmullRom, PathMode.Sidescroller2D, 5).SetEase(Ease.Linear).SetLoops(-1).SetOptions(true);
			_innerSpeedTween = _innerTween.DOTimeScale(1f, _innerStartDuration);
			// Zero time scale makes the loop start still, so _innerSpeedTween ramps it up to full
			// speed over _innerStartDuration instead of it jumping.
			_innerTween.timeScale = 0f;
		}

		private void StopInnerMove()
		{
			TweenUtility.KillSafe(_innerSpeedTween);
			_innerSpeedTween = _innerTween.DOTimeScale(0f, _innerStopDuration)
					.OnComplete(() => TweenUtility.KillSafe(_innerTween));
		}

		private IEnumerator OuterMoveCoroutine(bool fromBeneath)
		{
			var isFirst = true;
			var prevPosition = (Vector2)_transform.localPosition;
			// From beneath starts on the right set, with its first segment ending at _startPoint;
			// otherwise it starts on the left set.
			var pointsIndex = fromBeneath ? kRightSide : kLeftSide;

			_prevPosition = innerPosition;

			while(_state != State.Complete)
			{
				// A random point is drawn on every pass, even when the switch below replaces it.
				var targetPoint = _points[pointsIndex].Random();

				switch(_state)
				{
					// The state is only checked between segments, so PrepareFlyAway lets the
					// current flight finish; one last segment then goes to _endPoint and the loop
					// exits.
					case State.Ending:
						_state = State.Complete;
						targetPoint = _endPoint;
						break;

					default:
						if(isFirst)
						{
							if(fromBeneath)
							{
								targetPoint = _startPoint;
							}
							else
							{
								// The first segment becomes zero length (duration 0, no frames),
								// so the crow is ready at once and the next segment starts lerping
								// from this left point.
								prevPosition = targetPoint.localPosition;
								_isReady = true;
							}
						}
						break;
				}

				var targetPosition = (Vector2)targetPoint.localPosition;
				var d = Vector2.Distance(targetPosition, prevPosition);
				var speed = _outerSpeedRange.Random();
				// Duration scales with distance so the speed stays constant: 3 units at speed 1.5
				// takes 2 seconds.
				var duration = d/speed;
				var time = 0f;

				while(time < duration)
				{
					var lerp = _outerCurve.Evaluate(time/duration);
					var pos = Vector2.Lerp(prevPosition, targetPosition, lerp);

					_transform.localPosition = pos;

					time += Time.deltaTime;

					yield return null;
				}

				prevPosition = targetPosition;
				// Flips between 0 and 1, so successive segments alternate between right and left
				// points.
				pointsIndex = 1 - pointsIndex;

				if(isFirst)
				{
					isFirst = false;
					_isReady = true;
				}
			}
		}

		private void GenerateInnerPoints()
		{
			_innerPoints = new Vector3[_innerPointsCount];
			_distance = 0f;

			// The angle accumulates, so each point advances by a random step. Mathf.Cos and
			// Mathf.Sin take radians, so the range values are converted from degrees to radians.
			var a = 0f;
			var prevP = default(Vector3);

			for(var i = 0; i < _innerPointsCount; i++)
			{
				// With steps of 60 to 110 degrees, eight points span 480 to 880 degrees, so the
				// points go around the ellipse more than once.
				a += _innerPointsAngleRange.Random()*Mathf.Deg2Rad;

				var x = _innerRadii.x*Mathf.Cos(a);
				var y = _innerRadii.y*Mathf.Sin(a);
				var p = new Vector3(x, y, 0f);

				_innerPoints[i] = p;

				// _distance sums chords between consecutive points only; the closing segment back
				// to the first point is not counted.
				if(i > 0)
				{
					_distance += Vector2.Distance(p, prevP);
				}

				prevP = p;
			}
		}

		private void UpdateAnimationSpeed()
		{
			var dt = Time.deltaTime;

			// Skipped on zero delta time to avoid dividing by zero; _prevPosition then keeps its
			// older value.
			if(dt > 0f)
			{
				var position = innerPosition;
				var speed = Vector2.Distance(position, _prevPosition)/dt;
				// Exponential smoothing: with a previous speed of 0.1, a measured speed of 0.2 and
				// _speedSmooth of 0.5, the result is 0.15.
				var smoothSpeed = Mathf.Lerp(_prevSpeed, speed, _speedSmooth);
				var animSpeed = MathExt.LerpClamp(smoothSpeed, _speedRange, _animationSpeedRange);

				_animator.SetFloat(kSpeedFloatHash, animSpeed);

				_prevPosition = position;
				_prevSpeed = smoothSpeed;
			}
		}

		public class Wait : CustomYieldInstruction
		{
			private DDB_Crow _owner;

			public Wait(DDB_Crow owner)
			{
				_owner = owner;
			}
			
			/// <summary>
			/// Unity polls this every frame while a coroutine yields this instance.
			/// </summary>
			public override bool keepWaiting { get { return !_owner._isReady; } }
		}

		private enum State
		{
			Normal,
			Ending,
			Complete
		}
	}
}
