/*
 * Returns the LegacyIdentityTrigger on a collider tagged IdentityTrigger, or null when the
 * collider is null, untagged or lacks the component.
 */
using UnityEngine;

namespace Race {
    public static class LegacyIdentityTriggerHelper {
        public static LegacyIdentityTrigger GetIdentityTrigger(Collider2D collider) {
            LegacyIdentityTrigger result = null;
            if (collider != null && collider.CompareTag("IdentityTrigger")) {
                result = collider.GetComponent<LegacyIdentityTrigger>();
            }

            return result;
        }
    }
}
