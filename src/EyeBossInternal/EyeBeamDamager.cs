/*
 * Makes the eye beam a vehicle damager. The rigidbody's simulation is switched on and off with the
 * component's enabled state, while the public state property toggles only the collider. The first
 * contact with a collider tagged VehicleBody stops simulation and runs the Init callback, so a
 * beam reports at most one hit until it is enabled again.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace EyeBossInternal
{
public class EyeBeamDamager : MonoBehaviour, IVehicleDamager
{
	[SerializeField]
	private Rigidbody2D _rigidbody;
	[SerializeField]
	private Collider2D _collider;

	private Action _onVehicleHit;

	private void OnEnable()
	{
		stateInternal = true;
	}

	private void OnDisable()
	{
		stateInternal = false;
	}

	public DamagerType damagerType  	{ get { return DamagerType.EyeBeam; } }
	public DamagerGroup damagerGroup	{ get { return DamagerGroup.Single; } }

	/// <summary>
	/// Enable or disable collider
	/// </summary>
	public bool state
	{
		get{ return _collider.enabled; }
		set { _collider.enabled = value; }
	}

	private bool stateInternal
	{
		get{ return _rigidbody.simulated; }
		set { _rigidbody.simulated = value; }
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			stateInternal = false;
			_onVehicleHit.InvokeSafe();
		}
	}

	public void Init(Action onVehicleHit)
	{
		_onVehicleHit = onVehicleHit;
		// Simulation stays off after Init, so the beam cannot hit anything before the next
		// OnEnable.
		stateInternal = false;
	}

	Transform IVehicleDamager.transform
	{
		get { return transform; }
	}
}
}
