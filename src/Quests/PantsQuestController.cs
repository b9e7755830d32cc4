/*
 * Builds and drives the pants quest sub-scene inside the STR race scene. Init caches race services
 * and moves the witchdoctor speech bubble under the manager's root. It also registers dialogue
 * bindings, then leaves the object inactive. Both run paths place the sub-scene on flattened
 * ground past the camera, the crash slide and the previous obstacle. The quest path also arms a
 * stop zone and listens for a default fail, which it takes over to run the hear-sounds walk.
 * Entering the stop zone then plays the find-pants sequence and switches scene, while Clear and
 * OnDestroy drop both subscriptions.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

namespace Quests
{
    public class PantsQuestController : MonoBehaviour
    {
        /// <summary>
        /// Fade time used when PrepareCamera drops every camera follower target.
        /// </summary>
        private const float kFollowerTargetsRemovalDuration = 0.25f;

        /// <summary>
        /// Distance added past the later of the camera's right anchor and the crash slide stop
        /// point.
        /// </summary>
        [SerializeField] private float _subsceneOffset = 2.0f;
        /// <summary>
        /// Minimum gap kept after the end of the previously spawned obstacle.
        /// </summary>
        [SerializeField] private float _prevObstacleOffset = 1.0f;

        [SerializeField] private float _cameraBoundsTransitionDuration = 5.0f;

        [SerializeField] private PredefinedSegmentGenerator _segmentGenerator;

        [SerializeField] private Vector2 _cameraWitchdoctorInfluence = new Vector2(1.0f, 0.0f);
        [SerializeField] private PantsQuestPants _pants;
        [SerializeField] private PantsQuestWitchdoctor _witchdoctor;
        [SerializeField] private DrumPresentation _drumPresentationPrefab;

        /// <summary>
        /// The drum presentation instance is created unparented at this fixed position.
        /// </summary>
        private static readonly Vector3 kDrumPresentationPosition = new Vector3(-1024.0f, -1024.0f, -1024.0f);

        /// <summary>
        /// The start offset is added to Chu's x when walking unlocks; the max offset is added to
        /// Chu's x every frame in MoveChuWalkLeftBorder.
        /// </summary>
        [Header("Movement")][SerializeField] private FloatVariable _chuWalkLeftBorderStartOffset;
        [SerializeField] private FloatVariable _chuWalkLeftBorderMaxOffset;

        [SerializeField] private Transform _chuWalkLeftBorder;
        [SerializeField] private Transform _chuWitchdoctorPoint;

        [Header("Camera")][SerializeField] private WunderCameraFloaterPreset _floaterPreset;
        [SerializeField] private WunderCameraBoundsAsset _cameraBounds;
        [SerializeField] private Transform _cameraWitchdoctorPoint;
        [SerializeField] private WunderCameraZone _stopZone;
        [SerializeField] private FollowerTargetTransformModifier _followerModifier;

        [Header("Speakers")][SerializeField] private Transform _witchdoctorSpeechBubble;
        [SerializeField] private Speaker _witchdoctorSpeaker;

        [Header("Dialogues")][SerializeField] private BaseDialogEventBindingList _eventBindings;
        [SerializeField] private Dialogue _broWalkAwayDialogue;
        [SerializeField] private Dialogue _hearSoundsDialogue;
        [SerializeField] private Dialogue _findPantsDialogue;
        [SerializeField] private Dialogue _witchdoctorPantsDialogue;
        [SerializeField] private Dialogue _witchdoctorDrumDialogue;

        [Header("Timings")]
    
        [SerializeField] private float _pantsFollowStopDuration = 0.5f;
        [SerializeField] private float _switchSceneDuration = 1.0f;

        private GameObject _gameObject;
        private Transform _transform;
        private Transform _chuTransform;
        private DrumPresentation _drumPresentation;

        private STR_ObstacleGenerator _obstacleGenerator;
        private STR_Manager _manager;
        private WorldBuilder _worldBuilder;
        private WunderCamera _camera;
        private WunderCameraAnchors _cameraAnchors;
        private WunderCameraFollower _cameraFollower;
        private RaceDialoguePlayer _dialoguePlayer;
        private RaceFailController _failController;
    
        private BaseDriverCrashController _chuCrashController;
        private ChuDriverController _chuDriver;
        private ChuDriveAnimationController _chuAnimationController;
        private Race.ChuWalkManager _chuWalk;
        private BroWalkAwayController _broWalkAwayController;

        /// <summary>
        /// Current x of the walk left border; MoveChuWalkLeftBorder only raises it, so the border
        /// never moves back left.
        /// </summary>
        private float _prevChuWalkLeftBorderPosition;
        #region Unity events
        /// <summary>
        /// Removes both event handlers so the stop zone and fail controller no longer call into a
        /// destroyed controller.
        /// </summary>
        private void OnDestroy()
        {
            UnsubscribeFailController();
            UnsubscribeCamera();
        }
        #endregion

        /// <summary>
        /// InitComponents must run before the speaker, driver and dialogue inits, because those
        /// read _manager. The object ends inactive until SpawnInternal activates it.
        /// </summary>
        public void Init()
        {
            InitDrumPresentation();
            InitComponents();
            InitSpeakers();
            InitDrivers();
            InitDialoguePlayer();
            InitZones();
            _gameObject.SetActive(false);
        }

        public void Clear()
        {
            UnsubscribeFailController();
            UnsubscribeCamera();
            _gameObject.SetActive(false);
        }

        /// <summary>
        /// Only arms the quest; the event sequence itself starts from OnFailRun on a default fail.
        /// </summary>
        public void RunQuest()
        {
            PrepareSubscene();
            _stopZone.state = true;
            SubscribeCamera();
            SubscribeFailController();
        }

        /// <summary>
        /// Places and shows the sub-scene without the stop zone or fail takeover.
        /// </summary>
        public void RunPassBy()
        {
            PrepareSubscene();
        }

        /// <summary>
        /// Runs after a default fail: hides what lies ahead, disables reactions, retargets the
        /// camera and starts Chu's walking coroutines.
        /// </summary>
        private void RunQuestInternal()
        {
            PrepareEvent();
            PrepareReactions();
            PrepareCamera();
            RunWalkController();
        }

        private void InitComponents()
        {
            _manager = UnitySemiSingleton<BaseRaceManager>.I as STR_Manager;
            // Throws when the race manager is not an STR_Manager, so this controller only works in
            // the STR scene.
            ThrowIf.Object.IsNull(_manager, "This component must belong to '{0}' scene only", SceneName.STR);
            _failController = _manager.failController;
            _worldBuilder = _manager.worldBuilder;

            _obstacleGenerator = _worldBuilder.obstacleGenerator as STR_ObstacleGenerator;
            ThrowIf.Object.IsNull(_obstacleGenerator, "Obstacle generator must be of type '{0}'",
                typeof(STR_ObstacleGenerator));

            _camera = _manager.camera;
            _cameraAnchors = _camera.anchors;
            _cameraFollower = _camera.follower;

            _gameObject = gameObject;
            _transform = transform;
        }

        private void InitSpeakers()
        {
            var speechBubbleRoot = _manager.speechBubbleRoot;
            // Passing false keeps the bubble's local values under the new root; scale is then
            // reset to one.
            _witchdoctorSpeechBubble.SetParent(speechBubbleRoot, false);
            _witchdoctorSpeechBubble.localScale = Vector3.one;
            _witchdoctorSpeechBubble.gameObject.SetActive(true);
        }

        private void InitDialoguePlayer()
        {
            _dialoguePlayer = _manager.dialoguePlayer;
            _dialoguePlayer.BindEvents(_eventBindings);
            _dialoguePlayer.AddSpeaker(_witchdoctorSpeaker);
        }

        private void InitDrivers()
        {
            var vehicle = _manager.vehicle;
        
            _chuDriver = vehicle.chuDriver;
            _chuTransform = _chuDriver.transform;
            _chuAnimationController = _chuDriver.animationController;
            _chuCrashController = _chuDriver.crashController;
            _chuWalk = _chuDriver.walk;
        
            _broWalkAwayController = vehicle.broDriver.walkAwayController;
        }
    
        private void InitZones()
        {
            // The zone stays off until RunQuest arms it.
            _stopZone.state = false;
        }
        private void InitDrumPresentation()
        {
            _drumPresentation = Instantiate(_drumPresentationPrefab, kDrumPresentationPosition, Quaternion.identity, null);
        }

        private void PrepareSubscene()
        {
            // Example: right anchor at 10 and a valid slide stop at 12 give 12, plus offset 2
            // gives 14; a previous obstacle at x 5 with length 10 ends at 15, plus 1 gives 16, so
            // the sub-scene starts at 16.
            var slideData = _chuCrashController.slideData;
            var obstacle = _obstacleGenerator.prevSpawnedObstacle;

            var rightAnchorXPosition = _cameraAnchors[WunderCamera.Anchor.Right].x;
            var moment = slideData.isValid ? Mathf.Max(slideData.stopMoment, rightAnchorXPosition) : rightAnchorXPosition;
            moment += _subsceneOffset;
            if (obstacle != null)
            {
                var prevEndMoment = obstacle.transform.position.x + obstacle.length;
                moment = Mathf.Max(moment, prevEndMoment + _prevObstacleOffset);
            }
            // The surface is rebuilt before spawning so SpawnInternal's deep sample finds the new
            // ground.
            PrepareSurface(moment);
            SpawnInternal(moment);
        }

        private void PrepareEvent()
        {
            // Uses the camera's current right edge, so powerups and environment items beyond what
            // is on screen are hidden.
            var moment = _cameraAnchors[WunderCamera.Anchor.Right].x;
            PreparePowerups(moment);
            PrepareEnvironment(moment);
        }

        private void PrepareEnvironment(float moment)
        {
            HideableHelper<IHideableEnvironmentItem>.Hide(moment);
            _manager.SetEnvironmentState(false);
        }

        private void PreparePowerups(float moment)
        {
            // Stops new powerups from being generated and hides existing ones beyond the moment.
            _worldBuilder.powerupGenerator.enabled = false;
            BasePowerup.HideAllAfter(moment);
        }
    
        private void PrepareReactions()
        {
            var reactionController = _manager.reactionController;
            // The reaction controller may be absent, so it is disabled only when present.
            if (null != reactionController)
            {
                reactionController.enabled = false;
            }
        }

        private void PrepareCamera()
        {
            var floater = _camera.floater;
            // The floater is optional; when present it gets the quest preset and is started.
            if (floater)
            {
                floater.ApplyPreset(_floaterPreset);
                floater.Run(1.0f);
            }
            // Existing targets are dropped before the bounds morph to the quest bounds over
            // _cameraBoundsTransitionDuration.
            _cameraFollower.RemoveAllTargets(kFollowerTargetsRemovalDuration);
            WunderCameraHelper.DoMorphBounds(_camera, _cameraBounds.bounds, _cameraBoundsTransitionDuration);
        }

        private Vector2 PrepareSurface(float moment)
        {
            // Samples the path at the moment and lays the predefined segment there. It flattens
            // the master path generators for the segment's length, then rebuilds the surface from
            // that x.
            Vector2 point = new Vector2(moment, 0);

            IGroundSurfaceGenerator surfaceGenerator = _worldBuilder.surfaceGenerator;
            BasePathGenerator pathGenerator = _worldBuilder.surfacePathGenerator;
            pathGenerator.SampleOnce(ref point);
            pathGenerator.Apply(_segmentGenerator, point);
            GeneratorHelper.FlattenMasterPathGeneratorsRecursively(pathGenerator, point, _segmentGenerator.length);
            surfaceGenerator.Rebuild(moment);
            return point;
        }

        private void SpawnInternal(float moment)
        {
            Vector2 point = new Vector2(moment, 0);
            // The position is moved only when the deep sample succeeds; otherwise it keeps its old
            // position but is still activated.
            if (_worldBuilder.surfacePathGenerator.SampleDeep(ref point, true))
            {
                _transform.position = point;
            }

            _gameObject.SetActive(true);
        }

        private void UnlockChuWalk()
        {
            Vector3 position = _chuDriver.transform.position;
            // The offset is applied only when the start-offset variable asset is assigned.
            if (_chuWalkLeftBorderStartOffset)
            {
                position.x += _chuWalkLeftBorderStartOffset;
            }
            _chuWalkLeftBorder.position = position;
            // Resets the tracked border x, so MoveChuWalkLeftBorder's running maximum starts again
            // from this unlock position.
            _prevChuWalkLeftBorderPosition = position.x;
            _chuWalk.leftBorder = _chuWalkLeftBorder;
            _chuWalk.Unlock();
        }

        private IEnumerator ChuFindPantsCoroutine()
        {
            // Chu's walk is locked during the dialogue and only moves again through WalkTo.
            _chuWalk.Lock();
            _dialoguePlayer.Play(_findPantsDialogue);
            yield return _dialoguePlayer.wait;
            
            var target = _followerModifier.followerTarget;
            // The camera stops following the pants target only if one exists, then follows the
            // witchdoctor point with the given influence.
            if (target)
            {
                _cameraFollower.RemoveTarget(target, _pantsFollowStopDuration);
            }
            _cameraFollower.AddTarget(_cameraWitchdoctorPoint, _cameraWitchdoctorInfluence);
            _chuWalk.WalkTo(_chuWitchdoctorPoint.position.x, null);
            yield return _chuWalk.wait;
            UnityAutoSingleton<TravelBook.TravelBookManager, UnityAutoSingleton.ImmortalAspect, TravelBook.TravelBookManager.ResourceAspect>.I
                .UnlockPhoto(TravelBook.ContentName.ST_Photo_Witchdoctor, false);
            
            _dialoguePlayer.Play(_witchdoctorPantsDialogue);
            yield return _dialoguePlayer.wait;

            _drumPresentation.Run();
            // The pants are hidden and the drum positioned only once the presentation reports its
            // start.
            yield return _drumPresentation.waitForStart;
            
            _pants.Hide();
            _witchdoctor.PositionDrum();
            
            yield return _drumPresentation.waitForStop;
            
            
            _dialoguePlayer.Play(_witchdoctorDrumDialogue);
            yield return _dialoguePlayer.wait;
            
            // After the drum dialogue, waits _switchSceneDuration seconds, then switches to the
            // current destination with an eclipse.
            yield return new WaitForSeconds(_switchSceneDuration);
            SwitchScene(true, RaceSceneSwitcher.Destination.Current);
        }

        private IEnumerator ChuHearSoundsCoroutine()
        {
            _chuDriver.Standup();
            // Polls once per frame until the stand-up animation reports standing, and only then
            // makes the camera follow Chu.
            while (!_chuAnimationController.isStanding)
            {
                yield return null;
            }
            _cameraFollower.AddTarget(_chuTransform);
            
            _broWalkAwayController.Run(_broWalkAwayDialogue);
            yield return _broWalkAwayController.wait;
            
            // Waits for the dialogue player as well as the walk-away controller before starting
            // the next dialogue.
            yield return _dialoguePlayer.wait;
            _dialoguePlayer.Play(_hearSoundsDialogue);
            yield return _dialoguePlayer.wait;
            
            // Walking is unlocked only after both dialogues, so Chu cannot move during them.
            UnlockChuWalk();
        }

        private IEnumerator MoveChuWalkLeftBorder()
        {
            // Loops until the coroutine is stopped, for example by deactivating the object.
            // Example: tracked x 6 and max offset -4; Chu at 10 gives 6, the same; Chu at 8 gives
            // 4, so the border stays at 6.
            while (true)
            {
                Vector3 chuPosition = _chuTransform.position;
                _prevChuWalkLeftBorderPosition = Mathf.Max(_prevChuWalkLeftBorderPosition, 
                    chuPosition.x + _chuWalkLeftBorderMaxOffset);
                _chuWalkLeftBorder.position = new Vector3(_prevChuWalkLeftBorderPosition, 0, 0);
                yield return null;
            }
        }
        
        private void RunWalkController()
        {
            // Both coroutines run side by side; the border loop already moves the border before
            // UnlockChuWalk hands it to the walk.
            StartCoroutine(ChuHearSoundsCoroutine());
            StartCoroutine(MoveChuWalkLeftBorder());
        }

        private void SwitchScene(bool withEclipse, RaceSceneSwitcher.Destination destination)
        {
            var sceneSwitcher = _manager.switcher;
            // The switcher is enabled before Switch is called.
            sceneSwitcher.enabled = true;
            sceneSwitcher.Switch(destination, withEclipse);
        }

        /// <summary>
        /// One-shot: unsubscribes and disables the zone before starting the sequence so re-entry
        /// cannot start it twice; a later crash is no longer taken over and fails as usual.
        /// </summary>
        private void OnEnterStopZone(WunderCamera camera)
        {
            UnsubscribeCamera();
            UnsubscribeFailController();
        
            _stopZone.state = false;
            StartCoroutine(ChuFindPantsCoroutine());
        }

        private void OnFailRun(FailType type)
        {
            // Only a default fail is taken over; the fail controller is disabled and the quest
            // event runs instead. Other fail types are left untouched.
            if (type == FailType.Default)
            {
                _failController.enabled = false;
                RunQuestInternal();
            }
        }

        private void SubscribeFailController()
        {
            _failController.onRun += OnFailRun;
        }

        private void UnsubscribeFailController()
        {
            // Skipped once the race manager is destroyed or the fail controller is missing, as
            // during teardown.
            if (!BaseRaceManager.isDestroyed && _failController != null)
            {
                _failController.onRun -= OnFailRun;
            }
        }
        
        //WunderCamera
        private void SubscribeCamera()
        {
            _stopZone.onEnter += OnEnterStopZone;
        }
        private void UnsubscribeCamera()
        {
            _stopZone.onEnter -= OnEnterStopZone;
        }
    }
}
