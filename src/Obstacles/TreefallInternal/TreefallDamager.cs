/*
 * Topples a tree from a start to an end rotation over the length of its fall sound. Partway
 * through the fall it plays snow and leaf particles and triggers a bounce animation. A vehicle
 * body touching the enabled collider reports one hit. Init must come before Reinit or Fall, since
 * it caches the preset and transform.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Obstacles.TreefallInternal
{
    [ExecuteInEditMode]
    public class TreefallDamager : MonoBehaviour, IVehicleDamager
    {
        private static readonly int kBounceTriggerHash = Animator.StringToHash("Bounce");
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

        [Header("Audio")]
        [SerializeField] private AudioSource _fallAudio = null;

        [Header("Effects")]
        [SerializeField] private ParticleSystem _leaves = null;
        [SerializeField] private ParticleSystem _snow = null;

        [Header("Behaviour")]
        [SerializeField] private Collider2D _collider = null;
        [SerializeField] private Animator _animator = null;
        
        private TreefallPreset _preset;
        private Action _onVehicleHit;

        private Transform _transform;
        private Tween _tween;

        private float _fallDuration;


        public DamagerType damagerType => DamagerType.Treefall;
        public DamagerGroup damagerGroup => DamagerGroup.Single;
        Transform IVehicleDamager.transform => transform;


        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                OnVehicleHit();
            }
        }

        public void Init(TreefallPreset preset, Action onVehicleHit)
        {
            _preset = preset;
            _onVehicleHit = onVehicleHit;
            _transform = transform;

            if (null != _fallAudio && null != _fallAudio.clip)
            {
                // The fall lasts as long as the clip; without a clip the duration stays 0.
                _fallDuration = _fallAudio.clip.length;
            }
        }

        public void Reinit()
        {
            // The collider stays off until Fall, so a standing tree does no damage.
            _collider.enabled = false;
            _transform.eulerAngles = _preset.startRotation;
            _animator.Play(kIdleStateHash);
            _leaves.Stop();
            _snow.Stop();
        }

        public void Fall()
        {
            // Contact moment is a fraction of the fall: a 2-second clip with contactTime 0.6 gives
            // 1.2 seconds.
            var contactDuration = _fallDuration * _preset.contactTime;
            _collider.enabled = true;
            _fallAudio.Play();
            // Any previous fall is killed so two rotations never run at once.
            _tween.KillSafe();

            _tween = DOTween
                .Sequence()
                .Insert(
                    0f,
                    _transform
                        .DORotate(_preset.endRotation, _fallDuration)
                        .SetEase(_preset.fallCurve)
                )
                .InsertCallback(
                    contactDuration,
                    OnContact
                );
        }

        private void OnContact()
        {
            _snow.Play();
            _leaves.Play();
            _animator.SetTrigger(kBounceTriggerHash);
        }

        private void OnVehicleHit()
        {
            // The collider is disabled before the callback so each fall reports at most one
            // vehicle hit.
            _collider.enabled = false;
            _onVehicleHit.InvokeSafe();
        }
    }
}
