/*
 * Reaction aspect that listens to the bear boss and plays a random payback line when the boss is
 * hit and a random return line when it returns. Both handlers are attached in Init and removed in
 * Clear, so the boss reference must be set before Init. Each pick is skipped when no dialogue
 * comes back, and otherwise it goes through the base Play with its activity and silence checks.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using Reactions;

namespace Reactions
{
    public class BearBossReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private GFB_BearBoss _bearBoss;

        [SerializeField]
        private DialogueContainer _bossPaybackDialogues;
        [SerializeField]
        private DialogueContainer _bossReturnDialogues;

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

        void OnPayback()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_bossPaybackDialogues);
            if (dialoque)
            { Play(dialoque); }
        }
        void OnReturn()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_bossReturnDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _bearBoss.onHit += OnPayback;
            _bearBoss.onReturn += OnReturn;
        }
        void Unsubscribe()
        {
            _bearBoss.onHit -= OnPayback;
            _bearBoss.onReturn -= OnReturn;
        }
    }
}
