/*
 * Reaction aspect that plays a random miss line when the bear boss miss detector raises onMiss.
 * Init subscribes and Clear unsubscribes, so the detector must be assigned before Init. A line is
 * played only if the helper returns one, and then it still passes the base activity check and
 * silence roll.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Reactions
{
    public class BearBossMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private GFB_BearBossMissDetector _missDetector;
        [SerializeField]
        private DialogueContainer _missDialogues;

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

        void OnMiss()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_missDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _missDetector.onMiss += OnMiss;
        }
        void Unsubscribe()
        {
            _missDetector.onMiss -= OnMiss;
        }
    }
}
