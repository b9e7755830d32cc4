/*
 * Asset that holds the fence's tuning values and sprite sets. Some properties return the stored
 * value. Others draw a new random value on every read: length, sortingOrder, stakeSprite,
 * lathSprite, stakeDig and stakeAngle. A caller that needs one value in several places must keep
 * the first result rather than read the property again.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace GangwayFenceInternal
{
    [CreateAssetMenu(
        menuName = "ScriptableObjects/Race/Environment/Presets/GangwayFencePreset",
        fileName = "GangwayFencePreset")]
    public class GangwayFencePreset : ScriptableObject
    {
        [SerializeField]
        private FloatRange _lengthRange
            = new FloatRange(2f, 4f);

        /// <summary>
        /// Only the two ends of this range are used, by sortingOrder.
        /// </summary>
        [SerializeField]
        private IntRange _sortingOrderRange
            = new IntRange(-4, 20);

        //Stake
        [SerializeField]
        private float _stakeGap
            = 0.1f;

        [SerializeField]
        private FloatRange _stakeDigRange
            = new FloatRange(0f, 0.4f);

        [SerializeField]
        private FloatRange _stakeAngleRange
            = new FloatRange(-5f, 5f);

        [SerializeField]
        private int _stakeLathRatio
            = 2;

        //Lath
        [SerializeField]
        private float _lathNailOffset
            = 0.01f;

        [SerializeField]
        private float _lathTopHeight
            = 0.04f;

        [SerializeField]
        private float _lathBottomHeight
            = 0.02f;

        [Header("Stakes")]
        [SerializeField]
        private GangwayFenceStake _stakePrefab;

        [SerializeField]
        private Sprite[] _stakeSprites;

        [Header("Laths")]
        [SerializeField]
        private GangwayFenceLath _lathPrefab;

        [SerializeField]
        private Sprite[] _lathSprites;

        /// <summary>
        /// Each read draws a new value from the range, so two reads can differ.
        /// </summary>
        public float length {
            get {
                return _lengthRange.Random();
            }
        }

        public FloatRange lengthRange {
            get {
                return _lengthRange;
            }
        }

        /// <summary>
        /// Returns either min or max with a coin flip, never a value between them. With the
        /// defaults that is -4 or 20.
        /// </summary>
        public int sortingOrder {
            get {
                return RandomUtility.trueOrFalse ?
                    _sortingOrderRange.min :
                    _sortingOrderRange.max;
            }
        }

        public GangwayFenceStake stakePrefab {
            get {
                return _stakePrefab;
            }
        }

        public Sprite stakeSprite {
            get {
                // An empty array gives null rather than an error. A renderer given null draws
                // nothing.
                return _stakeSprites.Length > 0 ? _stakeSprites.Random() : null;
            }
        }

        public float stakeGap {
            get {
                return _stakeGap;
            }
        }

        public float stakeDig {
            get {
                // Sampled anew on every read from a range that starts at 0 by default.
                return _stakeDigRange.Random();
            }
        }

        public float stakeAngle {
            get {
                // Sampled anew on every read. The default range is centred on 0, from -5 to 5.
                return _stakeAngleRange.Random();
            }
        }

        public int stakeLathRatio {
            get {
                return _stakeLathRatio;
            }
        }

        public GangwayFenceLath lathPrefab {
            get {
                return _lathPrefab;
            }
        }

        public Sprite lathSprite {
            get {
                // An empty array gives null rather than an error, the same as stakeSprite.
                return _lathSprites.Length > 0 ? _lathSprites.Random() : null;
            }
        }

        public float lathNailOffset {
            get {
                return _lathNailOffset;
            }
        }

        public float lathTopHeight {
            get {
                return _lathTopHeight;
            }
        }

        public float lathBottomHeight {
            get {
                return _lathBottomHeight;
            }
        }
    }
}
