/*
 * An asset holding the drop speed and easing curve that SpawningController reads to time and shape
 * an obstacle's vertical drop. Speed is the divisor of the drop distance.
 */
using UnityEngine;

namespace Race.Common
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Common/SpawningObstaclePreset", fileName = "SpawningObstaclePreset")]
    public class SpawningObstaclePreset : ScriptableObject
    {
        [SerializeField]
        private float _dropSpeed = 5;
        [SerializeField]
        private AnimationCurve _dropCurve = AnimationCurve.Linear(0, 0, 1, 1);

        public float dropSpeed
        {
            get { return _dropSpeed; }
        }
        public AnimationCurve dropCurve
        {
            get { return _dropCurve; }
        }
    }
}
