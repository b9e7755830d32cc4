/*
 * Pairs a found IdentityTrigger with its raycast hit. It converts to true only when identity is
 * set, so Empty and a default value both test false.
 */
using UnityEngine;

namespace Race {
    public struct IdentityTriggerHit {
        public static readonly IdentityTriggerHit Empty = new IdentityTriggerHit {
            identity = null
        };

        public IdentityTrigger identity;
        public RaycastHit2D hit;

        public IdentityTriggerHit(IdentityTrigger identity, RaycastHit2D hit) {
            this.identity = identity;
            this.hit = hit;
        }

        public static implicit operator bool(IdentityTriggerHit hit) {
            return hit.identity != null;
        }
    }
}
