using UnityEngine;

/// <summary>
/// Anything that can hurt the vehicle: what kind of damager it is, how its hits are grouped, and
/// where it stands.
/// </summary>
public interface IVehicleDamager
{
	DamagerType		damagerType { get; }
	DamagerGroup	damagerGroup { get; }
	Transform		transform { get; }
}
