/*
 * Shows a clue speech bubble for the ferret-unlock dialogue, and plays that dialogue once the clue
 * is hidden. GetDialogue never returns a dialogue. It shows the clue in the owner's right slot
 * only when all of these hold: the server is unlocked and not yet completed, the scene state at
 * init was WestChest or BrokenBridge, the ferret is not yet available, and the mirage deer flag is
 * set. Hiding the clue calls OnClueSkipped, which hands the dialogue to the owner to play.
 * Finishing the dialogue marks this instance completed.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class GFL_FerretUnlockDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _dialogue;
        [SerializeField] private ClueSpeechBubble _clue;

        private bool _isCompleted;
        /// <summary>
        /// This flag is sampled once at init, so later scene-state changes in the same scene do not
        /// affect GetDialogue.
        /// </summary>
        private bool _isProperSceneStateOnInit;
        /// <summary>
        /// This is true only between ShowClue and the hide that follows it; it tells Release
        /// whether this server's clue needs hiding.
        /// </summary>
        private bool _isOwningClue;

        private MirageStorage _mirageStorage;
        private SlotBiomeData.PersistentBiomeData.GF.Landing _landingStorage;
        
        public override bool isMaster => true;
        private bool ferretUnlocked => PetManager.I.IsAvailable(PetName.Ferret);
        /// <summary>
        /// The deer mirage flag from the save slot is required before the clue can appear.
        /// </summary>
        private bool mirage => _mirageStorage.deer;

        protected override void InitInternal()
        {
            CaptureSaveData();
            _isProperSceneStateOnInit = IsProperSceneState();
        }

        private void CaptureSaveData()
        {
            SaveSlot slot = SaveManager.I.activeSlot;
            _mirageStorage = slot.mirageStorage;
            _landingStorage = slot.persistentBiomeData.gf.landing;
        }

        public override void Release()
        {
            HideClue();
        }

        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked)
            {
                return null;
            }
            if (_isCompleted)
            {
                return null;
            }
            if (!_isProperSceneStateOnInit)
            {
                return null;
            }
            // Once the ferret is available, the clue is never offered again.
            if (ferretUnlocked)
            {
                return null;
            }
            if (!mirage)
            {
                return null;
            }
            // Null is returned even here. The dialogue starts later, from OnClueSkipped, after the
            // clue is hidden.
            ShowClue();
            return null;
        }

        private bool IsProperSceneState()
        {
            var state = _landingStorage.sceneState.value;
            // Only WestChest and BrokenBridge qualify; every other state returns false.
            switch (state)
            {
                case GFL_SceneState.WestChest:
                case GFL_SceneState.BrokenBridge:
                    return true;
            }
            return false;
        }

        private void ShowClue()
        {
            // When isRightClueShown is already true, nothing is shown or subscribed, and ownership
            // is not taken.
            if (isRightClueShown)
            {
                return;
            }
            _isOwningClue = true;
            _owner.clue.right = _clue;
            // The handler is subscribed before Show, so any hide that follows reaches
            // OnClueSkipped unless HideClue runs first.
            _clue.onHide += OnClueSkipped;
            _clue.Show();
        }

        private void HideClue()
        {
            if (_isOwningClue)
            {
                _isOwningClue = false;
                // The handler is removed before hiding, so a hide caused by Release does not start
                // the dialogue through OnClueSkipped.
                _clue.onHide -= OnClueSkipped;
                _clue.Hide(false);
            }
        }

        private void OnClueSkipped()
        {
            // Ownership is cleared and the handler removed first, so a later Release does not hide
            // the clue again and the dialogue is started only once.
            _isOwningClue = false;
            _clue.onHide -= OnClueSkipped;
            _owner.PlayDialogue(_dialogue, this, true, true);
        }
        
        public override void OnDialogueFinished()
        {
            // The flag lives on this instance, so a freshly initialized server can offer the clue
            // again.
            _isCompleted = true;
        }
    }
}
