/*
 * Exposes a goat trigger collider as a single-hit vehicle damager of type Goat, and forwards each
 * collider that enters it to the callback given to Init. The state property switches the collider
 * on and off.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

//================================================
namespace Obstacles.BigGoatInternal
{
	public class BigGoatDamagerTrigger : MonoBehaviour, IVehicleDamager
	{
		[SerializeField]
		private Collider2D _trigger = null;

		private Action<Collider2D> _onTrigger = null;

		//================================================

		public bool state
		{
			set { _trigger.enabled = value; }
			get { return _trigger.enabled; }
		}

		public DamagerType damagerType
		{
			get { return DamagerType.Goat; }
		}

		public DamagerGroup damagerGroup
		{
			get { return DamagerGroup.Single; }
		}

		Transform IVehicleDamager.transform
		{
			get { return transform; }
		}

		//================================================

		public void Init(Action<Collider2D> onTrigger)
		{
			_onTrigger = onTrigger;
		}

		//================================================
		private void OnTriggerEnter2D(Collider2D other)
		{
			// Every entering collider is passed on with no tag check, so the callback has to
			// decide what hit it.
			DelegateUtility.InvokeSafe(_onTrigger, other);
		}
	}
}
