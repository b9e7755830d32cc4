/*
 * Reaction aspect that plays a random no-hit line whenever the crow boss raises onWeaponMiss. It
 * subscribes in Init and unsubscribes in Clear, so the crow boss reference must be set before Init
 * runs, and a line is played only when the helper returns one.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Reactions
{
    public class CrowMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private WFB.CrowBossController _crowBoss;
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
            _crowBoss.onWeaponMiss += OnNoHit;
        }
        void Unsubscribe()
        {
            _crowBoss.onWeaponMiss -= OnNoHit;
        }
    }
}
