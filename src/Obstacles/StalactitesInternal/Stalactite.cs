/*
 * Drops a stalactite straight down onto the ground below it and reports when a vehicle body
 * touches it. Fall casts a ray from the origin point against the ground layer and tweens the
 * object down by the nearest hit distance. Smash audio and particles play once a preset share of
 * the fall has elapsed, and the collider is disabled when the tween ends. Refresh restores the
 * start pose.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using SmartTagsAndLayers;
using UnityEngine;

namespace Obstacles.StalactitesInternal
{
    public class Stalactite : MonoBehaviour, IVehicleDamager
    {
        /// <summary>
        /// Maximum ray length; if no ground lies within it, Fall does nothing.
        /// </summary>
        private const float kDistance = 10f;

        private static readonly Vector2 kVector2Down = Vector2.down;
        
        [SerializeField] private StalactitesPreset _preset = null;

        [SerializeField] private Transform _origin = null;

        [SerializeField] private Collider2D _collider = null;

        [SerializeField] private BaseAudioClipPlayer _smashAudio = null;
        [SerializeField] private ParticleSystem _smashParticles = null;


        /// <summary>
        /// Static, so all stalactites share one filter and one 32-slot hit buffer; each Awake
        /// rewrites the filter with the same ground mask.
        /// </summary>
        private static ContactFilter2D _contactFilter;
        private static RaycastHit2D[] _hits = new RaycastHit2D[32];


        private Transform _transform;
        private Vector3 _initPosition;
        private Action _onVehicleHit;
        private Tween _fallTween;
        private bool _isCollapsed;


        public DamagerType damagerType => DamagerType.Stalactite;
        public DamagerGroup damagerGroup => DamagerGroup.Single;
        public Vector3 originPosition => _origin.position;
        Transform IVehicleDamager.transform => transform;


        private void Awake()
        {
            _transform = transform;
            // Start position captured once so Refresh can put the stalactite back after a fall.
            _initPosition = _transform.localPosition;

            _contactFilter = new ContactFilter2D
            {
                useLayerMask = true,
                layerMask = Layers.Ground.Mask
            };
        }

        public void Init(Action onVehicleHit)
        {
            _onVehicleHit = onVehicleHit;
        }

        public void DisableDamager()
        {
            _collider.enabled = false;
        }

        public void Refresh()
        {
            _collider.enabled = true;
            _transform.localPosition = _initPosition;
        }

        public void Fall()
        {
            // Starts at float.MaxValue so the loop keeps the smallest hit distance; hits at 6 and
            // 4 give 4.
            var distance = float.MaxValue;
            var currentPosition = _transform.position;

            var hitCount = Physics2D.Raycast(_origin.position, kVector2Down, _contactFilter, _hits, kDistance);
            if (hitCount > 0)
            {
                for (int i = 0; i < hitCount; i++)
                {
                    var hit = _hits[i];
                    distance = Mathf.Min(distance, hit.distance);
                }
                
                // A world-space distance is subtracted from the world y and used as a world target.
                var targetY = currentPosition.y - distance;
                // Duration scales with the drop, so speed is constant: a 4-unit drop at fallSpeed
                // 8 lasts 0.5 seconds.
                var time = distance / _preset.fallSpeed;

                _fallTween = _transform
                    .DOMoveY(targetY, time)
                    .SetEase(_preset.fallCurve)
                    .OnUpdate(OnFallUpdate)
                    .OnComplete(DisableDamager);

                _isCollapsed = false;
            }
        }

        private void OnFallUpdate()
        {
            // With collisionTime 0.9 the effects fire on the first update at or after 90% elapsed;
            // the flag stops them repeating in later updates.
            if (!_isCollapsed && null != _fallTween && _fallTween.IsActive() && _fallTween.ElapsedPercentage() >= _preset.collisionTime)
            {
                _isCollapsed = true;
                _smashAudio.Play();
                _smashParticles.Play();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                // The collider goes off before the callback, so one contact reports a single hit
                // until Refresh turns it back on.
                _collider.enabled = false;
                _onVehicleHit.InvokeSafe();
            }
        }
    }
}
