/*
 * Serializable StableEnum wrappers for StartMode, WeatherType and DayPart, each with an implicit
 * conversion from the raw enum value.
 */
using System;
using UnityEngine;

namespace Weather
{
    [Serializable]
    public class StartModeStableEnum : StableEnum<StartMode>
    {
        public static implicit operator StartModeStableEnum(StartMode value)
        {
            // Each conversion builds a new wrapper. This lets serialized fields be initialized
            // straight from an enum value, as in _startMode = StartMode.AutoStoredOrRandom.
            return new StartModeStableEnum() { _value = value };
        }
    }

    [Serializable]
    public class WeatherTypeStableEnum : StableEnum<WeatherType>
    {
        public static implicit operator WeatherTypeStableEnum(WeatherType value)
        {
            return new WeatherTypeStableEnum() { _value = value };
        }
    }
    
    [Serializable]
    public class DayPartStableEnum : StableEnum<DayPart>
    {
        public static implicit operator DayPartStableEnum(DayPart value)
        {
            return new DayPartStableEnum() { _value = value };
        }
    }
}
