/*
 * Landed obstacle for the tornado's rubbish attack. Init wires its trigger and damager callbacks
 * and hides it; OnSpawn places and shows it, and isHarmless decides whether the damager is armed
 * or the object goes straight to its smash animation. Recycle resets the animator, hides the
 * object and resets its group so the rubbish can be launched again.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace TornadoBossInternal
{
    public class RubbishObstacle : BaseUsualObstacle
    {
        private static readonly int kFallStateHash = Animator.StringToHash("Fall");
        private static readonly int kSmashTriggerHash = Animator.StringToHash("Smash");


        public override UsualObstacleType type
        {
            get
            {
                return UsualObstacleType.TornadoRubbish;
            }
        }

        public bool isHarmless
        {
            get
            {
                return _isHarmless;
            }
            set
            {
                _isHarmless = value;
                // Runs on every set, so setting it after OnSpawn updates the damager and animation
                // at once.
                RefreshHarm();
            }
        }


        [SerializeField] private Animator _animator;

        [SerializeField] private RubbishObstacleTrigger _trigger;
        [SerializeField] private RubbishDamager _damager;


        private RubbishGroup _group;

        private bool _isHarmless;


        public void Init(RubbishGroup group)
        {
            _group = group;


            _trigger.Init(OnHit);
            _damager.Init(OnVehicleHit);


            OnInstantiate();

            gameObject.SetActive(false);
        }


        public override void Recycle()
        {
            // Puts the animator back on the Fall state so the next spawn starts from the falling
            // animation.
            _animator.PlayDefaults(kFallStateHash);

            gameObject.SetActive(false);

            _group.Recycle();

            base.Recycle();
        }

        public override void OnSpawn(Vector2 point)
        {
            OnPop();

            base.OnSpawn(point);

            gameObject.SetActive(true);

            // Reapplies the current harmless flag, since it may be left over from an earlier
            // spawn.
            RefreshHarm();
        }


        private void RefreshHarm()
        {
            // A harmless obstacle disables the damager and smashes right away; an armed one clears
            // any pending smash trigger.
            _damager.state = !_isHarmless;

            if (_isHarmless)
            {
                _animator.SetTrigger(kSmashTriggerHash);
            }
            else
            {
                _animator.ResetTrigger(kSmashTriggerHash);
            }
        }

        private void OnHit()
        {
            _animator.SetTrigger(kSmashTriggerHash);
        }

        private void OnVehicleHit(bool withDamage)
        {
            OnHit();

            // Only a body hit (true from the damager) marks the pass state as failed; a bumper hit
            // just smashes the obstacle.
            if (withDamage)
            {
                PassTriggerHelper.SetFailureIfRequired(ref _passState);
            }
        }
    }
}
