/*
 * Plays a random line from one container each time the controller's vehicle uses its horn. Init
 * caches the vehicle from the controller's dependency and then subscribes, so the vehicle must
 * already be set there.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class HornReactionAspect : BaseReactionAspect
    {
        [SerializeField]
        protected DialogueContainer _dialogues;

        private BaseVehicleController _vehicle;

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

        private void OnHorn()
        {
            // A missing container or an empty array leaves dialogue null and skips playback.
            if (null != _dialogues)
            {
                BaseDialogue dialogue = null;
                BaseDialogue[] list = _dialogues.array;

                if (list.Length > 0)
                {
                    dialogue = list.Random();
                }

                if (dialogue)
                {
                    Play(dialogue);
                }
            }
        }

        private void Subscribe()
        {
            _vehicle.onHornUse += OnHorn;
        }

        private void Unsubscribe()
        {
            // The null check lets Clear run even if Init never cached a vehicle.
            if (null != _vehicle)
            {
                _vehicle.onHornUse -= OnHorn;
            }
        }
    } 
}
