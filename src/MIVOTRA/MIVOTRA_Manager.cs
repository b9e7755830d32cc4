/*
 * Runs a boss race stage. On start it initialises the soundtrack controller, trailer and win
 * controller with the race vehicle, then takes one of two paths: a scripted intro or normal play.
 * The intro flag is read from the active save slot's session data in AwakeInternal and cleared
 * there as the intro begins, so a later run takes the usual path unless the flag is set again. The
 * intro coroutine steps through camera setup, a reveal tween, two dialogues and input silencing.
 * Only after that does it enable the mushroom, obstacle, powerup and distance-marker generators,
 * which the usual path enables at once. A static propeller-use event is subscribed in InitInternal
 * and removed in OnDestroyInternal; it unlocks a travel book photo.
 */
using System.Collections;
using Reactions;
using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;
using WunderCameraExtra;
using DG.Tweening;

namespace MIVOTRA
{
    public class MIVOTRA_Manager : BaseBossRaceManager
    {
        [HeaderAttribute("Main")]
        [SerializeField]
        private MIVOTRA_OstController _ostController = null;

        [SerializeField]
        private MIVOTRA_WinController _winController = null;

        [SerializeField]
        private ReverseDistanceMarkerGenerator _markerGenerator = null;

        [SerializeField]
        private Trailer _trailer = null;

        [HeaderAttribute("IntroStage")]
        [SerializeField]
        private float _introCameraHeight = 0.64f;

        [SerializeField]
        private float _introCameraHeightInfluence = 10f;

        [SerializeField]
        private float _introCameraVehicleInfluence = 10f;

        [SerializeField]
        private float _introCameraStartOffset = 5f;

        [SerializeField]
        private float _introCameraRevealOffset = 2f;

        [SerializeField]
        private float _introCameraRevealDuration = 4f;

        [SerializeField]
        private float _introCameraRevealDelay = 2f;

        [SerializeField]
        private float _introCameraSmoothOutDuration = 2f;

        [SerializeField]
        private float _introCameraReleaseDuration = 7f;

        [SerializeField]
        private float _introDialogue0Delay = 5f;

        [SerializeField]
        private float _introDialogue1Delay = 3.5f;

        [SerializeField, ]
        private EclipsePreset _introEclipsePreset = null;

        [SerializeField]
        private Dialogue _introDialogue0 = null;

        [SerializeField]
        private Dialogue _introDialogue1 = null;

        [SerializeField]
        private WunderCameraBoundsAsset _introCameraBounds = null;

        [SerializeField]
        private float _introCameraBoundsTransitionDuration = 5f;

        /// <summary>
        /// Cached copy of the save flag. It stays true for this run even after Run clears the flag
        /// in the save data.
        /// </summary>
        private bool _isIntro;
        /// <summary>
        /// The follower and its two intro targets are kept so that ReleaseIntroCamera can remove
        /// the same targets that SetupIntroCamera added.
        /// </summary>
        private WunderCameraFollower _introFollower;
        private TransformFollowerTarget _introVehicleFollowerTarget;
        private BaseFollowerTarget _introHeigthFollowerTarget;
        private TravelBookManager _travelBookManager;
        /// <summary>
        /// Camera bounds saved before the intro bounds replace them, and morphed back to in
        /// ReleaseIntroCamera.
        /// </summary>
        private WunderCameraBounds _normalBounds;

        public bool isIntro
        {
            get
            {
                return _isIntro;
            }
        }

        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            InitIntro();
        }

        /// <summary>
        /// The three controllers receive the vehicle before Run, because both paths immediately
        /// call _ostController.Run and the intro also switches trailer and soundtrack modes.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            _ostController.Init(_vehicle);
            _trailer.Init(_vehicle);
            _winController.Init();
            Run();
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            Unsubscribe();
        }

        protected override void InitInternal()
        {
            base.InitInternal();
            _travelBookManager = UnityAutoSingleton<TravelBookManager, UnityAutoSingleton.ImmortalAspect, TravelBookManager.ResourceAspect>.I;
            // Paired with Unsubscribe in OnDestroyInternal. The event is static, so without the
            // pair it would keep calling a destroyed manager.
            Subscribe();
        }

        private void InitIntro()
        {
            _isIntro = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.sw.boss.intro;
        }

        private void UsualRun()
        {
            _ostController.Run();
            ShowBagAfterDelay(1f);
            EnableGameplayGeneration();
        }

        /// <summary>
        /// With the default values, the reveal starts 2 s in and the first dialogue at about 7 s.
        /// When that dialogue finishes, the camera is released. The second dialogue starts 3.5 s
        /// later, and gameplay and input come back only after it finishes.
        /// </summary>
        private IEnumerator IntroCoroutine()
        {
            // Intro mode turns off maxDistanceOnly on the trailer's distance joint, holding the
            // rope at a fixed length until the mode returns to Usual.
            _trailer.mode = Trailer.Mode.Intro;
            _ostController.mode = MIVOTRA_OstController.Mode.Intro;
            _ostController.Run();
            EclipseHelper.Fade(_eclipse, _introEclipsePreset, null);

            SetupIntroCamera();
            // Generators stay off and the UI stays hidden for the whole intro, so nothing spawns
            // during the cutscene.
            DisableGameplayGeneration();

            yield return new WaitForSeconds(_introCameraRevealDelay);
            IntroReveal();

            yield return new WaitForSeconds(_introDialogue0Delay);
            _dialoguePlayer.Play(_introDialogue0);
            // Input stays silenced across both dialogues and is restored only at the end of the
            // coroutine.
            _inputSilenceHandler.state = true;
            // The coroutine resumes only when the dialogue player's wait object completes.
            yield return _dialoguePlayer.wait;
            ReleaseIntroCamera();

            yield return new WaitForSeconds(_introDialogue1Delay);
            _dialoguePlayer.Play(_introDialogue1);
            _trailer.mode = Trailer.Mode.Usual;
            yield return _dialoguePlayer.wait;
            EnableGameplayGeneration();
            _inputSilenceHandler.state = false;
        }

        /// <summary>
        /// The vehicle target has horizontal influence only and starts with the x offset. The
        /// height target is a fixed point with vertical influence only. With the defaults, the
        /// camera sits 5 units ahead of the vehicle and is pulled toward y 0.64.
        /// </summary>
        private void SetupIntroCamera()
        {
            var startOffset = new Vector3(_introCameraStartOffset, 0, 0);
            var vehicleInfluence = new Vector2(_introCameraVehicleInfluence, 0);
            var heightInfluence = new Vector2(0, _introCameraHeightInfluence);

            var vehicleTransform = _vehicle.transform;
            var pos = vehicleTransform.position + startOffset;
            var heightOffset = new Vector3(0, _introCameraHeight, 0);

            _introFollower = _camera.follower;
            _introVehicleFollowerTarget = _introFollower.AddTarget(vehicleTransform, vehicleInfluence, startOffset);
            _introHeigthFollowerTarget = _introFollower.AddTarget(heightOffset, heightInfluence);

            // The follower's x smoothing is set to 0 immediately. The original smooth value is
            // then handed to DoSmooth over _introCameraSmoothOutDuration.
            var smooth = _introFollower.smooth;
            var temp = smooth;
            temp.x = 0;
            _introFollower.smooth = temp;
            WunderCameraHelper.DoSmooth(_introFollower, smooth, _introCameraSmoothOutDuration);

            // The camera is moved directly to the start position instead of following its way
            // there.
            _camera.transform.position = pos;
            // The current bounds must be saved before they are overwritten, or ReleaseIntroCamera
            // would have nothing to morph back to.
            _normalBounds = _camera.bounds;
            _camera.bounds = _introCameraBounds.bounds;
        }

        /// <summary>
        /// Only the x component of the vehicle target's offset is tweened, keeping its other
        /// components. With the defaults, it goes from 5 to 2 over 4 s, so the camera drifts back
        /// toward the vehicle.
        /// </summary>
        private void IntroReveal()
        {
            var effect = _introVehicleFollowerTarget.offset;
            effect.x = _introCameraRevealOffset;
            DOTween.To(
                () => _introVehicleFollowerTarget.offset,
                (x) => _introVehicleFollowerTarget.offset = x,
                effect,
                _introCameraRevealDuration
            );
        }

        /// <summary>
        /// Bounds morph back over 5 s, while both intro targets are removed over 7 s, using the
        /// default durations.
        /// </summary>
        private void ReleaseIntroCamera()
        {
            WunderCameraHelper.DoMorphBounds(_camera, _normalBounds, _introCameraBoundsTransitionDuration);
            _introFollower.RemoveTarget(_introVehicleFollowerTarget, _introCameraReleaseDuration);
            _introFollower.RemoveTarget(_introHeigthFollowerTarget, _introCameraReleaseDuration);
        }

        private void Run()
        {
            // The flag is cleared in the save slot before the coroutine starts, while _isIntro
            // keeps this run on the intro path.
            if (_isIntro) {
                UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.sw.boss.intro = false;
                StartCoroutine(IntroCoroutine());
                return;
            }

            UsualRun();
        }

        private void EnableGameplayGeneration()
        {
            _reactionController.enabled = true;
            _worldBuilder.mushroomGenerator.enabled = true;
            _worldBuilder.obstacleGenerator.enabled = true;
            _worldBuilder.powerupGenerator.enabled = true;
            // Each time generation is enabled, the marker generator is anchored to the world
            // builder's current moment. After the intro, this is the point reached at that time,
            // not the race start.
            _markerGenerator.startMoment = _worldBuilder.moment;
            _markerGenerator.enabled = true;
            _uiController.ShowUI(false);
        }

        private void DisableGameplayGeneration()
        {
            _reactionController.enabled = false;
            _worldBuilder.mushroomGenerator.enabled = false;
            _worldBuilder.obstacleGenerator.enabled = false;
            _worldBuilder.powerupGenerator.enabled = false;
            _markerGenerator.enabled = false;
            _uiController.HideUI(true);
        }

        private void OnPropellerUse()
        {
            // Called on every propeller use, not only the first.
            _travelBookManager.UnlockPhoto(ContentName.SW_Photo_Yeties, false);
        }

        private void Subscribe()
        {
            PropellerModificator.onUse += OnPropellerUse;
        }

        private void Unsubscribe()
        {
            PropellerModificator.onUse -= OnPropellerUse;
        }
    }
}
