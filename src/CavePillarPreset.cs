/*
 * Randomises cave pillars: a tilt about the z axis within ±45 at most, plus separate chances to
 * mirror on X and Y.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/CavePillarPreset",
    fileName = "CavePillarPreset")]
public class CavePillarPreset : ScriptableObject
{
    private static readonly Vector3 kForward = Vector3.forward;

    [SerializeField]
    [MinMaxRange(-45, 45)]
    private FloatRange _angleRange = new FloatRange(-15, 15);
    [SerializeField]
    [NormalizedRange]
    private float _flipXProbability = 0.5f;
    [SerializeField]
    [NormalizedRange]
    private float _flipYProbability = 0.5f;

    public float angle => _angleRange.Random();
    
    /// <summary>
    /// Takes a new angle sample, independent of the angle property.
    /// </summary>
    public Quaternion rotation => Quaternion.AngleAxis(_angleRange.Random(), kForward);

    /// <summary>
    /// Gives a sign for localScale: -1 mirrors the pillar when the roll succeeds, 1 otherwise.
    /// scaleY works the same way with its own probability.
    /// </summary>
    public float scaleX => _flipXProbability.GetLucky() ? -1 : 1;

    public float scaleY => _flipYProbability.GetLucky() ? -1 : 1;
}
