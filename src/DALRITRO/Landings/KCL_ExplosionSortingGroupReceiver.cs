/*
 * Does the same order switch on a SortingGroup, so all child renderers in the group move together:
 * lights off sets _startOrder, lights on sets _endOrder.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace DALRITRO.Landings
{
    public class KCL_ExplosionSortingGroupReceiver : KCL_ExplosionReceiverBase
    {
        [SerializeField]
        private int _startOrder;
        [SerializeField]
        private int _endOrder;
        [SerializeField]
        private SortingGroup _sortingGroup;

        public override void OnLightsOff()
        {
            _sortingGroup.sortingOrder = _startOrder;
        }

        public override void OnLightsOn()
        {
            _sortingGroup.sortingOrder = _endOrder;
        }
    }
}
