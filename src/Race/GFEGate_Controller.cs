/*
 * Runs the gate scene that plays after a qualifying crash, driven in stages by its trigger. Init
 * wires in Chu, Bro and the guide. PrepareGameplay disables the generators, clears mushrooms,
 * powerups and obstacles past a moment (an x coordinate), lays fixed surface segments there and
 * hides the leave button. PrepareEvent places this object on the surface and hides the
 * environment. Run resets the camera and makes Chu stand up. After that the scene advances only
 * through events: the end of the stand-up starts Bro's and the guide's dialogue and then unlocks
 * walking, and the camera zones reached while walking release the camera follow and start the
 * closing dialogue, Chu's walk to the woods point and the switch to the next scene.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class GFEGate_Controller : MonoBehaviour
    {
        /// <summary>
        /// Seconds over which all existing camera follower targets are dropped in PrepareCamera.
        /// </summary>
        private const float kFollowerTargetsRemovalDuration = 0.25f;

        [Header("Dialogues")]
        [SerializeField]
        private Dialogue _chuSpolohDialogue;

        [SerializeField]
        private Dialogue _chuMusicDialogue;

        [SerializeField]
        private Dialogue _broWalkAwayDialogue;

        [SerializeField]
        private BaseDialogEventBindingList _eventBindings;

        [SerializeField]
        private WunderCameraExtra.WunderCameraFloaterPreset _floaterPreset;

        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_sergmentGenerator")]
        private PredefinedSegmentGenerator _segmentGenerator;

        [SerializeField]
        private GFEGate_SpolohController _spoloh;

        [SerializeField]
        private Transform _chuWalkLeftBorder;

        [SerializeField]
        private FloatVariable _chuWalkLeftBorderStartOffset;

        [SerializeField]
        private Transform _chuWoodsPoint;

        [SerializeField]
        private WunderCameraExtra.WunderCameraZone _stopZone;

        [SerializeField]
        private WunderCameraExtra.WunderCameraZone _zoomZone;

        [SerializeField]
        private WunderCameraExtra.BaseWunderCameraModifier _zoomModifier;

        [Header("Timings")]
        [SerializeField]
        private float _chuFollowStopDuration = 0.5f;

        private Transform _transform;
        private GFR_Manager _manager;
        private WorldBuilder _worldBuilder;
        private WunderCamera _camera;

        /// <summary>
        /// Follower and dialogue references are resolved once, in Awake and PrepareDialoguePlayer,
        /// and then shared by the coroutines and zone handlers below.
        /// </summary>
        private WunderCameraExtra.WunderCameraFollower _cameraFollower;
        private RaceDialoguePlayer _dialoguePlayer;
        /// <summary>
        /// Handle returned by AddTarget for Chu, kept so the zoom handler can remove exactly that
        /// target later.
        /// </summary>
        private WunderCameraExtra.BaseFollowerTarget _chuFollowerTarget;
        private ChuDriverController _chuDriver;
        private BroWalkAwayController _broWalkAwayController;
        private ChuDriveAnimationController _chuAnimationController;
        private ChuWalkManager _chuWalk;
        /// <summary>
        /// Running sequence handles, stopped in OnDestroy so neither sequence goes on after the
        /// object is destroyed.
        /// </summary>
        private Coroutine _gateStartCoroutine;
        private Coroutine _chuMusicCoroutine;

        /// <summary>
        /// Requires the race manager singleton to be a GFR_Manager, because the 'as' cast yields
        /// null for any other manager type.
        /// </summary>
        private void Awake()
        {
            _manager = UnitySemiSingleton<BaseRaceManager>.I as GFR_Manager;
            _worldBuilder = _manager.worldBuilder;
            _camera = _manager.camera;
            _cameraFollower = _camera.follower;

            _transform = transform;
        }

        /// <summary>
        /// Detaches the handlers added in Run and stops both sequences; removing a handler that was
        /// never added leaves a C# event unchanged.
        /// </summary>
        private void OnDestroy()
        {
            UnsubscribeChuAnimationController();
            UnsubscribeCamera();

            CoroutineUtility.StopCoroutineSafe(this, ref _gateStartCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _chuMusicCoroutine);
        }

        /// <summary>
        /// Must run before PrepareEvent and Run: it caches Chu's driver, animation and walk
        /// components and Bro's walk-away controller, and hands the vehicle to the guide.
        /// </summary>
        public void Init(BaseVehicleController vehicle)
        {
            _chuDriver = vehicle.chuDriver;
            _chuAnimationController = _chuDriver.animationController;
            _chuWalk = _chuDriver.walk;

            _broWalkAwayController = vehicle.broDriver.walkAwayController;

            _spoloh.Init(vehicle);
        }

        /// <summary>
        /// First stage, called at the crash with the camera's right anchor x as moment; each
        /// clearing step disables its generator, so nothing new spawns past the cleared point.
        /// </summary>
        public void PrepareGameplay(float moment)
        {
            PrepareObstacles(moment);
            PreparePowerups(moment);
            PrepareSurface(moment);
            PrepareMushrooms(moment);

            RaceHelper.HideLeaveRaceButton();
        }

        /// <summary>
        /// Second stage; the dialogue player has to be bound here before Run, because the
        /// coroutines only read _dialoguePlayer.
        /// </summary>
        public void PrepareEvent(float moment)
        {
            PrepareDialoguePlayer();

            PositionSubscene(moment);
            PrepareEnvironment(moment);
        }

        /// <summary>
        /// Third stage: resets the camera, then subscribes to the stand-up end and the camera zones
        /// before calling Standup, so the handler is already attached when the stand-up finishes.
        /// </summary>
        public void Run()
        {
            PrepareCamera();

            SubscribeChuAnimationController();
            SubscribeCamera();

            _chuDriver.Standup();

            _spoloh.Appear();
        }

        #region Logic

        private void SetupCamera()
        {
            _chuFollowerTarget = _cameraFollower.AddTarget(_chuDriver.transform);
        }

        /// <summary>
        /// Handler for the end of Chu's stand-up. It detaches itself first, so a later stand-up
        /// cannot start a second opening sequence, then makes the camera follow Chu and starts the
        /// opening sequence.
        /// </summary>
        private void RunWalkController()
        {
            UnsubscribeChuAnimationController();

            SetupCamera();

            _gateStartCoroutine = StartCoroutine(GateStartCoroutine());
        }

        /// <summary>
        /// Sets the left walking border at Chu's current position, shifted along x by the offset
        /// variable when it is present, so Chu cannot walk back past it. For example, Chu at x 40
        /// with offset -1 puts the border at 39. Walking is unlocked only after that.
        /// </summary>
        private void UnlockChuWalk()
        {
            var position = _chuDriver.transform.position;

            if (_chuWalkLeftBorderStartOffset)
            {
                position.x += _chuWalkLeftBorderStartOffset;
            }

            _chuWalkLeftBorder.position = position;
            _chuWalk.leftBorder = _chuWalkLeftBorder;

            _chuWalk.Unlock();
        }

        /// <summary>
        /// Fires on the zoom modifier's enter event. It turns _zoomZone off and stops following Chu
        /// over _chuFollowStopDuration seconds.
        /// </summary>
        private void OnEnterZoomModifier(WunderCamera camera)
        {
            _zoomZone.state = false;

            _cameraFollower.RemoveTarget(_chuFollowerTarget, _chuFollowStopDuration);
        }

        /// <summary>
        /// The zone is switched off before the closing sequence starts; the handle is stored so
        /// OnDestroy can stop that sequence.
        /// </summary>
        private void OnEnterStopZone(WunderCamera camera)
        {
            _stopZone.state = false;

            _chuMusicCoroutine = StartCoroutine(ChuMusicCoroutine());
        }

        /// <summary>
        /// Opening sequence: Bro walks away with his own dialogue, then the guide dialogue plays,
        /// and the player can walk Chu only after that dialogue ends.
        /// </summary>
        private IEnumerator GateStartCoroutine()
        {
            _broWalkAwayController.Run(_broWalkAwayDialogue);
            yield return _broWalkAwayController.wait;
            // Waiting on the dialogue player as well as on Bro keeps the guide dialogue from
            // starting while Bro's dialogue is still playing.
            yield return _dialoguePlayer.wait;

            _dialoguePlayer.Play(_chuSpolohDialogue);
            yield return _dialoguePlayer.wait;

            UnlockChuWalk();
        }

        /// <summary>
        /// Closing sequence: walking input stays locked during the music dialogue, Chu then walks
        /// on his own to the woods point's x, and the scene switches once he arrives.
        /// </summary>
        private IEnumerator ChuMusicCoroutine()
        {
            _chuWalk.Lock();
            _dialoguePlayer.Play(_chuMusicDialogue);

            yield return _dialoguePlayer.wait;
            _chuWalk.WalkTo(_chuWoodsPoint.position.x);

            yield return _chuWalk.wait;
            SwitchScene(withEclipse: true, RaceSceneSwitcher.Destination.Next);
        }

        #endregion

        #region Builders

        /// <summary>
        /// The floater preset is applied and started only when the camera has a floater. Dropping
        /// every follower target leaves the camera unattached until SetupCamera adds Chu.
        /// </summary>
        private void PrepareCamera()
        {
            if (_camera.floater is var floater && floater)
            {
                floater.ApplyPreset(_floaterPreset);
                floater.Run(1f);
            }

            _cameraFollower.RemoveAllTargets(kFollowerTargetsRemovalDuration);
        }

        private void PrepareDialoguePlayer()
        {
            _dialoguePlayer = _manager.dialoguePlayer;

            _dialoguePlayer.BindEvents(_eventBindings);
        }

        /// <summary>
        /// Lays two copies of the predefined segment end to end from moment. Each pass samples the
        /// path at the current position, applies the segment there and moves x on by length minus
        /// 0.001, so neighbouring segments slightly overlap. With moment 100 and length 20, the
        /// segments start at x 100 and 119.999, and the returned x is 139.998.
        /// </summary>
        private Vector2 PrepareSurface(float moment)
        {
            var position = new Vector2(moment, 0f);

            var surfaceGenerator = _worldBuilder.surfaceGenerator;
            var pathGenerator = _worldBuilder.surfacePathGenerator;

            var length = _segmentGenerator.length;

            for (int i = 0; i < 2; i++)
            {
                pathGenerator.SampleOnce(ref position);
                pathGenerator.Apply(_segmentGenerator, position);

                position.x += length - 0.001f;
            }

            surfaceGenerator.Rebuild(moment);

            return position;
        }

        /// <summary>
        /// Distance along x between the event moment and where this object is placed.
        /// </summary>
        [SerializeField]
        private float _subsceneOffset = 2.5f;

        /// <summary>
        /// Places this object on the surface at moment plus the offset (x 102.5 for moment 100 with
        /// the default 2.5); SampleDeep fills in the position through ref. This is also where the
        /// instance, spawned inactive by the trigger, gets activated.
        /// </summary>
        private void PositionSubscene(float moment)
        {
            var position = new Vector2(moment + _subsceneOffset, 0f);
            _worldBuilder.surfacePathGenerator.SampleDeep(ref position, world: true);

            _transform.position = position;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides environment items from moment on, then has the manager hide its own environment.
        /// </summary>
        private void PrepareEnvironment(float moment)
        {
            HideableHelper<IHideableEnvironmentItem>.Hide(moment);
            _manager.HideEnvironment();
        }

        /// <summary>
        /// Like the powerup and obstacle steps below, it clears items past moment and leaves the
        /// generator disabled so no new ones appear.
        /// </summary>
        private void PrepareMushrooms(float moment)
        {
            var generator = _worldBuilder.mushroomGenerator;
            generator.HideUsualMushroomsAfter(moment);
            generator.HideRainyMushroomsAfter(moment);

            generator.enabled = false;
        }

        private void PreparePowerups(float moment)
        {
            _worldBuilder.powerupGenerator.enabled = false;
            BasePowerup.HideAllAfter(moment);
        }

        private void PrepareObstacles(float moment)
        {
            _worldBuilder.obstacleGenerator.enabled = false;
            // Obstacles past moment are cancelled together with their surface.
            BaseObstacle.CancelAllAfter(moment, withSurface: true);
        }

        /// <summary>
        /// Makes the guide disappear when asked from outside this class.
        /// </summary>
        public void OnSpolohLeave()
        {
            _spoloh.Disappear();
        }

        /// <summary>
        /// Turns the scene switcher back on, since the trigger disabled it when the gate started,
        /// then switches to the given destination.
        /// </summary>
        private void SwitchScene(bool withEclipse, RaceSceneSwitcher.Destination destination)
        {
            var switcher = _manager.switcher;

            switcher.enabled = true;
            switcher.Switch(destination, withEclipse);
        }

        #endregion

        #region Subscription

        /// <summary>
        /// The stand-up end and the zone entries are the only events that move this class's
        /// sequences forward after Run.
        /// </summary>
        private void SubscribeChuAnimationController()
        {
            _chuAnimationController.onEndStandup += RunWalkController;
        }

        private void UnsubscribeChuAnimationController()
        {
            _chuAnimationController.onEndStandup -= RunWalkController;
        }

        private void SubscribeCamera()
        {
            _stopZone.onEnter += OnEnterStopZone;
            _zoomModifier.onEnter += OnEnterZoomModifier;
        }

        private void UnsubscribeCamera()
        {
            _stopZone.onEnter -= OnEnterStopZone;
            _zoomModifier.onEnter -= OnEnterZoomModifier;
        }

        #endregion
    }
}
