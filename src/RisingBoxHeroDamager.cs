/*
 * Damager whose state is its trigger's enabled flag. When a vehicle body enters, it runs the
 * action supplied through Init, leaving the reaction and the toggling of state to its owner.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class RisingBoxHeroDamager : MonoBehaviour, IVehicleDamager
{
	#region Inspector

	[SerializeField]
	private Collider2D			_trigger;

	#endregion

	private Action				_onVehicleDamage;

	public Collider2D			trigger { get { return _trigger; } }
	public bool					state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }
	public DamagerType			damagerType { get { return DamagerType.RisingBoxHero; } }
	public DamagerGroup			damagerGroup { get { return DamagerGroup.Single; } }

	/// <summary>
	/// Only stores the callback and leaves the trigger's enabled state unchanged.
	/// </summary>
	public void		Init(Action onVehicleDamage)
	{
		_onVehicleDamage = onVehicleDamage;
	}

	#region MonoBehaviour implementation

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			_onVehicleDamage.InvokeSafe();
		}
	}
	#endregion

	#region IVehicleDamager implementation

	Transform IVehicleDamager.transform { get { return transform; } }

	#endregion
}
