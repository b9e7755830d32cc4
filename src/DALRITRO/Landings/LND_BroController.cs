/*
 * Runs the second player's character in the landing scene. It reads the kick button from the
 * secondary input player, plays the appear, disappear, walk and kick animations, and moves the
 * walk transform along X. Init must run before anything else, because it supplies the WalkManager,
 * gum presenter, input player and kick buffers the other methods use. Three flags gate control:
 * _isReady (false while appearing or disappearing, set true again by animation events), _isLocked
 * (external lock) and _isAutoWalking (scripted walk tween). The WalkManager is unlocked only
 * through paths that check both _isReady and _isLocked: Unlock and TryUnlockWalk.
 */
using System;
using UnityEngine;

using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    /// <summary>
    /// Represent the bro that resides in Landing scene.
    /// </summary>
    public class LND_BroController : MonoBehaviour, ITeleportable, IKicker
    {
        // fields
        [SerializeField]
        private Animator _animator = default;
        [SerializeField]
        private Transform _kickPoint = default;
        [SerializeField]
        private AudioSource _swingSource = default;
        [SerializeField]
        private BaseAudioClipPlayer _stepsPlayer = default;

        /// <summary>
        /// False while an appear or disappear animation plays. Update ignores kick input until it
        /// is true again, and only AppearImmediately or the AppearEnd and AbductEnd animation
        /// events set it back.
        /// </summary>
        private bool _isReady;
        private bool _isLocked;
        /// <summary>
        /// Set by Kick and cleared by AnimEvent_KickEnd or by a disappear, so a second press during
        /// a kick is ignored.
        /// </summary>
        private bool _isKicking;
        /// <summary>
        /// True while the Walk tween moves the bro; kick input is ignored meanwhile.
        /// </summary>
        private bool _isAutoWalking;

        private int _kickLayerMask;
        private WalkManager _walk;
        private Tween _walkTween;
        private Transform _walkTransform;
        private GumPresenter _gumPresenter;
        private InputPlayer _player;
        /// <summary>
        /// A single instance allocated in Init and overwritten on every kick with the kick point
        /// and facing; it is exposed through lastKick.
        /// </summary>
        private KickInfo _lastKick;
        /// <summary>
        /// Fixed buffer of kOverlapCacheSize (7) entries. OverlapPointNonAlloc fills at most that
        /// many, so any further colliders at the kick point are not considered.
        /// </summary>
        private Collider2D[] _overlapCache;

        /// <summary>
        /// This instance initializer can read the static hashes because static fields are
        /// initialized before any instance is created.
        /// </summary>
        private readonly int[] kAppearHashes = new int[] { kAppear1StateHash, kAppear2StateHash, kAppear3StateHash };
        /// <summary>
        /// Index into kAppearHashes of the last appear animation played. It is passed to
        /// RandomExcept as the index to avoid and written back through its out parameter; -1
        /// excludes none on the first appear.
        /// </summary>
        private int _lastAppearIndex = kDefaultAppearIndex;

        // constants
        private const int kOverlapCacheSize = 7;
        private const int kDefaultAppearIndex = -1;
        private static readonly int kIsWalkingBoolHash = Animator.StringToHash("IsWalking");
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private static readonly int kAppear1StateHash = Animator.StringToHash("Appear1");
        private static readonly int kAppear2StateHash = Animator.StringToHash("Appear2");
        private static readonly int kAppear3StateHash = Animator.StringToHash("Appear3");
        private static readonly int kDisappearStateHash = Animator.StringToHash("Disappear");
        private static readonly int kIsKickingTriggerHash = Animator.StringToHash("IsKicking");

        // properties
        public bool isReady { get { return _isReady; } }
        public bool isKicking { get { return _isKicking; } }
        /// <summary>
        /// Reads _walkTransform, which is null until Init has run.
        /// </summary>
        public bool isLookingLeft { get { return _walkTransform.IsLookingLeft(); } }
        public Vector3 localPosition { get { return _walkTransform.localPosition; } }
        public KickInfo lastKick { get { return _lastKick; } }

        private KickDirection kickDirection { get { return isLookingLeft ? KickDirection.Left : KickDirection.Right; } }

        // unity events
        protected void OnTriggerEnter2D(Collider2D trigger)
        {
            // Only colliders tagged ChewingGum that also carry an LND_IGum component are received;
            // any other trigger is ignored.
            if (trigger.CompareTag("ChewingGum"))
            {
                LND_IGum gum = trigger.GetComponent<LND_IGum>();
                if (gum != null)
                {
                    gum.OnReceive();
                    _gumPresenter.Present();
                }
            }
        }

        protected void Update()
        {
            // Kick input counts only when the bro is ready, not locked and not auto walking; Kick
            // itself also refuses while a kick is still playing.
            if (_isReady && !_isLocked && !_isAutoWalking && _player.GetButtonDown(ActionNameStableEnum.Bro_Kick))
            {
                Kick();
            }
        }

        // methods
        public void Init(WalkManager walk, GumPresenter gumPresenter)
        {
            _walk = walk;
            // The WalkManager is initialized here, so the owner must not call its Init separately
            // before handing it over.
            _walk.Init();
            _walkTransform = walk.transform;
            _gumPresenter = gumPresenter;
            _kickLayerMask = SmartTagsAndLayers.Layers.ObstacleSpecial.Mask;
            _player = InputManager.I.secondaryPlayer;
            _lastKick = new KickInfo();
            // Allocated once so that Kick and GetKickable reuse the same buffers on every press.
            _overlapCache = new Collider2D[kOverlapCacheSize];
        }

        /// <summary>
        /// Lock controller to prevent it's from movements.
        /// </summary>
        public void Lock()
        {
            // Repeated Lock calls are ignored, so _walk.Lock runs only on the unlocked-to-locked
            // change.
            if (_isLocked)
            {
                return;
            }
            _isLocked = true;
            _walk.Lock();
        }

        /// <summary>
        /// Unlock controller, so player is permitted to control bro.
        /// </summary>
        public void Unlock()
        {
            if (!_isLocked)
            {
                return;
            }
            _isLocked = false;
            // While the bro is still appearing or disappearing, walk stays locked;
            // AnimEvent_AppearEnd unlocks it later through TryUnlockWalk, which then sees
            // _isLocked false.
            if (_isReady)
            {
                _walk.Unlock();
            }
        }

        // Try unlock walk only if bro is not disappearing (broadcast _isReady flag)
        private void TryUnlockWalk()
        {
            if (_isReady && !_isLocked)
            {
                _walk.Unlock();
            }
        }

        // Get the nearest kickable object
        private IKickable GetKickable(Vector3 position)
        {
            IKickable result = null;
            // Colliders on the ObstacleSpecial layer at the exact kick point; the count is capped
            // by the cache size.
            int size = Physics2D.OverlapPointNonAlloc(position, _overlapCache, _kickLayerMask);
            for (int i = 0; i < size; i++)
            {
                IKickable stash = _overlapCache[i].GetComponent<IKickable>();
                // Folds each candidate into the running result; colliders without an IKickable
                // give a null stash, which is passed to Closest as well.
                result = KickableHelper.Closest(result, stash);
            }
            return result;
        }

        private void Kick()
        {
            if (_isKicking)
            {
                return;
            }

            // Walk stays locked for the whole kick and is unlocked again by AnimEvent_KickEnd via
            // TryUnlockWalk.
            _isKicking = true;
            _walk.Lock(); // no aborting needed

            // animations
            _animator.SetTrigger(kIsKickingTriggerHash);

            // sounds
            _swingSource.Play();

            // interations
            Vector3 position = _kickPoint.position;
            // Recorded before the kickable is notified, so lastKick already holds this kick's
            // position and facing while Kick(this) runs.
            _lastKick.position = position;
            _lastKick.direction = kickDirection;
            IKickable kickable = GetKickable(position);
            if (kickable != null)
            {
                kickable.Kick(this);
            }
        }

        private void PlayRandomAppearAnimation()
        {
            int randomHash = RandomUtility.RandomExcept(kAppearHashes, _lastAppearIndex, out _lastAppearIndex);
            _animator.Play(randomHash);
        }

        private void SetAnimatorDefalts()
        {
            // The animator is touched only while active and enabled, so this can be called on a
            // bro that is already hidden.
            if (_animator.isActiveAndEnabled)
            {
                _animator.ResetTrigger(kIsKickingTriggerHash);
                _animator.Play(kDisappearStateHash);
            }
        }

        public void AppearImmediately(Vector3 point, BroDirection direction)
        {
            // _isReady is set first so the TryUnlockWalk at the end can unlock walk. Playing Idle
            // directly skips the appear animation, and SetActive comes before Play so the animator
            // is active.
            _isReady = true;
            StopAutoWalking();
            Flip(direction);
            _walkTransform.ReplaceLocalX(point.x);
            gameObject.SetActive(true);
            _animator.Play(kIdleStateHash);
            TryUnlockWalk();
        }

        public void DisappearImmediately()
        {
            // SetAnimatorDefalts runs before SetActive(false) because it only acts while the
            // animator is still active.
            _isReady = false;
            _isKicking = false;
            _walk.Lock();
            StopAutoWalking();
            SetAnimatorDefalts();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Appear this instance.
        /// Modifies instance state to appearing.
        /// Set local pos.
        /// GameObj is set active.
        /// </summary>
        public void Appear(Vector3 point, BroDirection direction)
        {
            // The bro stays not ready until the chosen appear animation fires AnimEvent_AppearEnd,
            // which sets _isReady and unlocks walk.
            _isReady = false;
            StopAutoWalking();
            Flip(direction);
            _walkTransform.ReplaceLocalX(point.x);
            gameObject.SetActive(true);
            PlayRandomAppearAnimation();
        }

        /// <summary>
        /// Disappear this instance.
        /// Modifies instance state to disappearing.
        /// </summary>
        public void Disappear()
        {
            // _isReady stays false until an animation event sets it again; LND_BroManager waits on
            // that flag to learn that the disappear has finished.
            _isReady = false;
            _isKicking = false;
            _animator.ResetTrigger(kIsKickingTriggerHash); // state Disappear will have higher priority. So we can't get AnimEvent_KickEnd(). This resetting helps to avoid wrong bro kicks.
            _animator.Play(kDisappearStateHash);
            _walk.Lock();
            StopAutoWalking();
        }
        
        public void Place(Vector3 point, BroDirection direction)
        {
            // Ignored while the bro is appearing or disappearing, so a placement cannot bypass the
            // animation gate.
            if (!_isReady)
            {
                return; // bro can't appear
            }

            StopAutoWalking();
            Flip(direction);
            _walkTransform.ReplaceLocalX(point.x);

            TryUnlockWalk();
        }

        public bool Walk(Vector3 from, Vector3 to, BroDirection direction, Action onComplete)
        {
            if (!_isReady)
            {
                return false; // bro can't appear
            }

            // Set before anything else so kick input is blocked from this frame on; any earlier
            // walk tween is killed and the player's walk is locked.
            _isAutoWalking = true;

            _walkTween.KillSafe();
            _walk.Lock();
            
            Flip(direction);
            PlayWalkAnimation();
            _walkTransform.ReplaceLocalX(from.x);
            // Duration follows the WalkManager's speed: from.x 2, to.x -4 and walkSpeed 3 give 6 /
            // 3 = 2 seconds.
            float duration = Mathf.Abs(from.x - to.x) / _walk.walkSpeed;
            _walkTween = _walkTransform.DOLocalMoveX(to.x, duration)
                .SetEase(Ease.Linear)
                .OnComplete(() => { _isAutoWalking = false; StopWalkAnimation(); TryUnlockWalk(); onComplete.InvokeSafe(); });
            return true;
        }

        public void Teleport(Transform destination)
        {
            // Only X is copied from the destination; Y, Z and facing stay unchanged.
            _walkTransform.ReplaceLocalX(destination.localPosition.x);
        }

        private void StopAutoWalking()
        {
            _isAutoWalking = false;
            // Shared by every appear, disappear and place path, so a running walk tween is cut off
            // whenever the bro is repositioned.
            _walkTween.KillSafe();
            StopWalkAnimation();
        }

        private void PlayWalkAnimation()
        {
            if (_animator.isActiveAndEnabled)
            {
                _animator.SetBool(kIsWalkingBoolHash, true);
            }
        }

        private void StopWalkAnimation()
        {
            if (_animator.isActiveAndEnabled)
            {
                _animator.SetBool(kIsWalkingBoolHash, false);
            }
        }

        private void Flip(BroDirection direction)
        {
            // Any direction other than Right makes the bro face left.
            switch (direction)
            {
                case BroDirection.Right:
                    _walkTransform.FlipRight();
                    break;
                default:
                    _walkTransform.FlipLeft();
                    break;
            }
        }

        // animation events
        private void AnimEvent_AppearEnd()
        {
            // End of an appear animation: the bro becomes ready and walk is unlocked unless the
            // controller is locked.
            _isReady = true;
            TryUnlockWalk();
        }

        private void AnimEvent_AbductEnd()
        {
            // End of the disappear sequence: ready is set true so waiters see completion, the
            // animator is reset to Idle and the object is hidden.
            _isReady = true;
            _animator.PlayDefaults(kIdleStateHash);
            gameObject.SetActive(false);
        }

        private void AnimEvent_KickEnd()
        {
            // Releases the kick gate and gives walk back only if the bro is still ready and not
            // locked.
            _isKicking = false;
            TryUnlockWalk();
        }

        // animation envents for movements
        private void AnimEvent_Step()
        {
            _stepsPlayer.Play();
        }
    }
}
