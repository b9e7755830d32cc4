/*
 * Holds the tunable timing, motion and audio settings for a rain effect with lightning, stored as
 * an asset. The values are grouped into two nested serializable structs, and a new asset starts
 * from each struct's kDefault. The period and intensity getters call Random() on their range each
 * time they are read, so two reads can return different values. The other getters return the
 * stored value as it is.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/RainWeatherPreset")]
public class RainWeatherPreset : ScriptableObject
{
    #region 타입
    [System.Serializable]
    public struct Lightning
    {
        [SerializeField]
        private FloatRange _startPeriod;
        [SerializeField]
        private FloatRange _midPeriod;

        /// <summary>
        /// Both period getters draw a fresh value from their range on every read, so a caller that
        /// needs one value for a whole flash should read it once and keep it.
        /// </summary>
        public float startPeriod => _startPeriod.Random();
        public float midPeriod => _midPeriod.Random();

        /// <summary>
        /// This is a struct, so assigning kDefault to the asset field at creation copies it, and
        /// later edits to an asset never change kDefault.
        /// </summary>
        public static readonly Lightning kDefault = new Lightning
        {
            _startPeriod = new FloatRange(0.15f, 0.45f),
            _midPeriod = new FloatRange(2.5f, 6f),
        };
    }

    [System.Serializable]
    public struct Rain
    {
        [SerializeField]
        private float _fadeInDuration;
        [SerializeField]
        private float _fadeOutDuration;
        [SerializeField]
        private float _fadeMidSpeed;

        [SerializeField]
        private bool _hasDynamicAngle;
        [SerializeField]
        private float _angleSpeed;

        [SerializeField]
        private FloatRange _angle;
        [SerializeField]
        private FloatRange _xSpeed;
        [SerializeField]
        private FloatRange _xPos;

        [SerializeField]
        private FloatRange _midIntensity;
        [SerializeField]
        private FloatRange _midPeriod;
        [SerializeField]
        private FloatRange _maxPeriod;
        [SerializeField]
        private FloatRange _anglePeriod;

        [Header("Audio")]
        [SerializeField]
        private float _audioFadeInDuration;
        [SerializeField]
        private float _audioFadeOutDuration;

        public float fadeInDuration => _fadeInDuration;
        public float fadeOutDuration => _fadeOutDuration;
        public float fadeMidSpeed => _fadeMidSpeed;
        public bool hasDynamicAngle => _hasDynamicAngle;
        public float angleSpeed => _angleSpeed;

        public FloatRange angle => _angle;
        public FloatRange xSpeed => _xSpeed;
        public FloatRange xPos => _xPos;

        /// <summary>
        /// These four getters draw a new value on each read, unlike the fixed values and the
        /// FloatRange getters above, which return the stored range for the caller to use.
        /// </summary>
        public float midIntensity => _midIntensity.Random();
        public float midPeriod => _midPeriod.Random();
        public float maxPeriod => _maxPeriod.Random();
        public float anglePeriod => _anglePeriod.Random();
        public float audioFadeInDuration => _audioFadeInDuration;
        public float audioFadeOutDuration => _audioFadeOutDuration;

        public static readonly Rain kDefault = new Rain
        {
            _fadeInDuration = 2f,
            _fadeOutDuration = 2f,
            _fadeMidSpeed = 4f,
            _hasDynamicAngle = true,
            _angleSpeed = 20f,

            _angle = new FloatRange(-30, 30),
            _xSpeed = new FloatRange(3, -3),
            _xPos = new FloatRange(-1, 1),

            _midIntensity = new FloatRange(0.25f, 0.5f),
            _midPeriod = new FloatRange(1f, 2f),
            _maxPeriod = new FloatRange(1.5f, 2.5f),
            _anglePeriod = new FloatRange(4f, 6f),

            _audioFadeInDuration = 0.5f,
            _audioFadeOutDuration = 0.25f,
        };
    }
    #endregion

    [SerializeField]
    private Lightning _lightning = Lightning.kDefault;
    [SerializeField]
    private Rain _rain = Rain.kDefault;

    #region 프로퍼티
    public Lightning lightning => _lightning;
    public Rain rain => _rain;
    #endregion
}
