/*
 * Keeps the repair box's state in the base _state field and switches the header object with it.
 * The header is active only in Go, and hidden in both Wait and Repair.
 */
using UnityEngine;

namespace DALRITRO.Landings {
    public class DDL_RepairBox : LND_BaseRepairBox {
        [SerializeField] private GameObject _goHeader;

        /// <summary>
        /// Any value not listed leaves both _state and the header unchanged.
        /// </summary>
        public override void SetState(LND_RepairBoxState state) {
            switch (state) {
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

        private void OnWait() {
            _state = LND_RepairBoxState.Wait;
            _goHeader.SetActive(false);
        }

        private void OnRepair() {
            _state = LND_RepairBoxState.Repair;
            _goHeader.SetActive(false);
        }

        private void OnGo() {
            _state = LND_RepairBoxState.Go;
            _goHeader.SetActive(true);
        }
    }
}
