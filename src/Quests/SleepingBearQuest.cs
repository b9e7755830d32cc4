/*
 * Quest obstacle with a sleeping bear and a gong. Striking the gong trigger, or closing photo mode
 * with a used photo while the bear is on screen, performs the quest: the bear wakes and visibility
 * tracking stops. OnPop resets flags and subscribes to art events, OnSpawn arms the gong and
 * starts tracking, and OnPush stops tracking and resets both animators to Idle. When tracking
 * ends, Pass reports to QuestObstaclePassInformer, first turning an ignored state into Failure if
 * the vehicle was airborne at the pass trigger.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Quests
{
    public class SleepingBearQuest : BaseQuestObstacle
    {
        public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
        public override QuestName questName { get { return QuestName.GF_BearHouses; } }

        //Editor
        #region Editor Fields

        [SerializeField]
        private Vector2 _ringStartSize = new Vector2(5f, 5f);
        [SerializeField]
        private Vector2 _ringEndSize = new Vector2(45.5f, 45.5f);
        [SerializeField]
        private float _ringDuration = 3f;
        [SerializeField]
        private float _ringInterval = 0.2f;

        [SerializeField]
        private Transform _visibilityPoint;

        [SerializeField]
        private Transform _bearRoot;
        [SerializeField]
        private Transform _gongRoot;

        [SerializeField]
        private Animator _bearAnimator;
        [SerializeField]
        private Animator _gongAnimator;

        [SerializeField]
        private SleepingBearCollectorTrigger _gongTrigger;

        [SerializeField]
        private BaseAudioClipPlayer _gongAudio;
        [SerializeField]
        private BaseAudioClipPlayer _bearAudio;

        [SerializeField]
        private PredefinedSegmentGenerator _segmentGenerator;

        [Header("Rings")]
        [SerializeField]
        private ExpandableRing _rings;

        [Header("Other")]
        [SerializeField]
        private SimpleAchievement _achievement;

        #endregion

        //Private
        #region Private Fields

        private GameObject _gameObject;

        private BaseVehicleController _vehicle;

        /// <summary>
        /// Set by OnPassTrigger to whether the vehicle was in the air when it passed.
        /// </summary>
        private bool _isAttempted;

        private bool _isPerformed;

        private bool _isVisible;

        /// <summary>
        /// Loop flag for CheckVisibilityCoroutine; clearing it ends the loop, after which Pass
        /// runs.
        /// </summary>
        private bool _isVisibilityBeingChecked;

        /// <summary>
        /// Hashed once and shared by all instances.
        /// </summary>
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private static readonly int kGongStateHash = Animator.StringToHash("Gong");
        private static readonly int kWakeUpStateHash = Animator.StringToHash("WakeUp");

        #endregion

        #region Methods

        #region Obstacle

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _gameObject = gameObject;
            // Cached once; OnPassTrigger reads its air state.
            _vehicle = BaseRaceManager.I.vehicle;

            _gongTrigger.Init(OnGongTrigger);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _gongTrigger.state = true;

            StartCoroutine(CheckVisibilityCoroutine());
        }

        public override void OnPop()
        {
            base.OnPop();

            _isAttempted = false;
            _isPerformed = false;

            // _isVisible must be false before OnSpawn starts the coroutine, which first waits for
            // the right anchor.
            _isVisible = false;

            _gameObject.SetActive(true);

            Subscribe();
        }

        public override void OnPush()
        {
            base.OnPush();

            // Deactivating the GameObject below stops this object's coroutines, so the loop ends
            // here without calling Pass.
            _isVisibilityBeingChecked = false;

            _bearAnimator.PlayDefaults(kIdleStateHash);
            _gongAnimator.PlayDefaults(kIdleStateHash);

            _gameObject.SetActive(false);

            Unsubscribe();
        }

        public override void OnGenerateSurface(BasePathGenerator pathGenerator, Vector2 point)
        {
            // Ignores the given point and snaps the bear's position onto the path before the base
            // generation uses it.
            point = _bearRoot.position;
            pathGenerator.SampleOnce(ref point);

            base.OnGenerateSurface(pathGenerator, point);

            PlaceGong(pathGenerator);
        }

        public override void OnPassTrigger(ObstaclePassTriggerState state)
        {
            // Overwritten on each pass trigger; the trigger state is not used.
            _isAttempted = _vehicle.condition.isInAir;
        }

        #endregion

        private void PlaceGong(BasePathGenerator pathGenerator)
        {
            var gongPoint = (Vector2)_gongRoot.position;

            // When deep sampling fails, the gong returns to its parent's origin instead of keeping
            // an unsampled position.
            if (pathGenerator.SampleDeep(ref gongPoint))
            {
                _gongRoot.position = gongPoint;
            }
            else
            {
                _gongRoot.localPosition = Vector2.zero;
            }
        }

        private System.Collections.IEnumerator CheckVisibilityCoroutine()
        {
            var camera = BaseRaceManager.I.camera;
            var anchors = camera.anchors;

            _isVisibilityBeingChecked = true;

            // The point becomes visible once it reaches the right anchor and stays visible while
            // it is at or right of the left anchor. Example: with anchors at 0 and 20, a point at
            // 19 becomes visible, and at -0.5 it goes invisible and the loop stops. If it never
            // becomes visible, only Perform or a push ends the loop.
            while (_isVisibilityBeingChecked)
            {
                bool condition;
                float point = _visibilityPoint.position.x;

                if (_isVisible)
                {
                    float left = anchors[WunderCamera.Anchor.Left].x;
                    condition = point >= left;
                }
                else
                {
                    float right = anchors[WunderCamera.Anchor.Right].x;
                    condition = point <= right;
                }

                if (condition)
                {
                    if (!_isVisible)
                    {
                        _isVisible = true;
                    }
                }
                else
                {
                    if (_isVisible)
                    {
                        _isVisible = false;
                        _isVisibilityBeingChecked = false;
                    }
                }

                yield return null;
            }

            Pass();
        }

        private void Pass()
        {
            // Any other pass state is reported as it is.
            if (QuestObstaclePassState.Ignored == _passState && _isAttempted)
            {
                _passState = QuestObstaclePassState.Failure;
            }

            QuestObstaclePassInformer.InformOnPass(this);
        }

        private void OnGongTrigger()
        {
            // Disarms the gong so it rings once per spawn; OnSpawn re-arms it.
            _gongTrigger.state = false;

            _gongAudio.Play();
            _gongAnimator.Play(kGongStateHash);

            _rings.ExpandWithFadeInFadeOut(_ringStartSize, _ringEndSize,
                                           _ringDuration, _ringInterval);

            Perform();
        }

        #region Callbacks

        #region Art

        private void OnArtClosed(Art art, bool used)
        {
            // Unlike the gong, a photo counts only while the bear is visible.
            if (!_isPerformed &&
                 _isVisible &&
                 used &&
                 ArtName.PhotoMode == art.artName)
            {
                Perform();

                _achievement.Trigger();
            }
        }
        #endregion

        #endregion

        #region Subscription

        private void Subscribe()
        {
            Art.onClosed += OnArtClosed;
        }

        private void Unsubscribe()
        {
            Art.onClosed -= OnArtClosed;
        }

        #endregion

        public override void Perform()
        {
            if (_isPerformed)
            {
                return;
            }

            base.Perform();

            _bearAudio.Play();
            _bearAnimator.Play(kWakeUpStateHash);

            _isPerformed = true;
            // Ends visibility tracking, so Pass is reported on the coroutine's next frame.
            _isVisibilityBeingChecked = false;
        }
        #endregion
    }
}
