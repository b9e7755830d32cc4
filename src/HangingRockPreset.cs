/*
 * Randomises hanging rocks: a tilt about the z axis, a height offset picked from the above or the
 * below range, and a scale step kept positive on load and on edit.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/HangingRockPreset",
    fileName = "HangingRockPreset")]
public class HangingRockPreset : ScriptableObject
{
    private static readonly Vector3 kForward = Vector3.forward;

    [SerializeField]
    private FloatRange _angleRange = new FloatRange(-20, 30);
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
    /// Each read draws a new angle; the default range runs from -20 to 30.
    /// </summary>
    public Quaternion rotation => Quaternion.AngleAxis(_angleRange.Random(), kForward);

    /// <summary>
    /// Returned raw; after FixValues it is always above zero.
    /// </summary>
    public float scaleStep => _scaleStep;

    /// <summary>
    /// A successful roll on the ratio selects the below range. With the defaults, both ranges are
    /// the same.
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
        // Resets a zero or negative step to 1 so callers can divide by it.
        if (_scaleStep <= 0) _scaleStep = 1f;
    }
}
