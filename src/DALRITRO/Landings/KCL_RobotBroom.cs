/*
 * Broom behaviour: stores the transform via the base, plays the Broom state, then patrols with
 * Move over _moveDuration (14 s by default); AnimEvent_Broom plays _audioPlayer.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_RobotBroom : KCL_RobotMovable
    {
        readonly int kBroomStateHash = Animator.StringToHash("Broom");

        [SerializeField] float _moveDuration = 14f;
        [SerializeField] BaseAudioClipPlayer _audioPlayer = null;

        public override void Init(Transform transform, Animator animator)
        {
            base.Init(transform, animator);
            animator.Play(kBroomStateHash);
            Move(_moveDuration);
        }

        void AnimEvent_Broom()
        {
            _audioPlayer.Play();
        }
    }
}
