/*
 * Asset of random ranges for Kele city decorations; each getter draws a new value on every read.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/KeleCityDecorationPreset",
    fileName = nameof(KeleCityDecorationPreset))]
public class KeleCityDecorationPreset : ScriptableObject
{
    [SerializeField, Tooltip("Affects how 'random' cutoff will look like")]
    private FloatRange _blocksPartialShuffleProbability = new FloatRange(.2f, .3f);

    [SerializeField]
    private KeleCityCameraTrigger _cameraTriggerPrefab;

    [SerializeField]
    private FloatRange _blinkDelayRange = new FloatRange(2, 8);

    [SerializeField]
    private FloatRange _cutoffDurationRange = new FloatRange(.5f, 1.5f);
    
    public float blocksPartialShuffleProbability => _blocksPartialShuffleProbability.Random();
    
    public float blinkDelay
    {
        get
        {
            var fromZeroToOne = RandomUtility.fromZeroToOne;
            // Squaring a uniform value biases it toward zero, so one minus it is biased toward
            // one. For example, a draw of 0.5 gives 0.25, then 0.75 as the point along the delay
            // range, so long delays are more common than short ones.
            var biasedOne = fromZeroToOne * fromZeroToOne;
            var biasedZero = 1 - biasedOne;
            var delay = _blinkDelayRange.Lerp(biasedZero);
            return delay;
        }
    }

    public float cutoffDuration => _cutoffDurationRange.Random();

    public KeleCityCameraTrigger cameraTriggerPrefab => _cameraTriggerPrefab;
}
