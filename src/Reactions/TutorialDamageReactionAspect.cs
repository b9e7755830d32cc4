/*
 * Damage reaction for the tutorial that chooses its dialogue by mode: a fixed line on the first
 * hit, a random line from a container while paused, and the usual damage reaction otherwise. The
 * mode is set from outside and starts as Auto, the enum's default value.
 */
using UnityEngine;
using DALRITRO.Utilities;
using Dialogues;

namespace Reactions
{
    public class TutorialDamageReactionAspect : UsualDamageReactionAspect
    {
        public enum Mode
        {
            Auto,
            Paused,
            FirstHit
        }

        [SerializeField]
        private Dialogue _firstHitDialogue;

        [SerializeField]
        private DialogueContainer _pausedHitDialogues;

        private Mode _mode;

        public Mode mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        protected override void OnDamage(IVehicleDamager damager)
        {
            switch(_mode)
            {
                case Mode.FirstHit:
                    Play(_firstHitDialogue);
                    break;
                case Mode.Paused:
                    PlayRandomPausedDamageDialogue();
                    break;
                case Mode.Auto:
                // Any mode not listed also falls back to the base reaction.
                default:
                    base.OnDamage(damager);
                    break;
            }
        }

        private void PlayRandomPausedDamageDialogue()
        {
            // Nothing plays when the container is missing or its array is empty.
            if(null != _pausedHitDialogues)
            {
                var dialogueArray = _pausedHitDialogues.array;

                if(dialogueArray.Length > 0)
                {
                    var dialogue = dialogueArray.Random();

                    Play(dialogue);
                }
            }
        }
    }
}
