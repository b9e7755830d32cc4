/*
 * An asset of skull row settings whose serialized values are copied into public runtime fields
 * after each deserialization, so callers read plain fields. Changes made to those public fields
 * are not written back, since OnBeforeSerialize does nothing. The order property also hands out
 * sorting orders from a counter shared by every reader of this asset.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadSkullsProxyPreset", fileName = "RoadSkullsProxyPreset")]
    public class RoadSkullsProxyPreset : ScriptableObject, ISerializationCallbackReceiver
    {
        [SerializeField]
        private RoadSkulls[] _prefabs;
        [SerializeField]
        private int _minPoolSize = 10;
        [SerializeField]
        private float _minHeight = -5;
        [SerializeField]
        private IntRange _rowSizeRange = new IntRange(1, 10);
        [SerializeField]
        private FloatRange _gapRange = new FloatRange(0.05f, 0.1f);
        [SerializeField]
        private FloatRange _angleRange = new FloatRange(-10, 10);

        [SerializeField, Range(0, 1)]
        private float _frontBackRatio = 0.4f;
        [SerializeField]
        private int _frontStartOrder = 10;
        [SerializeField]
        private int _backStartOrder = -10;
        [SerializeField]
        private int _maxLocalOrder = 5;

        [NonSerialized]
        public int minPoolSize;
        [NonSerialized]
        public float minHeight;
        [NonSerialized]
        public IntRange rowSizeRange;
        [NonSerialized]
        public FloatRange gapRange;
        [NonSerialized]
        public FloatRange angleRange;
        [NonSerialized]
        public RoadSkulls[] prefabs;
        [NonSerialized]
        private int _localOrder;

        public int order
        {
            get
            {
                bool front = RandomUtility.GetLucky(_frontBackRatio);
                int startOrder = (front) ? _backStartOrder : _frontStartOrder;

                // With _maxLocalOrder 5 the counter runs 1, 2, 3, 4, 0, 1 and so on. From a start
                // order of 10 that gives 11, 12, 13, 14, 10.
                _localOrder = (_localOrder + 1) % _maxLocalOrder;

                return startOrder + _localOrder;
            }
        }

        private void CopySerialized()
        {
            minPoolSize = _minPoolSize;
            minHeight = _minHeight;
            rowSizeRange = _rowSizeRange;
            gapRange = _gapRange;
            angleRange = _angleRange;
            // This assignment shares the same array object with _prefabs, so reordering the
            // elements of prefabs also reorders _prefabs.
            prefabs = _prefabs;
        }
        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {

        }
        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            CopySerialized();
        }
    }
}
