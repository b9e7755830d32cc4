/*
 * Drives the stone head's animator triggers and its singing audio. Singing fades in to the volume
 * the source had in Awake. Looking at the player fades that audio out first.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class STEGate_StoneHead : MonoBehaviour
    {
        private static readonly int kSingTriggerHash = Animator.StringToHash("Sing");
        private static readonly int kLookTriggerHash = Animator.StringToHash("Look");
        private static readonly int kReactTriggerHash = Animator.StringToHash("React");

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private AudioSource _singAudio;

        [SerializeField]
        private float _singFadeInDuration = 0.5f;

        [SerializeField]
        private float _singFadeOutDuration = 0.1f;

        /// <summary>
        /// Volume the audio source was authored with, cached in Awake so each fade-in returns to it
        /// rather than to the level left after a fade-out.
        /// </summary>
        private float _singVolume;

        private void Awake()
        {
            _singVolume = _singAudio.volume;
        }

        /// <summary>
        /// Fades the song out over _singFadeOutDuration seconds before the Look trigger fires.
        /// </summary>
        public void LookAtPlayer()
        {
            StopSinging();

            _animator.SetTrigger(kLookTriggerHash);
        }

        public void React()
        {
            _animator.SetTrigger(kReactTriggerHash);
        }

        /// <summary>
        /// Fades in over _singFadeInDuration seconds to the cached volume while the Sing animation
        /// starts.
        /// </summary>
        public void StartSinging()
        {
            AudioSourceUtility.FadeIn(_singAudio, _singFadeInDuration, _singVolume);

            _animator.SetTrigger(kSingTriggerHash);
        }

        private void StopSinging()
        {
            AudioSourceUtility.FadeOut(_singAudio, _singFadeOutDuration);
        }

    }
}
