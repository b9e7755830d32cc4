/*
 * Serves the landing's cut-scene dialogue, chosen once from the persistent phase at
 * initialisation: the arrival dialogue, the fox unlock dialogue, or none. For the fox unlock it
 * listens to the choice popup; on an answer it stops the running dialogue, plays the yes or no
 * follow-up and clears the current dialogue when that finishes.
 */
using System.Collections;
using UnityEngine;
using SaveData = SlotBiomeData.PersistentBiomeData.ST.Landing;

namespace DALRITRO.Landings
{
    public class STL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] BaseDialogue _arrivalDialogue = default;
        [SerializeField] BaseDialogue _foxUnlockDialogue = default;
        [SerializeField] BaseDialogue _foxUnlockYesDialogue = default;
        [SerializeField] BaseDialogue _foxUnlockNoDialogue = default;
        [SerializeField] STL_ChoicePopup _choicePopup = default;

        public override bool isMaster
        {
            get
            {
                return true;
            }
        }

        private BaseDialogue _dialogue = default;
        private SaveData _save = null;

        protected override void InitInternal()
        {
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData()
        {
            _save = SM.I.activeSlot.persistentBiomeData.st.landing;
        }

        /// <summary>
        /// Offers nothing until unlocked, and null once a dialogue has finished, so each dialogue
        /// plays at most once per load.
        /// </summary>
        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked)
            {
                return null;
            }
            return _dialogue;
        }

        private void SetCurrentDialogue()
        {
            switch (_save.sceneState.value)
            {
                case STL_SceneState.Arrival:
                {
                    _dialogue = _arrivalDialogue;
                    break;
                }
                case STL_SceneState.FoxUnlock:
                {
                    _dialogue = _foxUnlockDialogue;
                    _choicePopup.onSelect += OnChoicePopupSelect;
                    break;
                }
                default:
                {
                    _dialogue = null;
                    break;
                }
            }
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
        }

        /// <summary>
        /// Unsubscribes first, so only the first answer counts, and stops the current playback
        /// before the follow-up starts.
        /// </summary>
        private void OnChoicePopupSelect(bool answer)
        {
            _choicePopup.onSelect -= OnChoicePopupSelect;
            _choicePopup.Close();
            _owner.player.Stop();
            _dialogue = (answer ? _foxUnlockYesDialogue : _foxUnlockNoDialogue);
            StartCoroutine(WaitForDialogueFinish());
        }

        private IEnumerator WaitForDialogueFinish()
        {
            _owner.player.Play(_dialogue);
            // The dialogue is cleared only after the player reports it has finished.
            yield return _owner.player.wait;
            OnDialogueFinished();
        }
    }
}
