/*
 * Chooses the dialogue offered at the repair box before, during and after the car restore. Repair
 * box triggers and the kit's restore event each stage a dialogue together with the state to save
 * once it ends. OnDialogueFinished then clears the dialogue and writes that state into the landing
 * save, so progress advances only when a dialogue is finished.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_CarRestoreDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private DDL_CarRestoreKit _kit;
        [SerializeField] private BaseDialogue _initDialogue;
        [SerializeField] private BaseDialogue _repeatDialogue;
        [SerializeField] private BaseDialogue _completeDialogue;

        private DDL_CarDialogueState _stateOnDialogueFinish;
        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.DD.Landing _save;


        public override bool isMaster => true;
        public override BaseDialogue GetDialogue() => _isUnlocked ? _dialogue : null;


        protected override void InitInternal()
        {
            base.InitInternal();
            _save = UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.dd.landing;
            // Any car but Ghost skips the sequence: Complete matches no case in
            // OnRepairBoxTriggered, so triggers stage nothing.
            if (UnityAutoSingleton<CarManager>.I.carName != CarName.Ghost)
            {
                _save.carDialogueState = DDL_CarDialogueState.Complete;
            }
        }

        private void SetDialogue(BaseDialogue dialogue, DDL_CarDialogueState stateOnFinish)
        {
            _stateOnDialogueFinish = stateOnFinish;
            _dialogue = dialogue;
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
            _save.carDialogueState = _stateOnDialogueFinish;
        }


        private void OnRepairBoxTriggered()
        {
            // Once the car is restored, triggers return early and leave any staged dialogue as it
            // is.
            if (_save.carRestored) { return; }

            // Init stages the first dialogue and moves on to Repeat, Repeat stages the repeat
            // dialogue again, and Complete stages nothing. If the init dialogue is staged but
            // never finished, the saved state stays Init and the next trigger stages it again.
            switch (_save.carDialogueState)
            {
                case DDL_CarDialogueState.Init:
                    SetDialogue(_initDialogue, DDL_CarDialogueState.Repeat);
                    break;

                case DDL_CarDialogueState.Repeat:
                    SetDialogue(_repeatDialogue, DDL_CarDialogueState.Repeat);
                    break;
            }
        }

        private void OnRestoreComplete() => SetDialogue(_completeDialogue, DDL_CarDialogueState.Complete);


        protected override void Subscribe()
        {
            base.Subscribe();
            // onTrigger is static, so the matching removal in Unsubscribe is what stops the event
            // from still calling this instance.
            LND_BaseRepairBox.onTrigger += OnRepairBoxTriggered;
            _kit.onRestoreComplete += OnRestoreComplete;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggered;
            if (_kit != null) { _kit.onRestoreComplete -= OnRestoreComplete; }
        }
    }
}
