/*
 * Master server that offers one pet-related quest dialogue until that pet is unlocked. At Init it
 * reads the main quest of the last race. If the pet is still locked and the subclass reports a
 * dialogue for that quest, it looks the dialogue up in its container. While unlocked and a
 * dialogue is pending, it installs its bubble in the right clue slot; when that clue hides, the
 * dialogue is marked complete for the quest and handed to the manager. Unlocking the pet completes
 * all dialogues and drops the pending one. Subclasses own the availability and completion
 * bookkeeping.
 */
using Statistics;
using UnityEngine;

namespace DALRITRO.Landings
{
    public abstract class LND_PetQuestDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private PetNameStableEnum _petName;
        [SerializeField] private ClueSpeechBubble _clue;
        [SerializeField] private QuestDialogueContainer _questDialogueContainer;
        
        private bool _isOwningClue;
        private QuestName _lastQuestName;
        private BaseDialogue _dialogue;
        
        public override bool isMaster => true;
        protected bool isPetUnlocked => PetManager.I.IsAvailable(_petName.value);

        protected abstract bool IsDialogueAvailable(QuestName questName);
        protected abstract void SelectDialogue(QuestName questName);
        protected abstract void CompleteDialogue(QuestName questName);
        protected abstract void CompleteAllDialogues();
        protected abstract void CancelSelectedDialogues();
        
        protected override void InitInternal()
        {
            base.InitInternal();
            
            CaptureLastQuestName();
            // The quest name must be captured first, because the selection reads it.
            SelectPetDialogue();
        }

        private void CaptureLastQuestName()
        {
            _lastQuestName = StatisticsManager.I.lastRaceMainQuestName;
        }

        private void SelectPetDialogue()
        {
            if (isPetUnlocked)
            {
                // No dialogue is prepared once the pet is already available.
                return;
            }

            if (!IsDialogueAvailable(_lastQuestName))
            {
                return;
            }

            // If the method returned earlier, _dialogue stays null, and ShowClue never claims the
            // slot.
            _questDialogueContainer.TryGet(_lastQuestName, ref _dialogue);
        }
        
        public override void Release()
        {
            HideClue();
        }
        
        public override BaseDialogue GetDialogue()
        {
            if (_isUnlocked)
            {
                ShowClue();
            }
            // Always null; the dialogue starts only when the clue hides.
            return null;
        }

        private void ShowClue()
        {
            // Does nothing with no pending dialogue or when a bubble is already showing in the
            // right slot.
            if (null == _dialogue || isRightClueShown)
            {
                return;
            }
            
            _isOwningClue = true;
            
            _owner.clue.right = _clue;
            _clue.onHide += OnClueSkipped;
            _clue.Show();
            // Any earlier selection is cancelled before the current quest's dialogue is selected,
            // and this happens on every show.
            CancelSelectedDialogues();
            SelectDialogue(_lastQuestName);
        }

        private void HideClue()
        {
            // The flag stops Release from hiding a bubble this server never showed, and it is
            // cleared before hiding.
            if (_isOwningClue)
            {
                _isOwningClue = false;
             
                _clue.onHide -= OnClueSkipped;
                _clue.Hide(false);
            }
        }

        private void OnClueSkipped()
        {
            _isOwningClue = false;
            _clue.onHide -= OnClueSkipped;

            // Completion is recorded before the play request, whether or not the manager accepts
            // it.
            CompleteDialogue(_lastQuestName);
            _owner.PlayDialogue(_dialogue, this);
        }

        public override void OnDialogueFinished()
        {
            // Clearing the dialogue keeps the clue from being offered again.
            _dialogue = null;
        }

        private void OnPetUnlocked(Pet pet)
        {
            // Reacts only to this server's own pet.
            if (_petName.value == pet.petName)
            {
                CompleteAllDialogues();
                _dialogue = null;
            }
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            PetManager.onPetUnlocked += OnPetUnlocked;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            PetManager.onPetUnlocked -= OnPetUnlocked;
        }
    }
}
