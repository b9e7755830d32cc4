/*
 * Drives a pooled visual effect that marks where an obstacle is appearing. Spawn places the
 * effect, fires the animator's Spawn trigger and sets how many middle loops to play. An animation
 * event at the end then clears the spawning flag and returns the object to its pool. Callers can
 * yield on the Wait instruction, which keeps waiting while that flag is set. OnInstantiate caches
 * the GameObject and Transform that OnPop, OnPush and Spawn use, so it has to run before any of
 * them.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Common
{
    public class BaseSpawningObstacleEffect<T> : Poolable<T> where T : BaseSpawningObstacleEffect<T>
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private BaseAudioClipPlayer _audio;

        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private static readonly int kSpawnTriggerHash = Animator.StringToHash("Spawn");
        private static readonly int kCancelTriggerHash = Animator.StringToHash("Cancel");
        private static readonly int kMidLoopCounterIntHash = Animator.StringToHash("MidLoopCounter");

        private GameObject _gameObject;
        private Transform _transform;
        private Wait _wait;
        /// <summary>
        /// Set by Spawn and cleared only by AnimEvent_OnEnd. Cancel leaves it set until the end
        /// event fires, so a Wait stays pending until then.
        /// </summary>
        private bool _isSpawning;

        public Wait wait
        {
            get { return _wait; }
        }
        public Vector2 position
        {
            get { return _transform.position; }
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _gameObject = gameObject;
            _transform = transform;
        }
        public override void OnPop()
        {
            _gameObject.SetActive(true);
        }
        public override void OnPush()
        {
            _animator.PlayDefaults(kIdleStateHash);
            _gameObject.SetActive(false);
        }

        public void Spawn(Vector2 point, int midLoopCount, bool withAudio = false)
        {
            _isSpawning = true;
            // Sets localPosition, so point is taken in the parent's space, while the position
            // property reads the world position.
            _transform.localPosition = point;
            _animator.SetTrigger(kSpawnTriggerHash);
            _animator.SetInteger(kMidLoopCounterIntHash, midLoopCount);

            if (withAudio)
            {
                _audio.Play();
            }
        }
        public void Cancel()
        {
            _animator.SetTrigger(kCancelTriggerHash);
        }

        protected void AnimEvent_OnEnd()
        {
            _isSpawning = false;
            PushToPool();
        }

        protected BaseSpawningObstacleEffect()
        {
            _wait = new Wait(this);
        }

        public class Wait : UnityEngine.CustomYieldInstruction
        {
            private BaseSpawningObstacleEffect<T> _owner;

            public Wait(BaseSpawningObstacleEffect<T> owner)
            {
                _owner = owner;
            }

            public override bool keepWaiting
            {
                get { return _owner._isSpawning; }
            }
        }
    }
}
