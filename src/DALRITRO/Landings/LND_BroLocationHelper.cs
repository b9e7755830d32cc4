/*
 * Supplies where the landing scene's bro should appear. Subclasses provide the appear point, the
 * facing is derived from which side of zero that point lies, and the last saved location sits in
 * the active save slot. SaveLocation writes and lastLocation reads the same slot field, so a saved
 * value is read back as is.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public struct LND_BroLocationData
    {
        public BroDirection direction;
        public Vector3 position;

        public LND_BroLocationData(BroDirection direction, Vector3 position)
        {
            this.direction = direction;
            this.position = position;
        }
    }

    public abstract class LND_BroLocationHelper : MonoBehaviour
    {
        // fields
        [SerializeField]
        private LND_Route _pullRoute = default;

        // properties
        public LND_Route pullRoute { get { return _pullRoute; } }

        public abstract Vector3 appearPoint { get; }

        public LND_BroLocationData lastLocation { get { return SaveManager.I.activeSlot.broLocationData; } }

        /// <summary>
        /// Facing follows the appear point's X: 5 gives Left, while -3 or exactly 0 gives Right.
        /// </summary>
        public BroDirection direction { get { return appearPoint.x > 0f ? BroDirection.Left : BroDirection.Right; } }

        // methods
        public void SaveLocation(BroDirection direction, Vector3 position)
        {
            LND_BroLocationData data = new LND_BroLocationData(direction, position);
            // The value overwrites any earlier location in the active slot.
            SaveManager.I.activeSlot.broLocationData = data;
        }
    }
}
