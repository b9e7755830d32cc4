/*
 * Audio bounds: -80 to 0 decibels matches linear 0.0001 to 1, since decibels equal
 * 20·log10(linear).
 */
using UnityEngine;

namespace Consts
{
    public static class Audio
    {
        public const float DefaultPitch = 1;
        public const float MinVolumeDb = -80;
        public const float MaxVolumeDb = 0;
        public const float MinVolumeLinear = 0.0001f;
        public const float MaxVolumeLinear = 1;
    }
}
