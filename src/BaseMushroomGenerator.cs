/*
 * Declares the hide and reposition operations that every mushroom generator exposes on top of the
 * tick-driven generator base, and sets its moment offset to -2.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BaseMushroomGenerator : TickableGenerator
{
    protected override float momentOffset => -2f;

    public abstract void HideUsualMushroomsAfter(float fromMoment);
    public abstract void HideRainyMushroomsAfter(float fromMoment);
    public abstract void UpdateMushroomPositionsAfter(float fromMoment);
}
