/*
 * A quest obstacle showing a tree with randomly chosen branches and a pool of termites created
 * once per instance. Each spawn resets the flags, re-rolls the branches and restarts the termites.
 * It also starts a coroutine that registers the tree in the shared ObstacleVisibility set while
 * its viewport x lies in the preset range. Lockon marks the tree as targeted, and Perform plays
 * the spray and kills the termites. Once the tree leaves view and is no longer locked on, the pass
 * is reported only if it was ever visible; OnPush hides the sprites, stops the termites and ends
 * the visibility loop.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests
{
    public class RareTreeQuest : BaseQuestObstacle, IVisibileObstacle
    {
        [SerializeField] private RareTreePreset _preset;

        [SerializeField] private Transform _minCornerTermiteArea;
        [SerializeField] private Transform _maxCornerTermiteArea;

        [SerializeField] private SpriteRenderer _trunk;
        [SerializeField] private SpriteRenderer _leftBranch;
        [SerializeField] private SpriteRenderer _rightBranch;

        [SerializeField] private ParticleSystem _sprayParticles;
        [SerializeField] private Transform _termiteRoot;

        [SerializeField] private Transform _target;
        [SerializeField] private AudioSource _performAudio;

        /// <summary>
        /// Created once in OnInstantiate and reused across spawns, so their count is fixed by the
        /// preset at instantiation.
        /// </summary>
        private RareTreeTermite[] _termites;
        private ObstacleVisibility<RareTreeQuest> _visibility;

        /// <summary>
        /// Cleared by OnPush or when the tree leaves view, which ends the visibility loop.
        /// </summary>
        private bool _isVisibilityBeingChecked;
        private bool _isVisible;
        private bool _isLockedOn;
        private bool _isPerformed;
    
        public bool isLockedOn => _isLockedOn;
        public bool isPerformed => _isPerformed;
    
        public Transform target => _target;
        
        #region BaseQuestObstacle overrides
        public override QuestName questName => QuestName.NF_RareTrees;
        protected override QuestObstaclePerformSaveKey saveKey => QuestObstaclePerformSaveKey.RareTree;
        
        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InstantiateTermites();
            // The shared visibility registry that this tree adds itself to and removes itself
            // from.
            _visibility = ObstacleVisibility<RareTreeQuest>.I;
        }
        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            _isPerformed = false;
            _isLockedOn = false;
            _isVisible = false;
            
            // Branches are rolled again on every spawn, because OnPush disabled all three sprites.
            Randomize();

            var count = _termites.Length;
            for (int i = 0; i < count; i++)
            {
                var termite = _termites[i];
                termite.gameObject.SetActive(true);
                termite.Move();
            }

            StartCoroutine(CheckVisibilityCoroutine());
        }

        public override void OnPush()
        {
            base.OnPush();
            _trunk.enabled = false;
            _leftBranch.enabled = false;
            _rightBranch.enabled = false;
            
            var count = _termites.Length;
            for (int i = 0; i < count; i++)
            {
                var termite = _termites[i];
                termite.Stop();
                termite.gameObject.SetActive(false);
            }

            _isVisibilityBeingChecked = false;
        }
        /// <summary>
        /// Left empty, so the base pass-trigger handling is skipped; the pass is reported from the
        /// visibility coroutine instead.
        /// </summary>
        public override void OnPassTrigger(ObstaclePassTriggerState state) { }
        public override void Perform()
        {
            base.Perform();
            _performAudio.Play();
            _sprayParticles.Play();
            
            var count = _termites.Length;
            for (int i = 0; i < count; i++)
            {
                _termites[i].Die();
            }

            // Clearing the lock lets a waiting visibility coroutine go on to report the pass.
            _isLockedOn = false;
            _isPerformed = true;
        }
        #endregion
        /// <summary>
        /// While locked on, the visibility coroutine keeps waiting after the tree leaves view
        /// before reporting the pass.
        /// </summary>
        public void Lockon()
        {
            _isLockedOn = true;
        }
    
        private void InstantiateTermites()
        {
            // The area is measured before any termite is created, and every termite gets the same
            // preset and area.
            var termiteArea = GetTermiteArea();
            
            var options = _preset.termites;
            int count = options.count;
            var prefab = options.prefab;
            _termites = new RareTreeTermite[count];
            for (int i = 0; i < count; i++)
            {
                var termite = Instantiate(prefab, _termiteRoot);
                termite.Init(_preset, termiteArea);
                _termites[i] = termite;
            }
        }

        private void Randomize()
        {
            var tree = _preset.tree;

            // Each branch is rolled independently with the same probability, so zero, one or two
            // branches can show. Enabled branches get a random vertical flip, the preset y
            // position and the preset width.
            var leftBranchEnabled = RandomUtility.GetLucky(tree.branchProbability);
            _leftBranch.enabled = leftBranchEnabled;
            if (leftBranchEnabled)
            {
                _leftBranch.flipY = RandomUtility.trueOrFalse;
                Transform leftBranchTransform = _leftBranch.transform;
                Vector3 leftBranchLocalPosition = leftBranchTransform.localPosition;
                leftBranchLocalPosition.y = tree.branchYPosition;
                leftBranchTransform.localPosition = leftBranchLocalPosition;

                Vector2 leftBranchSize = _leftBranch.size;
                leftBranchSize.x = tree.branchXSize;
                _leftBranch.size = leftBranchSize;
            }
            
            var rightBranchEnabled = RandomUtility.GetLucky(tree.branchProbability);
            _rightBranch.enabled = rightBranchEnabled;
            if (rightBranchEnabled)
            {
                _rightBranch.flipY = RandomUtility.trueOrFalse;
                Transform rightBranchTransform = _rightBranch.transform;
                Vector3 rightBranchLocalPosition = rightBranchTransform.localPosition;
                rightBranchLocalPosition.y = tree.branchYPosition;
                rightBranchTransform.localPosition = rightBranchLocalPosition;

                Vector2 rightBranchSize = _rightBranch.size;
                rightBranchSize.x = tree.branchXSize;
                _rightBranch.size = rightBranchSize;
            }
            _trunk.enabled = true;
        }

        /// <summary>
        /// Built from the corners' local positions, so the rect is in their parent's space.
        /// </summary>
        private Rect GetTermiteArea()
        {
            var minCornerTransform = _minCornerTermiteArea;
            var maxCornerTransform = _maxCornerTermiteArea;
            return new Rect
            {
                min = minCornerTransform.localPosition,
                max = maxCornerTransform.localPosition
            };
        }

        private IEnumerator CheckVisibilityCoroutine()
        {
            var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
            var anchors = camera.anchors;
            var range = _preset.visibilityRange;
            var wasVisible = false;
            
            _isVisibilityBeingChecked = true;
            while (_isVisibilityBeingChecked)
            {
                // Visibility is tested on the viewport x only, against the preset range.
                var isPositionVisible = range.Contains(anchors.GetViewportPoint(_transform.position).x);
                if (isPositionVisible)
                {
                    if (!_isVisible)
                    {
                        _visibility.Add(this);
                        _isVisible = true;
                        wasVisible = true;
                    }
                }
                else
                {
                    // Once a visible tree leaves the range, checking stops for this spawn, so it
                    // cannot register again. A tree that never became visible keeps checking until
                    // OnPush.
                    if (_isVisible)
                    {
                        _visibility.Remove(this);
                        _isVisible = false;
                        _isVisibilityBeingChecked = false;
                    }
                }
                yield return null;
            }
            // Covers the loop ending through OnPush while the tree was still registered.
            if (_isVisible)
            {
                _visibility.Remove(this);
                _isVisible = false;
            }

            while (_isLockedOn)
            {
                yield return null;
            }

            // The lock is always clear after the wait, so the pass is reported exactly when the
            // tree was visible at some point in this spawn.
            if (!_isLockedOn & wasVisible)
            {
                QuestObstaclePassInformer.InformOnPass(this);
            }
        }
    }
}
