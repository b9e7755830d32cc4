/*
 * Drives a scrolling deer mirage with an animator, ambient audio and camera zoom. Init prepares
 * the hidden instance and keeps the feedback callback. Spawn enables the animator and starts a
 * coroutine that fires the appear trigger and the callback once the appearance marker crosses the
 * middle of the screen; it also fades the ambient sound in and zooms out. Stop fades the sound
 * out, zooms back in and cancels both coroutines, and the object deactivates itself when the
 * fade-out ends. The wait handle's completion comes from the base scrolling check.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Mirage
{
    /// <summary>
    /// Represents mirage which subjects to <see href="DeerMirageController"/>.
    /// </summary>
    public class DeerMirage : BaseScrollingMirage
    {
        private static readonly int kAppearTriggerHash = Animator.StringToHash("Appear");

        [SerializeField]
        private Transform _appearanceMarker;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private AudioSource _ambientAudio;

        private DeerMiragePreset _preset;
        private System.Action _onFeedbackCallback;
        private Tween _audioTween;
        private Coroutine _appearanceCoroutine;

        protected override BaseMiragePreset basePreset => _preset;

        /// <summary>
        /// Initializes the instance which needs to be done whenever the instance is needed at.
        /// </summary>
        /// <param name="preset">Preset which should be used while displaying the instance.</param>
        /// <param name="onFeedbackCallback">Callback to call when mirage begins to feedback.</param>
        public void Init(DeerMiragePreset preset, System.Action onFeedbackCallback)
        {
            InitInternal();

            _preset = preset;
            _onFeedbackCallback = onFeedbackCallback;
            // The animator is kept off until Spawn enables it.
            _animator.enabled = false;

            if (_parallaxLayer != null)
            {
                UnitySemiSingleton<BaseRaceManager>.I.cameraParallax.Add(_parallaxLayer); 
            }
        }

        /// <summary>
        /// Spawns the instance.
        /// </summary>
        /// <param name="point">World point to put the instance at.</param>
        public override void Spawn(Vector3 point)
        {
            // The base call activates the object and starts the completion check, so the
            // appearance check below runs alongside it.
            base.Spawn(point);
            _animator.enabled = true;

            _appearanceCoroutine = StartCoroutine(CheckAppearing());
            FadeInAmbient();
            ZoomOut();
        }

        /// <summary>
        /// Stops the instance.
        /// </summary>
        public override void Stop()
        {
            FadeOutAmbient();
            ZoomIn();

            CoroutineUtility.StopCoroutineSafe(this, ref _appearanceCoroutine);
            
            base.Stop();
        }

        private IEnumerator CheckAppearing()
        {
            while (true)
            {
                Vector3 worldAppearanceMarkerPos = _appearanceMarker.transform.position;

                // A viewport x below 0.5 means the marker is left of the screen middle. The
                // trigger and callback then fire once and the coroutine ends.
                if (_anchors.GetViewportPoint(worldAppearanceMarkerPos).x < kScreenMiddle)
                {
                    _animator.SetTrigger(kAppearTriggerHash);
                    _onFeedbackCallback();

                    yield break;
                }

                yield return null;
            }
        }

        private void FadeInAmbient()
        {
            float delay = _preset.ambientFadeInDelay;
            float duration = _preset.ambientFadeInDuration;
            // Whatever volume the source has at this moment is the level the fade-in rises to.
            float volume = _ambientAudio.volume;

            // Any running fade is killed first, so only one tween drives the volume.
            _audioTween.KillSafe();

            _audioTween = AudioSourceUtility.FadeIn(_ambientAudio, duration, 
                volume, delay);

            _ambientAudio.Play();
        }

        private void FadeOutAmbient()
        {
            float delay = _preset.ambientFadeOutDelay;
            float duration = _preset.ambientFadeOutDuration;

            _audioTween.KillSafe();

            _audioTween = AudioSourceUtility.FadeOut(_ambientAudio, duration, delay);
            // Deactivates the object when the fade ends; with preset defaults that is 1 + 4 = 5 s
            // after Stop.
            DOTween.Sequence().InsertCallback(delay + duration, () => _gameObject.SetActive(false));
        }
    }
}
