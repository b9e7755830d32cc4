/*
 * Preset asset listing the pose reactions available for a pose type T. Each entry carries a pose,
 * a selection probability and three time ranges: before, after and duration. Each time property
 * draws a fresh random value from its range on every read, and the matching range property returns
 * the range itself. Subclasses fix T, supply each entry's pose and expose the entry array.
 */
using UnityEngine;
using System;

/// <summary>
/// These constraints admit enum types as T, along with other primitive value types.
/// </summary>
public abstract class BasePoseReactionPreset<T> : ScriptableObject where T : struct, IFormattable, IConvertible, IComparable
{
    [Serializable]
    public abstract class BasePoseParams : DALRITRO.Utilities.IProbable
    {
        public abstract T pose { get; }

        public float probability
        {
            get { return _probability; }
        }

        /// <summary>
        /// Every read draws a new random value, so read it once and keep the result wherever the
        /// same value is needed twice.
        /// </summary>
        public float beforeTime
        {
            get { return _beforeTimeRange.Random(); }
        }

        public FloatRange beforeTimeRange
        {
            get { return _beforeTimeRange; }

        }

        public float afterTime
        {
            get { return _afterTimeRange.Random(); }
        }

        public FloatRange afterTimeRange
        {
            get { return _afterTimeRange; }
        }

        public float duration
        {
            get { return _durationRange.Random(); }
        }

        public FloatRange durationRange
        {
            get { return _durationRange; }
        }

        /// <summary>
        /// Range limits the Inspector slider to 0..1, and the default of 1 means the entry is
        /// always eligible.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float _probability = 1f;

        [SerializeField, Tooltip("Can be negative")]
        private FloatRange _beforeTimeRange = new FloatRange(5f, 10f);

        [SerializeField, Tooltip("Can be negative")]
        private FloatRange _afterTimeRange = new FloatRange(5f, 10f);

        [SerializeField]
        private FloatRange _durationRange = new FloatRange(1f, 2f);
    }

    public abstract BasePoseParams[] poseParams { get; }
}
