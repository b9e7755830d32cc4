/*
 * Rock built from rigidbody parts. OnInstantiate records each part's local pose, connects the
 * damager to OnVehicleHit and fetches the race manager's rock callback. The rock's own trigger
 * runs that callback when the vehicle body arrives. A vehicle hit marks the pass as failed and
 * shakes the parts in place, while Hit disarms the damager and throws the parts. OnPush puts the
 * parts back into their recorded pose, frozen and still, and deactivates the object.
 */
using System;
using DG.Tweening;
using Obstacles.RockInternal;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Attached to "RockObstacle".
/// </summary>
public class RockObstacle : BaseUsualObstacle
{
	private static readonly Vector2 kVector2Up = Vector2.up;
	private static readonly Vector2 kVector2One = Vector2.one;
	private static readonly Vector2 kVector2Zero = Vector2.zero;

	#region Inspector

	[SerializeField]
	private Collider2D				_trigger;
	[SerializeField]
	private Obstacles.RockInternal.RockDamager _damager;
	[SerializeField]
	private Rigidbody2D[]			_parts;
	[SerializeField]
	private RockPreset				_preset;
	[SerializeField]
	private BaseVibrationPreset		_vibrationPreset;
	[SerializeField]
	private ParticleSystem			_hitParticles;
	[SerializeField]
	private AudioSource				_vehicleHitAudio;

	#endregion

	private GameObject				_gameObject;

	private Transform[]				_partTransforms;
	private Vector3[]				_initialPartPositions;
	private Quaternion[]			_initialPartRotations;

	private Action					_onTriggerCallback;

	#region Properties

	public override UsualObstacleType type { get { return UsualObstacleType.Rock; } }

	#endregion


	#region MonoBehaviour implementation

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			// Disabled on the first vehicle body contact, so the callback runs at most once while
			// the trigger stays off.
			_trigger.enabled = false;
			_onTriggerCallback.InvokeSafe();
		}
	}
	#endregion


	#region Public methods

	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_gameObject = gameObject;

		_trigger.enabled = true;
		_damager.Init(OnVehicleHit);
		InitParts();
		InitOnTriggerCallback();
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_damager.state = true;
		_passTrigger.state = true;
		_gameObject.SetActive(true);
	}

	public override void OnPush()
	{
		base.OnPush();
		RestoreParts();
		_damager.state = false;
		_passTrigger.state = false;
		_gameObject.SetActive(false);
	}

	public void Hit()
	{
		_damager.state = false;
		_hitParticles.Play();
		_vehicleHitAudio.Play();
		ExplodeParts();
	}
	#endregion


	#region Private methods

	private void InitOnTriggerCallback()
	{
		// The callback is set only when the race manager is a WFR_Manager; with any other manager
		// it stays unset.
		var raceManager = UnitySemiSingleton<BaseRaceManager>.I as WFR_Manager;
		if(null != raceManager)
		{
			_onTriggerCallback = raceManager.eventController.onRockTriggerCallback;
		}
	}


	/// <summary>
	/// Captures the pose the parts have at instantiation. The three arrays share their indices with
	/// _parts and are what RestoreParts returns to.
	/// </summary>
	private void InitParts()
	{
		var count = _parts.Length;
		_partTransforms = new Transform[count];
		_initialPartPositions = new Vector3[count];
		_initialPartRotations = new Quaternion[count];
		for (int i = 0; i < count; i++)
		{
			var transform = _parts[i].transform;
			_initialPartPositions[i] = transform.localPosition;
			_initialPartRotations[i] = transform.localRotation;
			_partTransforms[i] = transform;
		}
	}

	private void RestoreParts()
	{
		for(int i = 0, count = _parts.Length; i < count; i++)
		{
			var rigidbody2D = _parts[i];
			var transform = _partTransforms[i];
			transform.localPosition = _initialPartPositions[i];
			transform.localRotation = _initialPartRotations[i];
			// Freezing both axes and rotation holds the restored parts still until ExplodeParts
			// removes all constraints. Zeroing the velocities clears motion left over from the
			// last throw.
			rigidbody2D.constraints =
						  RigidbodyConstraints2D.FreezePositionX
						| RigidbodyConstraints2D.FreezePositionY
						| RigidbodyConstraints2D.FreezeRotation;
			rigidbody2D.velocity = kVector2Zero;
			rigidbody2D.angularVelocity = 0f;
		}
	}

	private void ExplodeParts()
	{
		for (int i = 0, count = _parts.Length; i < count; i++)
		{
			var rigidbody2D = _parts[i];
			var mass = rigidbody2D.mass;
			// The impulse is mass times speed, so each part gains the same velocity,
			// partThrowSpeed along up rotated by partThrowAngle. For example, mass 2 and speed 5
			// give an impulse of 10 and a velocity change of 5. The torque is scaled by mass as
			// well.
			var forceVector = kVector2Up.Rotate(_preset.partThrowAngle) * _preset.partThrowSpeed * mass;
			var torque = _preset.partThrowTorque * mass;
			rigidbody2D.constraints = RigidbodyConstraints2D.None;
			rigidbody2D.AddForce(forceVector, ForceMode2D.Impulse);
			rigidbody2D.AddTorque(torque, ForceMode2D.Impulse);
		}
	}

	private void ShakeParts()
	{
		for (int i = 0, count = _partTransforms.Length; i < count; i++)
		{
			var transform = _partTransforms[i];
			// A random sign gives each part a strength of (a, a) or (-a, -a). With DOTween's shake
			// arguments this is randomness 90, no snapping, and fading out.
			var vector2 = kVector2One * _preset.partShakeAmplitude * RandomUtility.minusOneOrOne;
			transform.DOShakePosition(_preset.partShakeDuration, vector2, _preset.partShakeVibrato, 90f, false, true);
		}
	}

	/// <summary>
	/// Fired by the damager. The parts stay constrained and only shake, unlike in Hit.
	/// </summary>
	private void OnVehicleHit()
	{
		PassTriggerHelper.SetFailureIfRequired(ref _passState);
		_hitParticles.Play();
		_vehicleHitAudio.Play();
		ShakeParts();
	}
	#endregion
}
