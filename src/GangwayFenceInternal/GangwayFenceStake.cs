/*
 * Places a pooled fence stake at a point with a z rotation, a random sprite, and a sorting order
 * from RandomUtility.minusOneOrOne. The stored point is the one laths later connect between.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace GangwayFenceInternal
{
    public class GangwayFenceStake : GangwayFencePart<GangwayFenceStake>
    {
        private Vector2 _point;

        public Vector2 point {
            get {
                return _point;
            }
        }

        public void OnSpawn(Vector2 point, float angle)
        {
            // Laths read this stored point, not the transform, and add their own vertical offset
            // to it.
            _point = point;
            _transform.position = point;
            _transform.eulerAngles = new Vector3(0f, 0f, angle);
            _sprite.sprite = _preset.stakeSprite;
            _sprite.sortingOrder = RandomUtility.minusOneOrOne;
        }
    }
}
