/*
 * Collider-based damager for the tornado chase. The collider is off after Init and is toggled
 * through state. Each trigger contact calls the Init callback with true for a collider tagged
 * VehicleBody or false for one tagged Bumper.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace TornadoBossInternal
{
public class TornadoChaseDamager : MonoBehaviour, IVehicleDamager
{
	[SerializeField]
	private Collider2D _collider;

	private Action<bool> _onHit;

	public DamagerType damagerType	{ get { return DamagerType.TornadoChase; } }
	public DamagerGroup damagerGroup	{ get { return DamagerGroup.Single; } }

	public bool state
	{
		get { return _collider.enabled; }
		set { _collider.enabled = value; }
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			_onHit.InvokeSafe(true);
		}
		else if (other.CompareTag("Bumper"))
		{
			_onHit.InvokeSafe(false);
		}
	}

	public void Init(Action<bool> onHit)
	{
		_onHit = onHit;
		state = false;
	}

	Transform IVehicleDamager.transform
	{
		get { return transform; }
	}
}
}
