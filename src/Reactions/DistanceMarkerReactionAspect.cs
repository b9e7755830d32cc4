/*
 * Reacts to every distance marker passed by picking a dialogue keyed by how many markers are left
 * out of the total. The event is static, so it fires for all markers. Clear must remove the
 * handler, or the event keeps a reference to this aspect.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class DistanceMarkerReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private CountDialogueContainer _doneCountDialogues;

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

        private BaseDialogue GetRandomCountDialogue(int index, int total)
        {
            CountDialogueContainer.RemainCountData data = new CountDialogueContainer.RemainCountData()
            {
                remain = total - index - 1,
                total = total
            };

            BaseDialogue result = null;

            BaseDialogue[] dialogues = null;
            // A count with no entry, or an empty entry, returns null and nothing plays.
            if (_doneCountDialogues.TryGet(data, out dialogues) && dialogues.Length > 0)
            {
                result = dialogues.Random();
            }

            return result;
        }

        private void OnMarkerPass(int index, int total, float actualDistance)
        {

            BaseDialogue dialogue = GetRandomCountDialogue(index, total);
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            BaseDistanceMarker.onPass += OnMarkerPass;
        }

        private void Unsubscribe()
        {
            BaseDistanceMarker.onPass -= OnMarkerPass;
        }
    } 
}
