/*
 * Marker component with no behaviour; HutModuleGroup uses it to find the child objects it can
 * switch between.
 */
using UnityEngine;

namespace HutsInternal
{
    public class HutModule : MonoBehaviour
    {
    }
}
