/*
 * Reacts whenever any modificator is used by playing a random line filed under that modificator's
 * name. The event is static on BaseModificator, so the aspect hears uses from every modificator
 * instance. Clear must unsubscribe to drop the reference the event holds.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class ModificatorReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        protected ModificatorDialogueContainer _modificatorDialogues;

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

        private BaseDialogue GetRandomModificatorDialogue(ModificatorName modificator)
        {
            BaseDialogue result = null;

            BaseDialogue[] dialogues = null;
            // Returns null when the name has no entry or its entry is empty, and the caller then
            // plays nothing.
            if (_modificatorDialogues.TryGet(modificator, out dialogues) && dialogues.Length > 0)
            {
                result = dialogues.Random();
            }

            return result;
        }

        private void OnModificatorUse(ModificatorName modificator)
        {
            BaseDialogue dialogue = GetRandomModificatorDialogue(modificator);
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            BaseModificator.onAnyUse += OnModificatorUse;
        }

        private void Unsubscribe()
        {
            BaseModificator.onAnyUse -= OnModificatorUse;
        }
    } 
}
