/*
 * Particle effect played on a vehicle hit that stays on the vehicle's position each frame while
 * playing; Init must be given the vehicle first.
 */
using UnityEngine;

namespace ALDAREX
{
    public class ALDAREX_BeamShock : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _particles;

        private Transform _transform;

        private Transform _vehicleTransform;

        private BaseVehicleController _vehicle;

        private Coroutine _coroutine;

        public void Init(BaseVehicleController vehicle)
        {
            _vehicle = vehicle;
            _vehicleTransform = _vehicle.transform;
            _transform = transform;
        }

        public void Run()
        {
            _particles.Play();
        }

        void LateUpdate()
        {
            // LateUpdate runs after the frame's Update calls, and the position is copied only
            // while the particles play and a vehicle is set.
            if(_particles.isPlaying && null != _vehicleTransform)
            {
                _transform.position = _vehicleTransform.position;
            }            
        }
    }
}
