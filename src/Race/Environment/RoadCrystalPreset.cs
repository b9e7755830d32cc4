/*
 * An asset of tuning values for a row of crystals: a slope range, ranges for row size, gap and
 * scale, a front probability and a maximum local order. The rowSize, gap and scale properties draw
 * a new random value on every read, so reading one twice can give two different results. The range
 * properties return the bounds unchanged, for example to size a pool by the largest row.
 */
using UnityEngine;

namespace Race.Environment
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadCrystalPreset", fileName = "RoadCrystalPreset")]
    public class RoadCrystalPreset : ScriptableObject
    {
        [SerializeField]
        [MinMaxRange(-90, 90)]
        private FloatRange _slopeRange = new FloatRange(-30, 30);
        [SerializeField]
        private IntRange _rowSizeRange = new IntRange(8, 15);
        [SerializeField]
        private FloatRange _gapRange = new FloatRange(0.2f, 0.4f);
        [SerializeField]
        private FloatRange _scaleRange = new FloatRange(0.6f, 1.2f);

        /// <summary>
        /// Range(0, 1) limits the value only in the inspector; code reading it gets whatever is
        /// stored.
        /// </summary>
        [SerializeField, Range(0, 1)]
        private float _frontProbability = 0.5f;
        [SerializeField]
        private int _maxLocalOrder = 5;

        public FloatRange slopeRange
        {
            get { return _slopeRange; }
        }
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
            get { return _frontProbability; }
        }
        public int maxLocalOrder
        {
            get { return _maxLocalOrder; }
        }
    }
}
