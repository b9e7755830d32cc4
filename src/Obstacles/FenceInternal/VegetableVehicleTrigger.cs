/*
 * Reports trigger contacts to the callback from Init when the other collider is tagged as a
 * vehicle body, a tornado boss hit trigger or a goat. It looks up its collider on the same object
 * in Awake instead of using a serialized field.
 */
using System;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class VegetableVehicleTrigger : MonoBehaviour
{
	#region Fields
    private Collider2D _trigger = null;

    private Action _onHit = null;
	#endregion


	#region Properties
	public Collider2D trigger
	{
		get { return _trigger; }
	}

	public bool state
	{
		get { return _trigger.enabled; }
		set { _trigger.enabled = value; }
	}
	#endregion


	#region Methods
	private void Awake()
    {
        _trigger = GetComponent<Collider2D>();
    }

	public void Init(Action onHit)
	{
		_onHit = onHit;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (CanHit(other))
			_onHit.InvokeSafe();
	}

	private static bool CanHit(Component component)
	{
		return component.CompareTag("VehicleBody") 
			|| component.CompareTag("TornadoBossHitTrigger")
			|| (component.CompareTag("Goat"));
	}
	#endregion
}

}
