/*
 * Holds a tilt range and a sprite list for back stone heads. Each property read draws a fresh
 * random value, so two reads are independent.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/BackStoneHeadPreset",
    fileName = "BackStoneHeadPreset")]
public class BackStoneHeadPreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _angleRange = new FloatRange(0, 0);
    [SerializeField]
    private Sprite[] _sprites = new Sprite[0];

    public float angle => _angleRange.Random();
    
    public Quaternion rotation => Quaternion.Euler(0, 0, _angleRange.Random());

    /// <summary>
    /// Returns null when no sprites are assigned, so Random is never called on an empty array.
    /// </summary>
    public Sprite sprite => _sprites.Length == 0 ? null : _sprites.Random();
}
