/*
 * An asset of tuning values for a row of bushes: ranges for row size, gap and scale, a front
 * probability and a maximum local order. The rowSize, gap and scale properties draw a new random
 * value on every read, so a caller that needs one consistent value must read it once and keep it.
 * The matching range properties return the bounds themselves, which suits sizing a pool by the
 * largest row.
 */
using UnityEngine;

namespace Race.Environment
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadBushProxyPreset", fileName = "RoadBushProxyPreset")]
    public class RoadBushProxyPreset : ScriptableObject
    {
        [SerializeField]
        private IntRange _rowSizeRange = new IntRange(8, 15);
        [SerializeField]
        private FloatRange _gapRange = new FloatRange(0.2f, 0.4f);
        [SerializeField]
        private FloatRange _scaleRange = new FloatRange(0.6f, 1.2f);

        [SerializeField, Range(0, 1)]
        private float _frontProbabilty = 0.3f;
        [SerializeField]
        private int _maxLocalOrder = 5;

        public int rowSize
        {
            get { return _rowSizeRange.Random(); }
        }
        public IntRange rowSizeRange
        {
            get { return _rowSizeRange; }
        }
        public float gap
        {
            get { return _gapRange.Random(); }
        }
        public FloatRange gapRange
        {
            get { return _gapRange; }
        }
        public float scale
        {
            get { return _scaleRange.Random(); }
        }
        public FloatRange scaleRange
        {
            get { return _scaleRange; }
        }

        public float frontProbability
        {
            get { return _frontProbabilty; }
        }
        public int maxLocalOrder
        {
            get { return _maxLocalOrder; }
        }
    }
}
