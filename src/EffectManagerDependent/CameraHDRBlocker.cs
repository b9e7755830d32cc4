/*
 * Declares a component with no fields or methods of its own.
 */
using UnityEngine;

namespace EffectManagerDependent
{
    public class CameraHDRBlocker : MonoBehaviour
    { }
}
