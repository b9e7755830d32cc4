/*
 * Sapling obstacle with a fixed set of fireflies that registers itself with
 * ObstacleVisibility<YoungTreeQuest>.I while on screen. Lockon marks it as locked, and Perform
 * grows the sapling, plays audio and clears the lock. A coroutine started on spawn adds it to and
 * removes it from that registry, then waits for any lock to clear and reports the pass if the tree
 * was ever visible. OnPush stops the fireflies, removes a still-visible tree and reports the pass
 * unless it is locked, and resets the sapling animation.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Quests
{
    public class YoungTreeQuest : BaseQuestObstacle, IVisibileObstacle
    {
        public override QuestName questName { get { return QuestName.NF_Saplings; } }
        public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
        public bool isLockedOn { get { return _isLockedOn; } }
        public bool isPerformed { get { return _isPerformed; } }
        public Transform target { get { return _target; } }

        protected override QuestObstaclePerformSaveKey saveKey { get { return QuestObstaclePerformSaveKey.YoungTree; } }

        //Editor
        #region Editor Fields

        [SerializeField]
        private PredefinedSegmentGenerator _segmentGenerator;

        [SerializeField]
        private YoungTreePreset _preset;

        [SerializeField]
        private Animator _saplingAnimator;

        [SerializeField]
        private Transform _fireflyRoot;
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Transform _visibilityPointLeft;
        [SerializeField]
        private Transform _visibilityPointRight;

        [SerializeField]
        private AudioSource _performAudio;


        #endregion

        //Private
        #region Private Fields

        private GameObject _gameObject;

        /// <summary>
        /// Created once in OnInstantiate and reused: activated and moved on spawn, stopped and
        /// deactivated on push.
        /// </summary>
        private YoungTreeFirefly[] fireflies;

        private ObstacleVisibility<YoungTreeQuest> _visibility;

        private bool _isVisibilityBeingChecked;
        private bool _isVisible;
        /// <summary>
        /// Set by Lockon and cleared by Perform; while it is set, the coroutine holds back the pass
        /// report.
        /// </summary>
        private bool _isLockedOn;
        private bool _isPerformed;

        private static readonly int kGrowTriggerHash = Animator.StringToHash("Grow");
        private static readonly int kResetTriggerHash = Animator.StringToHash("Reset");

        #endregion

        #region Methods

        #region Obstacle

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            CaptureComponents();
            InstantiateFireflies();

            _visibility = ObstacleVisibility<YoungTreeQuest>.I;
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _isPerformed = false;

            _isLockedOn = false;
            // _isVisible must start false, because the coroutine first tests the left point
            // against the right anchor.
            _isVisible = false;

            _gameObject.SetActive(true);

            for (int i = 0, iLen = fireflies.Length; i < iLen; i++)
            {
                var firefly = fireflies[i];

                firefly.gameObject.SetActive(true);
                firefly.Move();
            }

            StartCoroutine(CheckVisibilityCoroutine());
        }

        public override void OnPush()
        {
            base.OnPush();

            for (int i = 0, iLen = fireflies.Length; i < iLen; i++)
            {
                var firefly = fireflies[i];

                firefly.Stop();
                firefly.gameObject.SetActive(false);
            }

            // The coroutine itself is stopped by deactivating the GameObject below, so cleanup of
            // its visible state happens here.
            _isVisibilityBeingChecked = false;

            // Handles a push while on screen; if the coroutine already saw the tree leave,
            // _isVisible is false and no second report is made here.
            if (_isVisible)
            {
                _visibility.Remove(this);

                _isVisible = false;

                if (!_isLockedOn)
                {
                    QuestObstaclePassInformer.InformOnPass(this);
                }
            }

            _saplingAnimator.SetTrigger(kResetTriggerHash);

            _gameObject.SetActive(false);
        }

        /// <summary>
        /// Left empty so the pass trigger reports nothing; reports come from the coroutine and
        /// OnPush.
        /// </summary>
        public override void OnPassTrigger(ObstaclePassTriggerState state) { }

        #endregion

        public override void Perform()
        {
            base.Perform();

            _performAudio.Play();

            _saplingAnimator.SetTrigger(kGrowTriggerHash);

            // Clearing the lock releases the coroutine's wait, letting it report the pass.
            _isLockedOn = false;
            _isPerformed = true;
        }

        public void Lockon()
        {
            _isLockedOn = true;
        }

        #region Init

        private void CaptureComponents()
        {
            _gameObject = gameObject;
        }

        private void InstantiateFireflies()
        {
            var fireflyPreset = _preset.fireflies;

            int amount = fireflyPreset.count;
            YoungTreeFirefly prefab = fireflyPreset.prefab;

            fireflies = new YoungTreeFirefly[amount];

            for (int i = 0; i < amount; i++)
            {
                // Each firefly is parented under the firefly root and initialized with the same
                // preset.
                var firefly = Instantiate<YoungTreeFirefly>(prefab, _fireflyRoot);

                firefly.Init(_preset);

                fireflies[i] = firefly;
            }
        }

        #endregion

        #region Visibility

        private System.Collections.IEnumerator CheckVisibilityCoroutine()
        {
            var camera = BaseRaceManager.I.camera;
            var anchors = camera.anchors;

            bool wasVisible = false;

            _isVisibilityBeingChecked = true;

            // The tree appears when its left point reaches the right anchor and stays while its
            // right point is at or right of the left anchor. Example: with anchors at 0 and 10, a
            // left point at 9.8 makes it appear, and it disappears once the right point is at
            // -0.2, ending the loop.
            while (_isVisibilityBeingChecked)
            {
                bool condition;

                if (_isVisible)
                {
                    float right = _visibilityPointRight.position.x;
                    float left = anchors[WunderCamera.Anchor.Left].x;
                    condition = right >= left;
                }
                else
                {
                    float left = _visibilityPointLeft.position.x;
                    float right = anchors[WunderCamera.Anchor.Right].x;
                    condition = left <= right;
                }

                if (condition)
                {
                    if (!_isVisible)
                    {
                        //Appear
                        _visibility.Add(this);

                        _isVisible = true;
                        wasVisible = true;
                    }
                }
                else
                {
                    if (_isVisible)
                    {
                        //Disappear
                        _visibility.Remove(this);

                        _isVisible = false;
                        _isVisibilityBeingChecked = false;
                    }
                }

                yield return null;
            }

            // Removes the tree if the loop ended while it was still marked visible.
            if (_isVisible)
            {
                _visibility.Remove(this);

                _isVisible = false;
            }

            // Waits for Perform to clear a lock before reporting.
            while (_isLockedOn)
            {
                yield return null;
            }

            // Reports only if the tree was on screen at some point during this run.
            if (!_isLockedOn && wasVisible)
            {
                QuestObstaclePassInformer.InformOnPass(this);
            }
        }

        #endregion

        #endregion
    }
}
