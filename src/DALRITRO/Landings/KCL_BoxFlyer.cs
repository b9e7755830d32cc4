/*
 * Moves a kickable box sideways when kicked and keeps its laying pose in the shared box storage.
 * Init takes the storage and plays the laying trigger that matches isUpsideDown. Each Fly flips
 * that flag, picks a random distance, plays the left or right fly trigger and tweens the box's
 * local x, dropping kicks while a flight runs. Stop cancels the flight and locks the kickable.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_BoxFlyer : MonoBehaviour
    {
        [SerializeField] private float _flyDuration;
        [SerializeField] private FloatRange _distatnceRange;
        [SerializeField] private EaseCurve _flyEase;
        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _box;
        [SerializeField] private KickableMaster _kickable;
        private readonly int kIsFlyingLeftTriggerHash = Animator.StringToHash("IsFlyingLeft");
        private readonly int kIsFlyingRightTriggerHash = Animator.StringToHash("IsFlyingRight");
        private readonly int kIsLayingTriggerHash = Animator.StringToHash("IsLaying");
        private readonly int kIsLayingInvertTriggerHash = Animator.StringToHash("IsLayingInvert");
        private bool _isFlying;
        private Tween _tween;
        private KCL_BoxStorage _storage;

        public void Init(KCL_BoxStorage storage)
        {
            _storage = storage;
            PlayLayAnimation();
        }

        private void PlayLayAnimation()
        {
            // The flag flips on every flight, so a box that has flown an odd number of times lays
            // inverted on its next Init.
            var triggerHash = _storage.isUpsideDown ? kIsLayingInvertTriggerHash : kIsLayingTriggerHash;
            _animator.SetTrigger(triggerHash);
        }

        public void Fly(IKicker kicker)
        {
            // Kicks during a running flight are dropped until the tween's completion clears the
            // flag.
            if (_isFlying)
            {
                return;
            }

            _isFlying = true;
            // Flipped when the flight starts, not when it ends, so a flight cut short by Stop
            // still counts as flipped.
            _storage.isUpsideDown = !_storage.isUpsideDown;

            var lastKick = kicker.lastKick;
            var direction = lastKick.direction;
            var distance = _distatnceRange.Random();
            var x = GetX(direction, distance);

            PlayFlyAnimation(direction);
            _tween = _box.DOLocalMoveX(x, _flyDuration)
                .SetEase(_flyEase)
                .OnComplete(() => { _isFlying = false; });
        }

        public void Stop()
        {
            _isFlying = false;
            // The in-flight flag is cleared directly above, not through the tween's completion
            // callback; locking the kickable then shuts off further kicks.
            _tween.KillSafe();
            _kickable.Lock();
        }

        private void PlayFlyAnimation(KickDirection direction)
        {
            // Any direction other than Left is treated as Right.
            switch (direction)
            {
                case KickDirection.Left:
                    _animator.SetTrigger(kIsFlyingLeftTriggerHash);
                    break;
                case KickDirection.Right:
                    _animator.SetTrigger(kIsFlyingRightTriggerHash);
                    break;
                default:
                    _animator.SetTrigger(kIsFlyingRightTriggerHash);
                    break;
            }
        }

        private float GetX(KickDirection direction, float distance)
        {
            // The target is relative to the current local x: from 1.0 with distance 0.5, Left
            // gives 0.5 and any other direction gives 1.5.
            switch (direction)
            {
                case KickDirection.Left:
                    return _box.localPosition.x - distance;
                case KickDirection.Right:
                    return _box.localPosition.x + distance;
                default:
                    return _box.localPosition.x + distance;
            }
        }
    }
}
