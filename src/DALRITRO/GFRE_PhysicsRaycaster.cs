/*
 * Reports the highest sort-order priority, so EventSystem ranks its 2D physics hits first.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DALRITRO
{
    public class GFRE_PhysicsRaycaster : Physics2DRaycaster
    {
        public override int sortOrderPriority => int.MaxValue;
    }
}
