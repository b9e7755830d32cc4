/*
 * Extends the totem settings with cactus hand sizes, copying each serialized private value into a
 * public non-serialized twin after the base class has done its own copy.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/CactusTotemPreset")]
public class CactusTotemPreset : TotemPreset
{
    [Header("CactusHands")]
    [SerializeField, FormerlySerializedAs("widthRange")]
    private FloatRange _handWidthRange;
    /// <summary>
    /// Set only by CopySerialized. Until that runs it holds the default FloatRange, and Unity never
    /// saves it.
    /// </summary>
    [NonSerialized]
    public FloatRange handWidthRange;
    [SerializeField, FormerlySerializedAs("heightRange")]
    private FloatRange _handHeightRange;
    [NonSerialized]
    public FloatRange handHeightRange;
    [SerializeField]
    private float _handPartOffset = 0.1f;
    [NonSerialized]
    public float handPartOffset;

    protected override void CopySerialized()
    {
        base.CopySerialized();

        handWidthRange = _handWidthRange;
        handHeightRange = _handHeightRange;
        handPartOffset = _handPartOffset;
    }
}
