/*
 * Plays a random line from one container each time the controller's vehicle reports a long jump.
 * The jump duration passed with the event plays no part in the choice. Init caches the vehicle
 * before subscribing, and Clear unsubscribes.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class LongJumpReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        protected DialogueContainer _dialogues;

        private BaseVehicleController _vehicle;

        protected LongJumpReactionAspect()
        {
            _silenceProbability = 0f;
        }

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            _vehicle = controller.dependency.vehicle;

            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();

            Unsubscribe();
        }

        private void OnLongJump(float duration)
        {
            // A missing container or an empty array leaves dialogue null, and nothing plays.
            if (null != _dialogues)
            {
                BaseDialogue dialogue = null;
                BaseDialogue[] dialogues = _dialogues.array;
            
                if (dialogues.Length > 0)
                {
                    dialogue = dialogues.Random();
                }

                if (dialogue)
                {
                    Play(dialogue);
                }
            }
        }

        private void Subscribe()
        {
            _vehicle.onLongJump += OnLongJump;
        }

        private void Unsubscribe()
        {
            // Guarded so that Clear still works when Init did not get as far as caching the
            // vehicle.
            if (null != _vehicle)
            {
                _vehicle.onLongJump -= OnLongJump;
            }
        }
    } 
}
