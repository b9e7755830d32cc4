/*
 * Plays a snow particle burst at a random local position after a random delay, over and over.
 * Awake caches the particle transform and draws the first delay. Update adds up frame time and,
 * once past the delay, resets the timer, draws a new delay, moves the emitter and plays it.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_ShopSnowFall : MonoBehaviour
    {
        [SerializeField] private FloatRange _delayRange = new FloatRange(6f, 12f);
        [SerializeField] private ParticleSystem _particles;
        [SerializeField] private PositionHelper _positionHelper;

        private Transform _particlesTransform;
        private float _delay;
        private float _timer;

        private void Update()
        {
            _timer += Time.deltaTime;
            // The comparison is strict, so with the default 6 to 12 range a burst fires on the
            // first frame after the drawn delay. Time left over past the delay is dropped when the
            // timer resets to zero.
            if (_timer > _delay)
            {
                _timer = 0f;
                SetRandomDelay();
                SetRandomPosition();
                ThrowParticles();
            }
        }

        private void Awake()
        {
            CaptureParticlesTransform();
            // The first delay must be drawn here; otherwise it would start at zero and Update
            // would fire on the first frame.
            SetRandomDelay();
        }

        private void CaptureParticlesTransform()
        {
            _particlesTransform = _particles.transform;
        }

        private void SetRandomDelay()
        {
            _delay = _delayRange.Random();
        }

        private void SetRandomPosition()
        {
            _particlesTransform.localPosition = _positionHelper.random;
        }

        private void ThrowParticles()
        {
            // Play(false) starts only this system and not its child particle systems.
            _particles.Play(false);
        }
    }
}
