/*
 * Component with no members; its presence on an object is all it adds.
 */
using UnityEngine;

namespace Race {
    public class ForegroundEnvironmentGeneratorMarker : MonoBehaviour {
    }
}
