/*
 * Extends a totem preset with flower-part probability and position ranges. CopySerialized runs the
 * base copy, then assigns the inspector-edited ranges to the public runtime fields.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/FlowerTotemPreset")]
public class FlowerTotemPreset : TotemPreset
{
    [System.NonSerialized] public FloatRange flowerPartProbability;
    [System.NonSerialized] public FloatRange flowerPartPosition;

    [SerializeField] protected FloatRange _flowerPartProbability = new FloatRange(0.5f, 0.5f);
    /// <summary>
    /// The inspector limits both ends of the position range to 0..1.
    /// </summary>
    [SerializeField] [MinMaxRange(0, 1)] protected FloatRange _flowerPartPosition = new FloatRange(0, 1);

    protected override void CopySerialized()
    {
        base.CopySerialized();
        flowerPartProbability = _flowerPartProbability;
        flowerPartPosition = _flowerPartPosition;
    }
}
