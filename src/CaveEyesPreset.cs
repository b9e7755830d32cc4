/*
 * Gives two independent chance rolls for cave eyes: whether they appear and whether bats come with
 * them.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/CaveEyesPreset",
    fileName = "CaveEyesPreset")]
public class CaveEyesPreset : ScriptableObject
{
    [SerializeField]
    [NormalizedRange]
    private float _probability = 0.25f;
    [SerializeField]
    [NormalizedRange]
    private float _batsProbability = 0.25f;

    /// <summary>
    /// Rolls again on every read, so store the result if it is needed twice.
    /// </summary>
    public bool isActive => _probability.GetLucky();
    
    public bool hasBats => _batsProbability.GetLucky();
}
