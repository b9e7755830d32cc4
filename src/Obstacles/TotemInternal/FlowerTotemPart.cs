/*
 * A wooden totem part that shows one flower bud placeholder chosen from a manager's queue. Init
 * finds the manager and hides all child placeholders. When the part is enabled it picks the
 * placeholder for the queued bud type, and that placeholder's enabled flag follows the part's
 * state.
 */
using Quests.FlowerBudsInternal;
using DALRITRO.Utilities;
using UnityEngine;
using Type = Quests.FlowerBudsInternal.Type;

namespace Obstacles.TotemInternal
{
    public class FlowerTotemPart : WoodenTotemPart
    {
        private FlowerBudsManager _manager;
        private PlaceholderMap _placeholder;
        private FlowerBudPlaceholder _activePlaceholder;


        public override bool state
        {
            set
            {
                base.state = value;

                // A bud is chosen only when the part is enabled; disabling only hides the current
                // one.
                if (value)
                {
                    SetActivePlaceholder();
                }

                if (null != _activePlaceholder)
                {
                    _activePlaceholder.enabled = value;
                }
            }
        }

        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            CaptureManager();
            InitPlaceholders();
        }

        private void SetActivePlaceholder()
        {
            // If nothing is queued, the previously chosen placeholder stays active.
            if (_manager.isQueued)
            {
                if (null != _activePlaceholder)
                {
                    _activePlaceholder.enabled = false;
                }

                var budType = _manager.getQueued;
                _activePlaceholder = _placeholder[budType];
            }
        }

        private void InitPlaceholders()
        {
            var placeholders = GetComponentsInChildren<FlowerBudPlaceholder>();
            _placeholder = new PlaceholderMap(placeholders);

            for (int i = 0, iLen = placeholders.Length; i < iLen; ++i)
            {
                placeholders[i].enabled = false;
            }
        }

        private void CaptureManager()
        {
            _manager = UnitySemiSingleton<FlowerBudsManager>.I;
            ThrowIf.Object.IsNull(_manager, "Mandatory {0} is not found!", typeof(FlowerBudsManager));
        }

        /// <summary>
        /// Lookup from bud type to placeholder, filled by Populate from the items array.
        /// </summary>
        private class PlaceholderMap : AutoKeyValueMap<Type, FlowerBudPlaceholder, FlowerBudPlaceholder>
        {
            private FlowerBudPlaceholder[] _placeholders;

            protected override FlowerBudPlaceholder[] items => _placeholders;

            public PlaceholderMap(FlowerBudPlaceholder[] placeholders)
            {
                // The array must be assigned before Populate, since items reads it.
                _placeholders = placeholders;
                Populate();
            }
        }
    }
}
