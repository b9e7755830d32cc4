/*
 * Toggles its own GameObject on explosion lights: lights off sets it active to _lightsOffState,
 * and lights on sets the opposite.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_ExplosionGameObjectReceiver : KCL_ExplosionReceiverBase
    {
        [SerializeField]
        private bool _lightsOffState;

        public override void OnLightsOff()
        {
            gameObject.SetActive(_lightsOffState);
        }

        public override void OnLightsOn()
        {
            gameObject.SetActive(!_lightsOffState);
        }
    }
}
