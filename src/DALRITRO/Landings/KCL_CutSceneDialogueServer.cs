/*
 * Serves the landing's cutscene dialogue. On init it reads the persistent landing save and offers
 * the arrival dialogue only while the scene state is Arrival. When the XO board reports a player
 * win, it switches to the robot-unlock dialogue and plays it at once through the owner. Finishing
 * any dialogue clears the current one.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _arrivalDialogue;
        [SerializeField] private BaseDialogue _robotUnlockDialogue;
        [SerializeField] private KCL_XOBoardManager _xo;
        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.KC.Landing _save;
        
        public override bool isMaster => true;

        protected override void InitInternal()
        {
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData()
        {
            _save = SaveManager.I.activeSlot.persistentBiomeData.kc.landing;
        }

        public override BaseDialogue GetDialogue()
        {
            // Returns null while locked, and after a dialogue finishes until the next XO win.
            return _isUnlocked ? _dialogue : null;
        }

        private void SetCurrentDialogue()
        {
            var sceneState = _save.sceneState.value;

            switch (sceneState)
            {
                case KCL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                default:
                    _dialogue = null;
                    break;
            }
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
        }

        private void OnRobotUnlock()
        {
            _dialogue = _robotUnlockDialogue;
            _owner.PlayDialogue(_dialogue, this, true, true);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _xo.onPlayerWin += OnRobotUnlock;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            // Guarded because the board can be destroyed before this server unsubscribes.
            if (null != _xo)
            {
                _xo.onPlayerWin -= OnRobotUnlock;
            }
        }
    }
}
