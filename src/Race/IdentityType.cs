/*
 * Asset with no data; IdentityTrigger compares these assets by instance ID.
 */
using UnityEngine;

namespace Race {
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Identity/Type", fileName = "IdentityType")]
    public class IdentityType : ScriptableObject {
    }
}
