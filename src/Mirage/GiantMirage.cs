/*
 * Runs the giant mirage. Spawn enables the animator, zooms out and starts a per-frame check; once
 * the marker's viewport x falls below 0.5, the check fires the head-turn trigger and the feedback
 * callback a single time. Animation events then call back for each step shake and for the look
 * sound. Stop halts the check, deactivates the object and zooms back in.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using WunderCameraExtra;

namespace Mirage
{
    public class GiantMirage : BaseScrollingMirage
    {
        #region STATIC DATA

        private static readonly int kTurnHeadTriggerHash = Animator.StringToHash("TurnHead");
        private static readonly Vector2 kShakeDir = new Vector2(0.32f, 1f);

        #endregion




        #region FIELDS

        [SerializeField] private Transform _headTurnMarker;
        [SerializeField] private Animator _animator;

        [Header("Audios")]
        [SerializeField] private AudioSource _headAudio;
        [SerializeField] private AudioSource _stepAudio;

        [SerializeField] protected BaseVibrationPreset _vibrationPreset;

        private GiantMiragePreset _preset;
        /// <summary>
        /// Invoked without a null check, so Init must receive a non-null callback.
        /// </summary>
        private System.Action _onFeedbackCallback;

        private Coroutine _headTurnCoroutine;

        #endregion




        #region PROPERTIES

        protected override BaseMiragePreset basePreset => _preset;

        #endregion




        #region GENERIC METHODS

        public void Init(GiantMiragePreset preset, System.Action onFeedbackCallback)
        {
            InitInternal();
            _preset = preset;
            _onFeedbackCallback = onFeedbackCallback;

            //additional
            _animator.enabled = false;
            // The parallax layer is optional; it is registered with the camera parallax only when
            // present.
            if (_parallaxLayer != null)
            {
                BaseRaceManager.I.cameraParallax.Add(_parallaxLayer);
            }
        }

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);
            _animator.enabled = true;
            _headTurnCoroutine = StartCoroutine(CheckHeadTurn());
            ZoomOut();
        }

        public override void Stop()
        {
            base.Stop();
            this.StopCoroutineSafe(ref _headTurnCoroutine);
            _gameObject.SetActive(false);
            ZoomIn();
        }

        #endregion




        #region COROUTINES

        private IEnumerator CheckHeadTurn()
        {
            while (true)
            {
                var worldMarkerPoint = _headTurnMarker.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0.5f)
                {
                    _animator.SetTrigger(kTurnHeadTriggerHash);
                    _onFeedbackCallback();
                    yield break;
                }
                yield return null;
            }
        }

        #endregion




        #region UTILITIES

        //Called from animation
        private void AnimEvent_Shake()
        {
            //Evaluates a factor by subtracting 0.5 from the clamped x position of the completion point,
            //then squaring the result and multiplying it by 4. This is subtracted from 1 and clamped, resulting in a value between 0 and 1.
            float n = Mathf.Clamp01(_completionPointX) - 0.5f;
            // Example: a _completionPointX of 0.25 gives n = -0.25, n² = 0.0625 and factor 1 -
            // 0.25 = 0.75. At 0.5 the factor peaks at 1, and at 0 or 1 (or beyond them, after the
            // clamp) it is 0.
            float factor = Mathf.Clamp01(1f - 4f * n * n);

            // With the default range of 0.01 to 0.05 and a factor of 0.75, this gives 0.04, for a
            // force of about (0.0128, 0.04) along the mostly vertical kShakeDir.
            Vector2 force = RangeExt.LerpClamp(_preset.shakeForce, factor) * kShakeDir;
            _camera.shaker.Shake(force,
                steps: 5,
                durationInSeconds: 1.5f,
                dampingStrengthPerStep: 15f,
                delayInSeconds: 0f,
                shakeHorizontal: false,
                randomized: false);

            _stepAudio.Play();
            // The same factor scales the vibration, so the haptics fade along with the shake
            // toward either end of the completion range.
            VibrationHelper.Vibrate(_vibrationPreset, factor, suppress: true);
        }

        //Called from animation
        private void AnimEvent_Look()
        {
            _headAudio.Play();
        }

        #endregion
    }
}
