/*
 * Forces a sprite's color to _explosionColor while the lights are off, by enabling this component
 * on lights off and disabling it on lights on. LateUpdate runs after Update, so it overrides
 * colors set earlier in the frame.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_ExplosionLateUpdateColorReceiver : KCL_ExplosionReceiverBase
    {
        [SerializeField]
        private SpriteRenderer _renderer;
        [SerializeField]
        private Color _explosionColor = Color.black;

        protected void LateUpdate()
        {
            _renderer.color = _explosionColor;
        }

        public override void OnLightsOff()
        {
            enabled = true;
        }

        public override void OnLightsOn()
        {
            enabled = false;
        }
    }
}
