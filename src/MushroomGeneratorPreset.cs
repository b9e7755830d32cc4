/*
 * Holds the generator's tuning: slope range, spawn period range and rain ratio. CopySerialized
 * copies the serialized fields into public non-serialized fields, so runtime changes do not alter
 * the asset's stored values. The slopeRange field hides a base member of the same name.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Mushrooms/MushroomGeneratorPreset", fileName = "New_MushroomGeneratorPreset")]
public class MushroomGeneratorPreset : BasePreset
{
    [SerializeField]
    private FloatRange _slopeRange = new FloatRange(-45f, 45f);

    [SerializeField]
    private FloatRange _period = new FloatRange(0.32f, 0.42f);

    [SerializeField, Range(0f, 1f)]
    private float _rainRatio = 0.75f;

    [NonSerialized]
    public new FloatRange slopeRange;

    [NonSerialized]
    public FloatRange period;

    [NonSerialized]
    public float rainRatio;

    protected override bool CopySerialized()
    {
        slopeRange = _slopeRange;
        period = _period;
        rainRatio = _rainRatio;
        return true;
    }
}
