/*
 * Empty marker component; LianasFlowersController finds flowers by this type.
 */
using UnityEngine;

namespace LianasInternal
{
    public class LianasFlower : MonoBehaviour
    {
    }
}
