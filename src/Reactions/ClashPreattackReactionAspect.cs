/*
 * Plays a random dialogue from the container each time the clash controller raises its pre-attack
 * event. Init subscribes after the base setup and Clear unsubscribes, so the handler is attached
 * only between those two calls.
 */
using UnityEngine;

namespace Reactions 
{
    public class ClashPreattackReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private DDB.DDB_ClashController _clash;
        [SerializeField]
        private DialogueContainer _dialogues;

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

        private void OnPreAttack()
        {
            BaseDialogue dialogue = DialogueContainerHelper.GetRandomDialogue(_dialogues);
            // When the helper returns no dialogue from the container, nothing plays.
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            _clash.onPreAttack += OnPreAttack;
        }

        private void Unsubscribe()
        {
            _clash.onPreAttack -= OnPreAttack;
        }
    } 
}
