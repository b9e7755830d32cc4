/*
 * Plays a random pre-attack line each time the final boss crow raises its pre-attack event. Init
 * subscribes and Clear unsubscribes. When the helper finds no dialogue in the container, nothing
 * plays.
 */
using UnityEngine;

namespace Reactions 
{
    public class FinalBossPreattackReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private ALDAREX.ALDAREX_Crow _crow;
        [SerializeField]
        private DialogueContainer _preAttackDialogues;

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

        private void OnBossPreAttack()
        {
            BaseDialogue dialogue = DialogueContainerHelper.GetRandomDialogue(_preAttackDialogues);
            if (dialogue)
            {
                Play(dialogue);
            }
        }

        private void Subscribe()
        {
            // The crow reference is not checked here, so it has to be assigned in the inspector
            // before Init.
            _crow.onPreAttack += OnBossPreAttack;
        }

        private void Unsubscribe()
        {
            _crow.onPreAttack -= OnBossPreAttack;
        }
    } 
}
