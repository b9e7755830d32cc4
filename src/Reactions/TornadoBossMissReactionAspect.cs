/*
 * Reaction aspect that plays a random miss line for two tornado boss parts: the chaser's onMiss
 * uses the chase container, and the sucker's onMiss uses the suction container. Init attaches both
 * handlers and Clear removes both, so the chaser and the sucker must both be set before Init. A
 * pick that yields no dialogue is skipped, and otherwise Play applies the base activity check and
 * silence roll.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;
using Reactions;

namespace Reactions
{
    public class TornadoBossMissReactionAspect : BaseReactionAspect
    {
        [Header("Chase")]
        [SerializeField]
        private TornadoBossInternal.TornadoChaser _chaser;

        [SerializeField]
        private DialogueContainer _chaseMissDialogues;

        [Header("Suction")]
        [SerializeField]
        private TornadoBossInternal.TornadoSucker _sucker;

        [SerializeField]
        private DialogueContainer _suctionMissDialogues;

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

        void OnChaseMiss()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_chaseMissDialogues);
            if (dialoque)
            { Play(dialoque); }
        }
        void OnSuctionMiss()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_suctionMissDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _chaser.onMiss += OnChaseMiss;
            _sucker.onMiss += OnSuctionMiss;
        }
        void Unsubscribe()
        {
            _chaser.onMiss -= OnChaseMiss;
            _sucker.onMiss -= OnSuctionMiss;
        }
    }
}
