/*
 * Older identity trigger that holds a single serialized type. Awake caches its Collider2D and
 * moves the object to the identity layer but does not set the IdentityTrigger tag that
 * LegacyIdentityTriggerHelper checks. The StableEnum wrapper converts implicitly from the enum
 * value.
 */
using System;
using UnityEngine;

namespace Race {
    public class LegacyIdentityTrigger : MonoBehaviour {
        [SerializeField]
        protected LegacyIdentityTypeStableEnum _type;

        protected Collider2D _trigger;

        public LegacyIdentityType type { get { return _type; } }
        public Collider2D trigger { get { return _trigger; } }

        private void Awake() {
            _trigger = GetComponent<Collider2D>();
            gameObject.layer = SmartTagsAndLayers.Layers.Identity.Get;
        }

        /// <summary>
        /// Uses Unity's overloaded null check, so a destroyed component tests false.
        /// </summary>
        public static implicit operator bool(LegacyIdentityTrigger identity) {
            return identity != null;
        }
    }

    [Serializable]
    public class LegacyIdentityTypeStableEnum : StableEnum<LegacyIdentityType> {
        public static implicit operator LegacyIdentityTypeStableEnum(LegacyIdentityType value) {
            return new LegacyIdentityTypeStableEnum { _value = value };
        }
    }
}
