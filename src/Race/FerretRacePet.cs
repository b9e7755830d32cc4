/*
 * Drives a ferret companion that runs alongside the vehicle. MainCoroutine steps a state machine
 * each frame: it updates a target x-position from the vehicle or camera, a predictive speed
 * controller, surface-aligned rotation and a forward raycast that schedules thrust start and end
 * actions. FixedUpdate writes the computed speed into the Rigidbody2D only while grounded and not
 * jumping. Once Following is reached, activities and the backpack start. Finished activities or a
 * qualifying vehicle state send it Leaving. After Off it waits for the backpack before
 * deactivating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DALRITRO;
using SC.Math;

namespace Race
{
	public class FerretRacePet : BaseWorldRacePet
	{
		enum State
		{
			Approaching,
			Following,
			Thrusted,
			Leaving,
			Off
		}

		protected FerretRacePet()
		{
			_petName = PetName.Ferret;
			_jumpTimer.onDone += OnJumperTimer;
			// The thrust actions wrap EndThrust and StartThrust so UpdateActions can fire them
			// when the ferret's x reaches a scheduled point.
			_thrustEndAction = new FerretRacePetThrustAction(EndThrust);
			_thrustStartAction = new FerretRacePetThrustAction(StartThrust);
		}

		// MonoBehaviour methods
		protected override void OnDestroy()
		{
			base.OnDestroy();
			UnsubscribeSurfaceReporter();
			UnsubscribeVehicle();
		}

		private void FixedUpdate()
		{
			// _state starts as Off, so nothing runs here until MainCoroutine begins.
			if (_state != State.Off)
			{
				_surfaceProbeController.Update();

				// Speed is written only on the ground. While airborne or inside the jump window,
				// the impulse-driven velocity is left alone.
				if (!_isInAir && !_isJumping)
				{
					UpdateVelocity();
				}
			}
		}

		protected override void SetBasePreset()
		{
			_basePreset = _preset;
		}

		public override void Cancel()
		{
			base.Cancel();
			Leave();
		}

		protected override void InitInternal(RacePetController petController)
		{
			base.InitInternal(petController);
			_activities.Init(OnDone);
			// Appear and leavePosition read the camera anchors captured here, so this must precede
			// RunInternal.
			CaptureCamera();
			CaptureVehicle();
			InitSurfaceProbeController();
			InitSurfaceEffects(petController);
			InitBackpack();

			SubscribeSurfaceReporter();
			SubscribeVehicle();
		}

		protected override void RunInternal()
		{
			StartCoroutine(MainCoroutine());
		}

		private void ResetState()
		{
			_isRunning = false;
			_gameObject.SetActive(false);
		}

		IEnumerator MainCoroutine()
		{
			_state = State.Approaching;
			StartCoroutine(ActivityCoroutine());

			Appear();

			while (_state != State.Off)
			{
				float dt = Time.deltaTime;
				_selfPosition = _transform.position;

				// UpdateState reads the _targetDistance that UpdateTarget computes, and
				// UpdateMovement uses its _targetVelocity, so UpdateTarget must come first.
				UpdateAnimationSpeed(dt);
				UpdateTarget(dt);
				UpdateState();
				UpdateMovement(dt);
				UpdateRotation(dt);
				// Detection comes before UpdateActions, so an action scheduled this frame can fire
				// in the same frame.
				UpdateIdentityDetection();
				UpdateActions();

				yield return null;
			}

			// Wait for effect
			while (!_backpack.isReady)
			{
				// Deactivation waits until the backpack reports ready.
				yield return null;
			}

			ResetState();
		}

		IEnumerator ActivityCoroutine()
		{
			// Activities and the backpack start on the first frame the state is Following. A
			// thrust that begins during Approaching delays this until EndThrust sets Following.
			while (_state != State.Following)
			{
				yield return null;
			}

			_activities.Run();
			_backpack.Run();
		}

		void Appear()
		{
			// Negating the reporter's local position places the surface reporter, not the pivot,
			// on the sampled surface point.
			Vector2 localOffset = -_surfaceReporter.transform.localPosition;
			Vector2 position = _cameraAnchors[WunderCamera.Anchor.Left];
			position.x += _preset.startOffset;

			// Move Ferret's coords  on the first surface
			SurfaceHelper.Sample(ref position,
				SurfaceFilter,
				true
			);

			_transform.position = position + localOffset;
		}

		void Leave()
		{
			_backpack.Stop();
			_activities.Stop();
			_state = State.Leaving;
		}

		/// <summary>
		/// Predictive speed controller along x. Both the ferret and its target are extrapolated by
		/// predictionTime, and the gap picks a target speed and an acceleration to reach it.
		/// Example: speed 2, delta.x 1, maxAccelerationTime 0.1, dt 0.02 gives deltaTime 0.1 and
		/// time max(1/2, 0.1) = 0.5. A target speed of 3 then needs acceleration (3-2)/0.5 = 2,
		/// clamped by xAccelerationRange, adding 0.04 to speed this frame.
		/// </summary>
		void UpdateMovement(float dt)
		{
			FerretRacePetPreset.MoveData moveData = default(FerretRacePetPreset.MoveData);

			switch (_state)
			{
				case State.Approaching:
					moveData = _preset.approachMoveData;
					break;
				case State.Following:
					moveData = _preset.followMoveData;
					break;
				case State.Thrusted:
					moveData = _preset.thrustMoveData;
					break;
				case State.Leaving:
					moveData = _preset.leaveMoveData;
					break;
				default:// Off:
					return;
			}

			if (dt > 0)
			{
				float predTime = moveData.predictionTime;
				Vector2 predTargetPosition = _targetPosition + _targetVelocity * predTime;
				Vector2 predSelfPosition = _selfPosition + _body.velocity * predTime;
				// The current _speed is added on top of body velocity to stand in for the speed
				// change during the prediction window.
				predSelfPosition.x += _speed * predTime;// Emulate speed change during prediction time by moving position				

				Vector2 delta = predTargetPosition - predSelfPosition;
				if (delta.x >= 0)
				{
					FloatRange refRangeX = moveData.xPosRefDistanceRange;

					// Beyond the reference range, or at zero speed where delta.x / _speed would
					// divide by zero, infinite acceleration is requested so the clamp below yields
					// the range's max.
					if (delta.x >= refRangeX.max || Mathf.Approximately(_speed, 0))
					{
						_acceleration.x = float.PositiveInfinity;
					}
					else
					{
						float targetSpeedX = MathExt.LerpClamp(delta.x, refRangeX.min, refRangeX.max, _targetVelocity.x, moveData.xSpeedRange.max);
						float deltaTime = Mathf.Max(moveData.maxAccelerationTime, dt);
						// Distance over current speed estimates the time to close the gap. It
						// never goes below deltaTime, so a near-zero gap cannot produce a huge
						// acceleration.
						float time = Mathf.Max(delta.x / _speed, deltaTime);
						float deltaSpeed = targetSpeedX - _speed;
						_acceleration.x = deltaSpeed / time;
					}

					_acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);
					_speed += _acceleration.x * dt;
				}
				else
				{
					FloatRange refRangeX = moveData.xNegRefDistanceRange;

					// Mirrors the forward case: too far ahead of the target, or stopped, requests
					// the acceleration range's minimum.
					if (delta.x <= refRangeX.min || Mathf.Approximately(_speed, 0))
					{
						_acceleration.x = float.NegativeInfinity;
					}
					else
					{
						float targetSpeedX = MathExt.LerpClamp(delta.x, refRangeX.min, refRangeX.max, moveData.xSpeedRange.min, _targetVelocity.x);
						float deltaTime = Mathf.Max(moveData.maxAccelerationTime, dt);
						// With delta.x negative and a positive speed, the quotient is negative, so
						// the deltaTime floor is used.
						float time = Mathf.Max(delta.x / _speed, deltaTime);
						float deltaSpeed = targetSpeedX - _speed;
						// This branch only ever slows down.
						deltaSpeed = Mathf.Min(deltaSpeed, 0);
						_acceleration.x = deltaSpeed / time;
					}

					_acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);
					_speed += _acceleration.x * dt;
				}

				_speed = moveData.xSpeedRange.Clamp(_speed);
			}
		}

		void UpdateRotation(float dt)
		{
			// Frame-rate independent smoothing, where angleSmoothing is the fraction of the angle
			// gap left after one second. A value of 0.5 with dt 0.1 closes about 6.7% of the gap
			// this frame.
			float changeFactor = 1f - Mathf.Pow(_preset.angleSmoothing, dt);
			float angle = _surfaceProbeController.surfaceAngle * Mathf.Rad2Deg;
			Quaternion modifiedRotation = Quaternion.AngleAxis(
				Mathf.Lerp(_prevAngle, angle, changeFactor),
				kVector3Forward
			);
			_rotationRoot.rotation = modifiedRotation;
			// The angle is read back from the transform and wrapped so the next Lerp starts from a
			// signed value rather than Unity's 0..360 form.
			_prevAngle = MathExt.WrapPosNeg180(_rotationRoot.eulerAngles.z);
		}

		void UpdateVelocity()
		{
			Vector2 velocity = _body.velocity;
			velocity.x = _speed;
			_body.velocity = velocity;
		}

		void UpdateTarget(float dt)
		{
			Vector2 prevPosition = _targetPosition;

			switch (_state)
			{
				case State.Approaching:
					_targetPosition = _vehicleTransform.position;
					_targetPosition.x += _preset.normalVehicleOffset;
					break;
				case State.Following:
					_targetPosition = _vehicleTransform.position;
					_targetPosition.x += _preset.normalVehicleOffset;
					break;
				case State.Thrusted:
					float targetPosition = _transform.position.x + _preset.selfDriveOffset;
					// Normal offset around Vehicle
					_targetPosition = _vehicleTransform.position;
					_targetPosition.x += _preset.thrustedVehicleOffset;
					// While Thrusted, the target is kept at least selfDriveOffset ahead of the
					// ferret, so it keeps moving forward even if the vehicle falls behind.
					_targetPosition.x = Mathf.Max(_targetPosition.x, targetPosition);
					break;
				case State.Leaving:
					_targetPosition = leavePosition;
					break;
				default: // Off
					break;
			}

			// On a state change the target can jump, for example from the vehicle to the right
			// camera edge. Using the new position as prevPosition makes that frame's target
			// velocity zero instead of a spike.
			if (_prevTargetState != _state)
			{
				prevPosition = _targetPosition;
			}

			if (dt > 0)
			{
				_targetVelocity = (_targetPosition - prevPosition) / dt;
			}

			_targetDistance = Mathf.Abs(_selfPosition.x - _targetPosition.x);
			_prevTargetState = _state;
		}

		void UpdateState()
		{
			// Only Approaching and Leaving advance by distance. Following and Thrusted change
			// through thrust actions or Leave.
			if (_state == State.Approaching || _state == State.Leaving)
			{
				float threshold = _preset.targetThreshold;

				if (_targetDistance <= threshold)
				{
					_state = NextState(_state);
				}
			}
		}

		void UpdateAnimationSpeed(float dt)
		{
			if (dt > 0)
			{
				// Maps current speed from refSpeedRange onto animSpeedRange for the Animator's
				// Speed parameter.
				float speed = DALRITRO.Math.MathExt.LerpClamp(_speed, _preset.refSpeedRange, _preset.animSpeedRange);
				_animator.SetFloat(kSpeedFloatHash, speed);
			}
		}

		void UpdateIdentityDetection()
		{
			// Casts forward along the rotated body. Per hit, thrust start is tested before thrust
			// end, and the first matching hit ends the scan for this frame. A new schedule
			// replaces any pending one of the same action.
			Vector2 origin = _rotationRoot.position;
			Vector2 direction = _rotationRoot.TransformDirection(kVector3Right);
			int count = IdentityTriggerHelper.Raycast(origin, direction, _identityTriggerHits, _preset.maxIdentityDistance);

			for (int i = 0; i < count; ++i)
			{
				IdentityTriggerHit hit = _identityTriggerHits[i];

				if (hit)
				{
					IdentityTrigger trigger = hit.identity;

					if (trigger.Contains(_preset.thrustStartId))
					{
						_thrustStartAction.Schedule(hit, _preset.thrustStartDistance);
						return;
					}
					else if (trigger.Contains(_preset.thrustEndId))
					{
						_thrustEndAction.Schedule(hit, _preset.thrustEndDistance);
						return;
					}
				}
			}
		}

		void UpdateActions()
		{
			// Position along x acts as the clock for scheduled actions. Each action fires once,
			// then disarms through Reset.
			float moment = _selfPosition.x;
			_thrustStartAction.Check(moment);
			_thrustEndAction.Check(moment);
		}

		void StartThrust()
		{
			// A thrust is honoured only while heading to or following the vehicle, never while
			// Leaving or Off.
			if (_state == State.Approaching || _state == State.Following)
			{
				_state = State.Thrusted;
			}
		}

		void EndThrust()
		{
			if (_state == State.Thrusted)
			{
				_state = State.Following;
			}
		}

		[BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
		void Jump()
		{
			if (!_canJump)
			{
				return;
			}

			// Scaling by mass makes the impulse change velocity by exactly jumpVelocity.
			float mass = _body.mass;
			Vector2 force = _preset.jumpVelocity * mass;
			_body.AddForce(force, ForceMode2D.Impulse);
			_isJumping = true;

			// When stay on surface not jump but running
			_jumpTimer.Run(0.1f, false, false);
		}

		private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
		{
			// Water, Pit and Void are skipped when choosing the spawn surface. A null surface
			// counts as Ok.
			SurfaceHelper.SurfaceSpawnType spawnType = SurfaceHelper.SurfaceSpawnType.Ok;

			if (null != surface)
			{
				switch (surface.type)
				{
					case SurfaceType.Water:
					case SurfaceType.Pit:
					case SurfaceType.Void:
						spawnType = SurfaceHelper.SurfaceSpawnType.Skip;
						break;
				}
			}

			return spawnType;
		}

		private static State NextState(State state)
		{
			// Every state other than Approaching leads to Off.
			switch (state)
			{
				case State.Approaching:
					return State.Following;
				case State.Leaving:
					return State.Off;
				default:
					return State.Off;
			}
		}

		protected override void OnVehicleStateChanged(VehicleState state)
		{
			// Changes are ignored unless the ferret is running. Each listed state cancels, which
			// calls Leave and switches to Leaving.
			if (!_isRunning)
			{
				return;
			}

			switch (state)
			{
				case VehicleState.Crash:
				case VehicleState.Finish:
				case VehicleState.Incar:
				case VehicleState.Leave:
				case VehicleState.Start:
				case VehicleState.Passive:
					Cancel();
					break;
			}
		}

		// Callbacks
		private void OnJumperTimer()
		{
			// The timer has run out without a surface exit, so the ferret never left the ground
			// and goes back to running.
			if (!_isInAir)
			{
				_isJumping = false;
			}
		}

		private void OnDone()
		{
			Leave();
		}

		private void OnSurfaceEnter(BaseSurface surface)
		{
			// Contacts are counted because the reporter can touch several surfaces at once.
			// Landing cancels any pending jump timer.
			++_surfaceContactCounter;
			_canJump = true;
			_isJumping = false;
			_isInAir = false;

			if (_jumpTimer.isRunning)
			{
				_jumpTimer.Stop();
			}
		}
		
		private void OnSurfaceExit(BaseSurface surface)
		{
			--_surfaceContactCounter;

			// The ferret becomes airborne only when the last contact exits.
			if (_surfaceContactCounter == 0)
			{
				_canJump = false;
				_isInAir = true;
			}
		}

		private void OnModificatorUse()
		{
			// Backpack modificator use feeds the activities, whose completion calls OnDone and
			// makes the ferret leave.
			_activities.MakeWork();
		}

		void CaptureCamera()
		{
			WunderCamera camera = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.camera;
			_cameraAnchors = camera.anchors;
		}

		void InitSurfaceProbeController()
		{
			_surfaceProbeController = new SurfaceProbeController(
				_rotationRoot,
				_backSurfaceProbe,
				_frontSurfaceProbe,
				Consts.LayerMasks.AllGroundSurface,
				"Surface"
			);
		}

		void InitSurfaceEffects(RacePetController petController)
		{
			foreach (RacePetStepSurfaceEffectController controller in _runSurfaceEffects)
			{
				controller.Init();
			}

			if (null != petController)
			{
				PetSurfaceEffectGlobalContainer container = petController.effectContainer;

				if (null != container)
				{
					LinkSurfaceEffects(container.ferret);
				}
			}
		}

		void LinkSurfaceEffects(FerretPetSurfaceEffectContainer container)
		{
			if (null == container)
			{
				return;
			}

			Dictionary<SurfaceParticlesType, GameObject> effects = container.ExtractEffects(FerretPetSurfaceEffectContainer.EffectType.Run);

			foreach (RacePetStepSurfaceEffectController controller in _runSurfaceEffects)
			{
				// Each step-effect controller gets its own instances from the shared prefab map.
				Dictionary<SurfaceParticlesType, GameObject> instances = SurfaceEffectHelper.InstantiateEffectObjects(effects, controller.transform);
				controller.Link(_surfaceReporter, instances);
			}
		}

		void InitBackpack()
		{
			_backpack.Init(OnModificatorUse);
		}

		void SubscribeSurfaceReporter()
		{
			_surfaceReporter.onEnter += OnSurfaceEnter;
			_surfaceReporter.onExit += OnSurfaceExit;
		}

		void UnsubscribeSurfaceReporter()
		{
			if (null != _surfaceReporter)
			{
				_surfaceReporter.onEnter -= OnSurfaceEnter;
				_surfaceReporter.onExit -= OnSurfaceExit;
			}
		}

		[SerializeField]
		private FerretRacePetPreset _preset;
		[SerializeField]
		private Animator _animator;
		[SerializeField]
		private Rigidbody2D _body;
		[SerializeField]
		private Transform _rotationRoot;
		[SerializeField]
		private FerretBackpack _backpack;

		[Header("Movement")]
		[SerializeField]
		private Transform _backSurfaceProbe;
		[SerializeField]
		private Transform _frontSurfaceProbe;
		[SerializeField]
		private SurfaceContactReporter _surfaceReporter;

		[Header("Surface effects")]
		[SerializeField]
		private RacePetStepSurfaceEffectController[] _runSurfaceEffects;

		[Header("Audio")]
		[SerializeField]
		private BaseAudioClipPlayer _talkPlayer;

		Vector2 leavePosition
		{
			// Read every frame while Leaving, so the target follows the camera's right anchor plus
			// leaveOffset.
			get
			{
				Vector2 position = _cameraAnchors[WunderCamera.Anchor.Right];
				position.x += _preset.leaveOffset;

				return position;
			}
		}

		WunderCameraAnchors _cameraAnchors;
		SurfaceProbeController _surfaceProbeController;
		Vector2 _selfPosition;
		Vector2 _targetPosition;
		Vector2 _velocity;
		Vector2 _acceleration;
		Vector2 _targetVelocity;

		FerretRacePetThrustAction _thrustStartAction;
		FerretRacePetThrustAction _thrustEndAction;
		/// <summary>
		/// A 0.1 s window after a jump during which running is suspended. OnJumperTimer ends it if
		/// no surface exit happened.
		/// </summary>
		CooldownTimer _jumpTimer = new CooldownTimer();
		bool _isJumping;
		bool _canJump;
		bool _isInAir;
		/// <summary>
		/// Number of surfaces currently touching the reporter.
		/// </summary>
		int _surfaceContactCounter;
		float _speed;
		float _targetDistance;
		State _state = State.Off;
		State _prevTargetState = State.Off;
		float _prevAngle;

		static readonly Vector3 kVector3Right = Vector3.right;
		static readonly Vector3 kVector3Forward = Vector3.forward;
		static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
		/// <summary>
		/// Static hit buffer, shared by all instances, that UpdateIdentityDetection passes to each
		/// raycast.
		/// </summary>
		static readonly IdentityTriggerHit[] _identityTriggerHits = new IdentityTriggerHit[32];
	}
}
