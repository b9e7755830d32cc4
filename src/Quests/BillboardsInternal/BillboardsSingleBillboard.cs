/*
 * A billboard driven by animator triggers. Activate fires TurnOn when immediately is true and
 * Activate otherwise. OnPush resets the animator to its Off state before the base deactivates the
 * object.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.BillboardsInternal
{
    public class BillboardsSingleBillboard : BillboardsBaseBillboard
    {
        static private readonly int kOffStateHash = Animator.StringToHash("Off");
        static private readonly int kActivateTriggerHash = Animator.StringToHash("Activate");
        static private readonly int kTurnOnTriggerHash = Animator.StringToHash("TurnOn");


        public override void OnPush()
        {
            _animator.PlayDefaults(kOffStateHash);
            base.OnPush();
        }

        public override void Activate(bool immediately = false)
        {
            int hash = immediately ? kTurnOnTriggerHash : kActivateTriggerHash;
            _animator.SetTrigger(hash);
        }
    }
}
