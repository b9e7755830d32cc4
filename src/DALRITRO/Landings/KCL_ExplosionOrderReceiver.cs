/*
 * Switches a sprite renderer's sorting order during an explosion: lights off applies _startOrder
 * and lights on applies _endOrder, changing what draws in front.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_ExplosionOrderReceiver : KCL_ExplosionReceiverBase
    {
        [SerializeField]
        private int _startOrder;
        [SerializeField]
        private int _endOrder;
        [SerializeField]
        private SpriteRenderer _spriteRenderer;

        public override void OnLightsOff()
        {
            _spriteRenderer.sortingOrder = _startOrder;
        }

        public override void OnLightsOn()
        {
            _spriteRenderer.sortingOrder = _endOrder;
        }
    }
}
