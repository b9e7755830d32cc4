/*
 * Runs the tornado's suction attack on the player vehicle. AttackCoroutine slows the vehicle and
 * raises the wind, then waits until the suction trigger reports the vehicle. It then freezes the
 * vehicle and hands over to one of two inside paths, chosen by whether the Stormshield modificator
 * is in use. The good path lifts the vehicle and throws it forward, raising onMiss. The bad path
 * lifts, holds, carries it forward, drops it, and moves the damager under it until it is hit.
 * ReleaseVehicle ends the attack and restores wind and camera, and Cancel can unwind any phase.
 */
using System;
using System.Collections;
using BitStrap;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;
using DG.Tweening;
using Weather;

namespace TornadoBossInternal
{
	/// <summary>
	/// Sucks the vehicle in, lifts it inside the tornado
	/// and ejects the vehicle somewhere forwards.
	/// </summary>
	public class TornadoSucker : BaseTornadoAttack
	{
		#region Public

		public event Action onMiss;
		
		public override AttackType type => AttackType.Suction;

		public void Init(STB_TornaBoss owner, BaseVehicleController vehicle, TornadoCameraController cameraController)
		{
			_owner = owner;

			_vehicle = vehicle;
			_vehicleBody = _vehicle.bodyRigidbody;
			_vehicleTransform = _vehicle.transform;

			_stormshield = _vehicle.modificatorController.GetModificator(ModificatorName.Stormshield) as StormshieldModificator;
			// Init throws when the vehicle has no Stormshield modificator; InsidePhase and
			// ReleaseVehicle read it without a null check.
			ThrowIf.Object.IsNull(_stormshield, "Mandatory Stormshield modificator is not found!");

			_cameraController = cameraController;

			_reactionController = UnitySemiSingleton<BaseRaceManager>.I.reactionController;

			// Trigger and damager start disabled; the attack phases switch them on.
			_trigger.Init(OnSuctionTrigger);
			_trigger.state = false;

			_damagerTransform = _damager.transform;
			_damager.Init(OnVehicleHit);

			InitWindyWeather();
		}

		public override void Run()
		{
			StartCoroutine(AttackCoroutine());
		}

		public override void Cancel()
		{
			// A second call does nothing. Setting _isCanceled also lets AttackCoroutine leave its
			// waiting loops and restore reactions and follow mode.
			if(_isCanceled) return;
			_isCanceled = true;

			_trigger.state = false;
			_damager.state = false;

			_vehicle.isControllable = true;
			
			RestoreVehicleSpeedFactor();
			// A zero velocity still unfreezes the body and clears _isInProgress.
			ReleaseVehicle(Vector2.zero);

			CoroutineUtility.StopCoroutineSafe(this, ref _insideCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _liftCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _dropCoroutine);
			CoroutineUtility.StopCoroutineSafe(this, ref _catchCoroutine);
		}

		#endregion

		#region Main

		[Header("Main")]
		[SerializeField]
		private Animator _animator = null;

		[SerializeField]
		private TornadoSuctionTrigger _trigger = null;
		
		[SerializeField]
		private TornadoSuctionDamager _damager = null;

		[SerializeField]
		private TornadoGlitch _glitch = null;
		
		#endregion

		#region Suction

		[Header("Suction")]
		[SerializeField]
		private float _suctionSlowDownDuration = 3.0f;

		[SerializeField]
		private float _suctionMinSpeedFactor = 0.5f;

		#endregion

		#region Lifting

		[Header("Lifting")]
		[SerializeField]
		private Transform _holdStartPoint = null;

		[SerializeField]
		private Transform _liftEndGoodPoint = null;

		[SerializeField]
		private Transform _liftEndBadPoint = null;

		[SerializeField]
		private float _liftGoodDuration = 5.0f;

		[SerializeField]
		private float _liftBadDuration = 5.0f;

		[SerializeField]
		private float _liftBadAfterDelay = 2.0f;

		[SerializeField]
		private float _moveForwardOffset = 1.8f;

		[SerializeField]
		private float _moveForwardDuration = 4.0f;
		
		[SerializeField]
		private Vector2 _dropVelocity = new Vector2(1.0f, -1.0f);

		[SerializeField]
		private Vector2 _releaseVelocity = new Vector2(1.0f, 0.5f);

		#endregion

		#region Wind

		[Header("Wind")]
		[SerializeField]
		private float _windForce = 8.0f;
		
		[SerializeField]
		private float _windForceFadeInDuration = 2.0f;
		
		[SerializeField]
		private float _windForceFadeOutDuration = 2.0f;

		#endregion

		private static readonly int kIsSuckingBoolHash = Animator.StringToHash("IsSucking");

		#region Private

		private STB_TornaBoss _owner = null;
		private BaseVehicleController _vehicle = null;
		private Rigidbody2D _vehicleBody = null;
		private Transform _vehicleTransform = null;
		private Transform _damagerTransform = null;
		private TornadoCameraController _cameraController = null;
		private StormshieldModificator _stormshield = null;
		private Windy _windyWeather = null;
		private Reactions.ReactionController _reactionController = null;

		private Coroutine _insideCoroutine = null;
		private Coroutine _liftCoroutine = null;
		private Coroutine _dropCoroutine = null;
		private Coroutine _catchCoroutine = null;
		
		private Tween _windTween = null;
		private Tween _liftTween = null;
		private Tween _suckInTween = null;

		private float _prevVehicleSpeedFactor = 1.0f;
		private float _prevWindyFactor = 1.0f;

		private bool _isVehicleSuckedIn = false;
		private bool _isVehicleHit = false;

		private bool _prevWindyState = false;
		private bool _isCanceled = false;

		private IEnumerator AttackCoroutine()
		{
			// _isInProgress is cleared by ReleaseVehicle, which ends the wait below.
			_isCanceled = false;
			_isInProgress = true;
			_owner.mode = Mode.KeepSpeed;

			// Disable reactions until the attack ends, otherwise 
			// the vehicleController might conflict with them and hard snap the vehicle state.
			if(null != _reactionController) _reactionController.enabled = false;
			
			SuckInPhase();
			while(_isVehicleSuckedIn == false && _isCanceled == false) yield return null; // Wait for vehicle waits in trigger.
			if(_isCanceled == false)
			{
				InsidePhase();

				// Wait for the inside phase.
				while(_isInProgress && _isCanceled == false) yield return null;
			}

			if(null != _reactionController) _reactionController.enabled = true;
			_owner.mode = Mode.Follow; // Even in case of cancel, we need to back to follow.
		}

		private void RestoreVehicleSpeedFactor()
		{
			// The tween is killed first, or it would keep overwriting the restored factor.
			_suckInTween.KillSafe();
			_vehicle.targetSpeedFactor = _prevVehicleSpeedFactor;
		}

		/// <summary>
		/// Saves the vehicle's target speed factor before tweening it down to
		/// _suctionMinSpeedFactor over _suctionSlowDownDuration, so RestoreVehicleSpeedFactor can
		/// put it back. It also opens the trigger and starts the storm.
		/// </summary>
		private void SuckInPhase()
		{
			_isVehicleSuckedIn = false;

			_trigger.state = true;

			// Slow down vehicle.
			_prevVehicleSpeedFactor = _vehicle.targetSpeedFactor;
			_suckInTween = DOTween.To
			(
				() => _vehicle.targetSpeedFactor,
				x => _vehicle.targetSpeedFactor = x,
				_suctionMinSpeedFactor,
				_suctionSlowDownDuration
			);
			
			_animator.SetBool(kIsSuckingBoolHash, true);
			StartStorm();
		}

		private void InsidePhase()
		{
			RestoreVehicleSpeedFactor();

			_vehicle.isControllable = false;
			// Freezing the body and zeroing its velocity leaves the coroutines' transform writes
			// as the only motion.
			_vehicleBody.constraints = RigidbodyConstraints2D.FreezeAll;
			_vehicleBody.velocity = Vector2.zero;

			// With Stormshield in use, the good path runs; otherwise the bad one does.
			if(_stormshield.isUsed) _insideCoroutine = StartCoroutine(InsideGoodCoroutine());
			else _insideCoroutine = StartCoroutine(InsideBadCoroutine());
		}

		/// <summary>
		/// forceKeep stays set until ReleaseVehicle clears it, after the lift ends.
		/// </summary>
		private IEnumerator InsideGoodCoroutine()
		{
			// First we keep stormshield, to play the full funny animation.
			_stormshield.forceKeep = true;
			
			_glitch.Run(TornadoGlitch.Mode.Weak);
			
			_liftCoroutine = StartCoroutine(LiftVehicleCoroutine(_liftEndGoodPoint, _liftGoodDuration));
			yield return _liftCoroutine;

			ReleaseVehicle(_releaseVelocity);
			// Raised only on the good path, after the vehicle has been thrown.
			onMiss.InvokeSafe();
			_vehicle.isControllable = true;
		}

		private IEnumerator InsideBadCoroutine()
		{
			_glitch.Run(TornadoGlitch.Mode.Heavy);
			
			_liftCoroutine = StartCoroutine(LiftVehicleCoroutine(_liftEndBadPoint, _liftBadDuration, _liftBadAfterDelay));
			yield return _liftCoroutine;

			_dropCoroutine = StartCoroutine(DropCoroutine());
		}

		/// <summary>
		/// Slides the vehicle right by _moveForwardOffset over _moveForwardDuration at a fixed
		/// height; with the defaults 1.8 and 4, it has moved 0.9 units after 2 s. It then starts
		/// the catch and releases the vehicle with _dropVelocity. _holdStartPoint serves as the
		/// store for the start position.
		/// </summary>
		private IEnumerator DropCoroutine()
		{
			_holdStartPoint.position = _vehicleTransform.position;
			var time = 0.0f;
			while(time <= _moveForwardDuration)
			{
				var t = time / _moveForwardDuration;
				var offsetX = _moveForwardOffset * t;

				var position = (Vector2)_holdStartPoint.position;
				position.x += offsetX;

				_vehicleTransform.position = position;

				var deltaTime = Time.deltaTime;
				time += deltaTime;

				yield return null;
			}

			_catchCoroutine = StartCoroutine(CatchVehicleInDamager());
			// ReleaseVehicle clears _isInProgress here, so the attack counts as over while the
			// catch coroutine still runs.
			ReleaseVehicle(_dropVelocity);
		}

		/// <summary>
		/// Each frame it moves the damager to the surface point that SurfaceHelper.Sample finds for
		/// the vehicle position. This goes on until OnVehicleHit sets _isVehicleHit or Cancel stops
		/// it. When no surface is found, the damager stays where it was.
		/// </summary>
		private IEnumerator CatchVehicleInDamager()
		{
			_isVehicleHit = false;
			_damager.state = true;
			while(_isVehicleHit == false)
			{
				var position = (Vector2)_vehicleTransform.position;
				var found = SurfaceHelper.Sample(ref position, true);
				if(found) _damagerTransform.position = position;

				yield return null;
			}

			_damager.state = false;
		}

		private void ReleaseVehicle(Vector2 velocity)
		{
			StopStorm();
			_stormshield.forceKeep = false;
			_cameraController.isYInfluenceEngaged = false;

			_animator.SetBool(kIsSuckingBoolHash, false);

			// Impulse is velocity times the vehicle's total mass, so _releaseVelocity (1, 0.5)
			// with a total mass of 2 gives (2, 1).
			var mass = _vehicle.totalMass;
			var impulse = velocity * mass;
			// Constraints are cleared before the impulse so the frozen body can move.
			_vehicleBody.constraints = RigidbodyConstraints2D.None;
			_vehicleBody.AddForce(impulse, ForceMode2D.Impulse);

			_isInProgress = false;
		}

		/// <summary>
		/// Moves the vehicle linearly from its position at the start to endPoint's current
		/// position, read each frame; with duration 5 it is halfway after 2.5 s. When afterDelay is
		/// positive, it then keeps the vehicle pinned on endPoint for that many seconds.
		/// </summary>
		private IEnumerator LiftVehicleCoroutine(Transform endPoint, float duration, float afterDelay = 0.0f)
		{
			// Engages the camera's vertical influence; ReleaseVehicle disengages it.
			_cameraController.isYInfluenceEngaged = true;
			_holdStartPoint.position = _vehicleTransform.position;
			var time = 0.0f;
			while(time <= duration)
			{
				var t = time / duration;

				Vector2 start = _holdStartPoint.position;
				Vector2 end = endPoint.position;
				var position = Vector2.Lerp(start, end, t);
				_vehicleTransform.position = position;

				var deltaTime = Time.deltaTime;
				time += deltaTime;

				yield return null;
			}

			if(afterDelay > 0.0f)
			{
				time = 0.0f;
				while(time <= afterDelay)
				{
					_vehicleTransform.position = endPoint.position;
					var deltaTime = Time.deltaTime;
					time += deltaTime;

					yield return null;
				}
			}
		}

		private void StartStorm()
		{
			if(_windyWeather)
			{
				// Saves the weather's state and factor so StopStorm can restore them.
				_prevWindyState = _windyWeather.state;
				_prevWindyFactor = _windyWeather.velocityFactor;
			
				_windyWeather.state = true;
				_windyWeather.direction = Windy.Direction.InYourFace;

				_windTween.KillSafe();
				_windTween = DOTween.To
				(
					() => _windyWeather.velocityFactor,
					x => _windyWeather.velocityFactor = x,
					_windForce,
					_windForceFadeInDuration
				);
			}
		}

		private void StopStorm()
		{
			// Without a Windy weather, both storm methods do nothing.
			if(_windyWeather)
			{
				_windyWeather.state = _prevWindyState;
				_windTween.KillSafe();
				_windTween = DOTween.To
				(
					() => _windyWeather.velocityFactor,
					x => _windyWeather.velocityFactor = x,
					_prevWindyFactor,
					_windForceFadeOutDuration
				);
			}
		}

		private void InitWindyWeather()
		{
			var weatherController = UnitySemiSingleton<BaseRaceManager>.I.weatherController;
			_windyWeather = weatherController.Get(WeatherType.Windy) as Windy;
		}

		private void OnSuctionTrigger()
		{
			// Closing the trigger makes this callback fire once per suction phase.
			_trigger.state = false;
			_isVehicleSuckedIn = true;
		}

		private void OnVehicleHit()
		{
			_isVehicleHit = true;

			// Hands control back once the damager has caught the vehicle.
			_vehicle.isControllable = true;
		}

		#endregion
	}
}
