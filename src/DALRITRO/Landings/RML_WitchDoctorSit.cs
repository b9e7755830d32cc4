/*
 * The sitting witch doctor pose: each call shows it, registers it as a speaker and plays an idle
 * state directly, either a random one of three or the look idle.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_WitchDoctorSit : RML_WitchDoctorBase
    {
        private static readonly int kLookStateHash = Animator.StringToHash("witchdoctor_sit_look_idle");
        private static readonly int kPlayStateHash = Animator.StringToHash("witchdoctor_sit_play_idle");
        private static readonly int kSingStateHash = Animator.StringToHash("witchdoctor_sit_sing_idle");
        /// <summary>
        /// An instance field built from the static hashes; these three states are the only choices
        /// for RandomIdle.
        /// </summary>
        private readonly int[] kStateHashes = {kLookStateHash, kPlayStateHash, kSingStateHash};

        public void RandomIdle()
        {
            gameObject.SetActive(true);
            AddSpeaker();
            var hash = kStateHashes.Random();
            _animator.Play(hash);
        }

        public void LookIdle()
        {
            gameObject.SetActive(true);
            AddSpeaker();
            _animator.Play(kLookStateHash);
        }
    }
}
