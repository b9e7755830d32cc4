/*
 * Plays a random far-miss dialogue whenever the static HatQuest.onFarMiss event fires; it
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
    public class HatFarMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private DialogueContainer _farMissDialogues;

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

        void OnFarMiss()
        {
            var dialogue = GetRandomDialogue(_farMissDialogues);
            // Skips playing when the container returns no dialogue.
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            HatQuest.onFarMiss += OnFarMiss;
        }

        private void Unsubscribe()
        {
            HatQuest.onFarMiss -= OnFarMiss;
        }
    } 
}
