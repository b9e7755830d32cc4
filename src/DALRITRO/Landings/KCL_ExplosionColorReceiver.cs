/*
 * Reacts to explosion light changes by tinting a sprite: lights off sets the start color, black by
 * default, and lights on sets the end color, white by default.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_ExplosionColorReceiver : KCL_ExplosionReceiverBase
    {
        [SerializeField] private SpriteRenderer _spriteRenderer;
        [SerializeField] private Color _startColor = Color.black;
        [SerializeField] private Color _endColor = Color.white;

        public override void OnLightsOff()
        {
            _spriteRenderer.color = _startColor;
        }

        public override void OnLightsOn()
        {
            _spriteRenderer.color = _endColor;
        }
    }
}
