/*
 * Runs an Animator alongside the base rising box life cycle. The IsActive bool is set on spawn and
 * cleared after the explosion. The Rise trigger is fired before the base rise. On push, the
 * animator is put back to its Inactive defaults so a pooled instance starts clean.
 */
using TravelBook;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Attached to "RisingBoxObstacle".
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class RisingBoxObstacle : BaseRisingBoxObstacle, IVehicleDamager
{
	#region Inspector

	[SerializeField]
	private Animator		_animator;

	#endregion

	private static readonly int kDefaultStateHash = Animator.StringToHash("Inactive");
	private static readonly int kIsActiveBoolHash = Animator.StringToHash("IsActive");
	private static readonly int kRiseTriggerHash = Animator.StringToHash("Rise");

	public override void OnPush()
	{
		// The reset comes before the base push handling.
		_animator.PlayDefaults(kDefaultStateHash);
		base.OnPush();
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_animator.SetBool(kIsActiveBoolHash, true);
	}

	protected override void Explode()
	{
		base.Explode();
		_animator.SetBool(kIsActiveBoolHash, false);
	}
	
	protected override void Rise()
	{
		_animator.SetTrigger(kRiseTriggerHash);
		base.Rise();
	}

	#region IVehicleDamager implementation

	Transform IVehicleDamager.transform { get { return transform; } }

	#endregion
}
