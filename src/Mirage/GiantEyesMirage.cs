/*
 * Drives a scrolling mirage that checks marker transforms against the camera anchors every frame
 * once spawned. One marker fires the reveal animation and the appear callback. A pair of markers
 * slows the time manager and lowers the mixer master volume, then brings both back. A last marker
 * ends the effect by undoing any slowdown and deactivating the object. Init must run before Spawn,
 * because it collects the child parallax layers, records their local positions and looks up the
 * mixer server. Stage two of the timing coroutine and RestoreTiming share _timeSlowed and the
 * saved scale and volume, and whichever comes first puts them back.
 */
using DG.Tweening;
using Reactions;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using WunderCameraExtra;

namespace Mirage
{
    public class GiantEyesMirage : BaseScrollingMirage
    {
        #region STATIC DATA

        /// <summary>
        /// Hashed once so SetTrigger does not hash the string on every reveal.
        /// </summary>
        private static readonly int kRevealTriggerHash = Animator.StringToHash("Reveal");

        #endregion




        #region FIELDS

        [Header("Main")]
        [SerializeField] private Animator _animator;

        [SerializeField] private AudioSource _ambientAudio;

        [SerializeField] private WallSplitSharedData _sharedData;

        [Header("Markers")]
        [SerializeField] private Transform _appearanceMarker;
        [SerializeField] private Transform _hidingMarker;
        [SerializeField] private Transform _timeSlowMarker;
        [SerializeField] private Transform _timeNormalMarker;

        [Header("Points")]
        [SerializeField] private Transform _center;
        [SerializeField] private Transform _wallOn;
        [SerializeField] private Transform _wallOff;
        [SerializeField] private Transform _decoOn;
        [SerializeField] private Transform _decoOff;

        [Header("Time")]
        [SerializeField] private float _slowTimeScale = 0.5f;
        [SerializeField] private float _timeSlowDuration = 1f;
        [SerializeField] private float _timeNormalDuration = 1f;

        [Header("Audio")]
        [SerializeField] private float _mixerVolume = 0.25f;

        private GiantEyesMiragePreset _preset;
        private Action _onAppear;

        private Tween _timeTween;
        private Tween _audioTween;

        private Coroutine _appearanceCoroutine;
        private Coroutine _timeCoroutine;

        /// <summary>
        /// True only between the slow and normal stages of CheckTiming; RestoreTiming reads it to
        /// know whether there is a slowdown to undo.
        /// </summary>
        private bool _timeSlowed;
        /// <summary>
        /// Time scale and master volume captured just before the slowdown began, copied here so
        /// RestoreTiming can reinstate them from outside the coroutine.
        /// </summary>
        private float _initTimeScale;
        private float _initMixerVolume;

        /// <summary>
        /// Local positions of the layers as they were at Init; Spawn resets to them before adding
        /// parallax offsets, so offsets from an earlier spawn do not pile up.
        /// </summary>
        private Vector3[] _layersPositions;
        private WunderCameraParallaxLayer[] _layers;

        /// <summary>
        /// Stays null when the race audio controller or its mixer controller is missing, so every
        /// mixer call below is guarded.
        /// </summary>
        private AudioMixerServer _mixerServer;

        #endregion




        #region PROPERTIES

        protected override BaseMiragePreset basePreset => _preset;

        #endregion




        #region GENERIC METHODS

        /// <summary>
        /// Order matters here: InitParallax fills _layers before StoreLayersPositions reads it, and
        /// all of Init must precede Spawn, which restores those stored positions.
        /// </summary>
        public void Init(GiantEyesMiragePreset preset, Action onAppear)
        {
            InitInternal();
            _preset = preset;
            _onAppear = onAppear;

            //additional
            _animator.enabled = false;
            InitParallax();
            InitAudioMixerServer();
            StoreLayersPositions();
        }

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);
            _animator.enabled = true;

            //coroutines
            _appearanceCoroutine = StartCoroutine(CheckAppearing());
            // Stop does not cancel these two coroutines; they end on their own once their markers
            // pass.
            StartCoroutine(CheckHiding());
            _timeCoroutine = StartCoroutine(CheckTiming());

            // Layers are first reset to their Init positions and then AdaptLayers shifts them;
            // swapping these two calls would wipe the offset just applied.
            RestoreLayersPositions();
            AdaptLayers();
            FadeInAmbient();
            ZoomOut();

            // Subscribed last, while Stop unsubscribes first, so menu events reach this mirage
            // only between the two.
            Subscribe();
        }

        public override void Stop()
        {
            Unsubscribe();

            FadeOutAmbient();
            ZoomIn();

            // Only the appearance check is stopped, so a reveal cannot fire after Stop.
            this.StopCoroutineSafe(ref _appearanceCoroutine);

            base.Stop();
        }

        #endregion




        #region COROUTINES

        /// <summary>
        /// Polls once per frame until the appearance marker's viewport x falls below 0.5, then
        /// fires the reveal trigger and the appear callback a single time and ends.
        /// </summary>
        private IEnumerator CheckAppearing()
        {
            while (true)
            {
                var worldMarkerPoint = _appearanceMarker.transform.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0.5f)
                {
                    _animator.SetTrigger(kRevealTriggerHash);
                    _onAppear.InvokeSafe();
                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Once the hiding marker's viewport x drops below 0, undoes any slowdown still in effect
        /// before deactivating the object.
        /// </summary>
        private IEnumerator CheckHiding()
        {
            while (true)
            {
                var worldMarkerPoint = _hidingMarker.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0f) break;
                yield return null;
            }

            RestoreTiming();
            _gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs in two marker-driven stages. Stage one waits for the slow marker, then tweens the
        /// time manager's scale toward _slowTimeScale and fades the master volume toward
        /// _mixerVolume. Stage two waits for the normal marker and tweens both back to the values
        /// captured before stage one. With the defaults and a starting scale of 1, time goes from 1
        /// to 0.5 over 1 s and back to 1 over 1 s, and the volume drops to 0.25 and returns.
        /// </summary>
        private IEnumerator CheckTiming()
        {
            //Stage 1

            var timeManager = TimeManager.I;
            while (true)
            {
                var worldMarkerPoint = _timeSlowMarker.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0.5f) break;
                yield return null;
            }

            // Captured before the tween starts; this local is the value stage two returns to.
            var initTimeScale = timeManager.timeScale;
            // The getter and setter lambdas let DOTween tween the time manager's timeScale
            // property directly.
            _timeTween = DOTween.To(() => timeManager.timeScale, x => timeManager.timeScale = x, _slowTimeScale, _timeSlowDuration).SetUpdate(false);

            // Left at 0 when there is no mixer server; it is then never used, because both fades
            // are skipped.
            var initMixerVolume = 0f;
            if (_mixerServer != null)
            {
                initMixerVolume = _mixerServer.masterVolume;
                _mixerServer.FadeMasterVolume(_mixerVolume, _timeSlowDuration, 0f, false, Ease.Linear);
            }
            // Written to fields only after both values are captured, so RestoreTiming sees a
            // matching pair once _timeSlowed is true.
            _initTimeScale = initTimeScale;
            _initMixerVolume = initMixerVolume;
            _timeSlowed = true;

            //Stage 2

            while (true)
            {
                var worldMarkerPoint = _timeNormalMarker.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0.5f) break;
                yield return null;
            }
            _timeSlowed = false;
            // The slow-down tween may still be running if the markers are close together. Killing
            // it first keeps two tweens from driving timeScale at once, and the return tween
            // starts from whatever value was reached.
            _timeTween.KillSafe();
            _timeTween = DOTween.To(() => timeManager.timeScale, x => timeManager.timeScale = x, initTimeScale, _timeNormalDuration).SetUpdate(false);

            if (_mixerServer != null)
            {
                _mixerServer.FadeMasterVolume(initMixerVolume, _timeNormalDuration, 0f, false, Ease.Linear);

            }
        }

        #endregion




        #region UTILITIES

        /// <summary>
        /// Fades toward the source's current volume, read before the fade begins, after the
        /// preset's delay. Any previous fade is killed first so only one tween drives the volume.
        /// </summary>
        private void FadeInAmbient()
        {
            var delay = _preset.ambientFadeInDelay;
            var duration = _preset.ambientFadeInDuration;
            var volume = _ambientAudio.volume;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeIn(_ambientAudio, duration, volume, delay, 0f);
            _ambientAudio.Play();
        }

        /// <summary>
        /// Replaces any running fade with a fade-out that uses the preset's delay and duration.
        /// </summary>
        private void FadeOutAmbient()
        {
            var delay = _preset.ambientFadeOutDelay;
            var duration = _preset.ambientFadeOutDuration;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeOut(_ambientAudio, duration, delay);
        }

        /// <summary>
        /// Shifts each layer's world x by the offset that layer computes for _center's world x,
        /// then schedules the generator toggles.
        /// </summary>
        private void AdaptLayers()
        {
            var center = _center.position.x;

            for (int i = 0, n = _layers.Length; i < n; i++)
            {
                var layer = _layers[i];

                var layerTransform = layer.transform;
                var layerOffset = layer.GetParallaxOffsetX(center);

                var p = layerTransform.position;
                p.x += layerOffset;
                layerTransform.position = p;
            }

            ScheduleGeneratorsToggling();
        }

        /// <summary>
        /// For every wall and decoration generator in the shared data, registers an off state at
        /// the off point and an on state at the on point; each Spawn adds another pair.
        /// </summary>
        private void ScheduleGeneratorsToggling()
        {
            var walls = _sharedData.wallGenerators;
            for (int i = 0, n = walls.Length; i < n; i++)
            {
                var wall = walls[i];
                wall.AddStatePoint(_wallOff, false);
                wall.AddStatePoint(_wallOn, true);
            }

            var decos = _sharedData.decoGenerators;
            for (int i = 0, n = decos.Length; i < n; i++)
            {
                var deco = decos[i];
                deco.AddStatePoint(_decoOff, false);
                deco.AddStatePoint(_decoOn, true);
            }
        }

        private void StoreLayersPositions()
        {
            int n = _layers.Length;
            _layersPositions = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                var t = _layers[i].transform;
                _layersPositions[i] = t.localPosition;
            }
        }

        /// <summary>
        /// The timing coroutine is stopped first so its stage two cannot run afterwards. If no
        /// slowdown is active (stage one not reached, or stage two already done), only that stop
        /// happens. Otherwise the time scale snaps back at once, while the mixer volume fades back
        /// over _timeNormalDuration.
        /// </summary>
        private void RestoreTiming()
        {
            this.StopCoroutineSafe(ref _timeCoroutine);
            if (!_timeSlowed) return;
            _timeSlowed = false;
            _timeTween.KillSafe();
            TimeManager.I.timeScale = _initTimeScale;
            if (_mixerServer != null)
            {
                _mixerServer.FadeMasterVolume(_initMixerVolume, _timeNormalDuration, 0f, false, Ease.Linear);
            }
        }

        private void RestoreLayersPositions()
        {
            for (int i = 0, n = _layers.Length; i < n; i++)
            {
                _layers[i].transform.localPosition = _layersPositions[i];
            }
        }
        
        private void InitAudioMixerServer()
        {
            var audioController = BaseRaceManager.I.audioController;
            if (audioController != null)
            {
                var mixerController = audioController.mixerController;
                if (mixerController != null)
                {
                    _mixerServer = mixerController.server;
                }
            }
        }

        /// <summary>
        /// Collects the parallax layers on this object and its active children and registers each
        /// one with the camera's parallax.
        /// </summary>
        private void InitParallax()
        {
            var p = BaseRaceManager.I.camera.parallax;
            _layers = GetComponentsInChildren<WunderCameraParallaxLayer>();
            foreach (var layer in _layers)
            {
                p.Add(layer);
            }
        }

        /// <summary>
        /// Pauses the time tween while the menu is open and resumes it on close; nothing happens
        /// when no tween is active.
        /// </summary>
        private void OnMasterMenuStateChanged(MasterMenuState state)
        {
            if (_timeTween != null && _timeTween.IsActive())
            {
                switch (state)
                {
                    case MasterMenuState.Open:
                        _timeTween.Pause();
                        break;

                    case MasterMenuState.Closed:
                        _timeTween.Play();
                        break;
                }
            }
        }

        private void Subscribe() => MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;

        /// <summary>
        /// Skips the unsubscribe when the menu singleton is already destroyed, so its instance is
        /// not touched.
        /// </summary>
        private void Unsubscribe()
        {
            if (MasterMenu.isDestroyed) return;
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }

        #endregion
    }
}
