/*
 * Tunes how a rain mushroom sinks and rises. Height, durations and delays each call Random() on
 * every read, so repeated reads can differ. For example, heightBelow falls between −0.22 and
 * −0.20. Appearing and disappearing have separate ranges and eases, both OutBack by default.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Mushrooms/RainMusroomPreset", fileName = "RainMusroomPreset")]
public class RainMusroomPreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _heightBelowRange = new FloatRange(-0.22f, -0.20f);

    [SerializeField]
    private FloatRange _appearanceDurationRange = new FloatRange(0.4f, 0.6f);

    [SerializeField]
    private FloatRange _appearanceDelayRange = new FloatRange(0f, 0.25f);

    [SerializeField]
    private EaseCurve _appearanceEase = new EaseCurve(EaseCurve.Ease.OutBack);

    [SerializeField]
    private FloatRange _disappearanceDurationRange = new FloatRange(0.4f, 0.6f);

    [SerializeField]
    private FloatRange _disappearanceDelayRange = new FloatRange(0f, 0.25f);

    [SerializeField]
    private EaseCurve _disappearanceEase = new EaseCurve(EaseCurve.Ease.OutBack);

    public float heightBelow => _heightBelowRange.Random();

    public float appearanceDuration => _appearanceDurationRange.Random();

    public float appearanceDelay => _appearanceDelayRange.Random();

    public EaseCurve appearanceEase => _appearanceEase;

    public float disappearanceDuration => _disappearanceDurationRange.Random();

    public float disappearanceDelay => _disappearanceDelayRange.Random();

    public EaseCurve disappearanceEase => _disappearanceEase;
}
