/*
 * An asset describing a stone row: the stone prefab, the sprites to pick from, and ranges for row
 * size, gap and tilt angle. The rowSize, gap, angle and sprite properties each draw a fresh random
 * value on every read, so BaseRoadStonesProxy gets a different tilt, sprite and gap for each
 * stone. rowSizeRange is exposed unrandomised for sizing the pool.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadStonesPreset", fileName = "RoadStonesPreset")]
    public class RoadStonesPreset : ScriptableObject
    {
        [SerializeField]
        private RoadStone _prefab;
        [SerializeField]
        private Sprite[] _stoneSprites;
        [SerializeField]
        private IntRange _rowSizeRange = new IntRange(1, 10);
        [SerializeField]
        private FloatRange _gapRange = new FloatRange(0.5f, 1.5f);
        [SerializeField]
        private FloatRange _angleRange = new FloatRange(-10, 10);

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
        public float angle
        {
            get { return _angleRange.Random(); }
        }
        public RoadStone prefab
        {
            get { return _prefab; }
        }
        public Sprite sprite
        {
            get { return _stoneSprites.Random(); }
        }
    }
}
