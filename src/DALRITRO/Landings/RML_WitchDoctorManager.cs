/*
 * Switches the witch doctor between its sitting and flying forms, disabling the other form before
 * showing or moving the chosen one; Disable hides both.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_WitchDoctorManager : MonoBehaviour
    {
        [SerializeField] private RML_WitchDoctorSit _sit;
        [SerializeField] private RML_WitchDoctorFly _fly;

        public void RandomSitIdle()
        {
            _fly.Disable();
            _sit.RandomIdle();
        }

        public void SitLookIdle()
        {
            _fly.Disable();
            _sit.LookIdle();
        }

        public void FlyIdle()
        {
            _sit.Disable();
            _fly.FlyIdle();
        }

        /// <summary>
        /// The flying form disables itself once it reaches the fly-away point.
        /// </summary>
        public void FlyAway()
        {
            _sit.Disable();
            _fly.FlyAway();
        }

        public void Disable()
        {
            _sit.Disable();
            _fly.Disable();
        }
    }
}
