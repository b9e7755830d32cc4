/*
 * Runs a pooled dead-tree obstacle that can be chopped and then falls. Each spawn takes the mark
 * sprite and branch height from the preset, flips each branch at random, resets the separate
 * falling copy and re-enables the chop trigger. Perform plays the fall animation, turns off the
 * chop trigger, unlocks a travel book photo and starts a per-frame check. When the visibility
 * point passes the camera's left edge, the main animator is reset and the falling copy falls from
 * the obstacle's position. OnPush stops that check, resets the animator if it is running and hides
 * the tree.
 */
using UnityEngine;
using DALRITRO.Utilities;
using TravelBook;

namespace Quests
{
    public class DeadTreeQuest : BaseQuestObstacle
    {
        static readonly int kFallTriggerHash  = Animator.StringToHash("Fall");
        static readonly int kResetTriggerHash = Animator.StringToHash("Reset");

        [SerializeField] DeadTreePreset    _preset            = null;
        [SerializeField] Transform         _visibilityPoint   = null;
        [SerializeField] DeadTreeChopTrigger _chopTrigger     = null;
        [SerializeField] FallingDeadTree   _fallingCopy       = null;

        [Header("Main tree")]
        [SerializeField] Animator     _animator               = null;
        [SerializeField] SpriteRenderer _mark                 = null;
        [SerializeField] SpriteRenderer _leftBranch           = null;
        [SerializeField] SpriteRenderer _rightBranch          = null;

        GameObject _gameObject;
        Transform _leftBranchTransform;
        Transform _rightBranchTransform;
        Coroutine _checkVisibilityCoroutine;
        public override      QuestName questName       => QuestName.NF_DeadTrees;
        protected override QuestObstaclePerformSaveKey saveKey => QuestObstaclePerformSaveKey.DeadTree;

        protected override void Awake()
        {
            base.Awake();
            CaptureComponents();
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            // The falling copy is given the preset only here, once per instance; each spawn only
            // resets its state.
            _fallingCopy.Init(_preset);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            Randomize();
            _fallingCopy.ResetState();
            _gameObject.SetActive(true);
            _chopTrigger.gameObject.SetActive(true);
        }

        public override void OnPush()
        {
            base.OnPush();
            // The check is stopped on push so that a recycled tree can't later call
            // OnVisibilityOut and drop its falling copy.
            CoroutineUtility.StopCoroutineSafe(this, ref _checkVisibilityCoroutine);
            // The trigger is set only while the animator is active and enabled; otherwise the
            // reset is skipped.
            if (_animator.isActiveAndEnabled)
                _animator.SetTrigger(kResetTriggerHash);
            _gameObject.SetActive(false);
        }

        public override void Perform()
        {
            base.Perform();
            _animator.SetTrigger(kFallTriggerHash);
            // The handle is kept so that OnPush can stop this loop before it finishes.
            _checkVisibilityCoroutine = StartCoroutine(CheckVisibilityCoroutine());
            _chopTrigger.gameObject.SetActive(false);
            TravelBookManager.I.UnlockPhoto(TravelBook.ContentName.NF_Photo_DeadTree, false);
        }

        private void CaptureComponents()
        {
            _gameObject = gameObject;
            _leftBranchTransform = _leftBranch.transform;
            _rightBranchTransform = _rightBranch.transform;
        }

        private void Randomize()
        {
            _mark.sprite = _preset.markSprite;
            // Each branch flips on its own random value, but both always get the same local y from
            // the preset.
            _leftBranch.flipY = RandomUtility.trueOrFalse;
            var position = _leftBranchTransform.localPosition;
            position.y = _preset.branchYPosition;
            _leftBranchTransform.localPosition = position;
            _rightBranch.flipY = RandomUtility.trueOrFalse;
            position = _rightBranchTransform.localPosition;
            position.y = _preset.branchYPosition;
            _rightBranchTransform.localPosition = position;
        }

        private System.Collections.IEnumerator CheckVisibilityCoroutine()
        {
            var wunderCamera = UnitySemiSingleton<BaseRaceManager>.I.camera;
            var cameraAnchors = wunderCamera.anchors;
            while (true)
            {
                // A viewport x below 0 means the point is left of the screen. For example, x =
                // -0.01 ends the loop, while 0.3 keeps it polling each frame.
                if (cameraAnchors.GetViewportPoint(_visibilityPoint.position).x < 0)
                {
                    OnVisibilityOut();
                    yield break;
                }
                yield return null;
            }
        }

        private void OnVisibilityOut()
        {
            _animator.SetTrigger(kResetTriggerHash);
            // _transform comes from the base class, so the copy falls from the obstacle root's
            // world position.
            _fallingCopy.Fall(_transform.position);
        }
    }
}
