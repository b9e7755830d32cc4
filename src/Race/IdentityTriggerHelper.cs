/*
 * Raycasts against the identity layer, including trigger colliders. It keeps only hits whose
 * collider has the IdentityTrigger tag and component. Both Raycast overloads share one static
 * 256-entry buffer, so hits beyond 256 are dropped and each call overwrites the previous results.
 */
using UnityEngine;

namespace Race {
    public static class IdentityTriggerHelper {
        private const int kHitsCount = 256;

        private static RaycastHit2D[] _hits = new RaycastHit2D[kHitsCount];

        public static ContactFilter2D contactFilter {
            get {
                ContactFilter2D result = new ContactFilter2D();
                result.useTriggers = true;
                result.SetLayerMask(IdentityTrigger.kLayer.Mask);

                return result;
            }
        }

        /// <summary>
        /// The caller's results array must be large enough for every kept hit, since writes go past
        /// no length check. Returns the number of entries written, in the order Physics2D filled
        /// the buffer.
        /// </summary>
        public static int Raycast(Vector2 origin, Vector2 direction, IdentityTriggerHit[] results, float distance) {
            ContactFilter2D contactFilter = IdentityTriggerHelper.contactFilter;

            int count = Physics2D.Raycast(origin, direction, contactFilter, _hits, distance);
            int result = 0;
            for (int i = 0; i < count; i++) {
                RaycastHit2D hit = _hits[i];
                IdentityTrigger identity = GetIdentityTrigger(hit.collider);
                if (identity) {
                    results[result++] = new IdentityTriggerHit(identity, hit);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first identity hit in buffer order, or Empty, which converts to false.
        /// </summary>
        public static IdentityTriggerHit Raycast(Vector2 origin, Vector2 direction, float distance) {
            ContactFilter2D contactFilter = IdentityTriggerHelper.contactFilter;

            int count = Physics2D.Raycast(origin, direction, contactFilter, _hits, distance);
            for (int i = 0; i < count; i++) {
                RaycastHit2D hit = _hits[i];
                IdentityTrigger identity = GetIdentityTrigger(hit.collider);
                if (identity) {
                    return new IdentityTriggerHit(identity, hit);
                }
            }

            return IdentityTriggerHit.Empty;
        }

        public static IdentityTrigger GetIdentityTrigger(Collider2D collider) {
            IdentityTrigger result = null;
            // The tag is checked before GetComponent, so an untagged collider returns null even
            // when it has an IdentityTrigger.
            if (collider != null && collider.CompareTag("IdentityTrigger")) {
                result = collider.GetComponent<IdentityTrigger>();
            }

            return result;
        }

        private static string GetPluralSuffix(int count) {
            return count != 1 ? "s" : "";
        }
    }
}
