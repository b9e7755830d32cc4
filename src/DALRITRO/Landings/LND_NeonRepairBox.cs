/*
 * Animated repair box: each state plays the Animator state of the same name and records the state
 * in the base class field.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_NeonRepairBox : LND_BaseRepairBox
	{
		[SerializeField] private Animator _animator;

		/// <summary>
		/// The hashes are computed once for the type, so SetState does not hash strings on every
		/// call.
		/// </summary>
		private static readonly int kWaitStateHash = Animator.StringToHash("Wait");
		private static readonly int kRepairStateHash = Animator.StringToHash("Repair");
		private static readonly int kGoStateHash = Animator.StringToHash("Go");

		public override void SetState(LND_RepairBoxState state)
		{
			// Other values play nothing and keep the previous state.
			switch(state)
			{
				case LND_RepairBoxState.Wait:
					OnWait();
					break;
				case LND_RepairBoxState.Repair:
					OnRepair();
					break;
				case LND_RepairBoxState.Go:
					OnGo();
					break;
			}
		}

		private void OnWait()
		{
			_state = LND_RepairBoxState.Wait;
			_animator.Play(kWaitStateHash);
		}

		private void OnRepair()
		{
			_state = LND_RepairBoxState.Repair;
			_animator.Play(kRepairStateHash);
		}

		private void OnGo()
		{
			_state = LND_RepairBoxState.Go;
			_animator.Play(kGoStateHash);
		}
	}
}
