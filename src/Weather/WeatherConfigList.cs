/*
 * Serializable list of weighted WeatherConfig options.
 */
using UnityEngine;

namespace Weather
{
    [System.Serializable]
    public class WeatherConfigList : BaseGeneratableConfigList<BaseWeather, WeatherConfig>
    {
        #region CONSTRUCTORS

        #endregion
    }
}
