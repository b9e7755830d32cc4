/*
 * Sets and records the box's local x, either restoring the value held in the shared storage or
 * picking a random x between two border transforms. Init must hand over the storage before any
 * save or restore call.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_BoxPositioner : MonoBehaviour
    {
        [SerializeField] private Transform _box;
        [SerializeField] private Transform _leftBorder;
        [SerializeField] private Transform _rightBorder;
        private KCL_BoxStorage _storage;

        private float randomX
        {
            get
            {
                var left = _leftBorder.localPosition.x;
                var right = _rightBorder.localPosition.x;
                return Random.Range(left, right);
            }
        }

        public void Init(KCL_BoxStorage storage)
        {
            _storage = storage;
        }

        public void SetPrevPosition()
        {
            _box.ReplaceLocalX(_storage.x);
        }

        public void SetRandomPosition()
        {
            _box.ReplaceLocalX(randomX);
        }

        public void SavePosition()
        {
            // Captures the current x, including any distance flown after kicks.
            _storage.x = _box.localPosition.x;
        }
    }
}
