/*
 * Reaction aspect that plays a random line from one of two containers, depending on whether the
 * giant boss raises onTongue or onCunning. Both handlers are attached in Init and removed in
 * Clear, so the boss reference must be assigned before Init. A pick is skipped when no dialogue
 * comes back, and otherwise it goes through the base Play with its activity and silence checks.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using Reactions;

namespace Reactions
{
    public class GiantPreattackReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private GiantBoss _giantBoss;

        [SerializeField]
        private DialogueContainer _tongueDialogues;
        [SerializeField]
        private DialogueContainer _cunningDialogues;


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

        void OnTongue()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_tongueDialogues);
            if (dialoque)
            { Play(dialoque); }
        }
        void OnCunning()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_cunningDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _giantBoss.onTongue += OnTongue;
            _giantBoss.onCunning += OnCunning;
        }
        void Unsubscribe()
        {
            _giantBoss.onTongue -= OnTongue;
            _giantBoss.onCunning -= OnCunning;
        }
    }
}
