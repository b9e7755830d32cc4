using System;
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

namespace WFB
{
    /// <summary>
    /// The crow boss: revealed once per run (the first reveal in the intro, a subsequent one on
    /// later tries), it keeps pace with the vehicle and attacks at random intervals with a random
    /// attack. Each attack is announced first; an attack that the vehicle survives counts as a
    /// miss. Leaving stops the attacks and sends it away.
    /// </summary>
    public class CrowBossController : MonoBehaviour
    {
        public enum RevealType
        {
            First,
            Subsequent
        }

        private static readonly int kRevealTriggerHash = Animator.StringToHash("Reveal");
        private static readonly int kLeaveTriggerHash = Animator.StringToHash("Leave");

        [SerializeField] private Animator _animator;
        [SerializeField] private Vector2 _vehicleOffset = new Vector2(6f, 4f);
        [SerializeField] private FloatRange _attackPeriod = new FloatRange(6f, 10f);
        [SerializeField] private float _preAttackDuration = 1.5f;
        [SerializeField] private float _attackDuration = 2f;
        [SerializeField] private Vector2 _leaveVelocity = new Vector2(12f, 8f);

        private Transform _transform;
        private BaseVehicleController _vehicle;
        private Transform _vehicleTransform;
        private Coroutine _attacksCoroutine;
        private bool _isFollowing;
        private bool _isLeaving;
        private bool _isAttacking;

        public event Action onWeaponMiss;
        public event Action onFirstReveal;
        public event Action onSubsequentReveal;
        public event Action onPreAttack;

        public bool isAttacking => _isAttacking;

        public void Init(BaseVehicleController vehicle)
        {
            _transform = transform;
            _vehicle = vehicle;
            _vehicleTransform = vehicle.transform;
        }

        public void Run(RevealType revealType)
        {
            _isFollowing = true;
            _isLeaving = false;
            _animator.SetTrigger(kRevealTriggerHash);

            if (RevealType.First == revealType)
            {
                onFirstReveal.InvokeSafe();
            }
            else
            {
                onSubsequentReveal.InvokeSafe();
            }

            _attacksCoroutine = StartCoroutine(AttacksCoroutine());
        }

        /// <summary>
        /// One attack after the delay, apart from the periodic ones.
        /// </summary>
        public void IntroAttack(float delay)
        {
            StartCoroutine(IntroAttackCoroutine(delay));
        }

        public void Leave()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _attacksCoroutine);
            _isFollowing = false;
            _isLeaving = true;
            _animator.SetTrigger(kLeaveTriggerHash);
        }

        private IEnumerator IntroAttackCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (!_isLeaving)
            {
                yield return AttackCoroutine(RandomAttack());
            }
        }

        private IEnumerator AttacksCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(_attackPeriod.Random());
                // An attack still running (the intro one) is not overlapped; the next period starts
                // after it.
                while (_isAttacking)
                {
                    yield return null;
                }
                yield return AttackCoroutine(RandomAttack());
            }
        }

        private IEnumerator AttackCoroutine(AttackType type)
        {
            _isAttacking = true;
            onPreAttack.InvokeSafe();
            yield return new WaitForSeconds(_preAttackDuration);

            _animator.SetTrigger(Animator.StringToHash(type.ToString()));
            yield return new WaitForSeconds(_attackDuration);

            _isAttacking = false;
            // A vehicle still driving after the attack means the weapon missed.
            if (!_isLeaving && VehicleState.Crashed != _vehicle.state)
            {
                onWeaponMiss.InvokeSafe();
            }
        }

        private static AttackType RandomAttack()
        {
            var values = (AttackType[])Enum.GetValues(typeof(AttackType));
            return values[UnityEngine.Random.Range(0, values.Length)];
        }

        private void LateUpdate()
        {
            if (_isFollowing)
            {
                Vector2 target = _vehicleTransform.position;
                _transform.position = target + _vehicleOffset;
            }
            else if (_isLeaving)
            {
                Vector2 position = _transform.position;
                _transform.position = position + _leaveVelocity * Time.deltaTime;
            }
        }
    }
}
