/*
 * Holds a vehicle's current status flags and stabilization mode as a value type, so assigning it
 * copies every field. Default describes a vehicle that is on the ground, not boosted or hovering,
 * has every capability enabled and uses surface stabilization.
 */
using System;
using UnityEngine;

[Serializable]
public struct VehicleCondition
{
    public enum StabilizationMode
    {
        None,
        Surface,
        Absolute
    }


    public static readonly VehicleCondition Default = new VehicleCondition()
    {
        isInAir = false,
        isRidable = true,
        isFlyable = true,
        isBrakable = true,
        isJumpable = true,
        isHovering = false,
        isSpeedControllable = true,
        isSpeedBoosted = false,
        isEngineWorking = true,
        isControllable = true,
        stabilizationMode = StabilizationMode.Surface
    };


    public bool isInAir;

    public bool isRidable;

    public bool isFlyable;

    public bool isJumpable;

    public bool isBrakable;

    public bool isHovering;

    public bool isSpeedControllable;

    public bool isSpeedBoosted;

    public bool isEngineWorking;

    public bool isControllable;

    public StabilizationMode stabilizationMode;
}
