/*
 * Reaction aspect that comments on crow events from two controllers: a normal crow flying out, and
 * a boss revealing itself or getting ready to attack. Init attaches four handlers and Clear
 * detaches the same four, so both controllers must be assigned before Init. The fly-out and the
 * first boss reveal each use one fixed dialogue, while later reveals and pre-attacks pick at
 * random from containers.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Reactions
{
    public class CrowReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private WFB.CrowBossController _crowBoss;
        [SerializeField]
        private WFB.CrowNormalController _crowNormal;

        [SerializeField]
        private BaseDialogue _normalFlyOutDialogue;
        [SerializeField]
        private BaseDialogue _bossFirstRevealDialogue;
        [SerializeField]
        private DialogueContainer _bossSubsequentRevealDialogues;
        [SerializeField]
        private DialogueContainer _bossPreAttackDialogues;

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

        /// <summary>
        /// Fixed dialogues go to Play without the null check the random picks get, so the field is
        /// handed on as it is.
        /// </summary>
        void OnNormalFlyOut()
        { Play(_normalFlyOutDialogue); }
        void OnBossFirstReveal()
        { Play(_bossFirstRevealDialogue); }
        void OnBossSubsequentReveal()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_bossSubsequentRevealDialogues);
            if (dialoque)
            { Play(dialoque); }
        }
        void OnBossPreAttack()
        {
            var dialoque = DialogueContainerHelper.GetRandomDialogue(_bossPreAttackDialogues);
            if (dialoque)
            { Play(dialoque); }
        }

        void Subscribe()
        {
            _crowNormal.onFlyOut += OnNormalFlyOut;
            _crowBoss.onFirstReveal += OnBossFirstReveal;
            _crowBoss.onSubsequentReveal += OnBossSubsequentReveal;
            _crowBoss.onPreAttack += OnBossPreAttack;
        }
        void Unsubscribe()
        {
            _crowNormal.onFlyOut -= OnNormalFlyOut;
            _crowBoss.onFirstReveal -= OnBossFirstReveal;
            _crowBoss.onSubsequentReveal -= OnBossSubsequentReveal;
            _crowBoss.onPreAttack -= OnBossPreAttack;
        }
    }
}
