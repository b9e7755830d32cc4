/*
 * Plays a miss line when the final boss crow reports a missed attack, choosing from dialogues
 * filed under that attack's type. The subscription lasts from Init to Clear.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class FinalBossMissReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        private ALDAREX.ALDAREX_Crow _crow;

        [SerializeField]
        private FinalBossDialogueContainer _missDialogues;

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

        private void OnMiss(ALDAREX.CrowAttackType type)
        {
            BaseDialogue[] dialogues = null;
            // A missing container, an attack type with no entry or an empty entry each skip
            // playback.
            if (_missDialogues && _missDialogues.TryGet(type, out dialogues) && dialogues.Length > 0)
            {
                BaseDialogue dialogue = dialogues.Random();
                // A slot in the array may itself be empty, so the picked dialogue is checked as
                // well.
                if (dialogue)
                {
                    Play(dialogue);
                }
            }
        }

        private void Subscribe()
        {
            _crow.onMiss += OnMiss;
        }

        private void Unsubscribe()
        {
            _crow.onMiss -= OnMiss;
        }
    } 
}
