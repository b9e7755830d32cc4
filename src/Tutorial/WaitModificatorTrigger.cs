/*
 * Yield instruction that keeps a coroutine waiting until any modificator vehicle trigger raises
 * its static onEnter event after construction.
 */
using UnityEngine;
using System;


namespace Tutorial
{
    public class WaitModificatorTrigger : CustomYieldInstruction, IDisposable
    {
        private bool _isTriggered;
        
        
        public WaitModificatorTrigger()
        {
            BaseTutorialVehicleTrigger<TutorialModificatorVehicleTrigger>.onEnter += OnTrigger;
        }

        /// <summary>
        /// Dispose must be called to leave the static event, which otherwise keeps this object
        /// referenced.
        /// </summary>
        public void Dispose()
        {
            BaseTutorialVehicleTrigger<TutorialModificatorVehicleTrigger>.onEnter -= OnTrigger;
        }

        private void OnTrigger()
        {
            _isTriggered = true;
        }
        
        public override bool keepWaiting { get { return false == _isTriggered; } }
    }
}
