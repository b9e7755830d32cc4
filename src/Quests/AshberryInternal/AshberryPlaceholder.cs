/*
 * Empty marker component whose transform only gives the position, rotation and parent for a berry
 * that the cluster spawns.
 */
using UnityEngine;

namespace Quests.AshberryInternal
{
    public class AshberryPlaceholder : MonoBehaviour
    {
    }
}
