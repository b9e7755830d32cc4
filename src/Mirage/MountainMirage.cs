/*
 * Runs the mountain mirage. Spawn enables the animator, fades in ambient sound, zooms out and
 * starts a per-frame check. Once the appearance marker's viewport x drops below 0.5, the check
 * fires the appear trigger, plays the eye sound and calls the feedback callback, a single time.
 * Stop fades the ambient out, zooms in and stops the check, and the object is deactivated only
 * after the fade ends.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using WunderCameraExtra;

namespace Mirage
{
    public class MountainMirage : BaseScrollingMirage
    {
        #region STATIC DATA

        private static readonly int kAppearTriggerHash = Animator.StringToHash("Appear");

        #endregion




        #region FIELDS

        [SerializeField] private Transform _appearanceMarker;
        [SerializeField] private Animator _animator;

        [SerializeField] private AudioSource _eyeAudio;
        [SerializeField] private AudioSource _ambientAudio;

        private MountainMiragePreset _preset;
        /// <summary>
        /// Called without a null check, so Init needs a non-null callback.
        /// </summary>
        private System.Action _onFeedbackCallback;

        private Tween _audioTween;

        private Coroutine _appearanceCoroutine;

        #endregion




        #region PROPERTIES

        protected override BaseMiragePreset basePreset => _preset;

        #endregion




        #region GENERIC METHODS

        public void Init(MountainMiragePreset preset, Action onFeedbackCallback)
        {
            InitInternal();
            _preset = preset;
            _onFeedbackCallback = onFeedbackCallback;

            //additional
            _animator.enabled = false;
            // Optional; a parallax layer is registered only when present.
            if (_parallaxLayer != null)
            {
                BaseRaceManager.I.cameraParallax.Add(_parallaxLayer);
            }
        }

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);
            _animator.enabled = true;
            _appearanceCoroutine = StartCoroutine(CheckAppearing());
            FadeInAmbient();
            ZoomOut();
        }

        public override void Stop()
        {
            FadeOutAmbient();
            ZoomIn();
            // Stopping the check means the appear effects cannot fire after Stop.
            this.StopCoroutineSafe(ref _appearanceCoroutine);
            base.Stop();
        }

        #endregion




        #region COROUTINES

        private IEnumerator CheckAppearing()
        {
            while (true)
            {
                var worldMarkerPoint = _appearanceMarker.transform.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0.5f)
                {
                    _animator.SetTrigger(kAppearTriggerHash);
                    _eyeAudio.Play();
                    _onFeedbackCallback();
                    yield break;
                }
                yield return null;
            }
        }

        #endregion




        #region UTILITIES

        private void FadeInAmbient()
        {
            var delay = _preset.ambientFadeInDelay;
            var duration = _preset.ambientFadeInDuration;
            // The fade target is the source's volume as it stands now; any running fade is killed
            // first.
            var volume = _ambientAudio.volume;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeIn(_ambientAudio, duration, volume, delay, 0f);
            _ambientAudio.Play();
        }

        private void FadeOutAmbient()
        {
            var delay = _preset.ambientFadeOutDelay;
            var duration = _preset.ambientFadeOutDuration;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeOut(_ambientAudio, duration, delay);
            // Deactivation waits for the fade to finish: with a 0.5 s delay and a 2 s duration,
            // the object turns off 2.5 s after Stop. The sequence is not kept in a field, so
            // nothing here can cancel it.
            DOTween.Sequence()
                .InsertCallback(delay + duration, () => _gameObject.SetActive(false));
        }

        #endregion
    }
}
