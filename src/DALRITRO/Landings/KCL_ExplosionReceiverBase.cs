/*
 * Base for components that react when an explosion turns the lights off and on.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public abstract class KCL_ExplosionReceiverBase : MonoBehaviour
    {
        public abstract void OnLightsOff();

        public abstract void OnLightsOn();
    }
}
