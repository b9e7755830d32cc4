/*
 * A Snow variant that, each time it begins, runs the base Snow start logic and then turns on
 * emission for its own particle system and for every listed child system.
 */
using UnityEngine;

namespace Weather
{
    public class OutroSnow : Snow
    {
        [SerializeField] protected ParticleSystem[] _childParticles;

        protected override void BeginInternal()
        {
            base.BeginInternal();

            EnableEmissions();
        }

        private void EnableEmissions()
        {
            // Particle modules are struct handles onto the native system, so setting enabled on
            // this copy still changes the system.
            var rootEmission = _particles.emission;
            rootEmission.enabled = true;

            for (int i = 0; i < _childParticles.Length; i++)
            {
                var emission = _childParticles[i].emission;
                emission.enabled = true;
            }
        }
    }
}
