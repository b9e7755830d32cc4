/*
 * Same waiting pattern for pause triggers: construction subscribes to the static onEnter event,
 * the first firing ends the wait, and Dispose unsubscribes.
 */
using UnityEngine;
using System;


namespace Tutorial
{
    public class WaitPauseTrigger : CustomYieldInstruction, IDisposable
    {
        private bool _isTriggered;


        public WaitPauseTrigger()
        {
            BaseTutorialVehicleTrigger<TutorialPauseVehicleTrigger>.onEnter += OnTrigger;
        }

        public void Dispose()
        {
            BaseTutorialVehicleTrigger<TutorialPauseVehicleTrigger>.onEnter -= OnTrigger;
        }

        /// <summary>
        /// The flag is never reset, so once triggered the instruction stays finished.
        /// </summary>
        private void OnTrigger()
        {
            _isTriggered = true;
        }

        public override bool keepWaiting { get { return false == _isTriggered; } }
    }
}
