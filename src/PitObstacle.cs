/*
 * Pit obstacle that damages the vehicle and registers a failed pass when the vehicle body touches
 * its collider. Its renderer, damager, pass trigger and collider are all switched on in OnSpawn
 * and all switched off in OnPush. Subclasses supply only damagerType.
 */
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Attached to "PitObstacle".
/// </summary>
public abstract class PitObstacle : BaseUsualObstacle, IVehicleDamager
{
	#region Inspector

	[SerializeField]
	private SpriteRenderer			_sprite;
	[SerializeField]
	private PitDamager				_damager;
	[SerializeField]
	private AudioSource				_hitAudio;

	[SerializeField]
	private PredefinedSegmentGenerator _segmentGenerator;
	#endregion

	/// <summary>
	/// Taken from this GameObject in Awake, so it is set before any trigger callback or spawn can
	/// use it.
	/// </summary>
	private Collider2D			_collider;

	private const float kSpeedThresholdSqr = 0.01f;

	#region Properties

	public abstract DamagerType		damagerType { get; }
	public DamagerGroup				damagerGroup { get { return DamagerGroup.Single; } }
	public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
	public override float length { get { return _segmentGenerator.length; } }

	#endregion


	#region MonoBehaviour implementation

	protected override void Awake()
	{
		base.Awake();
		CaptureComponents();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// The collider switches itself off on the first vehicle body contact, so the failure and
		// the hit sound happen at most once per spawn.
		if (other.CompareTag("VehicleBody"))
		{
			_collider.enabled = false;
			PassTriggerHelper.SetFailureIfRequired(ref _passState);
			_hitAudio.Play();
		}
	}

	#endregion


	#region Public methods

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_damager.enabled = true;
		_sprite.enabled = true;
		_passTrigger.state = true;
		_collider.enabled = true;
	}

	public override void OnPush()
	{
		base.OnPush();
		_damager.enabled = false;
		_passTrigger.state = false;
		_collider.enabled = false;
		_sprite.enabled = false;
	}

	#endregion


	#region Private methods

	private void CaptureComponents()
	{
		_collider = GetComponent<Collider2D>();
	}

	#endregion


	#region IVehicleDamager implementation

	Transform IVehicleDamager.transform { get { return transform; } }

	#endregion
}
