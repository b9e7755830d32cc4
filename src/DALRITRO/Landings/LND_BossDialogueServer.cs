/*
 * Master server that, while unlocked, not yet complete and in the proper scene state, installs its
 * own bubble in the manager's left clue slot. The dialogue itself starts only when that clue
 * hides, through OnClueSkipped. Finishing the dialogue sets dialogueComplete, which stops the clue
 * from being offered again.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public abstract class LND_BossDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _dialogue;
        [SerializeField] private ClueSpeechBubble _clue;
    
        protected abstract bool properSceneState { get; }
        protected abstract bool dialogueComplete { get; set; }

        public override bool isMaster => true;

        public override BaseDialogue GetDialogue()
        {
            if (_isUnlocked && !dialogueComplete && properSceneState)
            {
                ShowClue();
            }

            // Always null, so the manager's polling loop never plays this dialogue directly; the
            // clue's hide event starts it.
            return null;
        }
    
        public override void Release()
        {
            HideClue();
        }

        private void ShowClue()
        {
            if (isLeftClueShown)
            {
                return;
            }

            _owner.clue.left = _clue;
            // Subscribing before Show means any hide after showing, including a player skip,
            // triggers the dialogue.
            _clue.onHide += OnClueSkipped;
            _clue.Show();
        }

        private void HideClue()
        {
            if (_clue.isShown)
            {
                // Unsubscribing before Hide(false) means any onHide raised by this hide does not
                // start the dialogue.
                _clue.onHide -= OnClueSkipped;
                _clue.Hide(false);
            }
        }

        protected virtual void OnClueSkipped()
        {
            _clue.onHide -= OnClueSkipped;

            _owner.PlayDialogue(_dialogue, this);
        }

        public override void OnDialogueFinished()
        {
            dialogueComplete = true;
        }
    }
}
