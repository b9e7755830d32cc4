/*
 * Asset that returns a new random X offset on each read, drawn from a range that defaults to -0.8
 * to -1.2.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/DeerDecorationPreset",
    fileName = nameof(DeerDecorationPreset))]
public class DeerDecorationPreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _xOffsetRange = new FloatRange(-0.8f, -1.2f);

    public float xOffset => _xOffsetRange.Random();
}
