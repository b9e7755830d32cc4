/*
 * Drives the robot pet through one visit. It appears near the camera's top-left anchor, flies
 * beside the vehicle, follows it while its activities run, heals it when damaged, and flies off
 * when activities finish, the pet is cancelled or the vehicle enters a listed state. MainCoroutine
 * runs every frame until the state becomes Off; UpdateTarget must run before UpdateState and
 * UpdateMovement, which read the target distance and velocity it produces. States go Approaching,
 * Following, Leaving, Off, and only Leave sets Leaving.
 */
using System.Collections;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
	public class RobotRacePet : BaseWorldRacePet
	{
		#region Nested types

		private enum State
		{
			Approaching,
			Following,
			Leaving,
			Off,
		}

		#endregion

		#region Inspector variables

		[SerializeField] private RobotRacePetPreset _preset = null;
		[SerializeField] private Animator _animator = default;
		[Header("Healing Beam")]
		[SerializeField] private SpriteRenderer _beamSprite = null;
		[SerializeField] private Transform _beamEnd = null;

		#endregion
		#region Private variables

		private static readonly Vector3 kForward = Vector3.forward;
		private static readonly int kIsHealSuccessfulBoolHash = Animator.StringToHash("IsHealSuccessful");
		private static readonly int kIsBeamActiveBoolHash = Animator.StringToHash("IsBeamActive");
		private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
		private static readonly int kIdleTriggerHash = Animator.StringToHash("Idle");
		private static readonly int kHealTriggerHash = Animator.StringToHash("Heal");
		private static readonly int kWaitTriggerHash = Animator.StringToHash("Wait");
		private static readonly int kLightRedTriggerHash = Animator.StringToHash("LightRed");
		private static readonly int kLightYellowTriggerHash = Animator.StringToHash("LightYellow");
		private static readonly int kLightGreenTriggerHash = Animator.StringToHash("LightGreen");
		private static readonly int kInitStateHash = Animator.StringToHash("Idling");
		private static readonly int kInitBeamStateHash = Animator.StringToHash("Beam Idling");

		private Transform _beamTransform;

		private Vector2 _selfPosition;
		private Vector2 _targetPosition;
		private Vector2 _leavePosition;
		private Vector2 _velocity;
		private Vector2 _acceleration;
		private Vector2 _targetVelocity;
		private float _speed;
		private float _angleSpeed;
		private float _targetAngle;
		private float _targetDistance;
		private bool _isHealing;

		private State _state = State.Off;
		private State _prevTargetState = State.Off;

		private Coroutine _healCoroutine;

		#endregion

		#region Constructors

		protected RobotRacePet()
		{
			_petName = PetName.Robot;
		}

		#endregion

		#region Init

		protected override void SetBasePreset()
		{
			_basePreset = _preset;
		}

		/// <summary>
		/// Stops the activities and switches to Leaving; the main loop keeps running until the
		/// robot reaches its leave point.
		/// </summary>
		public override void Cancel()
		{
			base.Cancel();

			_activities.Stop();
			Leave();
		}

		protected override void InitInternal(RacePetController petController)
		{
			base.InitInternal(petController);

			_beamTransform = _beamSprite.transform;

			// Registers OnDone as the activities' callback.
			_activities.Init(OnDone);
		}

		#endregion

		#region Methods

		protected override void RunInternal()
		{
			CaptureVehicle();
			SubscribeVehicle();

			StartCoroutine(MainCoroutine());
		}

		/// <summary>
		/// Runs once the loop ends at Off, so the next run starts from the initial animator states
		/// with the object hidden.
		/// </summary>
		private void ResetState()
		{
			_isRunning = false;

			_animator.PlayDefaults(kInitStateHash, float.NegativeInfinity, -1);
			_animator.PlayDefaults(kInitBeamStateHash, float.NegativeInfinity, -1);

			_gameObject.SetActive(false);
		}

		private IEnumerator MainCoroutine()
		{
			_state = State.Approaching;
			StartCoroutine(ApproachWaitCoroutine());

			Appear();

			while (_state != State.Off)
			{
				// When dt is zero, animation speed, target velocity and movement keep their last
				// values, and the height lerp ratio is 0.
				var dt = Time.deltaTime;

				// Animation speed uses the speed from the previous frame's movement, and target
				// data must be fresh before state and movement read it.
				CheckVehicleDamage();

				UpdateAnimationSpeed(dt);
				UpdateTarget(dt);
				UpdateState();
				UpdateMovement(dt);
				UpdatePosition(dt);
				UpdateBeam();

				yield return null;
			}

			ResetState();
		}

		private IEnumerator ApproachWaitCoroutine()
		{
			while (_state != State.Following)
			{
				yield return null;
			}

			_activities.Run();

			_animator.SetTrigger(kLightGreenTriggerHash);
		}

		private void Appear()
		{
			var viewportPos = BaseRaceManager.I.camera.anchors[WunderCamera.Anchor.TopLeft];

			var position = (Vector2) viewportPos;
			// The spawn point is the camera's top-left anchor shifted by startOffset; the default
			// (-1, 1) puts it left of and above the corner.
			position += _preset.startOffset;
			_selfPosition = position;

			_animator.SetTrigger(kLightRedTriggerHash);
		}

		private void Leave()
		{
			// Clearing this ends any running heal loop without a repair.
			_isHealing = false;

			// The leave point is fixed from the current position and not tracked afterwards.
			_leavePosition = _transform.position;
			_leavePosition += _preset.leaveOffset;

			_animator.SetTrigger(kLightRedTriggerHash);

			_state = State.Leaving;

			UnsubscribeVehicle();
		}

		/// <summary>
		/// This is a per-axis speed controller using the current state's tuning. Both positions are
		/// extrapolated predictionTime ahead, and the sign of the gap picks a branch. If the gap is
		/// past the range limit or the speed is near zero, acceleration becomes infinite and the
		/// clamp turns it into the full limit. Otherwise a reference speed is taken between the
		/// target's speed and the speed limit, and acceleration is the speed change divided by the
		/// estimated time to close the gap.
		/// </summary>
		private void UpdateMovement(float dt)
		{
			var data = default(RobotRacePetPreset.MoveData);

			switch (_state)
			{
				case State.Approaching:
					data = _preset.approachMoveData;
					break;

				case State.Following:
					data = _preset.followMoveData;
					break;

				case State.Leaving:
					data = _preset.leaveMoveData;
					break;

				case State.Off:
					return;
			}

			if (dt > 0)
			{
				// Prediction
				var t = data.predictionTime;

				var predTargetPos = _targetPosition + _targetVelocity * t;
				var predSelfPos = _selfPosition + _velocity * t;
				var dist = predTargetPos - predSelfPos;

				if (dist.x >= 0)
				{
					var xPosRefDistanceRange = data.xPosRefDistanceRange;
					if (dist.x >= xPosRefDistanceRange.max || Mathf.Approximately(_velocity.x, 0))
					{
						_acceleration.x = float.PositiveInfinity;
					}
					else
					{
						var refSpeed = MathExt.LerpClamp(dist.x, xPosRefDistanceRange.min, xPosRefDistanceRange.max, _targetVelocity.x, data.xSpeedRange.max);

						// Example: a gap of 1, speed 2 and reference speed 4.5, with
						// maxAccelerationTime 0.1, give estimatedTime max(1 / 2, 0.1) = 0.5 and
						// acceleration (4.5 - 2) / 0.5 = 5 before clamping.
						var deltaTime = Mathf.Max(data.maxAccelerationTime, dt);
						// If the speed points away from the gap the ratio is negative, and the
						// floor deltaTime is used instead.
						var estimatedTime = Mathf.Max(dist.x / _velocity.x, deltaTime);
						var deltaVelocity = refSpeed - _velocity.x;

						_acceleration.x = deltaVelocity / estimatedTime;
					}

					_acceleration.x = data.xAccelerationRange.Clamp(_acceleration.x);
					_velocity.x += _acceleration.x * dt;
				}
				else
				{
					var xNegRefDistanceRange = data.xNegRefDistanceRange;
					if (dist.x <= xNegRefDistanceRange.min || Mathf.Approximately(_velocity.x, 0))
					{
						_acceleration.x = float.NegativeInfinity;
					}
					else
					{
						var refSpeed = MathExt.LerpClamp(dist.x, xNegRefDistanceRange.min, xNegRefDistanceRange.max, data.xSpeedRange.min, _targetVelocity.x);

						var deltaTime = Mathf.Max(data.maxAccelerationTime, dt);
						var estimatedTime = Mathf.Max(dist.x / _velocity.x, deltaTime);
						var deltaVelocity = refSpeed - _velocity.x;
						// On the negative side the change is capped at zero, so the computed
						// acceleration is never positive before clamping.
						deltaVelocity = Mathf.Min(deltaVelocity, 0);

						_acceleration.x = deltaVelocity / estimatedTime;
					}

					_acceleration.x = data.xAccelerationRange.Clamp(_acceleration.x);
					_velocity.x += _acceleration.x * dt;
				}

				_velocity.x = data.xSpeedRange.Clamp(_velocity.x);

				if (dist.y >= 0)
				{
					var yPosRefDistanceRange = data.yPosRefDistanceRange;
					if (dist.y >= yPosRefDistanceRange.max || Mathf.Approximately(_velocity.y, 0))
					{
						_acceleration.y = float.PositiveInfinity;
					}
					else
					{
						var refSpeed = MathExt.LerpClamp(dist.y, yPosRefDistanceRange.min, yPosRefDistanceRange.max, _targetVelocity.y, data.ySpeedRange.max);

						var deltaTime = Mathf.Max(data.maxAccelerationTime, dt);
						var estimatedTime = Mathf.Max(dist.y / _velocity.y, deltaTime);
						var deltaVelocity = refSpeed - _velocity.y;

						_acceleration.y = deltaVelocity / estimatedTime;
					}

					_acceleration.y = data.yAccelerationRange.Clamp(_acceleration.y);
					_velocity.y += _acceleration.y * dt;
				}
				else
				{
					var yNegRefDistanceRange = data.yNegRefDistanceRange;
					if (dist.y <= yNegRefDistanceRange.min || Mathf.Approximately(_velocity.y, 0))
					{
						_acceleration.y = float.NegativeInfinity;
					}
					else
					{
						var refSpeed = MathExt.LerpClamp(dist.y, yNegRefDistanceRange.min, yNegRefDistanceRange.max, data.ySpeedRange.min, _targetVelocity.y);

						var deltaTime = Mathf.Max(data.maxAccelerationTime, dt);
						var estimatedTime = Mathf.Max(dist.y / _velocity.y, deltaTime);
						var deltaVelocity = refSpeed - _velocity.y;
						deltaVelocity = Mathf.Min(deltaVelocity, 0);

						_acceleration.y = deltaVelocity / estimatedTime;
					}

					_acceleration.y = data.yAccelerationRange.Clamp(_acceleration.y);
					_velocity.y += _acceleration.y * dt;
				}

				_velocity.y = data.ySpeedRange.Clamp(_velocity.y);

				_speed = _velocity.magnitude;

				_selfPosition += _velocity * dt;

				// Tilt has the opposite sign to the x velocity and grows with horizontal speed; it
				// is skipped while the reference range has about zero width, which leaves the last
				// angle.
				var angleRefSpeedRange = data.angleRefSpeedRange;
				if (!Mathf.Approximately(angleRefSpeedRange.distance, 0))
				{
					var angleRange = data.angleRange;

					var signedX = _velocity.x;
					var absX = Mathf.Abs(signedX);
					var forwardAngle = -Mathf.Sign(signedX) * absX.LerpClamp(angleRefSpeedRange, angleRange);
					var localAngle = _transform.localEulerAngles.z;
					// localEulerAngles.z lies in 0 to 360, so it is wrapped to a signed angle
					// before smoothing toward the signed forward angle.
					var localAngleNeg = localAngle.WrapPosNeg180();

					_targetAngle = localAngleNeg.SmoothDamp(forwardAngle, ref _angleSpeed, data.angleSmooth, float.PositiveInfinity);
				}
			}
		}

		/// <summary>
		/// Samples the surface heightPredictionTime ahead along x; if one is found, the robot is
		/// only raised toward minHeight above it, never lowered.
		/// </summary>
		private void UpdatePosition(float dt)
		{
			var t = _preset.heightPredictionTime;
			var position = _selfPosition;
			position.x += _velocity.x * t;

			if (SurfaceHelper.Sample(ref position, SurfaceFilter, true))
			{
				var filter = _preset.heightFilter * t;
				// Frame-rate independent smoothing: with heightFilter 0.1 and prediction 0.25 the
				// base is 0.025, and at dt 0.016 the ratio is 1 - 0.025^0.016, about 0.06.
				var lerpRatio = 1 - Mathf.Pow(filter, dt);
				var minHeight = position.y + _preset.minHeight;

				if (_selfPosition.y < minHeight)
				{
					_selfPosition.y = Mathf.Lerp(_selfPosition.y, minHeight, lerpRatio);
				}
			}

			_transform.position = _selfPosition;
			_transform.rotation = Quaternion.AngleAxis(_targetAngle, kForward);
		}

		private void UpdateTarget(float dt)
		{
			var prevTargetPos = _targetPosition;

			switch (_state)
			{
				case State.Approaching:
					_targetPosition = _vehicleTransform.position;
					_targetPosition += _preset.vehicleOffset;
					break;

				case State.Following:
					_targetPosition = _vehicleTransform.position;
					_targetPosition += _preset.vehicleOffset;
					break;

				case State.Leaving:
					_targetPosition = _leavePosition;
					break;

				case State.Off:
					break;
			}

			// Target changed
			if (_prevTargetState != _state)
			{
				// On a state change the previous target is replaced by the new one, so the switch
				// yields zero velocity; a 5-unit jump at dt 0.02 would otherwise read as 250 units
				// per second.
				prevTargetPos = _targetPosition;
			}

			if (dt > 0)
			{
				// Skipped at dt 0, which keeps the last target velocity and avoids dividing by
				// zero.
				_targetVelocity = (_targetPosition - prevTargetPos) / dt;
			}

			_targetDistance = Vector2.Distance(_selfPosition, _targetPosition);
			_prevTargetState = _state;
		}

		/// <summary>
		/// Only Approaching and Leaving advance, on coming within the threshold; Following ends
		/// only through Leave.
		/// </summary>
		private void UpdateState()
		{
			switch (_state)
			{
				case State.Approaching:
				case State.Leaving:
					var threshold = _preset.targetThreshold;
					if (_targetDistance <= threshold)
					{
						_state = NextState(_state);
					}

					break;
			}
		}

		private void UpdateAnimationSpeed(float dt)
		{
			if (dt > 0)
			{
				var speed = _speed.LerpClamp(_preset.refSpeedRange, _preset.animSpeedRange);
				_animator.SetFloat(kSpeedFloatHash, speed);
			}
		}

		private void UpdateBeam()
		{
			if (!_isHealing)
			{
				return;
			}

			// The beam's up axis points along the robot-to-vehicle direction rotated by the start
			// angle, and its width is that distance.
			var startAngle = _preset.healingBeamStartAngle;
			var endPos = _vehicleTransform.position;
			var centerStartDir = (Vector2) (endPos - _beamTransform.position);
			var rotation = Quaternion.LookRotation(kForward, centerStartDir.Rotate(startAngle));
			_beamTransform.rotation = rotation;

			var width = centerStartDir.magnitude;
			_beamSprite.SetWidth(width);
			_beamEnd.position = endPos;
		}

		/// <summary>
		/// Surfaces typed DONT_USE, WALL or RAIL are skipped for height sampling; a null surface
		/// counts as usable.
		/// </summary>
		private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
		{
			var result = SurfaceHelper.SurfaceSpawnType.Ok;

			if (null != surface)
			{
				var type = surface.type;
				switch (type)
				{
					case SurfaceType.DONT_USE:
					case SurfaceType.WALL:
					case SurfaceType.RAIL:
						result = SurfaceHelper.SurfaceSpawnType.Skip;
						break;
				}
			}

			return result;
		}

		private static State NextState(State state)
		{
			switch (state)
			{
				case State.Approaching: return State.Following;
				case State.Leaving: return State.Off;
				// Following also maps to Off here, but UpdateState never passes it.
				default: return State.Off;
			}

		}

		/// <summary>
		/// Waits two frames and stops if _isCanceled is set; otherwise it pauses activities and
		/// shows the beam for healingDuration. The loop ends early when Leave clears _isHealing,
		/// and then no repair happens. After a full heal it repairs the vehicle and, if an activity
		/// is still running, pauses activities for coolDownDuration. The final resets run on every
		/// path past the cancel check.
		/// </summary>
		private IEnumerator HealCoroutine()
		{
			yield return null;
			yield return null;

			if (_isCanceled)
			{
				_healCoroutine = null;
				yield break;
			}

			_animator.SetTrigger(kHealTriggerHash);
			_animator.SetTrigger(kLightYellowTriggerHash);
			_animator.SetBool(kIsBeamActiveBoolHash, true);
			_isHealing = true;
			_activities.Pause();

			var time = 0f;
			while (time <= _preset.healingDuration && _isHealing)
			{
				time += Time.deltaTime;
				yield return null;
			}

			_activities.Resume();
			_animator.SetTrigger(kLightRedTriggerHash);

			if (_isHealing)
			{
				_vehicle.Repair();
				_activities.MakeWork();

				_animator.SetBool(kIsHealSuccessfulBoolHash, true);
				_animator.SetBool(kIsBeamActiveBoolHash, false);

				if (_activities.isAnyActivityRunning)
				{
					_activities.Pause();

					_animator.SetTrigger(kWaitTriggerHash);
					yield return new WaitForSeconds(_preset.coolDownDuration);
					_animator.SetTrigger(kLightGreenTriggerHash);

					_activities.Resume();
				}
			}

			_animator.SetBool(kIsHealSuccessfulBoolHash, false);
			_animator.SetBool(kIsBeamActiveBoolHash, false);
			_animator.SetTrigger(kIdleTriggerHash);

			_healCoroutine = null;
			_isHealing = false;
		}

		private void CheckVehicleDamage()
		{
			if (_state != State.Following)
			{
				return;
			}

			// The null handle allows one heal at a time; another can start once the previous one
			// clears it.
			if (_healCoroutine == null && _vehicle.damage > 0)
			{
				_healCoroutine = StartCoroutine(HealCoroutine());
			}
		}

		protected override void OnVehicleStateChanged(VehicleState state)
		{
			// Each listed vehicle state cancels the visit; other states are ignored.
			switch (state)
			{
				case VehicleState.None:
				case VehicleState.Random:
				case VehicleState.Raced:
				case VehicleState.Leaving:
				case VehicleState.Happy:
				case VehicleState.Crash:
					Cancel();
					break;
			}
		}

		private void OnDone()
		{
			_activities.Stop();
			Leave();
		}

		#endregion
	}
}
