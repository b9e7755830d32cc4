/*
 * Passes the repair-finished animation event to the callback supplied through Init.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class LND_CarAnimationController : MonoBehaviour
    {
        private System.Action _onRepairComplete;

        public void Init(System.Action onRepairComplete)
        {
            _onRepairComplete = onRepairComplete;
        }

        /// <summary>
        /// Invoked by name from an animation event rather than from code; before Init, no callback
        /// is stored.
        /// </summary>
        private void AnimEvent_RepairFinished()
        {
            _onRepairComplete.InvokeSafe();
        }
    }
}
