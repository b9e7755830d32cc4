/*
 * Asset holding a single piranhas height value, exposed read-only through the height property; the
 * default is 0.5.
 */
using UnityEngine;

namespace PiranhasInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/PiranhasObstaclePreset", fileName = "PiranhasObstaclePreset")]
    public class PiranhasObstaclePreset : ScriptableObject
    {
        [SerializeField]
        private float _height = 0.5f;

        public float height
        {
            get
            {
                return _height;
            }
        }
    }
}
