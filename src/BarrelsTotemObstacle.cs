/*
 * A totem obstacle that feeds its serialized barrels preset to the base totem and always reports a
 * red snowface.
 */
using UnityEngine;

public class BarrelsTotemObstacle : BaseTotemObstacle, ISnowfaceExciter
{
    [Header("Barrels")]
    [SerializeField]
    private TotemPreset _preset;

    public SnowfaceType snowfaceType
    {
        get { return SnowfaceType.Red; }
    }

    protected override void SetBasePreset()
    {
        _basePreset = _preset;
    }
}
