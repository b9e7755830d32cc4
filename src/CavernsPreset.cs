/*
 * Supplies cavern shape parameters as random samples from editable ranges: offset and deviation
 * factors per axis, size and aspect-ratio convergence, an overall scale and a chamber width. These
 * are only the draws. The factors are multipliers whose bases come from the caller. Each property
 * draws a fresh value on every read, so reading the same property twice gives two unrelated
 * numbers.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/CavernsPreset",
    fileName = "CavernsPreset")]
public class CavernsPreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _xOffsetFactorRange = new FloatRange(-1f, 1f);
    [SerializeField]
    private FloatRange _yOffsetFactorRange = new FloatRange(-1f, 1f);
    [SerializeField]
    private FloatRange _xDeviationFactorRange = new FloatRange(-1f, 1f);
    [SerializeField]
    private FloatRange _yDeviationFactorRange = new FloatRange(-1f, 1f);
    [SerializeField]
    private FloatRange _sizeConvergenceRange = new FloatRange(0.5f, 2f);
    [SerializeField]
    private FloatRange _aspectRatioConvergenceRange = new FloatRange(0.7f, 1.4f);
    [SerializeField]
    private FloatRange _scaleRange = new FloatRange(0.7f, 1.5f);
    [SerializeField]
    private FloatRange _chamberWidthRange = new FloatRange(1.8f, 2.2f);

    /// <summary>
    /// The default range of -1 to 1 lets the offset fall on either side of its base.
    /// </summary>
    public float xOffsetFactor => _xOffsetFactorRange.Random();
    
    public float yOffsetFactor => _yOffsetFactorRange.Random();
    
    public float xDeviationFactor => _xDeviationFactorRange.Random();
    public float yDeviationFactor => _yDeviationFactorRange.Random();
    /// <summary>
    /// The defaults span 0.5 to 2, so a sample can shrink or grow the size.
    /// </summary>
    public float sizeConvergence => _sizeConvergenceRange.Random();
    
    public float aspectRatioConvergence => _aspectRatioConvergenceRange.Random();

    public float scale => _scaleRange.Random();

    public float chamberWidth => _chamberWidthRange.Random();
}
