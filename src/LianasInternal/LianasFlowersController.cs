/*
 * Scatters the child flowers at random inside this object's RectTransform. Awake caches every
 * LianasFlower transform beneath it once, and each Randomize call moves those flowers to new
 * points between the rect's world-space corners.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace LianasInternal
{
    public class LianasFlowersController : MonoBehaviour
    {
        private RectTransform _rectTransform;
        private Transform[] _flowers;

        private void Awake()
        {
            _rectTransform = transform as RectTransform;
            InitFlowers();
        }

        public void Randomize()
        {
            Rect rect = _rectTransform.rect;
            // Corners are converted to world space because flower positions are set in world
            // space, and the Vector2 casts drop z. Flowers added after Awake are not moved.
            Vector3 bottomLeft = _rectTransform.TransformPoint(rect.min);
            Vector3 topRight = _rectTransform.TransformPoint(rect.max);
            for (int i = 0, count = _flowers.Length; i < count; ++i)
            {
                _flowers[i].position = RandomUtility.Range((Vector2)bottomLeft, (Vector2)topRight);
            }
        }

        private void InitFlowers()
        {
            LianasFlower[] flowers = GetComponentsInChildren<LianasFlower>();
            int flowerCount = flowers.Length;
            _flowers = new Transform[flowerCount];

            for (int i = 0; i < flowerCount; ++i)
            {
                _flowers[i] = flowers[i].transform;
            }
        }
    }
}
