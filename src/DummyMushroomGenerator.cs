/*
 * A mushroom generator whose hide, reposition and tick methods all do nothing, so it never spawns
 * or moves any mushroom.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DummyMushroomGenerator : BaseMushroomGenerator
{
    public override void HideUsualMushroomsAfter(float fromMoment)
    {
    }

    public override void HideRainyMushroomsAfter(float fromMoment)
    {
    }

    public override void UpdateMushroomPositionsAfter(float fromMoment)
    {
    }

    protected override void Tack(float moment)
    {
    }
}
