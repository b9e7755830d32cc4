/*
 * Holds one speed factor that HatPath reads as a key on its speed curve.
 */
using UnityEngine;

namespace Quests.HatInternal
{
    public class HatPathPoint : MonoBehaviour
    {
        public float speedFactor => _speedFactor;

        [SerializeField] private float _speedFactor = 1f;
    }
}
