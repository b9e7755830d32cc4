/*
 * Reaction aspect that plays a random no-hit line when the eye boss raises onBeamMiss, subscribing
 * in Init and unsubscribing in Clear. A line is played only if the helper returns one, and it
 * still has to pass the base activity check and silence roll.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using Reactions;

namespace Reactions
{
    public class EyeMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private EyeBoss _eyeBoss;
        [SerializeField]
        private DialogueContainer _noHitDialogues;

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

        void OnNoHit()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_noHitDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _eyeBoss.onBeamMiss += OnNoHit;
        }
        void Unsubscribe()
        {
            _eyeBoss.onBeamMiss -= OnNoHit;
        }
    }
}
