/*
 * Quicksand that sinks and traps the vehicle. When the vehicle body enters, the vehicle's target
 * speed factor and jump factor are tweened to zero, the camera is handed over, flying is blocked,
 * and a coroutine waits for the vehicle to stop and then arms the damager after failDelay. On exit
 * the speed factor tweens back to 1, the jump factor saved at entry is put back, the camera is
 * released, flying is allowed again and the stuck check is cancelled. A child vehicle trigger
 * reports every physics step the vehicle spends inside, and an invulnerable vehicle then gets a
 * solid surface instead of the sinking trigger.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Attached to "QuickSandObstacle".
/// </summary>
public class QuickSandObstacle : BaseUsualObstacle
{
	#region Inspector

	[SerializeField]
	private PredefinedSegmentGenerator	_segmentGenerator;
	[SerializeField]
	private QuickSandPreset				_preset;
	[SerializeField]
	private QuickSandDamager			_damager;
	[SerializeField]
	private QuickSandVehicleTrigger		_vehicleTrigger;
	[SerializeField]
	private Collider2D					_triggerCollider;
	[SerializeField]
	private Collider2D					_surfaceCollider;
	[SerializeField]
	private ParticleSystem				_particleSystem;
	[SerializeField]
	private AudioSource					_stuckAudio;

	#endregion

	private GameObject					_gameObject;
	private Coroutine					_stuckCoroutine;
	private Tween						_speedFactorTween;
	private Tween						_jumpFactorTween;
	/// <summary>
	/// Jump factor read on entry and written back on exit, because the exit kills the jump tween
	/// instead of reversing it.
	/// </summary>
	private float						_prevJumpFactor;

	#region Properties

	public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
	public override UsualObstacleType	type { get { return UsualObstacleType.QuickSand; } }

	#endregion

	#region MonoBehaviour implementation

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			var bodyTriggerController = other.GetComponent<BodyTriggerController>();
			if (null != bodyTriggerController)
			{
				var vehicle = bodyTriggerController.vehicle;
				var vehicleBody = vehicle.bodyRigidbody;
				// Killing the running tween first keeps an unfinished exit tween from fighting the
				// new slow-down when the vehicle re-enters quickly.
				_speedFactorTween.KillSafe();
				_speedFactorTween = DOTween.To(() => vehicle.targetSpeedFactor, (x) => vehicle.targetSpeedFactor = x, 0f, _preset.slowDownDuration);
				// Saved before the new tween starts; otherwise a re-entry would save a partly
				// reduced value and exit would restore that.
				_prevJumpFactor = vehicle.jumpFactor;
				_jumpFactorTween.KillSafe();
				_jumpFactorTween = DOTween.To(() => vehicle.jumpFactor, (x) => vehicle.jumpFactor = x, 0f, _preset.jumpDownDuration);
				vehicle.cameraController.SetVehicle(_preset.cameraFollowerInfluence, _preset.cameraFollowerInDuration);
				// The condition is read, edited and assigned back as a whole.
				var condition = vehicle.condition;
				condition.isFlyable = false;
				vehicle.condition = condition;
				// Only one stuck check runs at a time; a re-entry restarts it with the new body.
				this.StopCoroutineSafe(ref _stuckCoroutine);
				_stuckCoroutine = StartCoroutine(CheckStuckCoroutine(vehicleBody));
				PlayParticles(vehicle.transform.position.x);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			var bodyTriggerController = other.GetComponent<BodyTriggerController>();
			if (null != bodyTriggerController)
			{
				var vehicle = bodyTriggerController.vehicle;
				_speedFactorTween.KillSafe();
				_speedFactorTween = DOTween.To(() => vehicle.targetSpeedFactor, (x) => vehicle.targetSpeedFactor = x, 1f, _preset.speedUpDuration);
				_jumpFactorTween.KillSafe();
				// The jump factor is snapped back at once, while the speed factor recovers over
				// speedUpDuration.
				vehicle.jumpFactor = _prevJumpFactor;
				vehicle.cameraController.UnsetVehicle(_preset.cameraFollowerOutDuration);
				var condition = vehicle.condition;
				condition.isFlyable = true;
				vehicle.condition = condition;
				this.StopCoroutineSafe(ref _stuckCoroutine);
			}
		}
	}
	#endregion

	/// <summary>
	/// Particles are clamped to the trigger's horizontal bounds, e.g. bounds 10 to 20 and a vehicle
	/// at x 25 place them at x 20.
	/// </summary>
	private void PlayParticles(float vehiclePosX)
	{
		var min = _triggerCollider.bounds.min.x;
		var max = _triggerCollider.bounds.max.x;
		var posX = Mathf.Clamp(vehiclePosX, min, max);

		_particleSystem.transform.ReplaceX(posX);
		_particleSystem.Play();
		_stuckAudio.Play();
	}

	#region Public methods

	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_gameObject = gameObject;
		_vehicleTrigger.Init(OnVehicleTrigger);
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		// The damager starts off on every spawn; only CheckStuckCoroutine turns it on.
		_damager.state = false;
	}

	public override void OnPop()
	{
		base.OnPop();
		_gameObject.SetActive(true);
	}

	public override void OnPush()
	{
		base.OnPush();
		_gameObject.SetActive(false);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Samples the squared speed once per frame until it is at or below 0.001 (a speed of about
	/// 0.032), then waits failDelay seconds and arms the damager. The initial MaxValue is
	/// overwritten by the first sample.
	/// </summary>
	private IEnumerator CheckStuckCoroutine(Rigidbody2D vehicleBody)
	{
		var sqrSpeed = float.MaxValue;
		do
		{
			sqrSpeed = vehicleBody.velocity.sqrMagnitude;
			yield return null;
		}
		while (sqrSpeed > 0.001f)
			;
		yield return new WaitForSeconds(_preset.failDelay);
		_damager.state = true;
	}

	/// <summary>
	/// Runs every physics step while the vehicle stays in the vehicle trigger, so a change in
	/// invulnerability takes effect while the vehicle is still inside. Invulnerable: solid surface
	/// on, sinking trigger off. Otherwise the reverse.
	/// </summary>
	private void OnVehicleTrigger(BaseVehicleController vehicle)
	{
		var state = vehicle.isInvulnerable;
		_surfaceCollider.enabled = state;
		_triggerCollider.enabled = !state;
	}

	#endregion
}
