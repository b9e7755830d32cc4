/*
 * Empty marker component with no members or behaviour of its own.
 */
using UnityEngine;

namespace Obstacles.StalactitesInternal
{
    public class StalactitePlaceholder : MonoBehaviour
    {
    }
}
