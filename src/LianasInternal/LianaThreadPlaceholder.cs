/*
 * Empty marker component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace LianasInternal
{
    public class LianaThreadPlaceholder : MonoBehaviour
    {
    }
}
