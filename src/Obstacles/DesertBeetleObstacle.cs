/*
 * Desert beetle obstacle that, on each spawn, becomes a flyer or a chaser according to the preset,
 * plus a small trigger component that forwards vehicle contact to a callback. OnInstantiate wires
 * the vehicle trigger to OnVehicleTrigger, the chase trigger to Chase and the hero damager to
 * OnHeroDamage. A flyer rises along a tween and then swings without end. A chaser runs along a
 * tween that keeps it on the ground and reports a pass exit when the run ends. Vehicle-body
 * contact fails the pass, while bumper or goat contact only destroys the beetle.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using DALRITRO.Utilities;
using Obstacles.BeetleInternal;

namespace Obstacles
{
	/// <summary>
	/// Trigger that calls the callback given to Init whenever a collider tagged VehicleBody enters
	/// it; state switches the trigger collider on or off.
	/// </summary>
	public class DesertBeetleHeroDamager : MonoBehaviour, IVehicleDamager
	{
		[SerializeField]
		private Collider2D _trigger;

		private Action _onVehicleDamage;

		public Collider2D trigger
		{
			get { return _trigger; }
		}

		public bool state
		{
			get { return _trigger.enabled; }
			set { _trigger.enabled = value; }
		}

		public DamagerType damagerType
		{
			get { return DamagerType.DesertBeetleHero; }
		}

		public DamagerGroup damagerGroup
		{
			get { return DamagerGroup.Single; }
		}

		public void Init(Action onVehicleDamage)
		{
			_onVehicleDamage = onVehicleDamage;
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.CompareTag("VehicleBody"))
			{
				DelegateUtility.InvokeSafe(_onVehicleDamage);
			}
		}
	}

	public class DesertBeetleObstacle : BaseUsualObstacle, IVehicleDamager
	{
		private static readonly Vector2 kVector2Up = Vector2.up;
		private static readonly int kChaseTriggerHash = Animator.StringToHash("IsRunning");
		private static readonly int kRiseTriggerHash = Animator.StringToHash("IsRising");
		private static readonly int kSleepStateHash = Animator.StringToHash("Sleep");

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private ParticleSystem _particles;

		[SerializeField]
		private DesertBeetleObstaclePreset _preset;

		[SerializeField]
		private DesertBeetleVehicleTrigger _vehicleTrigger, _chaseTrigger;

		[SerializeField]
		private GameObject _body;

		[SerializeField]
		private AudioSource _collapseAudio;

		[SerializeField]
		private BaseVibrationPreset _vibrationPreset;

		[SerializeField]
		private Collider2D _chasingDamager;

		/// <summary>
		/// Values serialized under the name _risingDamager still load into this field.
		/// </summary>
		[FormerlySerializedAs("_risingDamager")]
		[SerializeField]
		private Collider2D _flyingDamager;

		[SerializeField]
		private DesertBeetleHeroDamager _heroDamager;

		private Tween _flyTween;
		private Tween _swingTween;
		private Tween _chaseTween;
		private BaseVehicleController _vehicle;
		/// <summary>
		/// Default before the first spawn; DetermineObstacleType overwrites it on every spawn.
		/// </summary>
		private UsualObstacleType _obstacleType = UsualObstacleType.ChasingBeetle;
		/// <summary>
		/// Never assigned, so the default struct is passed; it only reports SnowfaceType.Bug.
		/// </summary>
		private SnowfaceExciter _snowfaceExciter;

		public override UsualObstacleType type
		{
			get { return _obstacleType; }
		}

		public DamagerType damagerType
		{
			get { return DamagerType.DesertBeetle; }
		}

		public DamagerGroup damagerGroup
		{
			get { return DamagerGroup.Single; }
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			_vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
			_vehicleTrigger.Init(OnVehicleTrigger);
			_chaseTrigger.Init(Chase);
			_heroDamager.Init(OnHeroDamage);
		}

		/// <summary>
		/// Re-arms the chasing setup for a new run; the flying damager and the hero damager are
		/// switched on only in OnVehicleTrigger.
		/// </summary>
		public override void OnPop()
		{
			base.OnPop();
			_body.SetActive(true);
			_chasingDamager.enabled = true;
			_chaseTrigger.state = true;
			_passTrigger.state = true;
			_transform.ResetLocal();
		}

		public override void OnPush()
		{
			base.OnPush();
			DestroyTweens();
			DisableBody();
			_chasingDamager.enabled = false;
			_flyingDamager.enabled = false;
			_chaseTrigger.state = false;
			_heroDamager.state = false;
		}

		public override void OnSpawn(Vector2 point)
		{
			base.OnSpawn(point);
			DetermineObstacleType();
		}

		/// <summary>
		/// A flyer swaps the chasing damager for the flying and hero damagers before takeoff. A
		/// chaser only loses its pass trigger here, because its movement starts from the chase
		/// trigger.
		/// </summary>
		private void OnVehicleTrigger()
		{
			switch (_obstacleType)
			{
				case UsualObstacleType.FlyingBeetle:
					_chaseTrigger.state = false;
					_chasingDamager.enabled = false;
					_flyingDamager.enabled = true;
					_heroDamager.state = true;
					Fly();
					break;
				case UsualObstacleType.ChasingBeetle:
					_passTrigger.state = false;
					break;
			}
		}

		private void OnHeroDamage()
		{
			Explode();
			Vibrate();
			ExciteSnowface();
			PassTriggerHelper.SetFailureIfRequired(ref _passState);
		}

		private void DetermineObstacleType()
		{
			var isFlying = _preset.isFlying;
			_obstacleType = isFlying ? UsualObstacleType.FlyingBeetle : UsualObstacleType.ChasingBeetle;
		}

		private void Fly()
		{
			_animator.SetTrigger(kRiseTriggerHash);

			var data = _preset.flyData;
			var destination = _transform.localPosition + data.offset;
			// Duration is distance over speed in x and y only: an offset of (3, 4, 0) at speed 2
			// gives 5 / 2 = 2.5 seconds. Swing and Chase use the same rule.
			var duration = Vector2.Distance(_transform.localPosition, destination) / data.speed;

			_flyTween = _transform
				.DOLocalMove(destination, duration)
				.SetEase(data.curve)
				.OnComplete(Swing);
		}

		private void Swing()
		{
			var data = _preset.swingData;
			var destination = _transform.localPosition + data.offset;
			var duration = Vector2.Distance(_transform.localPosition, destination) / data.speed;

			// A loop count of -1 with Yoyo moves back and forth without end until DestroyTweens
			// kills the tween.
			_swingTween = _transform
				.DOLocalMove(destination, duration)
				.SetEase(data.curve)
				.SetLoops(-1, LoopType.Yoyo);
		}

		private void Chase()
		{
			_chaseTrigger.state = false;
			_animator.SetTrigger(kChaseTriggerHash);

			var data = _preset.chaseData;
			var destination = _transform.localPosition + data.offset;
			var duration = Vector2.Distance(_transform.localPosition, destination) / data.speed;

			// PlaceOnGround runs on every tween update, so the beetle follows the surface while it
			// runs; on completion the obstacle reports a pass exit.
			_chaseTween = _transform
				.DOLocalMove(destination, duration)
				.SetEase(data.curve)
				.OnUpdate(PlaceOnGround)
				.OnComplete(() => OnPassTrigger(ObstaclePassTriggerState.Exit));
		}

		private void DestroyTweens()
		{
			_flyTween.KillSafe();
			_chaseTween.KillSafe();
			_swingTween.KillSafe();
		}

		/// <summary>
		/// Vehicle-body contact fails and ends the pass; bumper or goat contact destroys the beetle
		/// without touching the pass state; other tags are ignored.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D other)
		{
			var hitType = GetHitType(other);

			switch (hitType)
			{
				case HitType.Unsafe:
					Vibrate();
					Explode();
					ExciteSnowface();
					_passTrigger.state = false;
					PassTriggerHelper.SetFailureIfRequired(ref _passState);
					OnPassTrigger(ObstaclePassTriggerState.Exit);
					break;
				case HitType.Safe:
					Explode();
					break;
			}
		}

		/// <summary>
		/// Snaps onto the surface when SurfaceHelper finds one and turns toward its normal.
		/// rotationSmoothing is the Lerp weight of the current rotation, so 0 aligns fully with the
		/// normal each update and 1 leaves the rotation unchanged. Nothing changes when no surface
		/// is found.
		/// </summary>
		private void PlaceOnGround()
		{
			RaycastHit2D hit;
			Vector2 position = _transform.position;

			if (SurfaceHelper.Sample(ref position, out hit))
			{
				var rotation = Quaternion.Lerp(
					Quaternion.FromToRotation(kVector2Up, hit.normal),
					_transform.rotation,
					_preset.rotationSmoothing
					);

				_transform.SetPositionAndRotation(position, rotation);
			}
		}

		/// <summary>
		/// The activeSelf check means the sleep-state reset runs only when the body is still
		/// active.
		/// </summary>
		private void DisableBody()
		{
			if (_body.activeSelf)
			{
				AnimatorUtility.PlayDefaults(_animator, kSleepStateHash);
				_body.SetActive(false);
			}
		}

		/// <summary>
		/// Turns off every damager and trigger and kills all tweens, so the beetle neither moves
		/// nor hurts after the burst.
		/// </summary>
		protected void Explode()
		{
			_chasingDamager.enabled = false;
			_chaseTrigger.state = false;
			_flyingDamager.enabled = false;
			_heroDamager.state = false;
			_particles.Play();
			_collapseAudio.Play();
			DestroyTweens();
			DisableBody();
		}

		/// <summary>
		/// While the chasing damager is enabled, the snowface fires only if the vehicle is not past
		/// the damager's right edge; e.g. with bounds max x at 50, a vehicle at 51 skips it. With
		/// that damager disabled it always fires.
		/// </summary>
		private void ExciteSnowface()
		{
			var isSnowfaceIsAvailable = true;

			if (_chasingDamager.enabled)
			{
				var maxChasingDamagerPositionX = _chasingDamager.bounds.max.x;
				var vehiclePositionX = _vehicle.transform.position.x;
				isSnowfaceIsAvailable = !(vehiclePositionX > maxChasingDamagerPositionX);
			}

			if (isSnowfaceIsAvailable)
			{
				_vehicle.ExciteSnowface(_snowfaceExciter);
			}
		}

		private void Vibrate()
		{
			if (null != _vibrationPreset)
			{
				VibrationHelper.Vibrate(_vibrationPreset);
			}
		}

		/// <summary>
		/// VehicleBody is checked first, so it wins over Bumper or Goat.
		/// </summary>
		private static HitType GetHitType(Component component)
		{
			if (component.CompareTag("VehicleBody"))
			{
				return HitType.Unsafe;
			}

			if (component.CompareTag("Bumper") || component.CompareTag("Goat"))
			{
				return HitType.Safe;
			}

			return HitType.None;
		}

		private struct SnowfaceExciter : ISnowfaceExciter
		{
			public SnowfaceType snowfaceType
			{
				get { return SnowfaceType.Bug; }
			}
		}

		private enum HitType
		{
			Unsafe, Safe, None
		}
	}
}
