/*
 * Randomises hanging trees: a scale rounded to a step and a height offset from one of two ranges.
 * The step is forced positive on load and on each edit.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/HangingTreePreset",
    fileName = "HangingTreePreset")]
public class HangingTreePreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _scaleRange = new FloatRange(0.5f, 1.0f);
    [SerializeField]
    private float _scaleStep = 0.1f;
    [SerializeField]
    private FloatRange _aboveOffset = new FloatRange(0.3f, 0.5f);
    [SerializeField]
    private FloatRange _belowOffset = new FloatRange(0.3f, 0.5f);
    [SerializeField]
    [Range(0, 1)]
    private float _aboveBelowRatio = 0.5f;

    /// <summary>
    /// Example: a draw of 0.73 with step 0.1 gives 7.3, which rounds to 7, giving 0.7.
    /// </summary>
    public float scale => Mathf.Round(_scaleRange.Random()/ _scaleStep) * _scaleStep;
    /// <summary>
    /// A successful roll on _aboveBelowRatio picks the below range.
    /// </summary>
    public float heightOffset => _aboveBelowRatio.GetLucky() ? _belowOffset.Random() : _aboveOffset.Random();

    // References:
    // - https://stackoverflow.com/questions/44678921/scriptable-object-initialization
    // - https://forum.unity.com/threads/calling-monobehaviours-ongui-onenable-or-onvalidate.716296/

    private void OnEnable()
    {
        FixValues();
    }

    private void OnValidate()
    {
        FixValues();
    }

    private void FixValues()
    {
        // Keeps the divisor in scale nonzero and positive.
        if (_scaleStep <= 0) _scaleStep = 1f;
    }
}
