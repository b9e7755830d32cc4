/*
 * Plays a random close-miss dialogue whenever the static HatQuest.onCloseMiss event fires; it
 * subscribes in Init and unsubscribes in Clear, and the two must stay paired since a static event
 * keeps its handlers alive.
 */
using BitStrap;
using DALRITRO.Utilities;
using Dialogues;
using UnityEngine;
using Quests;

namespace Reactions
{
    public class HatCloseMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private DialogueContainer _closeMissDialogues;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);
            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();
            Unsubscribe();
        }

        void OnCloseMiss()
        {
            var dialogue = GetRandomDialogue(_closeMissDialogues);
            // Skips playing when the container returns no dialogue.
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            HatQuest.onCloseMiss += OnCloseMiss;
        }

        private void Unsubscribe()
        {
            HatQuest.onCloseMiss -= OnCloseMiss;
        }
    } 
}
