/*
 * Runs the stone-head gate scene that follows a qualifying crash, staged by its trigger through
 * Init, PrepareGameplay, PrepareEvent and Run. PrepareGameplay only clears and disables
 * generators. PrepareEvent also lays one flattened surface segment at the offset moment, places
 * this object there and starts the head singing. After Run, the end of Chu's stand-up starts Bro's
 * and Chu's dialogue and unlocks walking. Entering the stop zone releases the camera follow, plays
 * the head dialogue, walks Chu into the head, triggers its reaction and switches to the next scene
 * after a delay. The speech bubble and camera shaker are hooked to the stone head's speaker once,
 * in Awake.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class STEGate_Controller : MonoBehaviour
    {
        /// <summary>
        /// Seconds over which all existing camera follower targets are dropped in PrepareCamera.
        /// </summary>
        private const float kFollowerTargetsRemovalDuration = 0.25f;

        [Header("Dialogues")]
        [SerializeField]
        private Dialogue _chuStartDialogue;

        [SerializeField]
        private Dialogue _chuHeadDialogue;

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
        private Transform _chuWalkLeftBorder;

        [SerializeField]
        private FloatVariable _chuWalkLeftBorderStartOffset;

        [SerializeField]
        private Transform _chuHeadInPoint;

        [SerializeField]
        private WunderCameraExtra.WunderCameraZone _stopZone;

        [Header("StoneHead")]
        [SerializeField]
        private STEGate_StoneHead _stoneHead;

        [SerializeField]
        private OutsideStoneHeadSpeaker _stoneHeadSpeaker;

        [SerializeField]
        private Transform _stoneHeadSpeechBubble;

        /// <summary>
        /// Distance along x from the event moment to both the laid segment and this object's
        /// position; PrepareSurface and PositionSubscene each add it.
        /// </summary>
        [SerializeField]
        private float _subsceneOffset = 3.5f;

        [Header("Timings")]
        [SerializeField]
        private float _enterEventDelay = 2f;

        [SerializeField]
        private float _chuFollowStopDuration = 0.5f;

        private Transform _transform;
        private STR_Manager _manager;
        private WorldBuilder _worldBuilder;
        private WunderCamera _camera;

        private WunderCameraExtra.WunderCameraFollower _cameraFollower;
        private RaceDialoguePlayer _dialoguePlayer;
        /// <summary>
        /// Handle from AddTarget for Chu, kept so the stop zone handler can remove exactly that
        /// target.
        /// </summary>
        private WunderCameraExtra.BaseFollowerTarget _chuFollowerTarget;
        private ChuDriverController _chuDriver;
        private BroWalkAwayController _broWalkAwayController;
        private ChuDriveAnimationController _chuAnimationController;
        private ChuWalkManager _chuWalk;

        /// <summary>
        /// Sequence handles, stopped in OnDestroy so neither sequence runs after destruction.
        /// </summary>
        private Coroutine _gateStartCoroutine;
        private Coroutine _chuHeadCoroutine;

        private void Awake()
        {
            // Requires the race manager to be an STR_Manager; InitStoneHead below already depends
            // on this cast.
            _manager = UnitySemiSingleton<BaseRaceManager>.I as STR_Manager;
            _worldBuilder = _manager.worldBuilder;
            _camera = _manager.camera;
            _cameraFollower = _camera.follower;

            _transform = transform;

            // Runs in Awake because it needs _manager and _camera, which are cached just above.
            InitStoneHead();
        }

        private void OnDestroy()
        {
            UnsubscribeChuAnimationController();
            UnsubscribeCamera();

            CoroutineUtility.StopCoroutineSafe(this, ref _gateStartCoroutine);
            CoroutineUtility.StopCoroutineSafe(this, ref _chuHeadCoroutine);
        }

        /// <summary>
        /// Must run before PrepareEvent and Run: it caches Chu's driver, animation and walk
        /// components and Bro's walk-away controller.
        /// </summary>
        public void Init(BaseVehicleController vehicle)
        {
            _chuDriver = vehicle.chuDriver;
            _chuAnimationController = _chuDriver.animationController;
            _chuWalk = _chuDriver.walk;

            _broWalkAwayController = vehicle.broDriver.walkAwayController;

        }

        /// <summary>
        /// First stage, at the crash with the camera's right anchor x as moment; unlike the event
        /// stage, it does not touch the surface.
        /// </summary>
        public void PrepareGameplay(float moment)
        {
            PrepareMushrooms(moment);
            PreparePowerups(moment);
            PrepareObstacles(moment);

            RaceHelper.HideLeaveRaceButton();
        }

        /// <summary>
        /// Second stage; the stone-head speaker is registered with the dialogue player here, so it
        /// has to run before Run.
        /// </summary>
        public void PrepareEvent(float moment)
        {
            PrepareDialoguePlayer();

            PrepareSurface(moment);

            PositionSubscene(moment);
            PrepareEnvironment(moment);
        }

        /// <summary>
        /// Subscribing before Standup makes sure the stand-up end handler is attached when the
        /// animation finishes.
        /// </summary>
        public void Run()
        {
            PrepareCamera();

            SubscribeChuAnimationController();
            SubscribeCamera();

            _chuDriver.Standup();
        }

        #region Logic

        /// <summary>
        /// Moves the speech bubble under the manager's speech bubble root, keeping its local
        /// values, resets its scale to 1 and shows it. The speaker is also given the camera's
        /// shaker.
        /// </summary>
        private void InitStoneHead()
        {
            var followTargetRoot = _manager.speechBubbleRoot;
            _stoneHeadSpeechBubble.SetParent(followTargetRoot, worldPositionStays: false);
            _stoneHeadSpeechBubble.localScale = Vector3.one;

            _stoneHeadSpeechBubble.gameObject.SetActive(true);

            var shaker = _camera.shaker;
            _stoneHeadSpeaker.cameraShaker = shaker;
        }

        private void SetupCamera()
        {
            _chuFollowerTarget = _cameraFollower.AddTarget(_chuDriver.transform);
        }

        /// <summary>
        /// Detaches itself first, so only the first stand-up end starts the opening sequence, then
        /// makes the camera follow Chu.
        /// </summary>
        private void RunWalkController()
        {
            UnsubscribeChuAnimationController();

            SetupCamera();

            _gateStartCoroutine = StartCoroutine(GateStartCoroutine());
        }

        /// <summary>
        /// Places the left walking border at Chu's position, shifted along x by the offset variable
        /// when present (Chu at 40 with offset -1 gives 39), before unlocking walking.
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
        /// Turns the zone off, stops following Chu over _chuFollowStopDuration seconds and starts
        /// the head sequence.
        /// </summary>
        private void OnEnterStopZone(WunderCamera camera)
        {
            _stopZone.state = false;

            _cameraFollower.RemoveTarget(_chuFollowerTarget, _chuFollowStopDuration);

            _chuHeadCoroutine = StartCoroutine(ChuHeadCoroutine());
        }

        /// <summary>
        /// Waits for Bro's walk and then for the dialogue player, so Chu's start dialogue cannot
        /// overlap Bro's; walking unlocks only after Chu's dialogue ends.
        /// </summary>
        private IEnumerator GateStartCoroutine()
        {
            _broWalkAwayController.Run(_broWalkAwayDialogue);
            yield return _broWalkAwayController.wait;
            yield return _dialoguePlayer.wait;

            _dialoguePlayer.Play(_chuStartDialogue);
            yield return _dialoguePlayer.wait;

            UnlockChuWalk();
        }

        /// <summary>
        /// Walking input is locked for the rest of the scene: Chu walks to the head's entry x on
        /// his own, then the head reacts, and the scene switches _enterEventDelay seconds later.
        /// </summary>
        private IEnumerator ChuHeadCoroutine()
        {
            _chuWalk.Lock();

            _dialoguePlayer.Play(_chuHeadDialogue);
            yield return _dialoguePlayer.wait;

            _chuWalk.WalkTo(_chuHeadInPoint.position.x);
            yield return _chuWalk.wait;

            _stoneHead.React();
            yield return new WaitForSeconds(_enterEventDelay);

            SwitchScene(withEclipse: true, RaceSceneSwitcher.Destination.Next);
        }

        #endregion

        #region Builders

        /// <summary>
        /// The floater preset is applied only when the camera has a floater. All follower targets
        /// are dropped so the camera follows nothing until SetupCamera adds Chu.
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
            _dialoguePlayer.AddSpeaker(_stoneHeadSpeaker);
        }

        /// <summary>
        /// Lays a single copy of the predefined segment, starting at moment plus the offset, and
        /// flattens the master path generators over the segment's length from that point. With
        /// moment 100, offset 3.5 and length 20, the segment starts at x 103.5 and the returned x
        /// is 123.499. The surface is rebuilt from the shifted moment.
        /// </summary>
        private Vector2 PrepareSurface(float moment)
        {
            moment += _subsceneOffset;

            var position = new Vector2(moment, 0f);

            var surfaceGenerator = _worldBuilder.surfaceGenerator;
            var pathGenerator = _worldBuilder.surfacePathGenerator;

            var length = _segmentGenerator.length;

            for (int i = 0; i < 1; i++)
            {
                pathGenerator.SampleOnce(ref position);
                pathGenerator.Apply(_segmentGenerator, position);

                GeneratorHelper.FlattenMasterPathGeneratorsRecursively(pathGenerator, position, length);

                position.x += length - 0.001f;
            }

            surfaceGenerator.Rebuild(moment);

            return position;
        }

        /// <summary>
        /// Adds the same offset as PrepareSurface, so this object lands at the start of the laid
        /// segment. SampleDeep fills in the position on the surface; the instance is activated and
        /// the head starts singing.
        /// </summary>
        private void PositionSubscene(float moment)
        {
            moment += _subsceneOffset;

            var position = new Vector2(moment, 0f);
            _worldBuilder.surfacePathGenerator.SampleDeep(ref position, true);

            _transform.position = position;
            gameObject.SetActive(true);

            _stoneHead.StartSinging();
        }

        /// <summary>
        /// Hides environment items from moment on and switches the manager's environment off.
        /// </summary>
        private void PrepareEnvironment(float moment)
        {
            HideableHelper<IHideableEnvironmentItem>.Hide(moment);
            _manager.SetEnvironmentState(false);
        }

        /// <summary>
        /// Like the powerup and obstacle steps below, it clears items past moment and leaves the
        /// generator disabled so none reappear.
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
            BaseObstacle.CancelAllAfter(moment, true);
        }

        /// <summary>
        /// Re-enables the switcher, which the trigger disabled when the gate started, then switches
        /// to the destination.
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
        /// The stand-up end and the stop zone entry are the only events that advance this class's
        /// sequences after Run.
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
        }

        private void UnsubscribeCamera()
        {
            _stopZone.onEnter -= OnEnterStopZone;
        }

        #endregion
    }
}
