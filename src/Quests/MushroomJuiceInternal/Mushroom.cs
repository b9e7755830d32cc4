/*
 * Runs one mushroom. Show displays it, Hit schedules Explode after the preset delay, and Explode
 * swaps it for a collectible that a coroutine pulls toward the race vehicle. The collectible's
 * scale moves toward the preset scale as it closes in. Within the threshold it is hidden and
 * reported through the Init callback. Restore hides both sprites and returns the collectible to
 * its local origin and captured scale.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace Quests.MushroomJuiceInternal
{
    public class Mushroom : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer _mushroomSprite;
        [SerializeField] private SpriteRenderer _collectableSprite;
        [SerializeField] private ParticleSystem _popParticles;
        [SerializeField] private MushroomJuiceQuestPreset _preset;

        [Header( "Audio" )]
        [SerializeField] private RandomAudioClipPlayer _popAudio;
        [SerializeField] private RandomAudioClipPlayer _collectAudio;

        private BaseVehicleController _vehicle;
        private Transform _vehicleTransform;
        private Transform _collectTransform;
        private Coroutine _collectCoroutine;
        private Vector2 _defaultCollectableScale;
        private Action _onCollect;

        public void Init(Action onCollect)
        {
            // Capture reads the vehicle and the collectible's starting scale, so Init must run
            // before Explode or Restore use them.
            Capture();

            _onCollect = onCollect;
        }

        private void Capture()
        {
            _vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
            _vehicleTransform = _vehicle.transform;

            _collectTransform = _collectableSprite.transform;
            _defaultCollectableScale = _collectTransform.localScale;
        }

        public void Show()
        {
            _mushroomSprite.sprite = _preset.mushroomSprite;
            _mushroomSprite.enabled = true;
        }

        public void Hit()
        {
            this.Invoke( Explode, _preset.explodeDelay, false );
        }

        private void Explode()
        {
            _mushroomSprite.enabled = false;
            _collectableSprite.enabled = true;

            _popParticles.Play();

            _collectCoroutine = StartCoroutine( CollectCoroutine() );

            _popAudio.Play();
        }

        private IEnumerator CollectCoroutine()
        {
            bool isCollected = false;
            // Measured once at explosion and used as the far end of the scale interpolation.
            float initialDistance = Vector2.Distance( _collectTransform.position, _vehicleTransform.position );

            while(!isCollected)
            {
                // The step scales with the vehicle's horizontal speed: a velocity x of 10, a
                // factor of 2 and a deltaTime of 0.02 move it 0.4 units this frame. A stationary
                // vehicle leaves it in place.
                float speed = _vehicle.velocity.x * _preset.collectSpeedFactor * Time.deltaTime;

                _collectTransform.position = Vector2.MoveTowards
                (
                    _collectTransform.position,
                    _vehicleTransform.position,
                    speed
                );

                float currentDistance = Vector2.Distance
                (
                    _collectTransform.position,
                    _vehicleTransform.position
                );

                // The check comes after moving, so the frame that crosses the threshold still
                // updates the scale before the loop exits.
                isCollected = currentDistance < _preset.collectThreshold;

                AdjustScale( currentDistance, initialDistance );
                yield return null;
            }

            OnCollect();
        }

        private void OnCollect()
        {
            _collectableSprite.enabled = false;
            _onCollect.InvokeSafe();
            _collectAudio.Play();
        }

        private void AdjustScale(float currentDistance, float initialDistance)
        {
            // InverseLerp clamps to 0..1: an initial distance of 10, a threshold of 1 and a
            // current distance of 5.5 give 0.5, halfway between the default and collect scales.
            float factor = Mathf.InverseLerp( initialDistance, _preset.collectThreshold, currentDistance );
            _collectTransform.localScale = Vector3.Lerp( _defaultCollectableScale, _preset.collectScale, factor );
        }

        public void Restore()
        {
            _mushroomSprite.enabled = false;
            _collectableSprite.enabled = false;
            // Returning to the local origin undoes the world-space moves made by the coroutine.
            _collectTransform.localPosition = Vector3.zero;
            _collectTransform.localScale = _defaultCollectableScale;

            this.StopCoroutineSafe( ref _collectCoroutine );
        }
    }
}
