/*
 * Drives a repair box between Wait, Repair and Go. Init picks the starting state from the saved
 * car-repair flag, and subclasses show each state in SetState. After Init the box follows the car
 * manager's broken and repaired events until it is destroyed. Pressing it raises the static
 * onTrigger event.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public abstract class LND_BaseRepairBox : MonoBehaviour
	{
		public static event Action onTrigger;

		[SerializeField] private KickableMaster _kickable;

		/// <summary>
		/// Subclasses write this inside SetState; the base class only reads it to decide whether
		/// the kickable is locked.
		/// </summary>
		protected LND_RepairBoxState _state;

		protected void OnDestroy()
		{
			Unsubscribe();
		}

		public void Init()
		{
			var isCarRepaired = UnityAutoSingleton<SaveManager>.I.activeSlot
			                                                            .isCarRepaired;
			
			Init(isCarRepaired
				? LND_RepairBoxState.Go
				: LND_RepairBoxState.Repair);
		}

		public void Init(LND_RepairBoxState state)
		{
			SetState(state);
			SetKickableState();
			Subscribe();
		}

		public void OnPress()
		{
			onTrigger.InvokeSafe();
		}

		private void SetKickableState()
		{
			_kickable.Init();

			// Depends on enum order: any state declared before Repair locks the kickable.
			if(_state < LND_RepairBoxState.Repair)
			{
				_kickable.Lock();
				return;
			}

			_kickable.Unlock();
		}

		private void OnCarBroken()
		{
			SetState(LND_RepairBoxState.Repair);
			_kickable.Unlock();
		}

		/// <summary>
		/// Repair only changes the look; the kickable stays unlocked.
		/// </summary>
		private void OnCarRepair()
		{
			SetState(LND_RepairBoxState.Go);
		}

		private void Subscribe()
		{
			LND_CarManager.onBroken += OnCarBroken;
			LND_CarManager.onRepair += OnCarRepair;
		}

		private void Unsubscribe()
		{
			LND_CarManager.onBroken -= OnCarBroken;
			LND_CarManager.onRepair -= OnCarRepair;
		}

		public abstract void SetState(LND_RepairBoxState state);
	}
}
