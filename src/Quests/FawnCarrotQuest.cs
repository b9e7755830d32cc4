/*
 * Runs a fawn obstacle that adds itself to a shared visibility list while it is being watched and
 * reports its pass when the watch ends. OnSpawn clears the flags, arms the vehicle trigger and
 * starts a coroutine. The coroutine adds the fawn to the list the first frame its viewport x lies
 * in [0,1]. It keeps polling until _isVisibilityBeingChecked is cleared by Perform or the vehicle
 * trigger, then removes the fawn, waits while it is locked on, and informs the pass. Lockon holds
 * back that report. OnPush also deactivates the object, which stops its coroutines.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Collections;
using DALRITRO.Utilities;

namespace Quests
{
    public class FawnCarrotQuest : BaseQuestObstacle, IVisibileObstacle
    {
        static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        static readonly int kHideStateHash = Animator.StringToHash("Hide");
        static readonly int kEatStateHash  = Animator.StringToHash("Eat");

        [SerializeField] FawnVehicleTrigger _vehicleTrigger = null;
        [SerializeField] Animator           _animator       = null;
        [SerializeField] Transform          _target         = null;

        [SerializeField] AudioSource _eatAudio  = null;
        [SerializeField] AudioSource _hideAudio = null;

        private GameObject _gameObject;
        /// <summary>
        /// This is one per-type instance that every fawn shares.
        /// </summary>
        private ObstacleVisibility<FawnCarrotQuest> _visibility;

        private bool _isVisibilityBeingChecked;
        private bool _isVisible;

        private bool _isLockedOn;
        public bool isLockedOn => _isLockedOn;

        private bool _isPerformed;
        public bool isPerformed => _isPerformed;

        public Transform target => _target;

        public override QuestName questName => QuestName.GF_Fawns;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _gameObject = gameObject;
            _visibility = ObstacleVisibility<FawnCarrotQuest>.I;

            _vehicleTrigger.Init(OnVehicleTrigger);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);

            _isPerformed = false;
            _isLockedOn = false;
            _isVisible = false;
            _vehicleTrigger.state = true;

            StartCoroutine(CheckVisibilityCoroutine());
        }

        public override void OnPop()
        {
            base.OnPop();
            _gameObject.SetActive(true);
        }

        public override void OnPush()
        {
            base.OnPush();

            _isVisibilityBeingChecked = false;
            // The fawn is removed only if it was added, so the shared list gets no removal for a
            // fawn it never held.
            if (_isVisible)
            {
                _visibility.Remove(this);
                _isVisible = false;
            }

            _animator.PlayDefaults(kIdleStateHash);
            _gameObject.SetActive(false);
        }

        /// <summary>
        /// This empty override skips the base pass-trigger handling, because the coroutine reports
        /// the pass instead.
        /// </summary>
        public override void OnPassTrigger(ObstaclePassTriggerState state)
        {}

        public override void Perform()
        {
            base.Perform();
            _eatAudio.Play();
            _animator.Play(kEatStateHash);

            _isPerformed = true;
            _isLockedOn = false;
            // Clearing the flag ends the polling loop, so the coroutine moves on to removal and
            // the pass report.
            _isVisibilityBeingChecked = false;
            _vehicleTrigger.state = false;
        }

        public void Lockon()
        {
            _isLockedOn = true;
            // Disarming the trigger means the vehicle can't make the fawn hide while it is locked
            // on.
            _vehicleTrigger.state = false;
        }

        private IEnumerator CheckVisibilityCoroutine()
        {
            var wunderCamera = UnitySemiSingleton<BaseRaceManager>.I.camera;
            var cameraAnchors = wunderCamera.anchors;

            _isVisibilityBeingChecked = true;
            while (_isVisibilityBeingChecked)
            {
                var viewpointPosition = cameraAnchors.GetViewportPoint(_transform.position);
                // The !_isVisible test stops a second Add; for example, x = 0.5 adds the fawn
                // once. After that, leaving the screen doesn't remove it; only the end of the loop
                // does.
                if (viewpointPosition.x >= 0 && viewpointPosition.x <= 1 && !_isVisible)
                {
                    _visibility.Add(this);
                    _isVisible = true;
                }

                yield return null;
            }

            if (_isVisible)
            {
                _visibility.Remove(this);
                _isVisible = false;
            }

            // The pass report waits here until Perform clears the lock-on.
            while (_isLockedOn)
            {
                yield return null;
            }

            QuestObstaclePassInformer.InformOnPass(this);
        }

        private void OnVehicleTrigger()
        {
            _vehicleTrigger.state = false;
            // Hiding ends the watch, and the pass is then reported through the coroutine.
            _isVisibilityBeingChecked = false;
            _animator.Play(kHideStateHash);
            _hideAudio.Play();
        }
    }
}
