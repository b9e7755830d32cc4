/*
 * Extends the shared lake preset with sun-ray animation ranges. CopySerialized runs the base copy,
 * assigns the serialized SunRay to the public runtime field and passes the base result through.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/IceLakeObstaclePreset", fileName = "IceLakeObstaclePreset")]
public class IceLakeObstaclePreset : BaseLakeObstaclePreset
{
    [System.NonSerialized] public SunRay sunRay;
    [Header("IceLake")]
    [SerializeField] private SunRay _sunRay = SunRay.Default;

    protected override bool CopySerialized()
    {
        // The base result is returned unchanged, and sunRay is assigned whatever that result is.
        bool r = base.CopySerialized();
        sunRay = _sunRay;
        return r;
    }

    [System.Serializable]
    public struct SunRay
    {
        [SerializeField] public FloatRange moveRatioRange;
        [SerializeField] public FloatRange moveSpeedRange;
        [SerializeField] public FloatRange moveDelayRange;
        [SerializeField] public FloatRange fadeSpeedRange;
        [SerializeField] public FloatRange fadeDelayRange;

        /// <summary>
        /// New assets start from these ranges. For example, fades wait 0.2 to 0.5 and move at 0.16
        /// to 0.25.
        /// </summary>
        public static readonly SunRay Default = new SunRay {
            moveRatioRange = new FloatRange(1,1.25f),
            moveSpeedRange = new FloatRange(0.01f,0.025f),
            moveDelayRange = new FloatRange(0.2f,0.4f),
            fadeSpeedRange = new FloatRange(0.16f,0.25f),
            fadeDelayRange = new FloatRange(0.2f, 0.5f)
        };
    }
}
